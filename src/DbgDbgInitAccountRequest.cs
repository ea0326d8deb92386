/*
 * Builds the form request for the dbg/DbgInitAccount.do endpoint, which sends no form fields.
 * Create is the only way to get an instance, and the constructor binds the inherited factory
 * delegates. RequestFactory forwards to RequestFactory_Common with NetworkContext.commonURL, which
 * joins the URL and sets the request flags, and ResponseFactory supplies the
 * DbgDbgInitAccountResponse that parses the reply.
 */
using UnityEngine;

public class DbgDbgInitAccountRequest : ServerWebRequestFunctions
{
    private DbgDbgInitAccountRequest()
    {
        // Both delegates point at this class's own methods, so whatever invokes them builds this
        // endpoint's request and its matching response type.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static DbgDbgInitAccountRequest Create()
    {
        return new DbgDbgInitAccountRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // No separator is inserted, so the base must end with its own slash: a base of "A/" gives
        // "A/dbg/DbgInitAccount.do".
        string url = stBaseURL + "dbg/DbgInitAccount.do";
        WWWForm form = new WWWForm();

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgInitAccount", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgInitAccountResponse();
    }
}
