/*
 * Builds a request with no parameters that fetches the user's quests, and the response that
 * receives them as an array. Create wires the inherited delegates, and RequestFactory sends an
 * empty form to game/GetUserQuest.do on the SIM server under the common URL, with the session.
 * ParseResponse hands the reply dictionary to the shared helper, and any failure during parsing is
 * stored instead of thrown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserQuestRequest : ServerWebRequestFunctions
{
	private  GameGetUserQuestRequest()
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
	}
	public static  GameGetUserQuestRequest	Create()
	{
		return new GameGetUserQuestRequest();
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/GetUserQuest.do" ;
		// The form is empty; the session marks whose quests are wanted.
		WWWForm form = new WWWForm () ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameGetUserQuest", funcs);

		webReq.sessionExist = true ;
		webReq.ServerType = SERVER_TYPE.SIM ;
		return webReq ;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The only path that fixes the base URL to NetworkContext.commonURL; RequestFactory_Common
		// itself accepts any base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static  ServerWebResponse ResponseFactory()
	{
		return new GameGetUserQuestResponse();
	}
}

public class GameGetUserQuestResponse : ServerWebResponse
{
	public SvQuestAllData[] quests;
	public GameGetUserQuestResponse()
	{
	__type = "GameGetUserQuest";

	// Left null at construction; readers must tell "not parsed" apart from an empty quest list.
	quests = null;
	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameGetUserQuestResponse (dictionary, this);
		for (;;) {
			// Guards MoveNext alone, because yield return is not allowed inside a try with a
			// catch, and ends the loop after passing any exception to SetException.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
