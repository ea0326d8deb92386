/*
 * Builds the POST request for game/DeleteMessageInbox.do, carrying a list of message ids. Create
 * hands the id array to the private constructor. When the request is built, RequestFactory
 * supplies NetworkContext.commonURL, and RequestFactory_Common turns every id into a form field
 * before creating the session-bound SIM request.
 */
using UnityEngine;

public class GameDeleteMessageInboxRequest : ServerWebRequestFunctions
{
    // user_msg_id : long[]
	public long[] user_msg_id;

    private GameDeleteMessageInboxRequest(long[] user_msg_id)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        // Keeps a reference to the caller's array, not a copy, so edits to it before
        // RequestFactory_Common runs end up in the form.
        this.user_msg_id = user_msg_id;
    }

    // ファクトリ関数
    public static GameDeleteMessageInboxRequest Create(long[] user_msg_id)
    {
        return new GameDeleteMessageInboxRequest(user_msg_id);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		string url = stBaseURL + "game/DeleteMessageInbox.do";

        WWWForm form = new WWWForm();
        {
			// A null or empty array adds no field, leaving the form empty.
			if ( user_msg_id != null && user_msg_id.Length > 0 )
			{
				foreach ( long elem in user_msg_id )
				{
					// Each id becomes a separate field under the same name; ids {3, 7} produce
					// user_msg_id=3 and user_msg_id=7 in array order.
					form.AddField( "user_msg_id", elem.ToString() );
				}
			}
        }

        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GameDeleteMessageInbox", 
            funcs
        );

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
        return new GameDeleteMessageInboxResponse();
    }
}
