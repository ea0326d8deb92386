/*
 * Requests the user's item list from "game/GetUserItem.do" with an empty form and supplies
 * GameGetUserItemResponse to receive the items. The constructor binds the request and response
 * factories, and RequestFactory builds a fresh ServerWebRequest each time it runs.
 */
using UnityEngine;

public class GameGetUserItemRequest : ServerWebRequestFunctions
{
	private GameGetUserItemRequest() : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		// ResponseFactory is static, so the response delegate does not depend on this instance.
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}
	public static GameGetUserItemRequest Create()
	{
		return new GameGetUserItemRequest();
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		// stBaseURL needs a trailing "/", because the path is appended directly.
		string url = stBaseURL + "game/GetUserItem.do";
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetUserItem" , funcs );
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate , 
		ServerResponseDelegate rspErrDelegate	, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, 
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , 
		ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs, NetworkContext.commonURL );
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserItemResponse();
	}
}
