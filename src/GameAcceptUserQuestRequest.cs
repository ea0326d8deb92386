/*
 * Builds the server call that accepts a quest, together with the object that receives the reply.
 * Create stores the quest id and wires this class's request and response builders into the
 * inherited delegate fields. RequestFactory then produces a session-bearing SIM request that posts
 * the id to game/AcceptUserQuest.do under the common URL. ResponseFactory supplies a
 * GameAcceptUserQuestResponse, whose ParseResponse passes the reply dictionary to the shared parse
 * helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAcceptUserQuestRequest : ServerWebRequestFunctions
{
	public string quest_id;
	/// <summary>
	/// Private, so Create is the only way to get an instance, and each instance leaves with both
	/// delegates already set.
	/// </summary>
	private  GameAcceptUserQuestRequest(string quest_id)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.quest_id = quest_id;
	}
	public static  GameAcceptUserQuestRequest	Create(string quest_id)
	{
		return new GameAcceptUserQuestRequest(quest_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended directly to the base URL, so the base must end with its own
		// separator.
		string url = stBaseURL+"game/AcceptUserQuest.do" ;
		WWWForm form = new WWWForm () ;
		form.AddField("quest_id", quest_id) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameAcceptUserQuest", funcs);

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
		return new GameAcceptUserQuestResponse();
	}
}

public class GameAcceptUserQuestResponse : ServerWebResponse
{
	public GameAcceptUserQuestResponse()
	{
	__type = "GameAcceptUserQuest";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameAcceptUserQuestResponse (dictionary, this);
		for (;;) {
			// C# forbids yield return inside a try that has a catch, so only MoveNext is guarded.
			// A throw from the helper is stored through SetException and ends the loop quietly
			// instead of propagating to whoever drives this enumerator.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
