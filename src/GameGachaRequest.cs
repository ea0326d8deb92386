/*
 * Builds the POST to game/Gacha.do with no parameters. Create takes no arguments, the constructor
 * only registers the two factory delegates, and RequestFactory_Common sends an empty form. Replies
 * are parsed into GameGachaResponse.
 */
using UnityEngine;

public class GameGachaRequest : ServerWebRequestFunctions
{
    private GameGachaRequest() : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static GameGachaRequest Create()
    {
        return new GameGachaRequest();
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        // No fields are added to the form below, so every call to this endpoint carries the same
        // empty body.
        string stUrl = stBaseURL + "game/Gacha.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "GameGacha", funcs);
        request.sessionExist = true;
        request.ServerType = SERVER_TYPE.SIM;
        return request;
    }

    public ServerWebRequest RequestFactory(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs)
    {
        // The base URL comes from NetworkContext.commonURL, and its scheme is not changed.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new GameGachaResponse();
    }
}
