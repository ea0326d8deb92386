/*
 * Builds a POST to game/ConcentToKiyaku.do that needs a session and sends an empty form to the
 * plain common base URL. The constructor, reached only through Create, registers RequestFactory
 * and ResponseFactory with the base class. RequestFactory passes NetworkContext.commonURL
 * unchanged to RequestFactory_Common, and the reply is parsed into a GameConcentToKiyakuResponse.
 */
using UnityEngine;

public class GameConcentToKiyakuRequest : ServerWebRequestFunctions
{
    GameConcentToKiyakuRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }
    
    public static GameConcentToKiyakuRequest Create()
    {
        return new GameConcentToKiyakuRequest();
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/ConcentToKiyaku.do";
        
        // No fields are added, so the endpoint path and the session are all the server receives.
        WWWForm wwwForm = new WWWForm();
        
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameConcentToKiyaku",
            funcs
        );
        
        // This is true here, unlike the login and registration requests, which send without a
        // session.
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
        // The base URL is used as stored, with no https rewrite, unlike GameLogin.
        string baseURL = NetworkContext.commonURL;
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, baseURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameConcentToKiyakuResponse();
    }
}
