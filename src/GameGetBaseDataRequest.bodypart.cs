/*
 * Builds a parameterless request for game/GetBaseData.do with an empty form, and pairs it with a
 * GameGetBaseDataResponse. Create calls the private constructor, which wires the request and
 * response factories as delegates for later use.
 */
using UnityEngine;

public class GameGetBaseDataRequest : ServerWebRequestFunctions
{
	private GameGetBaseDataRequest()
	{
		this.ReqFactoryDelegate = RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
	}
	public static GameGetBaseDataRequest Create()
	{
		return new GameGetBaseDataRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "game/GetBaseData.do";
		// The form is sent with no fields, since this request takes no arguments.
		WWWForm form = new WWWForm();
		ServerWebRequest ret = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetBaseData", funcs);
		// Unlike the other requests here, this one sets sessionExist to false.
		ret.sessionExist = false;
		ret.ServerType = SERVER_TYPE.SIM;
		return ret;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetBaseDataResponse();
	}

}
