/*
 * Builds a POST to game/GetUserPresent.do that needs a session and carries no parameters. The
 * constructor registers RequestFactory and ResponseFactory, and Create is the only way to get an
 * instance. RequestFactory sends the common base URL unchanged into RequestFactory_Common, and the
 * reply is parsed into a GameGetUserPresentResponse.
 */
using UnityEngine;

public class GameGetUserPresentRequest : ServerWebRequestFunctions
{
    GameGetUserPresentRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }
    
    public static GameGetUserPresentRequest Create()
    {
        return new GameGetUserPresentRequest();
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/GetUserPresent.do";
        
        // The form is left empty, because this request has no parameters.
        WWWForm wwwForm = new WWWForm();
        
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameGetUserPresent",
            funcs
        );
        
        // This call needs the session, unlike the login and account-registration requests.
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
        // The base URL is used as stored, with no https rewrite.
        string baseURL = NetworkContext.commonURL;
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, baseURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetUserPresentResponse();
    }
}
