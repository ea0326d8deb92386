/*
 * Prepares the form POST to game/ScoutUseWantedPoster.do with one integer item id, and a response
 * holding a hero object and a used-item object. Create stores the id and binds the factory
 * delegates. RequestFactory_Common, reached through RequestFactory with the shared base URL,
 * formats the id into a form and wraps it in a ServerWebRequest. ParseResponse steps the shared
 * parse helper and keeps any exception on the response.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GameScoutUseWantedPosterRequest : ServerWebRequestFunctions
{
	public int item_id;
	private GameScoutUseWantedPosterRequest(
		int item_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		
		// Read later in RequestFactory_Common, not here, so a change to item_id before the request
		// is built is sent.
		this.item_id = item_id;
	}
	
	public static GameScoutUseWantedPosterRequest Create(
		int item_id)
	{
		return new GameScoutUseWantedPosterRequest(
		item_id);
	}
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		string stURL = stBaseURL + "game/ScoutUseWantedPoster.do";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// item_id 42 is sent as the form field "42".
		form.AddField("item_id", item_id.ToString());
		ServerWebRequest reqrsp = new ServerWebRequest(
		stURL, 
		form, 
		rspDelegate,
		rspErrDelegate,
		errmsgHandler,
		errmsgHandlerFatal,
		"GameScoutUseWantedPoster",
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
		// This overload fixes the base to NetworkContext.commonURL; RequestFactory_Common accepts
		// any base.
		return RequestFactory_Common(
		rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
		funcs, NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameScoutUseWantedPosterResponse();
	}
}

public class GameScoutUseWantedPosterResponse : ServerWebResponse
{
	public SvUserHeroData hero;
	public SvItemData used_item;
	
	public GameScoutUseWantedPosterResponse()
	{
		// Both objects are created before parsing, so they are non-null even when the parse helper
		// throws early.
		hero = new SvUserHeroData();
		used_item = new SvItemData();
		
		__type = "GameScoutUseWantedPoster";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameScoutUseWantedPosterResponse(
		dictionary, this);
		while(true) {
			try{
				// Reaching the end of the helper, or an exception, finishes this sequence; only
				// successful steps are yielded.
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
