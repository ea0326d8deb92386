/*
 * Builds a POST to game/SetUserOptions.do that needs a session and carries the two push settings.
 * Create stores the integers, and the constructor registers RequestFactory and ResponseFactory.
 * RequestFactory passes the unmodified common URL to RequestFactory_Common, which writes both
 * values as text form fields. The reply is parsed into a GameSetUserOptionsResponse.
 */
using UnityEngine;

public class GameSetUserOptionsRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Both fields are public and are read only when the form is built, so a value set after Create
    /// is the one sent.
    /// </summary>
    public int		push_stamina;
    public int		push_pvp_cost;
    GameSetUserOptionsRequest(int push_stamina, int push_pvp_cost)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.push_stamina = push_stamina;        this.push_pvp_cost = push_pvp_cost;    }
    
    public static GameSetUserOptionsRequest Create(int push_stamina, int push_pvp_cost)
    {
        return new GameSetUserOptionsRequest(push_stamina, push_pvp_cost);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string url = stBaseURL + "game/SetUserOptions.do";
        
        WWWForm wwwForm = new WWWForm();
        // Both ints are converted with ToString, so, for example, push_stamina 1 and push_pvp_cost
        // 0 are sent as "1" and "0", in that order.
        wwwForm.AddField("push_stamina", push_stamina.ToString());        wwwForm.AddField("push_pvp_cost", push_pvp_cost.ToString());
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameSetUserOptions",
            funcs
        );
        
        // This is true, so the request is sent with the session.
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
        return new GameSetUserOptionsResponse();
    }
}
