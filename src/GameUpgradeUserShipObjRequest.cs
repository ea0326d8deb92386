/*
 * Builds the call to game/UpgradeUserShipObj.do, whose only parameter is a user ship obj id. The
 * private constructor stores that id and registers RequestFactory and ResponseFactory with the
 * base type, so Create is the entry point. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which writes the id into a form and returns the ServerWebRequest. It
 * sends the same field as the immediate-build obj request, without use_cp.
 */
using UnityEngine;

/// <summary>
/// 艦倉建造
/// </summary>
public class GameUpgradeUserShipObjRequest : ServerWebRequestFunctions
{
	//must be public
	public long	user_ship_obj_id;

	private GameUpgradeUserShipObjRequest(
		long	user_ship_obj_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_obj_id	= user_ship_obj_id;
	}

	public static GameUpgradeUserShipObjRequest Create(
		long	user_ship_obj_id)
	{
		return new GameUpgradeUserShipObjRequest(
		           user_ship_obj_id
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
		string urlBase = stBaseURL + "game/UpgradeUserShipObj.do";

		WWWForm form = new WWWForm();

		// The long id is sent as decimal text, e.g. 4000000000 becomes "4000000000", a value that
		// would not fit in an int.
		form.AddField("user_ship_obj_id", user_ship_obj_id.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameUpgradeUserShipObj",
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
		return new GameUpgradeUserShipObjResponse();
	}
}
