/*
 * Creates a group chat room on the chat server. Create captures channel, title and password.
 * RequestFactory later copies them into a form posted under the chat base URL. ResponseFactory
 * gives a ChatGroupRoomCreateResponse whose group_room_array is filled by the shared parse helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomCreateRequest : ServerWebRequestFunctions
{
	public int channel;
	public string title;
	public string password;
	private ChatGroupRoomCreateRequest(int channel, string title, string password)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.channel = channel;
		this.title = title;
		this.password = password;
	}
	public static ChatGroupRoomCreateRequest Create(int channel, string title, string password)
	{
		var requestInstance = new ChatGroupRoomCreateRequest(channel, title, password);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path has no leading slash and none is inserted, so NetworkContext.chatURL must end
		// with one for the address to be well formed.
		string stURL = stBaseURL + "ChatGroupRoomCreate.do";
		WWWForm wf = new WWWForm();
// The int is sent as its decimal text, so channel 3 becomes the field value "3".
wf.AddField("channel", channel.ToString());
wf.AddField("title", title);
wf.AddField("password", password);
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomCreate", funcs);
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
		return new ChatGroupRoomCreateResponse();
	}
}

public class ChatGroupRoomCreateResponse : ServerWebResponse
{
	/// <summary>
	/// Starts null and stays null unless the parser assigns it, so readers must check it before
	/// indexing.
	/// </summary>
	public SSvChatGroupRoom[] group_room_array;

	public ChatGroupRoomCreateResponse()
	{
		group_room_array = null;

		__type = "ChatGroupRoomCreate";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomCreateResponse(dictionary, this);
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
			// Each yield hands back the inner enumerator itself, not its Current value.
			yield return en;
		}
	}

}
