/*
 * Builds the dbg/DbgUserRanking.do request from a user id, a point value and a string flag. Create
 * stores the three values and binds the inherited delegates. RequestFactory_Common posts them as
 * user_id, point and insert, then sets the session and server flags. ResponseFactory supplies
 * DbgDbgUserRankingResponse.
 */
using UnityEngine;

public class DbgDbgUserRankingRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// A long, unlike the int ids elsewhere in this group, so values beyond int range can be sent.
    /// </summary>
    public long user_id;
    public int point;
    public string insert;

    private DbgDbgUserRankingRequest(long user_id, int point, string insert)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.user_id = user_id;
        this.point = point;
        this.insert = insert;
    }

    public static DbgDbgUserRankingRequest Create(long user_id, int point, string insert)
    {
        return new DbgDbgUserRankingRequest(user_id, point, insert);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserRanking.do";
        WWWForm form = new WWWForm();

        // The full 64-bit value is written as decimal text, so 12345678901 posts as "12345678901",
        // which would not fit in an int.
        form.AddField("user_id", user_id.ToString());
        form.AddField("point", point.ToString());
        // insert is posted verbatim, with no conversion.
        form.AddField("insert", insert);

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserRanking", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // Supplies NetworkContext.commonURL as the base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserRankingResponse();
    }
}
