/*
 * Builds the call to game/MoveUserShipObj.do with a user ship id and a user_ship_obj_ids value,
 * both held as strings. The private constructor stores them and registers RequestFactory and
 * ResponseFactory with the base type, leaving Create as the only way to construct one.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which puts both strings
 * into a form and returns the ServerWebRequest named GameMoveUserShipObj.
 */
using UnityEngine;

/// <summary>
/// 艦倉移動処理
/// </summary>
public class GameMoveUserShipObjRequest : ServerWebRequestFunctions
{
	//must be public
	public string	user_ship_id;
	public string	user_ship_obj_ids;

	private GameMoveUserShipObjRequest(
		string	user_ship_id,
		string	user_ship_obj_ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_id	= user_ship_id;
		this.user_ship_obj_ids	= user_ship_obj_ids;
	}

	public static GameMoveUserShipObjRequest Create(
		string	user_ship_id,
		string	user_ship_obj_ids)
	{
		return new GameMoveUserShipObjRequest(
		           user_ship_id,
		           user_ship_obj_ids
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
		string urlBase = stBaseURL + "game/MoveUserShipObj.do";

		WWWForm form = new WWWForm();

		// Both strings go into the form unchanged, with no parsing or validation here, so whatever
		// format user_ship_obj_ids uses must already be the one the endpoint expects.
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("user_ship_obj_ids", user_ship_obj_ids);

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameMoveUserShipObj",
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
		return new GameMoveUserShipObjResponse();
	}
}
