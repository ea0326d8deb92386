/*
 * Builds the call to game/MoveUserShip.do from a user_ship_ids string and x and y positions.
 * Unlike the build and upgrade requests, the positions here are strings, so they are sent as the
 * caller formatted them. Create calls the private constructor, which stores the values and
 * registers RequestFactory and ResponseFactory. RequestFactory supplies NetworkContext.commonURL
 * to RequestFactory_Common, which writes the form and builds the request.
 */
using UnityEngine;

/// <summary>
/// 艦輸送
/// </summary>
public class GameMoveUserShipRequest : ServerWebRequestFunctions
{
	//must be public
	public string	user_ship_ids;
	public string	pos_x;
	public string	pos_y;

	private GameMoveUserShipRequest(
		string	user_ship_ids,
		string	pos_x,
		string	pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ship_ids	= user_ship_ids;
		this.pos_x	= pos_x;
		this.pos_y	= pos_y;
	}

	public static GameMoveUserShipRequest Create(
		string	user_ship_ids,
		string	pos_x,
		string	pos_y)
	{
		return new GameMoveUserShipRequest(
		           user_ship_ids,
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
		string urlBase = stBaseURL + "game/MoveUserShip.do";

		WWWForm form = new WWWForm();

		// No conversion happens here, so a position passed as "10" arrives as "10". Any text,
		// including non-numeric text, is forwarded without a check.
		form.AddField("user_ship_ids", user_ship_ids);
		form.AddField("pos_x", pos_x);
		form.AddField("pos_y", pos_y);

		ServerWebRequest req = new ServerWebRequest(
		    urlBase,
		    form,
		    rspDelegate,
		    rspErrDelegate,
		    errmsgHandler,
		    errmsgHandlerFatal,
		    "GameMoveUserShip",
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
		return new GameMoveUserShipResponse();
	}
}
