/*
 * Prepares the form POST to game/BuildUserShipObj.do from three numeric values and the response
 * that receives a long user_ship_obj_id. Create fills the fields and binds the factory delegates.
 * RequestFactory_Common formats each field with ToString and wraps the form in a ServerWebRequest.
 * That request is tagged with the same name the response stores in __type. ParseResponse drives
 * the shared parse helper and keeps its failures on the response through SetException rather than
 * rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameBuildUserShipObjRequest : ServerWebRequestFunctions
{
	public int ship_obj_id;
	/// <summary>
	/// user_ship_id is a long, so ids beyond the int range are still formatted in full; 5000000000
	/// is sent as "5000000000".
	/// </summary>
	public long user_ship_id;
	public int index;
	private GameBuildUserShipObjRequest(
		int ship_obj_id, long user_ship_id, int index)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.ship_obj_id = ship_obj_id;
		this.user_ship_id = user_ship_id;
		this.index = index;
	}
	
	public static GameBuildUserShipObjRequest Create(
		int ship_obj_id, long user_ship_id, int index)
	{
		return new GameBuildUserShipObjRequest(
		ship_obj_id, user_ship_id, index);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		string stURL = stBaseURL + "game/BuildUserShipObj.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// The fields are read here, when the request is built, not when Create ran.
		form.AddField("ship_obj_id", ship_obj_id.ToString());
		form.AddField("user_ship_id", user_ship_id.ToString());
		form.AddField("index", index.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameBuildUserShipObj",
		funcs);
		
		// Both properties are assigned after construction, so they replace whatever the
		// ServerWebRequest constructor set.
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
		return new GameBuildUserShipObjResponse();
	}
}

public class GameBuildUserShipObjResponse : ServerWebResponse
{
	public long user_ship_obj_id;
	
	public GameBuildUserShipObjResponse()
	{
		// Starts at 0, so if parsing fails before the helper assigns it, the caller reads 0 rather
		// than a real id.
		user_ship_obj_id = 0;
		
		__type = "GameBuildUserShipObj";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameBuildUserShipObjResponse(
		dictionary, this);
		// An exception from the helper ends the sequence early, leaving any fields it had not
		// reached at their constructor defaults.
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
