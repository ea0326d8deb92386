/*
 * Reports a chat entry to the chat server by its uniq_id. Create stores the long id.
 * RequestFactory posts it as the single form field to ChatUnfairReport.do under the chat base URL
 * with sessionExist set. ResponseFactory returns a response type with no fields of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatUnfairReportRequest : ServerWebRequestFunctions
{
	public long uniq_id;
	private ChatUnfairReportRequest(long uniq_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.uniq_id = uniq_id;
	}
	public static ChatUnfairReportRequest Create(long uniq_id)
	{
		var requestInstance = new ChatUnfairReportRequest(uniq_id);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "ChatUnfairReport.do";
		WWWForm wf = new WWWForm();
// The long is sent as text, so ids past the int range, such as 5000000000, reach the form intact.
wf.AddField("uniq_id", uniq_id.ToString());
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatUnfairReport", funcs);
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
		return new ChatUnfairReportResponse();
	}
}

/// <summary>
/// Holds no payload. After parsing, only what the base ServerWebResponse records is left to
/// inspect, such as an exception stored by SetException.
/// </summary>
public class ChatUnfairReportResponse : ServerWebResponse
{
	public ChatUnfairReportResponse()
	{

		__type = "ChatUnfairReport";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatUnfairReportResponse(dictionary, this);
		for(;;)
		{
			try
			{
				// Each successful step is yielded back before the next one is tried.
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
