/*
 * Builds the POST to dbg/DbgCpShopExec.do, which carries platform, store and product_id. It
 * follows the same Create, delegate and RequestFactory_Common pattern as the other request
 * classes. No lang field is sent, and RequestFactory uses NetworkContext.commonURL without
 * changing its scheme.
 */
using UnityEngine;

public class DbgDbgCpShopExecRequest : ServerWebRequestFunctions
{
    public int platform;
    public int store;
    public string product_id;

    /// <summary>
    /// Sets the two delegates first, then copies the three arguments that RequestFactory_Common
    /// reads when it builds the request.
    /// </summary>
    private DbgDbgCpShopExecRequest(int platform, int store, string product_id) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.platform = platform;
        this.store = store;
        this.product_id = product_id;
    }

    public static DbgDbgCpShopExecRequest Create(int platform, int store, string product_id)
    {
        return new DbgDbgCpShopExecRequest(platform, store, product_id);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "dbg/DbgCpShopExec.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        form.AddField("platform", platform.ToString());
        form.AddField("store", store.ToString());
        // product_id is added as given, while the two integers are turned into text first.
        form.AddField("product_id", product_id);
        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "DbgDbgCpShopExec", funcs);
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
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgCpShopExecResponse();
    }
}
