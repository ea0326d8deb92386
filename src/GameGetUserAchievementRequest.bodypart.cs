/*
 * Builds the argument-free request for game/GetUserAchievement.do and pairs it with a
 * GameGetUserAchievementResponse. The private constructor, reached only through Create, stores
 * RequestFactory and ResponseFactory as delegates. RequestFactory then passes
 * NetworkContext.commonURL as the base to RequestFactory_Common.
 */
using UnityEngine;

public class GameGetUserAchievementRequest : ServerWebRequestFunctions
{
	private GameGetUserAchievementRequest()
	{
		this.ReqFactoryDelegate = RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
	}
	public static GameGetUserAchievementRequest Create()
	{
		return new GameGetUserAchievementRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stURL = stBaseURL + "game/GetUserAchievement.do";
		WWWForm form = new WWWForm();
		// The name passed here is the same text the paired response stores in __type.
		ServerWebRequest ret = new ServerWebRequest(stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserAchievement", funcs);
		// The form is empty, yet sessionExist is true, unlike the GetBaseData request.
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;
		return ret;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserAchievementResponse();
	}

}
