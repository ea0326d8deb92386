/*
 * Builds the expedition reset request: Create goes through the private constructor that wires both
 * factory delegates, and RequestFactory_Common, handed the common base URL, posts an empty form to
 * the reset path on the SIM server with a session required.
 */
using UnityEngine;

public class GameResetUserExpeditionRequest : ServerWebRequestFunctions
{
	private GameResetUserExpeditionRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameResetUserExpeditionRequest Create()
	{
		return new GameResetUserExpeditionRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL is joined with no separator.
		string url = stBaseURL + "game/ResetUserExpedition.do";
		// The form stays empty; the call carries no parameters.
		WWWForm form = new WWWForm();
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameResetUserExpedition", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// Blank reply for the parser to fill.
		return new GameResetUserExpeditionResponse();
	}
}
