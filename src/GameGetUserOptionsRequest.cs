/*
 * Builds a POST to game/GetUserOptions.do that needs a session and has an empty form. The
 * constructor, used only through Create, registers RequestFactory and ResponseFactory.
 * RequestFactory passes NetworkContext.commonURL as it stands to RequestFactory_Common, and the
 * reply is parsed into a GameGetUserOptionsResponse.
 */
using UnityEngine;

public class GameGetUserOptionsRequest : ServerWebRequestFunctions
{
    GameGetUserOptionsRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }
    
    public static GameGetUserOptionsRequest Create()
    {
        return new GameGetUserOptionsRequest();
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/GetUserOptions.do";
        
        // Nothing is added, so the server receives only the path and the session.
        WWWForm wwwForm = new WWWForm();
        
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameGetUserOptions",
            funcs
        );
        
        // This is true, so the request goes out with the session, like the other game/ calls here
        // that come after login.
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
        // The base URL is not rewritten to https for this request.
        string baseURL = NetworkContext.commonURL;
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, baseURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetUserOptionsResponse();
    }
}
