/*
 * Opens a chat session by sending a key to ChatStart.do on the chat base URL. The key is the only
 * form field. The response holds an SSvChatRoom array and an int array named black_list, both null
 * until the shared parse helper assigns them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatStartRequest : ServerWebRequestFunctions
{
	public string key;
	private ChatStartRequest(string key)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.key = key;
	}
	public static ChatStartRequest Create(string key)
	{
		var requestInstance = new ChatStartRequest(key);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "ChatStart.do";
		WWWForm wf = new WWWForm();
// Any string passed to Create is posted as is; this class does no checking of it.
wf.AddField("key", key);
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatStart", funcs);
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
		return new ChatStartResponse();
	}
}

public class ChatStartResponse : ServerWebResponse
{
	public SSvChatRoom[] room;
	/// <summary>
	/// Both arrays default to null, so code that reads them after a failed parse must allow for
	/// null.
	/// </summary>
	public int[] black_list;

	public ChatStartResponse()
	{
		room = null;
		black_list = null;

		__type = "ChatStart";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatStartResponse(dictionary, this);
		for(;;)
		{
			try
			{
				// An exception from the helper is kept with SetException and ends parsing; to the
				// caller the enumeration simply finishes.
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
