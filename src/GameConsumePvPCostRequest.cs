/*
 * Builds the parameterless POST request for game/ConsumePvPCost.do and supplies its response
 * object. Create runs the private constructor, which wires RequestFactory and ResponseFactory into
 * the inherited delegates. RequestFactory then passes NetworkContext.commonURL to
 * RequestFactory_Common, which assembles the ServerWebRequest.
 */
using UnityEngine;

public class GameConsumePvPCostRequest : ServerWebRequestFunctions
{

    private GameConsumePvPCostRequest()
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

    }

    // ファクトリ関数
    public static GameConsumePvPCostRequest Create()
    {
        return new GameConsumePvPCostRequest();

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		// Plain string concatenation, so stBaseURL has to end with a slash or the path fuses onto
		// its last segment.
		string url = stBaseURL + "game/ConsumePvPCost.do";

        // Left empty because this endpoint sends no parameters.
        WWWForm form = new WWWForm();

        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GameConsumePvPCost", 
            funcs
        );

        // Flags the request as needing a session and targets the SIM server type.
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
        return new GameConsumePvPCostResponse();
    }
}
