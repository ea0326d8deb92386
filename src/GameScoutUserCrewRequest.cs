/*
 * Prepares the form POST to game/ScoutUserCrew.do with an integer index and campaign type, and a
 * response carrying one crew object. Create stores both values. RequestFactory passes the shared
 * base URL to RequestFactory_Common, which converts the values to text, adds them to a form and
 * wraps it in a ServerWebRequest. ParseResponse drives the shared parse helper and records its
 * failure instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameScoutUserCrewRequest : ServerWebRequestFunctions
{
	public int index;
	public int campaign_type;
	/// <summary>
	/// The constructor is private, so all instances come from Create with both factory delegates
	/// already bound.
	/// </summary>
	private GameScoutUserCrewRequest(
		int index, int campaign_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.index = index;
		this.campaign_type = campaign_type;
	}
	
	public static GameScoutUserCrewRequest Create(
		int index, int campaign_type)
	{
		return new GameScoutUserCrewRequest(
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
		// The base URL must end in a slash: "root/" yields "root/game/ScoutUserCrew.do".
		string stURL = stBaseURL + "game/ScoutUserCrew.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// index 0 and campaign_type 2 go out as "0" and "2"; no range check is made on either
		// value.
		form.AddField("index", index.ToString());
		form.AddField("campaign_type", campaign_type.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameScoutUserCrew",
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
		return new GameScoutUserCrewResponse();
	}
}

public class GameScoutUserCrewResponse : ServerWebResponse
{
	public SvUserCrewData crew;
	
	public GameScoutUserCrewResponse()
	{
		// crew exists from construction, so it is non-null even if parsing fails before filling
		// it.
		crew = new SvUserCrewData();
		
		__type = "GameScoutUserCrew";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameScoutUserCrewResponse(
		dictionary, this);
		while(true) {
			try{
				// Only MoveNext is guarded, because C# disallows yield return inside a try with a
				// catch.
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
