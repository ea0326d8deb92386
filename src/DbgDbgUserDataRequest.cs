/*
 * Builds a debug call to dbg/DbgUserData.do on the common base URL. It posts col, val2 and add
 * exactly as given to Create, with val2 turned to text. It runs with sessionExist set and is
 * tagged SIM. Its response type has no fields, so parsing only runs the shared helper and records
 * any exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DbgDbgUserDataRequest : ServerWebRequestFunctions
{
	public string col;
	public int val2;
	public string add;
	private DbgDbgUserDataRequest(string col, int val2, string add)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.col = col;
		this.val2 = val2;
		this.add = add;
	}
	public static DbgDbgUserDataRequest Create(string col, int val2, string add)
	{
		var requestInstance = new DbgDbgUserDataRequest(col, val2, add);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Unlike the chat calls, this path includes a directory segment, and it is joined to the
		// base URL without a separator.
		string stURL = stBaseURL + "dbg/DbgUserData.do";
		WWWForm wf = new WWWForm();
wf.AddField("col", col);
// val2 is the only int field and is posted as decimal text; col and add are strings posted
// unchanged.
wf.AddField("val2", val2.ToString());
wf.AddField("add", add);
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserData", funcs);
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
		return new DbgDbgUserDataResponse();
	}
}

/// <summary>
/// Declares no data fields; only the base ServerWebResponse state remains after parsing.
/// </summary>
public class DbgDbgUserDataResponse : ServerWebResponse
{
	public DbgDbgUserDataResponse()
	{

		__type = "DbgDbgUserData";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgUserDataResponse(dictionary, this);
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
