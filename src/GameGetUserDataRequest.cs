/*
 * Requests user data from "game/GetUserData.do" with an empty form, and unlike the per-user lookup
 * it sends no user_id. It supplies GameGetUserDataResponse for the reply and builds the request on
 * NetworkContext.commonURL.
 */
using UnityEngine;

public class GameGetUserDataRequest : ServerWebRequestFunctions
{
	private GameGetUserDataRequest() : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}
	public static GameGetUserDataRequest Create()
	{
		return new GameGetUserDataRequest();
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/GetUserData.do";
		// No fields are added; the empty form is still passed to ServerWebRequest.
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetUserData" , funcs );
		// Every request in this set sets the same session flag and SIM server type.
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
		return new GameGetUserDataResponse();
	}
}
