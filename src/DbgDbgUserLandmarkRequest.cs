/*
 * Builds the dbg/DbgUserLandmark.do request from a landmark id, a level and two string flags.
 * Create stores all four and binds the inherited delegates. RequestFactory_Common posts the ints
 * as decimal text and the strings verbatim, then sets the session and server flags.
 * ResponseFactory supplies the DbgDbgUserLandmarkResponse that parses the reply.
 */
using UnityEngine;

public class DbgDbgUserLandmarkRequest : ServerWebRequestFunctions
{
    public int landmark_id;
    public int level;
    /// <summary>
    /// Kept as strings rather than bools, so the exact text the caller passes is what reaches the
    /// server.
    /// </summary>
    public string is_building;
    public string insert;

    private DbgDbgUserLandmarkRequest(int landmark_id, int level, string is_building, string insert)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.landmark_id = landmark_id;
        this.level = level;
        this.is_building = is_building;
        // Values are held in public fields and read only when the request is built.
        this.insert = insert;
    }

    public static DbgDbgUserLandmarkRequest Create(int landmark_id, int level, string is_building, string insert)
    {
        return new DbgDbgUserLandmarkRequest(landmark_id, level, is_building, insert);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserLandmark.do";
        WWWForm form = new WWWForm();

        form.AddField("landmark_id", landmark_id.ToString());
        form.AddField("level", level.ToString());
        // Both strings go to AddField as given; no ToString or formatting is applied to them.
        form.AddField("is_building", is_building);
        form.AddField("insert", insert);

        // The name string matches the __type of DbgDbgUserLandmarkResponse.
        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserLandmark", funcs);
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
        return new DbgDbgUserLandmarkResponse();
    }
}
