/*
 * Asks the chat server to join a group room by channel and password. The values given to Create
 * stay on the instance until RequestFactory posts them as form fields to ChatGroupRoomJoin.do
 * under the chat base URL. The matching response class declares no data fields, so parsing only
 * runs the shared helper and records any exception it throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomJoinRequest : ServerWebRequestFunctions
{
	public int channel;
	public string password;
	private ChatGroupRoomJoinRequest(int channel, string password)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.channel = channel;
		this.password = password;
	}
	public static ChatGroupRoomJoinRequest Create(int channel, string password)
	{
		var requestInstance = new ChatGroupRoomJoinRequest(channel, password);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "ChatGroupRoomJoin.do";
		WWWForm wf = new WWWForm();
wf.AddField("channel", channel.ToString());
// The password goes into the form exactly as passed to Create; nothing in this class alters or
// checks it.
wf.AddField("password", password);
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomJoin", funcs);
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
		return new ChatGroupRoomJoinResponse();
	}
}

/// <summary>
/// Carries no fields of its own, so after parsing only the state held by the base ServerWebResponse
/// is left to inspect, including any exception set by ParseResponse.
/// </summary>
public class ChatGroupRoomJoinResponse : ServerWebResponse
{
	public ChatGroupRoomJoinResponse()
	{

		__type = "ChatGroupRoomJoin";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomJoinResponse(dictionary, this);
		for(;;)
		{
			try
			{
				// Stops as soon as the helper reports no more steps.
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
