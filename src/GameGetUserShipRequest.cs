/*
 * Builds the call to game/GetUserShip.do for one user id and one user ship id. Create is the only
 * way in, since the constructor is private; the constructor stores both values and registers
 * RequestFactory and ResponseFactory as the base type's delegates. RequestFactory supplies
 * NetworkContext.commonURL to RequestFactory_Common, which copies the stored fields into a form
 * and returns the configured ServerWebRequest.
 */
using UnityEngine;

/// <summary>
/// ユーザー艦船を取得する
/// </summary>
public class GameGetUserShipRequest : ServerWebRequestFunctions
{
	//must be public
	public string	user_id;
	public long	user_ship_id;

	private GameGetUserShipRequest(
		string	user_id,
		long	user_ship_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id	= user_id;
		this.user_ship_id	= user_ship_id;
	}

	public static GameGetUserShipRequest Create(
		string	user_id,
		long	user_ship_id)
	{
		return new GameGetUserShipRequest(
		           user_id,
		           user_ship_id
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
		string urlBase = stBaseURL + "game/GetUserShip.do";

		// The fields are read when the request is built, not when Create runs, so changing the
		// public fields in between changes what is sent.
		WWWForm form = new WWWForm();

		form.AddField("user_id", user_id);
		// The long is sent as decimal text, e.g. 9001 becomes "9001".
		form.AddField("user_ship_id", user_ship_id.ToString());

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameGetUserShip",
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
		return new GameGetUserShipResponse();
	}
}
