/*
 * Builds the form request for the dbg/DbgRankingCommand.do endpoint with an empty form. Create
 * constructs the instance and binds the inherited delegates; RequestFactory passes
 * NetworkContext.commonURL into RequestFactory_Common, which joins the URL and sets the flags.
 * ResponseFactory pairs the request with a new DbgDbgRankingCommandResponse.
 */
using UnityEngine;

public class DbgDbgRankingCommandRequest : ServerWebRequestFunctions
{
    private DbgDbgRankingCommandRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static DbgDbgRankingCommandRequest Create()
    {
        return new DbgDbgRankingCommandRequest();
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgRankingCommand.do";
        WWWForm form = new WWWForm();

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgRankingCommand", funcs);
        // Sets sessionExist and the SIM server type, the same two settings every request class in
        // this group applies before returning.
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // NetworkContext.commonURL is read at this call, not at Create, so the base in effect when
        // the request is built is the one used.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgRankingCommandResponse();
    }
}
