/*
 * Builds the dbg/DbgUserAdditionShortcut.do request from a category and an optional array of ids.
 * Create stores both values and binds the inherited delegates. RequestFactory_Common later reads
 * the stored values into the form, posting category once and id once per element. ResponseFactory
 * supplies the DbgDbgUserAdditionShortcutResponse.
 */
using UnityEngine;

public class DbgDbgUserAdditionShortcutRequest : ServerWebRequestFunctions
{
    public int category;
    public int[] id;

    private DbgDbgUserAdditionShortcutRequest(int category, int[] id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.category = category;
        // Keeps the array reference as given, so changes the caller makes to it before the request
        // is built show up in the posted ids.
        this.id = id;
    }

    public static DbgDbgUserAdditionShortcutRequest Create(int category, int[] id)
    {
        return new DbgDbgUserAdditionShortcutRequest(category, id);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserAdditionShortcut.do";
        WWWForm form = new WWWForm();

        form.AddField("category", category.ToString());
        // A null or empty array adds no id field at all; otherwise each element adds its own "id"
        // entry, so {3, 7} posts id=3 and then id=7 in array order.
        if (id != null && id.Length > 0)
        {
            for (int i = 0; i < id.Length; i++)
            {
                form.AddField("id", id[i].ToString());
            }
        }

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserAdditionShortcut", funcs);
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
        return new DbgDbgUserAdditionShortcutResponse();
    }
}
