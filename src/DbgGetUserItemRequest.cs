/*
 * Builds a debug request to dbg/GetUserItem.do on the common base URL with an empty form,
 * sessionExist set and the SIM server type. The response is a DbgGetUserItemResponse whose items
 * array of SvItemData is filled by the shared parse helper during ParseResponse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DbgGetUserItemRequest : ServerWebRequestFunctions
{
	private DbgGetUserItemRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}
	public static DbgGetUserItemRequest Create()
	{
		var requestInstance = new DbgGetUserItemRequest();
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "dbg/GetUserItem.do";
		// The form is created but left empty, so the request body has no fields.
		WWWForm wf = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgGetUserItem", funcs);
req.sessionExist = true;
req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,  NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgGetUserItemResponse();
	}
}

public class DbgGetUserItemResponse : ServerWebResponse
{
	/// <summary>
	/// Null until the parse helper assigns it, so callers must check it before use.
	/// </summary>
	public SvItemData[] items;

	public DbgGetUserItemResponse()
	{
		items = null;

		__type = "DbgGetUserItem";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// The helper's enumerator is advanced here one step at a time; any exception from a step
		// goes to SetException and stops the loop.
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_DbgGetUserItemResponse(dictionary, this);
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
