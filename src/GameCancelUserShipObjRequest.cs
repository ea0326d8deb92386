/*
 * Prepares the form POST to game/CancelUserShipObj.do with a single long user_ship_obj_id, and a
 * response that holds no data of its own. Create stores the id and binds the factory delegates.
 * RequestFactory supplies the shared base URL to RequestFactory_Common, which builds the form and
 * the ServerWebRequest from the field's current value. ParseResponse only steps the shared parse
 * helper and catches its exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameCancelUserShipObjRequest : ServerWebRequestFunctions
{
	public long user_ship_obj_id;
	/// <summary>
	/// The constructor is private, so instances come only from Create.
	/// </summary>
	private GameCancelUserShipObjRequest(
		long user_ship_obj_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.user_ship_obj_id = user_ship_obj_id;
	}
	
	public static GameCancelUserShipObjRequest Create(
		long user_ship_obj_id)
	{
		return new GameCancelUserShipObjRequest(
		user_ship_obj_id);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		string stURL = stBaseURL + "game/CancelUserShipObj.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// The long id is written in full decimal; 12345678901 is sent as "12345678901".
		form.AddField("user_ship_obj_id", user_ship_obj_id.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameCancelUserShipObj",
		funcs);
		
		// These two assignments run after construction and override any defaults the constructor
		// set.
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
		return new GameCancelUserShipObjResponse();
	}
}

public class GameCancelUserShipObjResponse : ServerWebResponse
{
	
	public GameCancelUserShipObjResponse()
	{
		
		// This tag equals the name passed to ServerWebRequest in RequestFactory_Common.
		__type = "GameCancelUserShipObj";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameCancelUserShipObjResponse(
		dictionary, this);
		// An exception from the helper's MoveNext is handed to SetException and stops iteration
		// instead of propagating to whoever runs this coroutine.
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
