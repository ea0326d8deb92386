/*
 * Builds the POST for the dbg/DbgRegistAccount.do endpoint, which carries a uuid, a dbg_account_id
 * and details about the device. Create stores the values, and the constructor registers
 * RequestFactory and ResponseFactory with the base class as its delegates. When RequestFactory is
 * called, it rewrites the common base URL to https and passes it to RequestFactory_Common, which
 * copies the stored fields into a form. The request is sent without a session, and its reply is
 * read into a DbgDbgRegistAccountResponse.
 */
using UnityEngine;

public class DbgDbgRegistAccountRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// The public fields are read only when the request is built, so a field changed after Create
    /// is sent with its new value.
    /// </summary>
    public string		uuid;
    public string		dbg_account_id;
    public string		language;
    public string		platform;
    public int		platform_type;
    public string		device;
    public string		carrier;
    /// <summary>
    /// The constructor is private, so instances come only from Create, and each one already has
    /// both factory delegates set.
    /// </summary>
    DbgDbgRegistAccountRequest(string uuid, string dbg_account_id, string language, string platform, int platform_type, string device, string carrier)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.uuid = uuid;        this.dbg_account_id = dbg_account_id;        this.language = language;        this.platform = platform;        this.platform_type = platform_type;        this.device = device;        this.carrier = carrier;    }
    
    public static DbgDbgRegistAccountRequest Create(string uuid, string dbg_account_id, string language, string platform, int platform_type, string device, string carrier)
    {
        return new DbgDbgRegistAccountRequest(uuid, dbg_account_id, language, platform, platform_type, device, carrier);
    }
    
    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        // The path is appended with no separator, so stBaseURL has to end where the path begins,
        // for example with a trailing slash.
        string url = stBaseURL + "dbg/DbgRegistAccount.do";
        
        WWWForm wwwForm = new WWWForm();
        // platform_type is the only number here and is turned into text. The other values are
        // added as they stand, in this order.
        wwwForm.AddField("uuid", uuid);        wwwForm.AddField("dbg_account_id", dbg_account_id);        wwwForm.AddField("language", language);        wwwForm.AddField("platform", platform);        wwwForm.AddField("platform_type", platform_type.ToString());        wwwForm.AddField("device", device);        wwwForm.AddField("carrier", carrier);
        ServerWebRequest request = new ServerWebRequest(
            url,
            wwwForm,
            rspDelegate,
            rspErrDelegate,
            errmsgHandler,
            errmsgHandlerFatal,
            "DbgDbgRegistAccount",
            funcs
        );
        
        // This is false here, as in GameLogin and GameRegistAccount, while the in-game requests in
        // this document set it to true.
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
        return new DbgDbgRegistAccountResponse();
    }
}
