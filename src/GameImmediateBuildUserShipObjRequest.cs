/*
 * Builds the call to game/ImmediateBuildUserShipObj.do, carrying a ship obj id and a use_cp
 * amount. The private constructor stores both and registers this object's RequestFactory and
 * ResponseFactory with the base type, so instances come only from Create. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which writes the fields into a form and
 * builds the ServerWebRequest. The matching response class declares no fields of its own.
 */
using UnityEngine;

/// <summary>
/// 艦倉建造即時完了
/// </summary>
public class GameImmediateBuildUserShipObjRequest : ServerWebRequestFunctions
{
	//must be public
	public long	user_ship_obj_id;
	public int	use_cp;

	private GameImmediateBuildUserShipObjRequest(
		long	user_ship_obj_id,
		int		use_cp)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_obj_id	= user_ship_obj_id;
		this.use_cp		= use_cp;
	}

	public static GameImmediateBuildUserShipObjRequest Create(
		long	user_ship_obj_id,
		int		use_cp)
	{
		return new GameImmediateBuildUserShipObjRequest(
		           user_ship_obj_id,
		           use_cp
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
		string urlBase = stBaseURL + "game/ImmediateBuildUserShipObj.do";

		WWWForm form = new WWWForm();

		// Numbers go out as decimal text, e.g. user_ship_obj_id 123456789012 and use_cp 50 become
		// "123456789012" and "50". No range check is made here, so a zero or negative value is
		// sent as given.
		form.AddField("user_ship_obj_id", user_ship_obj_id.ToString());
		form.AddField("use_cp", use_cp.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameImmediateBuildUserShipObj",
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
		return new GameImmediateBuildUserShipObjResponse();
	}
}
