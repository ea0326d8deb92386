/*
 * Builds the request for the decoration point shop lineup: the private constructor, reached only
 * through Create, registers RequestFactory and ResponseFactory as the base class delegates, and
 * RequestFactory passes the common base URL to RequestFactory_Common, which posts an empty form to
 * a fixed path on the SIM server with a session required.
 */
using UnityEngine;

public class GameGetUserDecorationPointShopLineupRequest : ServerWebRequestFunctions
{
	private GameGetUserDecorationPointShopLineupRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetUserDecorationPointShopLineupRequest Create()
	{
		return new GameGetUserDecorationPointShopLineupRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is inserted, so the base URL must already end with a slash.
		string url = stBaseURL + "game/GetUserDecorationPointShopLineup.do";
		WWWForm form = new WWWForm();
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserDecorationPointShopLineup", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Gives a blank reply object for the parser to fill.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserDecorationPointShopLineupResponse();
	}
}
