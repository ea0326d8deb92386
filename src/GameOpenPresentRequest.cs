/*
 * Builds the POST request for game/OpenPresent.do with a list of present ids. Create passes the
 * array to the private constructor, which also binds RequestFactory and ResponseFactory to the
 * inherited delegates. RequestFactory_Common, reached through RequestFactory with
 * NetworkContext.commonURL, adds one form field per id and returns the session-bound SIM request.
 */
using UnityEngine;

public class GameOpenPresentRequest : ServerWebRequestFunctions
{
    // user_present_id : long[]
	public long[] user_present_id;

    private GameOpenPresentRequest(long[] user_present_id)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        // The array is kept by reference and read only when the form is built.
        this.user_present_id = user_present_id;
    }

    // ファクトリ関数
    public static GameOpenPresentRequest Create(long[] user_present_id)
    {
        return new GameOpenPresentRequest(user_present_id);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		string url = stBaseURL + "game/OpenPresent.do";

        WWWForm form = new WWWForm();
        {
			// When there are no ids, whether the array is null or empty, the form gets no
			// user_present_id field at all.
			if ( user_present_id != null && user_present_id.Length > 0 )
			{
				foreach ( long elem in user_present_id )
				{
					// Every element becomes its own field under the shared name; ids {10, 11, 12}
					// yield three user_present_id fields in that order.
					form.AddField( "user_present_id", elem.ToString() );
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
            "GameOpenPresent", 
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
        return new GameOpenPresentResponse();
    }
}
