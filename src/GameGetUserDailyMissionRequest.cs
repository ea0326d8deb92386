/*
 * Requests the daily mission list from "game/GetUserDailyMission.do" with an empty form and
 * supplies GameGetUserDailyMissionResponse for the reply. The request is rebuilt from scratch each
 * time RequestFactory runs, because no state is kept beyond the two delegates.
 */
using UnityEngine;

public class GameGetUserDailyMissionRequest : ServerWebRequestFunctions
{
	private GameGetUserDailyMissionRequest() : base()
	{
		// RequestFactory is an instance method, so the delegate keeps this object alive for as
		// long as it is held.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}
	public static GameGetUserDailyMissionRequest Create()
	{
		return new GameGetUserDailyMissionRequest();
	}
	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
	{
		// The path is joined without a separator, so commonURL needs a trailing "/".
		string url = stBaseURL + "game/GetUserDailyMission.do";
		WWWForm form = new WWWForm();
		ServerWebRequest req = new ServerWebRequest(url,form, rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGetUserDailyMission" , funcs );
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
		return new GameGetUserDailyMissionResponse();
	}
}
