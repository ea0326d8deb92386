/*
 * Requests the friend list from "game/GetFriendList.do" with an empty form and supplies
 * GameGetFriendListResponse to hold the result. There are no parameters, so Create takes no
 * arguments and the constructor only binds the two factory delegates.
 */
using UnityEngine;

public class GameGetFriendListRequest : ServerWebRequestFunctions
{
	private GameGetFriendListRequest() : base()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}
	public static GameGetFriendListRequest Create()
	{
		return new GameGetFriendListRequest();
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		string url = stBaseURL + "game/GetFriendList.do";
		// The form stays empty but is still passed to ServerWebRequest.
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetFriendList" , funcs );
		req.sessionExist = true;
		// Each call to RequestFactory builds a new ServerWebRequest, so one functions object can
		// produce repeated requests.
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
		return new GameGetFriendListResponse();
	}
}
