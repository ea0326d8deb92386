/*
 * Sends one chat message to the chat server. Create stores category, channel, message, wis, b and
 * a. RequestFactory posts all six as form fields to Chat.do under the chat base URL, turning the
 * ints into text. The response carries an SSvChatMessage array and an interval, both filled by the
 * shared parse helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatRequest : ServerWebRequestFunctions
{
	public string category;
	public int channel;
	public string message;
	public string wis;
	public int b;
	public int a;
	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance, and both factory
	/// delegates are wired up before the fields are set.
	/// </summary>
	private ChatRequest(string category, int channel, string message, string wis, int b, int a)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.category = category;
		this.channel = channel;
		this.message = message;
		this.wis = wis;
		this.b = b;
		this.a = a;
	}
	public static ChatRequest Create(string category, int channel, string message, string wis, int b, int a)
	{
		var requestInstance = new ChatRequest(category, channel, message, wis, b, a);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "Chat.do";
		WWWForm wf = new WWWForm();
wf.AddField("category", category);
wf.AddField("channel", channel.ToString());
wf.AddField("message", message);
wf.AddField("wis", wis);
// b and a are sent as decimal text under their own names, so b = 10 is posted as "10".
wf.AddField("b", b.ToString());
wf.AddField("a", a.ToString());
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "Chat", funcs);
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
		return new ChatResponse();
	}
}

public class ChatResponse : ServerWebResponse
{
	public SSvChatMessage[] chat;
	/// <summary>
	/// interval starts at 0 and chat starts as null until parsing assigns them.
	/// </summary>
	public int interval;

	public ChatResponse()
	{
		chat = null;
		interval = 0;

		__type = "Chat";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatResponse(dictionary, this);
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
