/*
 * Prepares the form POST to game/ResetUserScoutLineup.do with one integer campaign type, and a
 * response holding two arrays and an integer reset_cp. Create stores the value. RequestFactory
 * sends it through RequestFactory_Common with the shared base URL, which builds the form and the
 * ServerWebRequest. ParseResponse steps the shared parse helper and records any failure. The
 * arrays start null, so readers must check them.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameResetUserScoutLineupRequest : ServerWebRequestFunctions
{
	public int campaign_type;
	/// <summary>
	/// Private, so Create is the only constructor path and always binds both factory delegates.
	/// </summary>
	private GameResetUserScoutLineupRequest(
		int campaign_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.campaign_type = campaign_type;
	}
	
	public static GameResetUserScoutLineupRequest Create(
		int campaign_type)
	{
		return new GameResetUserScoutLineupRequest(
		campaign_type);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The base URL is concatenated directly, so "root/" becomes
		// "root/game/ResetUserScoutLineup.do".
		string stURL = stBaseURL + "game/ResetUserScoutLineup.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("campaign_type", campaign_type.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameResetUserScoutLineup",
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
		return new GameResetUserScoutLineupResponse();
	}
}

public class GameResetUserScoutLineupResponse : ServerWebResponse
{
	public SvUserScoutItemData[] scout_items;
	public SvUserCrewData[] scout_crew_datas;
	public int reset_cp;
	
	public GameResetUserScoutLineupResponse()
	{
		// Unlike the object fields in the other responses, these arrays start null. They stay null
		// if parsing throws before the helper assigns them, so readers must null-check before
		// indexing.
		scout_items = null;
		scout_crew_datas = null;
		// 0 is the value left in place when parsing stops before this field.
		reset_cp = 0;
		
		__type = "GameResetUserScoutLineup";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameResetUserScoutLineupResponse(
		dictionary, this);
		while(true) {
			try{
				// Only MoveNext is guarded, because C# forbids yield return inside a try that has
				// a catch.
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
