/*
 * Builds the POST to apple/StartIapPurchaseApple.do, which sends a product_id with the lang,
 * platform and store codes. Create stores the four values, and the constructor registers
 * RequestFactory and ResponseFactory as the base class's delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which assembles the form and the request.
 * Replies are parsed into AppleStartIapPurchaseAppleResponse.
 */
using UnityEngine;

public class AppleStartIapPurchaseAppleRequest : ServerWebRequestFunctions
{
    public int lang;
    public int platform;
    public int store;
    public string product_id;

    /// <summary>
    /// Both delegates are set before the fields, all on one object, so the factories later read
    /// exactly the values given to Create.
    /// </summary>
    private AppleStartIapPurchaseAppleRequest(int lang, int platform, int store, string product_id) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.lang = lang;
        this.platform = platform;
        this.store = store;
        this.product_id = product_id;
    }

    public static AppleStartIapPurchaseAppleRequest Create(int lang, int platform, int store, string product_id)
    {
        return new AppleStartIapPurchaseAppleRequest(lang, platform, store, product_id);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "apple/StartIapPurchaseApple.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // The integers go out as ToString() text, and product_id is added as given.
        form.AddField("lang", lang.ToString());
        form.AddField("platform", platform.ToString());
        form.AddField("store", store.ToString());
        form.AddField("product_id", product_id);
        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "AppleStartIapPurchaseApple", funcs);
        // Marks the request as needing a session and routes it to SERVER_TYPE.SIM. Each request
        // class in these files sets the same two values.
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
        // Unlike the completion call, this one uses the base URL as it is, so the scheme stays
        // whatever commonURL holds.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new AppleStartIapPurchaseAppleResponse();
    }
}
