/*
 * Builds the dbg/DbgUserItem.do request from an item category, an item id and a count. Create
 * stores the three integers and binds the inherited delegates. RequestFactory_Common posts them as
 * item_category, item_id and num and sets the session and server flags. ResponseFactory supplies
 * DbgDbgUserItemResponse.
 */
using UnityEngine;

public class DbgDbgUserItemRequest : ServerWebRequestFunctions
{
    public int item_category;
    public int item_id;
    /// <summary>
    /// Posted as num; no lower or upper bound is enforced here, so zero or negative values are sent
    /// unchanged.
    /// </summary>
    public int num;

    private DbgDbgUserItemRequest(int item_category, int item_id, int num)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.item_category = item_category;
        this.item_id = item_id;
        this.num = num;
    }

    public static DbgDbgUserItemRequest Create(int item_category, int item_id, int num)
    {
        return new DbgDbgUserItemRequest(item_category, item_id, num);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        string url = stBaseURL + "dbg/DbgUserItem.do";
        WWWForm form = new WWWForm();

        // Each integer becomes its decimal text, so category 2, id 15, num 100 post "2", "15" and
        // "100".
        form.AddField("item_category", item_category.ToString());
        form.AddField("item_id", item_id.ToString());
        form.AddField("num", num.ToString());

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserItem", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // Builds against NetworkContext.commonURL as read at this moment.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new DbgDbgUserItemResponse();
    }
}
