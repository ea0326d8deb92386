/*
 * Prepares the form POST to game/ScoutUserHero.do with an integer index and campaign type, and a
 * response carrying one hero object. Create stores the values and binds the factory delegates.
 * RequestFactory_Common, reached through RequestFactory with the shared base URL, turns the fields
 * into form text and builds a ServerWebRequest. Its name argument matches the response's __type.
 * ParseResponse steps the shared parse helper and records its first exception.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameScoutUserHeroRequest : ServerWebRequestFunctions
{
	public int index;
	public int campaign_type;
	private GameScoutUserHeroRequest(
		int index, int campaign_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.index = index;
		this.campaign_type = campaign_type;
	}
	
	public static GameScoutUserHeroRequest Create(
		int index, int campaign_type)
	{
		return new GameScoutUserHeroRequest(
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
		// Joined without a separator: "root/" becomes "root/game/ScoutUserHero.do".
		string stURL = stBaseURL + "game/ScoutUserHero.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// Values are formatted when the request is built, so index 1 and campaign_type 0 are sent
		// as "1" and "0".
		form.AddField("index", index.ToString());
		form.AddField("campaign_type", campaign_type.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameScoutUserHero",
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
		// The base URL is always NetworkContext.commonURL here; other bases require calling
		// RequestFactory_Common directly.
		return RequestFactory_Common(
		rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameScoutUserHeroResponse();
	}
}

public class GameScoutUserHeroResponse : ServerWebResponse
{
	public SvUserHeroData hero;
	
	public GameScoutUserHeroResponse()
	{
		// Created up front, so hero is non-null even when the parse helper throws before assigning
		// its contents.
		hero = new SvUserHeroData();
		
		__type = "GameScoutUserHero";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameScoutUserHeroResponse(
		dictionary, this);
		while(true) {
			// Each successful step yields the inner enumerator itself. A false MoveNext or an
			// exception ends the loop.
			try{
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
