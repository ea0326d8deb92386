/*
 * Builds the call to game/UpgradeUserShip.do from a user ship id and an x and y position. Create
 * reaches the private constructor, which stores the values and registers RequestFactory and
 * ResponseFactory. RequestFactory supplies NetworkContext.commonURL to RequestFactory_Common,
 * which fills the form and builds the ServerWebRequest. The fields match
 * GameImmediateBuildUserShipRequest without use_cp, and the reply is parsed into
 * GameUpgradeUserShipResponse, which carries a ships array.
 */
using UnityEngine;

/// <summary>
/// 艦倉出撃
/// </summary>
public class GameUpgradeUserShipRequest : ServerWebRequestFunctions
{
	//must be public
	public long	user_ship_id;
	public int	pos_x;
	public int	pos_y;

	private GameUpgradeUserShipRequest(
		long	user_ship_id,
		int		pos_x,
		int		pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id	= user_ship_id;
		this.pos_x	= pos_x;
		this.pos_y	= pos_y;
	}

	public static GameUpgradeUserShipRequest Create(
		long	user_ship_id,
		int		pos_x,
		int		pos_y)
	{
		return new GameUpgradeUserShipRequest(
		           user_ship_id,
		           pos_x,
		           pos_y
		       );
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL
	)
	{
		string urlBase = stBaseURL + "game/UpgradeUserShip.do";

		WWWForm form = new WWWForm();

		// Each number is written as decimal text, e.g. user_ship_id 77 with pos_x 5 and pos_y 9
		// sends "77", "5" and "9". Positions are not checked against any range here.
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("pos_x", pos_x.ToString());
		form.AddField("pos_y", pos_y.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameUpgradeUserShip",
		    funcs
		);

		req.sessionExist = true;
		req.ServerType	 = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs
	)
	{
		return RequestFactory_Common(
		           rspDelegate,
		           rspErrDelegate,
		           errmsgHandler,
		           errmsgHandlerFatal,
		           funcs,
		           NetworkContext.commonURL
		       );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameUpgradeUserShipResponse();
	}
}
