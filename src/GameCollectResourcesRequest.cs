/*
 * Posts a collect-resources call to game/CollectResources.do on the common base URL. Create takes
 * user_product_ids and values as ready-made strings and campaign_id as an int, and RequestFactory
 * copies all three into the form. Nothing here splits, joins or formats those strings, so the
 * caller must pass them in their final form. The response has no fields, and parsing only runs the
 * shared helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCollectResourcesRequest : ServerWebRequestFunctions
{
	public string user_product_ids;
	public string values;
	public int campaign_id;
	private GameCollectResourcesRequest(string user_product_ids, string values, int campaign_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_product_ids = user_product_ids;
		this.values = values;
		this.campaign_id = campaign_id;
	}
	public static GameCollectResourcesRequest Create(string user_product_ids, string values, int campaign_id)
	{
		var requestInstance = new GameCollectResourcesRequest(user_product_ids, values, campaign_id);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "game/CollectResources.do";
		WWWForm wf = new WWWForm();
wf.AddField("user_product_ids", user_product_ids);
wf.AddField("values", values);
// campaign_id is always posted as decimal text, so 0 is sent as "0" rather than left out.
wf.AddField("campaign_id", campaign_id.ToString());
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCollectResources", funcs);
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
		return new GameCollectResourcesResponse();
	}
}

/// <summary>
/// Declares no data. After parsing, callers can only look at base ServerWebResponse state, such as
/// an exception set by ParseResponse.
/// </summary>
public class GameCollectResourcesResponse : ServerWebResponse
{
	public GameCollectResourcesResponse()
	{

		__type = "GameCollectResources";
	}

	public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameCollectResourcesResponse(dictionary, this);
		for(;;)
		{
			try
			{
				// A throwing step is recorded with SetException and ends the loop without
				// rethrowing.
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
