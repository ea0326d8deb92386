/*
 * Builds the POST for game/RegistAccount.do from a uuid and device details. Create stores the six
 * values, and the constructor registers RequestFactory and ResponseFactory. RequestFactory
 * rewrites the base URL to https and calls RequestFactory_Common, which puts every field into the
 * form. The request is sent without a session, and the reply, parsed into a
 * GameRegistAccountResponse, carries an account_id.
 */
using UnityEngine;

public class GameRegistAccountRequest : ServerWebRequestFunctions
{
    public string		uuid;
    public string		language;
    public string		platform;
    public int		platform_type;
    public string		device;
    public string		carrier;
    /// <summary>
    /// The constructor is private, so instances exist only through Create, with both factory
    /// delegates already registered.
    /// </summary>
    GameRegistAccountRequest(string uuid, string language, string platform, int platform_type, string device, string carrier)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.uuid = uuid;        this.language = language;        this.platform = platform;        this.platform_type = platform_type;        this.device = device;        this.carrier = carrier;    }
    
    public static GameRegistAccountRequest Create(string uuid, string language, string platform, int platform_type, string device, string carrier)
    {
        return new GameRegistAccountRequest(uuid, language, platform, platform_type, device, carrier);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        // No separator is added, so the base URL must end with one.
        string url = stBaseURL + "game/RegistAccount.do";
        
        WWWForm wwwForm = new WWWForm();
        // The six fields go in this order. platform_type is converted to text, and the strings are
        // passed as given.
        wwwForm.AddField("uuid", uuid);        wwwForm.AddField("language", language);        wwwForm.AddField("platform", platform);        wwwForm.AddField("platform_type", platform_type.ToString());        wwwForm.AddField("device", device);        wwwForm.AddField("carrier", carrier);
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameRegistAccount",
            funcs
        );
        
        // This is false, so the request is sent without a session.
        request.sessionExist = false;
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
        return new GameRegistAccountResponse();
    }
}
