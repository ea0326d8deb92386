/*
 * Builds the POST for game/Login.do, which carries the account, Facebook and Google ids, the uuid,
 * the password and device details. Create stores all eleven values, and the constructor registers
 * RequestFactory and ResponseFactory with the base class. RequestFactory rewrites the common base
 * URL to https and calls RequestFactory_Common, which copies every field into the form. The
 * request is sent without a session, and the reply is parsed into a GameLoginResponse.
 */
using UnityEngine;

public class GameLoginRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The fields stay public and are read only when the request is built, so a change made after
    /// Create is what gets sent.
    /// </summary>
    public string		account_id;
    public string		fb_user_id;
    public string		google_id;
    public string		uuid;
    public string		password;
    public string		language;
    public string		platform;
    public string		device;
    public string		carrier;
    public int		platform_type;
    public string		noah_id;
    /// <summary>
    /// The constructor is private, so Create is the only entry point, and both factory delegates
    /// are set before the instance is returned.
    /// </summary>
    GameLoginRequest(string account_id, string fb_user_id, string google_id, string uuid, string password, string language, string platform, string device, string carrier, int platform_type, string noah_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.account_id = account_id;        this.fb_user_id = fb_user_id;        this.google_id = google_id;        this.uuid = uuid;        this.password = password;        this.language = language;        this.platform = platform;        this.device = device;        this.carrier = carrier;        this.platform_type = platform_type;        this.noah_id = noah_id;    }
    
    public static GameLoginRequest Create(string account_id, string fb_user_id, string google_id, string uuid, string password, string language, string platform, string device, string carrier, int platform_type, string noah_id)
    {
        return new GameLoginRequest(account_id, fb_user_id, google_id, uuid, password, language, platform, device, carrier, platform_type, noah_id);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        // The path is appended directly, so the base URL has to end with the separator.
        string url = stBaseURL + "game/Login.do";
        
        WWWForm wwwForm = new WWWForm();
        // All eleven fields are added in this order. platform_type is the only one converted from
        // a number, and the string values are passed as they stand.
        wwwForm.AddField("account_id", account_id);        wwwForm.AddField("fb_user_id", fb_user_id);        wwwForm.AddField("google_id", google_id);        wwwForm.AddField("uuid", uuid);        wwwForm.AddField("password", password);        wwwForm.AddField("language", language);        wwwForm.AddField("platform", platform);        wwwForm.AddField("device", device);        wwwForm.AddField("carrier", carrier);        wwwForm.AddField("platform_type", platform_type.ToString());        wwwForm.AddField("noah_id", noah_id);
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "GameLogin",
            funcs
        );
        
        // This is false because the request is made without a session.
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
        return new GameLoginResponse();
    }
}
