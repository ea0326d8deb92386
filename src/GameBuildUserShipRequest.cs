/*
 * Prepares the form POST to game/BuildUserShip.do carrying an integer ship id and grid position,
 * and the response that receives the new long user_ship_id. Create stores the three values.
 * RequestFactory passes the shared base URL to RequestFactory_Common, which turns each value into
 * text and wraps the form in a ServerWebRequest. The response starts with a zero id and fills it
 * only through the shared parse helper, which ParseResponse steps one move at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameBuildUserShipRequest : ServerWebRequestFunctions
{
	public int ship_id;
	public int pos_x;
	public int pos_y;
	private GameBuildUserShipRequest(
		int ship_id, int pos_x, int pos_y)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.ship_id = ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
	}
	
	public static GameBuildUserShipRequest Create(
		int ship_id, int pos_x, int pos_y)
	{
		return new GameBuildUserShipRequest(
		ship_id, pos_x, pos_y);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The base URL must end in a slash, because the path is appended directly: "root/" becomes
		// "root/game/BuildUserShip.do".
		string stURL = stBaseURL + "game/BuildUserShip.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// Numbers are sent as their ToString text; pos_x 4 and pos_y 7 go out as the form fields
		// "4" and "7".
		form.AddField("ship_id", ship_id.ToString());
		form.AddField("pos_x", pos_x.ToString());
		form.AddField("pos_y", pos_y.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameBuildUserShip",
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
		return new GameBuildUserShipResponse();
	}
}

public class GameBuildUserShipResponse : ServerWebResponse
{
	public long user_ship_id;
	
	public GameBuildUserShipResponse()
	{
		// 0 is the value left in place when parsing throws before reaching this field.
		user_ship_id = 0;
		
		__type = "GameBuildUserShip";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameBuildUserShipResponse(
		dictionary, this);
		// MoveNext is the only call inside try, because a yield return cannot appear in a try
		// block that has a catch; the yield therefore sits outside.
		while(true) {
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
