/*
 * Builds a profile lookup for one user. Create stores the user_id, and RequestFactory posts it to
 * game/GetProfile.do on the common base URL with sessionExist set and the SIM server type.
 * ResponseFactory hands back a new GameGetProfileResponse for the parser to fill.
 */
using UnityEngine;

public class GameGetProfileRequest : ServerWebRequestFunctions
{
	public int user_id;
	private GameGetProfileRequest(int user_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
	}
	public static GameGetProfileRequest Create(int user_id)
	{
		var requestInstance = new GameGetProfileRequest(user_id);
		return requestInstance;
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "game/GetProfile.do";
		WWWForm wf = new WWWForm();
// The int id is sent as decimal text, so 42 becomes "42".
wf.AddField("user_id", user_id.ToString());
		ServerWebRequest req = new ServerWebRequest(stURL, wf, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetProfile", funcs);
req.sessionExist = true;
req.ServerType = SERVER_TYPE.SIM;
		return req;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory fixes the base to NetworkContext.commonURL; calling RequestFactory_Common
		// directly allows any other base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,  NetworkContext.commonURL);
	}
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetProfileResponse();
	}
}
