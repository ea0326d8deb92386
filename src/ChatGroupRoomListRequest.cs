/*
 * Fetches the list of group chat rooms. The request carries an empty form and goes to
 * ChatGroupRoomList.do on the chat base URL with sessionExist set. The response uses the same
 * SSvChatGroupRoom array shape as the room-create call and is filled by the shared parse helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomListRequest : ServerWebRequestFunctions
{
	private ChatGroupRoomListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	public static ChatGroupRoomListRequest Create()
	{
		var requestInstance = new ChatGroupRoomListRequest();
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "ChatGroupRoomList.do";
		// No fields are added; the form is posted empty.
		WWWForm wf = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomList", funcs);
req.sessionExist = true;
req.ServerType = SERVER_TYPE.CHAT;
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,  NetworkContext.chatURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new ChatGroupRoomListResponse();
	}
}

public class ChatGroupRoomListResponse : ServerWebResponse
{
	public SSvChatGroupRoom[] group_room_array;

	public ChatGroupRoomListResponse()
	{
		// Null until the parse helper assigns it.
		group_room_array = null;

		__type = "ChatGroupRoomList";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomListResponse(dictionary, this);
		// Drives the helper one step per outer step. A throw from MoveNext is recorded with
		// SetException and the loop ends, so that exception does not propagate out of this
		// coroutine.
		for(;;)
		{
			try
			{
				if (!en.MoveNext()) break;
			}
			catch (System.Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return en;
		}
	}

}
