/*
 * Prepares the form POST to game/ScoutUserItem.do with an integer index and campaign type, and a
 * response with no data fields of its own. Create stores the values. RequestFactory passes the
 * shared base URL to RequestFactory_Common, which builds the form and a ServerWebRequest named to
 * match the response tag. ParseResponse only steps the shared parse helper and records any
 * exception it raises.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameScoutUserItemRequest : ServerWebRequestFunctions
{
	public int index;
	public int campaign_type;
	/// <summary>
	/// Private, so Create is the only way in and always binds both factory delegates.
	/// </summary>
	private GameScoutUserItemRequest(
		int index, int campaign_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.index = index;
		this.campaign_type = campaign_type;
	}
	
	public static GameScoutUserItemRequest Create(
		int index, int campaign_type)
	{
		return new GameScoutUserItemRequest(
		index, campaign_type);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The base URL needs a trailing slash, since "root/" gives "root/game/ScoutUserItem.do".
		string stURL = stBaseURL + "game/ScoutUserItem.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// index 5 and campaign_type 1 are sent as "5" and "1", read at this point rather than at
		// Create.
		form.AddField("index", index.ToString());
		form.AddField("campaign_type", campaign_type.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameScoutUserItem",
		funcs);
		
		reqrsp.sessionExist = true;
		reqrsp.ServerType = SERVER_TYPE.SIM;
		
		return reqrsp;
	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(
		rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameScoutUserItemResponse();
	}
}

public class GameScoutUserItemResponse : ServerWebResponse
{
	
	/// <summary>
	/// Declares no data fields; after parsing, only what the base type holds is available.
	/// </summary>
	public GameScoutUserItemResponse()
	{
		
		__type = "GameScoutUserItem";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameScoutUserItemResponse(
		dictionary, this);
		while(true) {
			try{
				// An exception from MoveNext goes to SetException and stops iteration instead of
				// propagating.
				if(!e.MoveNext()) {break;}
			}
			catch(Exception ex) {
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}
