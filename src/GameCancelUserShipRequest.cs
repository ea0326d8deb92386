/*
 * Prepares the form POST to game/CancelUserShip.do from a long user ship id and an integer grid
 * position, and a response with no fields beyond its type tag. Create stores the three values.
 * RequestFactory_Common, reached through RequestFactory with the shared base URL, formats them
 * into a form and wraps it in a ServerWebRequest named to match the response tag. ParseResponse
 * relays the shared parse helper step by step and records its first exception.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameCancelUserShipRequest : ServerWebRequestFunctions
{
	public long user_ship_id;
	public int pos_x;
	public int pos_y;
	/// <summary>
	/// Reached only through Create, which forwards all three arguments unchanged.
	/// </summary>
	private GameCancelUserShipRequest(
		long user_ship_id, int pos_x, int pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
	}
	
	public static GameCancelUserShipRequest Create(
		long user_ship_id, int pos_x, int pos_y)
	{
		return new GameCancelUserShipRequest(
		user_ship_id, pos_x, pos_y);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The base URL needs a trailing slash: "root/" gives "root/game/CancelUserShip.do".
		string stURL = stBaseURL + "game/CancelUserShip.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// user_ship_id is sent as a long; the two positions are sent as ints, so -2 and 5 become
		// "-2" and "5".
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("pos_x", pos_x.ToString());
		form.AddField("pos_y", pos_y.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameCancelUserShip",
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
		// Called through RespFactoryDelegate; it hands back an unparsed response every time.
		return new GameCancelUserShipResponse();
	}
}

public class GameCancelUserShipResponse : ServerWebResponse
{
	
	/// <summary>
	/// Declares no data fields, so everything this type adds is the type tag and the guarded parse
	/// step.
	/// </summary>
	public GameCancelUserShipResponse()
	{
		
		__type = "GameCancelUserShip";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameCancelUserShipResponse(
		dictionary, this);
		while(true) {
			try{
				// A false result ends the loop normally. A thrown exception ends it through
				// SetException, so the caller sees a finished sequence either way.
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
