/*
 * Builds the call that opens an area by its integer id, and the response that carries hero data
 * returned with it. Create stores the id and sets the inherited request and response delegates.
 * The request factory posts the id as text to game/OpenArea.do on the SIM server with the session,
 * and ParseResponse passes the reply to the shared helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOpenAreaRequest : ServerWebRequestFunctions
{
	public int area_id;
	/// <summary>
	/// Private; the object can only be made through Create, which leaves both delegates set.
	/// </summary>
	private  GameOpenAreaRequest(int area_id)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.area_id = area_id;
	}
	public static  GameOpenAreaRequest	Create(int area_id)
	{
		return new GameOpenAreaRequest(area_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/OpenArea.do" ;
		WWWForm form = new WWWForm () ;
		// The id is sent as decimal text; for example, area 12 becomes "12".
		form.AddField("area_id", area_id.ToString()) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameOpenArea", funcs);

		// Relies on the session to tell whose area is being opened.
		webReq.sessionExist = true ;
		webReq.ServerType = SERVER_TYPE.SIM ;
		return webReq ;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static  ServerWebResponse ResponseFactory()
	{
		return new GameOpenAreaResponse();
	}
}

public class GameOpenAreaResponse : ServerWebResponse
{
	public SvUserHeroData hero_data;
	public GameOpenAreaResponse()
	{
		// Created up front so hero_data is never null, even before or after a failed parse.
		hero_data = new SvUserHeroData();
	__type = "GameOpenArea";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameOpenAreaResponse (dictionary, this);
		for (;;) {
			// C# disallows yield return inside a try that has a catch, so the try covers only
			// MoveNext; an exception ends the loop after SetException records it.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
