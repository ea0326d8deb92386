/*
 * Builds the dbg/DbgUserQuest.do request with one string field, clear_all. Create stores it and
 * binds the inherited delegates; RequestFactory_Common posts it verbatim with the session and
 * server flags, and ResponseFactory supplies DbgDbgUserQuestResponse.
 */
using UnityEngine;

public class DbgDbgUserQuestRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// A string, unlike the integer clearall in DbgDbgUserIngameTutorialRequest, so its exact text
    /// is what gets posted.
    /// </summary>
    public string clear_all;

    private DbgDbgUserQuestRequest(string clear_all)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.clear_all = clear_all;
    }

    public static DbgDbgUserQuestRequest Create(string clear_all)
    {
        return new DbgDbgUserQuestRequest(clear_all);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserQuest.do";
        WWWForm form = new WWWForm();

        // Added without conversion; whatever text the caller supplied to Create, or set
        // afterwards, is sent.
        form.AddField("clear_all", clear_all);

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserQuest", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // Reads NetworkContext.commonURL now, so the base current at build time is used.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserQuestResponse();
    }
}
