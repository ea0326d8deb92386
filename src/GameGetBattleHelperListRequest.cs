/*
 * Builds a request with no parameters that asks for the battle helper list, and the response that
 * holds it. Create wires the inherited request and response delegates. RequestFactory sends an
 * empty form to game/GetBattleHelperList.do on the SIM server with the session, and ParseResponse
 * lets the shared helper fill helper_list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetBattleHelperListRequest : ServerWebRequestFunctions
{
	private  GameGetBattleHelperListRequest()
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
	}
	public static  GameGetBattleHelperListRequest	Create()
	{
		return new GameGetBattleHelperListRequest();
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/GetBattleHelperList.do" ;
		// The form stays empty but is still passed to ServerWebRequest, which the constructor
		// expects along with the URL.
		WWWForm form = new WWWForm () ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameGetBattleHelperList", funcs);

		// Even with no fields, the call relies on the session to say whose helpers to return.
		webReq.sessionExist = true ;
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
		return new GameGetBattleHelperListResponse();
	}
}

public class GameGetBattleHelperListResponse : ServerWebResponse
{
	public SvFriendProfileData[] helper_list;
	public GameGetBattleHelperListResponse()
	{
	__type = "GameGetBattleHelperList";

	// Stays null after construction; callers must check for null before reading it, since it stays
	// null if the parser never sets it.
	helper_list = null;
	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameGetBattleHelperListResponse (dictionary, this);
		for (;;) {
			// Only MoveNext is inside the try, because C# forbids yield return within a try that
			// has a catch; a failure goes to SetException and stops iteration.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
