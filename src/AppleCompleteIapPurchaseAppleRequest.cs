/*
 * Builds the POST to apple/CompleteIapPurchaseApple.do, which carries receipt and transaction data
 * along with lang, platform, store and presentbox. Create stores the seven values, and the private
 * constructor registers RequestFactory and ResponseFactory in the inherited delegate slots. When
 * RequestFactory runs, it switches NetworkContext.commonURL to https and hands off to
 * RequestFactory_Common. That method appends the endpoint path, packs the values into a WWWForm
 * and returns a request that is marked with sessionExist. ResponseFactory supplies the empty
 * AppleCompleteIapPurchaseAppleResponse that the reply is parsed into.
 */
using System;
using System;
using UnityEngine;

public class AppleCompleteIapPurchaseAppleRequest : ServerWebRequestFunctions
{
    public int lang;
    public int platform;
    public int store;
    public string bundle_id;
    public string transaction_id;
    public string receipt_data;
    public int presentbox;

    /// <summary>
    /// The constructor is private, so instances come only through Create. It fills the delegate
    /// slots before it copies the arguments into the public fields that RequestFactory_Common reads
    /// later.
    /// </summary>
    private AppleCompleteIapPurchaseAppleRequest(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox) : base()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.lang = lang;
        this.platform = platform;
        this.store = store;
        this.bundle_id = bundle_id;
        this.transaction_id = transaction_id;
        this.receipt_data = receipt_data;
        this.presentbox = presentbox;
    }

    public static AppleCompleteIapPurchaseAppleRequest Create(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox)
    {
        return new AppleCompleteIapPurchaseAppleRequest(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox);
    }

    public ServerWebRequest RequestFactory_Common(
        ServerResponseDelegate rspDelegate,
        ServerResponseDelegate rspErrDelegate,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
        ServerWebRequestFunctions funcs,
        string stBaseURL)
    {
        string stUrl = stBaseURL + "apple/CompleteIapPurchaseApple.do";

        // init for the calling API.
        WWWForm form = new WWWForm();

        // The four integers are sent as their ToString() text, so a store of 2 goes out as "2".
        // The three strings are added as given.
        form.AddField("lang", lang.ToString());
        form.AddField("platform", platform.ToString());
        form.AddField("store", store.ToString());
        form.AddField("bundle_id", bundle_id);
        form.AddField("transaction_id", transaction_id);
        form.AddField("receipt_data", receipt_data);
        form.AddField("presentbox", presentbox.ToString());
        // make a request obj.
        ServerWebRequest request = new ServerWebRequest(stUrl, form,
            rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
            "AppleCompleteIapPurchaseApple", funcs);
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
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:", "https:"));
    }

    /// <summary>
    /// This method is static and takes no arguments, which lets it sit in RespFactoryDelegate. Each
    /// call returns a new response with default field values.
    /// </summary>
    public static ServerWebResponse ResponseFactory()
    {
        return new AppleCompleteIapPurchaseAppleResponse();
    }
}
