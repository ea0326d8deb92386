/*
 * Builds the POST request for game/ReadyPvPBattle.do with a revenge log id and a ready count.
 * Create forwards both values to the private constructor, which stores them and binds the factory
 * delegates. When the request is needed, RequestFactory hands NetworkContext.commonURL to
 * RequestFactory_Common, which writes both values into the form and builds the session-bound SIM
 * request.
 */
using UnityEngine;

public class GameReadyPvPBattleRequest : ServerWebRequestFunctions
{
    // revenge_log_id : long
	public long revenge_log_id;

    // ready_count : int
	public int ready_count;

    private GameReadyPvPBattleRequest(
        long revenge_log_id, 
        int ready_count
	)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.revenge_log_id = revenge_log_id;
        this.ready_count = ready_count;
    }

    // ファクトリ関数
    public static GameReadyPvPBattleRequest Create(
        long revenge_log_id, 
        int ready_count
	)
    {
        return new GameReadyPvPBattleRequest(
        revenge_log_id, 
        ready_count
		);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		// Plain concatenation onto stBaseURL, which must supply the trailing slash.
		string url = stBaseURL + "game/ReadyPvPBattle.do";

        WWWForm form = new WWWForm();
        {
			// Both values are always sent; for revenge_log_id 0 and ready_count 2, the form
			// carries revenge_log_id=0 and ready_count=2.
			form.AddField( "revenge_log_id", revenge_log_id.ToString() );
			form.AddField( "ready_count", ready_count.ToString() );
        }

        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GameReadyPvPBattle", 
            funcs
        );

        // Marked session-bound and directed to the SIM server type.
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
        return new GameReadyPvPBattleResponse();
    }
}
