/*
 * Builds the POST request for game/ReceivePresent.do for one present id plus an is_delete value.
 * Create forwards both to the private constructor, which binds the factory delegates and stores
 * the values. RequestFactory supplies NetworkContext.commonURL, and RequestFactory_Common writes
 * both values into the form before creating the session-bound SIM request.
 */
using UnityEngine;

public class GameReceivePresentRequest : ServerWebRequestFunctions
{
    // user_present_id : long
	public long user_present_id;

    // is_delete : int
	public int is_delete;

    private GameReceivePresentRequest(
        long user_present_id, 
        int is_delete
	)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        // Unlike GameOpenPresentRequest, this takes a single id rather than an array.
        this.user_present_id = user_present_id;
        this.is_delete = is_delete;
    }

    // ファクトリ関数
    public static GameReceivePresentRequest Create(
        long user_present_id, 
        int is_delete
	)
    {
        return new GameReceivePresentRequest(
        user_present_id, 
        is_delete
		);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		string url = stBaseURL + "game/ReceivePresent.do";

        WWWForm form = new WWWForm();
        {
			// Both fields are always sent as ToString text; user_present_id 77 with is_delete 1
			// gives user_present_id=77 and is_delete=1.
			form.AddField( "user_present_id", user_present_id.ToString() );
			form.AddField( "is_delete", is_delete.ToString() );
        }

        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GameReceivePresent", 
            funcs
        );

        // Requires a session and targets the SIM server type.
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;

        return req;
    }

    // リクエスト取得
    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
    }

    // リスポンス取得
    public static ServerWebResponse ResponseFactory()
    {
        return new GameReceivePresentResponse();
    }
}
