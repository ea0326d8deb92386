/*
 * Builds the request for game/GetDatetime.do, a game endpoint rather than one under dbg/, with an
 * empty form. Create constructs the instance and binds the inherited delegates. RequestFactory
 * passes NetworkContext.commonURL into RequestFactory_Common, which joins the path and sets the
 * flags, and ResponseFactory supplies the GameGetDatetimeResponse that receives the reply.
 */
using UnityEngine;

/// <summary>
/// リクエストパラメータ.
/// </summary>
public class GameGetDatetimeRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    private GameGetDatetimeRequest()
    {
        // Binding here lets whatever holds this object create both the request and the matching
        // response through the inherited delegates.
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    /// <summary>
    /// リクエストパラメータ生成.
    /// </summary>
    public static GameGetDatetimeRequest Create()
    {
        return new GameGetDatetimeRequest();
    }

    /// <summary>
    /// リクエスト通信生成.
    /// </summary>
    /// <param name="rspDelegate">正常時コールバック.</param>
    /// <param name="rspErrDelegate">エラー時コールバック.</param>
    /// <param name="errmsgHandler">エラーハンドラ.</param>
    /// <param name="funcs">内部生成用.</param>
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
        // Only the path differs from the dbg requests: the base is joined with
        // "game/GetDatetime.do" with no separator added.
        string url = stBaseURL + "game/GetDatetime.do";
        WWWForm form = new WWWForm();


        // The form is passed empty; the name string equals the response's __type.
        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetDatetime", funcs);
        serverWebRequest.sessionExist = true;
        serverWebRequest.ServerType = SERVER_TYPE.SIM;
        return serverWebRequest;
    }

    /// <summary>
    /// リクエスト通信生成.
    /// </summary>
    /// <param name="rspDelegate">正常時コールバック.</param>
    /// <param name="rspErrDelegate">エラー時コールバック.</param>
    /// <param name="errmsgHandler">エラーハンドラ.</param>
    /// <param name="funcs">内部生成用.</param>
    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        // Reads NetworkContext.commonURL at this call, not at Create.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetDatetimeResponse();
    }
}
