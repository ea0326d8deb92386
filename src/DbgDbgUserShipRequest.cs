/*
 * Builds the form POST for the dbg/DbgUserShip.do endpoint and supplies the empty response object
 * that parses its reply. Create is the only way to get an instance, because the constructor is
 * private. Create stores six string values and binds the inherited request and response factory
 * delegates. RequestFactory passes the shared base URL to RequestFactory_Common, which reads the
 * fields only at that moment, so edits made after Create still reach the form. The response's
 * ParseResponse steps the shared parse helper and records any exception it throws instead of
 * letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class DbgDbgUserShipRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Every field here is a string and is added to the form exactly as given, unlike the game
	/// endpoints, which format numbers with ToString.
	/// </summary>
	public string ship_id;
	public string level;
	public string is_building;
	public string pos_x;
	public string pos_y;
	public string insert;
	private DbgDbgUserShipRequest(
		string ship_id, string level, string is_building, string pos_x, string pos_y, string insert)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.ship_id = ship_id;
		this.level = level;
		this.is_building = is_building;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
		this.insert = insert;
	}
	
	public static DbgDbgUserShipRequest Create(
		string ship_id, string level, string is_building, string pos_x, string pos_y, string insert)
	{
		return new DbgDbgUserShipRequest(
		ship_id, level, is_building, pos_x, pos_y, insert);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// The base URL is joined with no separator, so it must end in a slash: a base of "root/"
		// gives "root/dbg/DbgUserShip.do".
		string stURL = stBaseURL + "dbg/DbgUserShip.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("ship_id", (ship_id));
		form.AddField("level", (level));
		form.AddField("is_building", (is_building));
		form.AddField("pos_x", (pos_x));
		form.AddField("pos_y", (pos_y));
		form.AddField("insert", (insert));
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"DbgDbgUserShip",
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
		// RequestFactory_Common is public and accepts any base URL; this overload always supplies
		// NetworkContext.commonURL.
		return RequestFactory_Common(
		rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		// Each call returns a fresh, unparsed response, so no two requests share one result
		// object.
		return new DbgDbgUserShipResponse();
	}
}

public class DbgDbgUserShipResponse : ServerWebResponse
{
	
	public DbgDbgUserShipResponse()
	{
		
		__type = "DbgDbgUserShip";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_DbgDbgUserShipResponse(
		dictionary, this);
		// After each successful step the loop yields the inner enumerator object itself. Once
		// MoveNext returns false or throws, the loop ends and the outer sequence finishes.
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
