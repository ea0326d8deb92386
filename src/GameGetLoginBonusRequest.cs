/*
 * Builds a POST to game/GetLoginBonus.do that needs a session and carries no form fields. Create
 * returns an instance whose constructor registers RequestFactory and ResponseFactory.
 * RequestFactory hands the unmodified common base URL to RequestFactory_Common, and the reply is
 * parsed into a GameGetLoginBonusResponse.
 */
using UnityEngine;

public class GameGetLoginBonusRequest : ServerWebRequestFunctions
{
    GameGetLoginBonusRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }
    
    public static GameGetLoginBonusRequest Create()
    {
        return new GameGetLoginBonusRequest();
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/GetLoginBonus.do";
        
        // The form stays empty, because this request has no parameters.
        WWWForm wwwForm = new WWWForm();
        
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameGetLoginBonus",
            funcs
        );
        
        // This request depends on the session being present, unlike GameLogin and
        // GameRegistAccount.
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
        // The plain common URL is used here, with no https rewrite.
        string baseURL = NetworkContext.commonURL;
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, baseURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetLoginBonusResponse();
    }
}
