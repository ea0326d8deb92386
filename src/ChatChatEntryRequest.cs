/*
 * Builds the ChatChatEntry call. Create makes an instance whose constructor hooks RequestFactory
 * and ResponseFactory into the base delegates. RequestFactory points the request at
 * NetworkContext.commonURL. ResponseFactory supplies the ChatChatEntryResponse that ParseResponse
 * later fills from a decoded dictionary. The request posts an empty form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatChatEntryRequest : ServerWebRequestFunctions
{
	private ChatChatEntryRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	public static ChatChatEntryRequest Create()
	{
		var requestInstance = new ChatChatEntryRequest();
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "chat/ChatEntry.do";
		WWWForm wf = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatChatEntry", funcs);
req.sessionExist = true;
// Unlike the group-room calls beside it, this entry call goes to the common base URL and is tagged
// SIM rather than CHAT.
req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,  NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new ChatChatEntryResponse();
	}
}

public class ChatChatEntryResponse : ServerWebResponse
{
	public string key;
	public string[] room_list;

	public ChatChatEntryResponse()
	{
		key = string.Empty;
		room_list = null;

		__type = "ChatChatEntry";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatChatEntryResponse(dictionary, this);
		// yield return may not sit inside a try that has a catch clause, so only MoveNext is
		// guarded. A throw from the parse helper is stored with SetException and ends the
		// enumeration instead of reaching the caller.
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
