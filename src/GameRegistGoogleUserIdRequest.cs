/*
 * Builds a POST to game/RegistGoogleUserId.do carrying one google_id. The constructor registers
 * RequestFactory and ResponseFactory, and Create is the only way to make an instance.
 * RequestFactory rewrites the common URL to https, RequestFactory_Common fills the form, and the
 * request is sent with the session. The reply is parsed into a GameRegistGoogleUserIdResponse.
 */
using UnityEngine;

public class GameRegistGoogleUserIdRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// This value is read at build time, so it can be changed after Create.
    /// </summary>
    public string		google_id;
    GameRegistGoogleUserIdRequest(string google_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.google_id = google_id;    }
    
    public static GameRegistGoogleUserIdRequest Create(string google_id)
    {
        return new GameRegistGoogleUserIdRequest(google_id);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/RegistGoogleUserId.do";
        
        WWWForm wwwForm = new WWWForm();
        // This is the sole form field, and it is sent unchanged.
        wwwForm.AddField("google_id", google_id);
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameRegistGoogleUserId",
            funcs
        );
        
        // This is true, so the session is attached even though the URL is switched to https, like
        // RegistFbUserId.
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
        return new GameRegistGoogleUserIdResponse();
    }
}
