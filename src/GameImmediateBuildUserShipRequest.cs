/*
 * Builds the call to game/ImmediateBuildUserShip.do from a user ship id, a use_cp amount and an x
 * and y position. Instances come only from Create, and the private constructor stores the four
 * values and points the base type's request and response delegates at this class. RequestFactory
 * fills in NetworkContext.commonURL and defers to RequestFactory_Common, which writes the fields
 * into a form. The reply is parsed into GameImmediateBuildUserShipResponse.
 */
using UnityEngine;

/// <summary>
/// 艦倉出撃即時完了
/// </summary>
public class GameImmediateBuildUserShipRequest : ServerWebRequestFunctions
{
	//must be public
	public long	user_ship_id;
	public int	use_cp;
	public int	pos_x;
	public int	pos_y;

	private GameImmediateBuildUserShipRequest(
		long	user_ship_id,
		int		use_cp,
		int		pos_x,
		int		pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id	= user_ship_id;
		this.use_cp		= use_cp;
		this.pos_x	= pos_x;
		this.pos_y	= pos_y;
	}

	public static GameImmediateBuildUserShipRequest Create(
		long	user_ship_id,
		int		use_cp,
		int		pos_x,
		int		pos_y)
	{
		return new GameImmediateBuildUserShipRequest(
		           user_ship_id,
		           use_cp,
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
		string urlBase = stBaseURL + "game/ImmediateBuildUserShip.do";

		WWWForm form = new WWWForm();

		// All four values are converted with ToString, e.g. pos_x 7 and pos_y 12 become "7" and
		// "12". Coordinates are not checked against any range here.
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("use_cp", use_cp.ToString());
		form.AddField("pos_x", pos_x.ToString());
		form.AddField("pos_y", pos_y.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameImmediateBuildUserShip",
		    funcs
		);

		// These two settings are applied to the request after it is constructed, the same pair
		// every request class here sets.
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
		return new GameImmediateBuildUserShipResponse();
	}
}
