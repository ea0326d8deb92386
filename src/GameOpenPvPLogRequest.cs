/*
 * Builds the POST request for game/OpenPvPLog.do, sending a list of defence log ids. The private
 * constructor keeps the array and binds the factory delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which adds the ids to the form and creates
 * the session-bound SIM request.
 */
using UnityEngine;

public class GameOpenPvPLogRequest : ServerWebRequestFunctions
{
    // defence_log_ids : long[]
	public long[] defence_log_ids;

    private GameOpenPvPLogRequest(long[] defence_log_ids)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        // No copy is made, so the array's contents at the time RequestFactory_Common runs are what
        // get sent.
        this.defence_log_ids = defence_log_ids;
    }

    // ファクトリ関数
    public static GameOpenPvPLogRequest Create(long[] defence_log_ids)
    {
        return new GameOpenPvPLogRequest(defence_log_ids);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		string url = stBaseURL + "game/OpenPvPLog.do";

        WWWForm form = new WWWForm();
        {
			// A null or empty array leaves the form without any defence_log_ids field.
			if ( defence_log_ids != null && defence_log_ids.Length > 0 )
			{
				foreach ( long elem in defence_log_ids )
				{
					// The plural name defence_log_ids is repeated once per id; ids {5, 9} give
					// defence_log_ids=5 and defence_log_ids=9.
					form.AddField( "defence_log_ids", elem.ToString() );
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
            "GameOpenPvPLog", 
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
        return new GameOpenPvPLogResponse();
    }
}
