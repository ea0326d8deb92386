/*
 * Builds a POST to game/DeletePresent.do that needs a session and lists the user_present_id values
 * given to Create. The constructor registers RequestFactory and ResponseFactory. RequestFactory
 * uses the common base URL unchanged, and RequestFactory_Common writes one form field per id. The
 * reply goes into a GameDeletePresentResponse.
 */
using UnityEngine;

public class GameDeletePresentRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The array reference is stored, not copied, so element changes made before the request is
    /// built are sent.
    /// </summary>
    public long[]		user_present_id;
    GameDeletePresentRequest(long[] user_present_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.user_present_id = user_present_id;    }
    
    public static GameDeletePresentRequest Create(long[] user_present_id)
    {
        return new GameDeletePresentRequest(user_present_id);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/DeletePresent.do";
        
        WWWForm wwwForm = new WWWForm();
        // A null or empty array adds no fields, and the request is still built with an empty form.
        if ((user_present_id != null) && (user_present_id.Length > 0))
        {
            foreach (var presentId in user_present_id)
            {
                // The same key repeats once per id, so {5, 9} sends user_present_id=5 and then
                // user_present_id=9, in array order.
                wwwForm.AddField("user_present_id", presentId.ToString());
            }
        }
        
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameDeletePresent",
            funcs
        );
        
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
        string baseURL = NetworkContext.commonURL;
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, baseURL);
    }
    
    public static ServerWebResponse ResponseFactory()
    {
        return new GameDeletePresentResponse();
    }
}
