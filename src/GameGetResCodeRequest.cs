/*
 * Builds the request for game/GetResCode.do, posting one integer named res. Create stores it and
 * binds the inherited delegates. RequestFactory supplies NetworkContext.commonURL to
 * RequestFactory_Common, which posts res and sets the session and server flags, while
 * ResponseFactory supplies GameGetResCodeResponse.
 */
using UnityEngine;

/// <summary>
/// リクエストパラメータ.
/// </summary>
public class GameGetResCodeRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Posted as its decimal text; the class places no limit on its value.
    /// </summary>
    public int res;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    private GameGetResCodeRequest(int res)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        // Kept in a public field that is read only when the request is built, so changing it after
        // Create changes what is sent.
        this.res = res;
    }

    /// <summary>
    /// リクエストパラメータ生成.
    /// </summary>
    public static GameGetResCodeRequest Create(int res)
    {
        return new GameGetResCodeRequest(res);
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
        // A game endpoint, joined to the base with no separator, so the base must end with a
        // slash.
        string url = stBaseURL + "game/GetResCode.do";
        WWWForm form = new WWWForm();

        // A res of 404 is posted as "404".
        form.AddField("res", res.ToString());

        ServerWebRequest serverWebRequest = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetResCode", funcs);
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
        // Builds against NetworkContext.commonURL; call RequestFactory_Common directly to use
        // another base.
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
        return new GameGetResCodeResponse();
    }
}
