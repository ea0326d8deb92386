/*
 * Asks the root server for a set of service URLs plus a SvGameFunctionData object, given a version
 * string and an is_android int. Unlike the other calls in this set, the request is built with
 * sessionExist false and takes its address from NetworkContext.rootURL. The response starts with
 * every URL as an empty string and functions as a fresh SvGameFunctionData. The shared parse
 * helper then overwrites them from the server's dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGetUrlRequest : ServerWebRequestFunctions
{
	public string version;
	public int is_android;
	private CommonGetUrlRequest(string version, int is_android)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.version = version;
		this.is_android = is_android;
	}
	public static CommonGetUrlRequest Create(string version, int is_android)
	{
		var requestInstance = new CommonGetUrlRequest(version, is_android);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "common/GetUrl.do";
		WWWForm wf = new WWWForm();
wf.AddField("version", version);
// is_android is an int, not a bool, and goes out as its decimal text, so 1 becomes "1".
wf.AddField("is_android", is_android.ToString());
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetUrl", funcs);
// This is the only request here with sessionExist false; it is also tagged SIM and built on
// rootURL.
req.sessionExist = false;
req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,  NetworkContext.rootURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new CommonGetUrlResponse();
	}
}

public class CommonGetUrlResponse : ServerWebResponse
{
	public SvGameFunctionData functions;
	public string asset_bundle_url;
	public string base_data_url;
	public string notice_url;
	public string help_url;
	public string chat_url;
	public string banner_web_url;
	public string banner_asset_url;
	public string tokushou_url;
	public string kiyaku_url;
	public string picture_book_url;
	public string invite_url;
	public string contact_url;
	public string update_url;
	public string credit_url;
	public string bahamut_url;

	public CommonGetUrlResponse()
	{
		// Every field starts non-null: functions as a new object and each URL as an empty string.
		// Any key the parser never sets therefore still reads as empty rather than null.
		functions = new SvGameFunctionData();
		asset_bundle_url = string.Empty;
		base_data_url = string.Empty;
		notice_url = string.Empty;
		help_url = string.Empty;
		chat_url = string.Empty;
		banner_web_url = string.Empty;
		banner_asset_url = string.Empty;
		tokushou_url = string.Empty;
		kiyaku_url = string.Empty;
		picture_book_url = string.Empty;
		invite_url = string.Empty;
		contact_url = string.Empty;
		update_url = string.Empty;
		credit_url = string.Empty;
		bahamut_url = string.Empty;

		__type = "CommonGetUrl";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_CommonGetUrlResponse(dictionary, this);
		for(;;)
		{
			try
			{
				// A throw while parsing is stored with SetException and ends the loop, which can
				// leave some URL fields at their empty defaults.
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
