/*
 * Builds a request with no parameters that asks for the user's areas, and the response that
 * receives them as integers. Create sets the inherited request and response delegates. The request
 * factory posts an empty form to game/GetUserArea.do on the SIM server with the session, and
 * ParseResponse fills the response through the shared helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserAreaRequest : ServerWebRequestFunctions
{
	private  GameGetUserAreaRequest()
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
	}
	public static  GameGetUserAreaRequest	Create()
	{
		return new GameGetUserAreaRequest();
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/GetUserArea.do" ;
		// No fields are added; the session set below is the only thing that identifies the user.
		WWWForm form = new WWWForm () ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameGetUserArea", funcs);

		webReq.sessionExist = true ;
		// SIM is the server type used by every request in this set.
		webReq.ServerType = SERVER_TYPE.SIM ;
		return webReq ;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static  ServerWebResponse ResponseFactory()
	{
		return new GameGetUserAreaResponse();
	}
}

public class GameGetUserAreaResponse : ServerWebResponse
{
	public int[] areas;
	public GameGetUserAreaResponse()
	{
	__type = "GameGetUserArea";

	// Null until parsing assigns it, so code reading areas must handle null as well as an empty
	// array.
	areas = null;
	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameGetUserAreaResponse (dictionary, this);
		for (;;) {
			// A throw from the helper is recorded with SetException rather than rethrown, and the
			// loop ends. The try holds only MoveNext because yield return cannot appear inside a
			// try with a catch.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
