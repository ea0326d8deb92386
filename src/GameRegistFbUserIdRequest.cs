/*
 * Builds a POST to game/RegistFbUserId.do carrying one fb_user_id. The constructor registers
 * RequestFactory and ResponseFactory. RequestFactory rewrites the base URL to https before calling
 * RequestFactory_Common, and the request is sent with the session. The reply is parsed into a
 * GameRegistFbUserIdResponse.
 */
using UnityEngine;

public class GameRegistFbUserIdRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// This value is read when the request is built, not at Create.
    /// </summary>
    public string		fb_user_id;
    GameRegistFbUserIdRequest(string fb_user_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.fb_user_id = fb_user_id;    }
    
    public static GameRegistFbUserIdRequest Create(string fb_user_id)
    {
        return new GameRegistFbUserIdRequest(fb_user_id);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/RegistFbUserId.do";
        
        WWWForm wwwForm = new WWWForm();
        // This is the only field, and it is added as given.
        wwwForm.AddField("fb_user_id", fb_user_id);
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameRegistFbUserId",
            funcs
        );
        
        // This request uses both the session and the https base, unlike the other requests in this
        // document, which use only one of them.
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
        string secureURL = NetworkContext.commonURL.Replace("http:", "https:");
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, secureURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameRegistFbUserIdResponse();
    }
}
