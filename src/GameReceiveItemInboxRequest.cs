/*
 * Builds the call that claims an item from an inbox message by its id, and a response that has no
 * data fields of its own. Create stores the message id and wires the inherited delegates.
 * RequestFactory_Common posts the id to game/ReceiveItemInbox.do on the SIM server with the
 * session, and ParseResponse still runs the shared helper so that failures are recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameReceiveItemInboxRequest : ServerWebRequestFunctions
{
	public long user_msg_id;
	/// <summary>
	/// Private, so Create is the only entry point and always sets both delegates.
	/// </summary>
	private  GameReceiveItemInboxRequest(long user_msg_id)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.user_msg_id = user_msg_id;
	}
	public static  GameReceiveItemInboxRequest	Create(long user_msg_id)
	{
		return new GameReceiveItemInboxRequest(user_msg_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/ReceiveItemInbox.do" ;
		WWWForm form = new WWWForm () ;
		// The long id is sent as decimal text; for example, 4500000001 goes out as "4500000001".
		form.AddField("user_msg_id", user_msg_id.ToString()) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameReceiveItemInbox", funcs);

		// Needs the session, since the message id alone does not say whose inbox it is.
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
		return new GameReceiveItemInboxResponse();
	}
}

public class GameReceiveItemInboxResponse : ServerWebResponse
{
	/// <summary>
	/// Only the type tag is set; anything the reply carries beyond that is left to the inherited
	/// base and the parse helper.
	/// </summary>
	public GameReceiveItemInboxResponse()
	{
	__type = "GameReceiveItemInbox";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameReceiveItemInboxResponse (dictionary, this);
		for (;;) {
			// Guards MoveNext alone because yield return cannot appear inside a try with a catch;
			// a throw is stored with SetException and ends the loop.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
