/*
 * Builds the POST request for game/PurchaseProduct.do, sending a product id and a campaign id.
 * Create passes both ints to the private constructor, which binds the factory delegates and stores
 * the values in public fields. RequestFactory_Common reads those fields when the request is built,
 * using NetworkContext.commonURL from RequestFactory as the base.
 */
using UnityEngine;

public class GamePurchaseProductRequest : ServerWebRequestFunctions
{
    // product_id : int
	public int product_id;

    // campaign_id : int
	public int campaign_id;

    private GamePurchaseProductRequest(
        int product_id, 
        int campaign_id
	)
    {
        this.ReqFactoryDelegate = RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;

        this.product_id = product_id;
        this.campaign_id = campaign_id;
    }

    // ファクトリ関数
    public static GamePurchaseProductRequest Create(
        int product_id, 
        int campaign_id
	)
    {
        // Both parameters are adjacent ints, so passing them in the wrong order compiles without
        // error.
        return new GamePurchaseProductRequest(
        product_id, 
        campaign_id
		);

    }

    // サーバのエンドポイントURLを指定してリクエスト作成
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
    {
		string url = stBaseURL + "game/PurchaseProduct.do";

        WWWForm form = new WWWForm();
        {
			// Both ints are always sent, zero included; product_id 3 with campaign_id 0 gives
			// product_id=3 and campaign_id=0.
			form.AddField( "product_id", product_id.ToString() );
			form.AddField( "campaign_id", campaign_id.ToString() );
        }

        ServerWebRequest req = new ServerWebRequest(
            url, 
            form, 
			rspDelegate, 
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
            "GamePurchaseProduct", 
            funcs
        );

        // Session required and SIM server type, as in the sibling requests.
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
        return new GamePurchaseProductResponse();
    }
}
