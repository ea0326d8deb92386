/*
 * Prepares the form POST to game/PurchasePremiumItem.do with an integer lineup id and campaign
 * type, and a response whose result object exists before any parsing. Create stores the two values
 * and binds the factory delegates. RequestFactory passes the shared base URL to
 * RequestFactory_Common, which builds the form from the fields at call time. ParseResponse steps
 * the shared parse helper and turns any exception into a recorded error.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GamePurchasePremiumItemRequest : ServerWebRequestFunctions
{
	public int lineup_id;
	public int campaign_type;
	private GamePurchasePremiumItemRequest(
		int lineup_id, int campaign_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		this.lineup_id = lineup_id;
		this.campaign_type = campaign_type;
	}
	
	public static GamePurchasePremiumItemRequest Create(
		int lineup_id, int campaign_type)
	{
		return new GamePurchasePremiumItemRequest(
		lineup_id, campaign_type);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		string stURL = stBaseURL + "game/PurchasePremiumItem.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// lineup_id 3 and campaign_type 1 are sent as the text fields "3" and "1".
		form.AddField("lineup_id", lineup_id.ToString());
		form.AddField("campaign_type", campaign_type.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GamePurchasePremiumItem",
		funcs);
		
		// Like every request in this document, it is flagged with sessionExist and the SIM server
		// type.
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
		// Fields are read only when this runs, so a change after Create is what gets sent.
		return RequestFactory_Common(
		rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchasePremiumItemResponse();
	}
}

public class GamePurchasePremiumItemResponse : ServerWebResponse
{
	public SvUserPremiumItemData result;
	
	public GamePurchasePremiumItemResponse()
	{
		// result is allocated up front, so it is never null after construction even if parsing
		// throws before filling it. Its members keep their own defaults in that case.
		result = new SvUserPremiumItemData();
		
		__type = "GamePurchasePremiumItem";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GamePurchasePremiumItemResponse(
		dictionary, this);
		while(true) {
			try{
				// Any exception here is recorded on this response rather than thrown to the code
				// running the coroutine.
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
