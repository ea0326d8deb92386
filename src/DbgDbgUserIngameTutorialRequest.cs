/*
 * Builds the dbg/DbgUserIngameTutorial.do request with a single integer, clearall. Create stores
 * it and binds the inherited delegates, RequestFactory_Common posts it with the session and server
 * flags set, and ResponseFactory supplies the matching DbgDbgUserIngameTutorialResponse.
 */
using UnityEngine;

public class DbgDbgUserIngameTutorialRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Sent as an integer, unlike DbgDbgUserQuestRequest, whose similar clear_all field is a
    /// string.
    /// </summary>
    public int clearall;

    private DbgDbgUserIngameTutorialRequest(int clearall)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.clearall = clearall;
    }

    public static DbgDbgUserIngameTutorialRequest Create(int clearall)
    {
        return new DbgDbgUserIngameTutorialRequest(clearall);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserIngameTutorial.do";
        WWWForm form = new WWWForm();

        // Posted as its decimal text, so 1 becomes "1"; nothing here limits it to particular
        // values.
        form.AddField("clearall", clearall.ToString());

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserIngameTutorial", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // Uses NetworkContext.commonURL as the base; callers needing another base call
        // RequestFactory_Common directly.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserIngameTutorialResponse();
    }
}
