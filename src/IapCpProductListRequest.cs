/*
 * Builds the form POST for iap/CpProductList.do from two ints, platform and store, and supplies
 * the response that receives an array of SvProductID. Create calls the private constructor, which
 * registers RequestFactory and ResponseFactory as the inherited delegates and stores both ints.
 * RequestFactory forwards the unchanged common URL to RequestFactory_Common, which appends the
 * path and adds both ints as decimal strings. ParseResponse steps the shared parse helper and
 * hands any exception to SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//アイテム一覧API（CP商品）
public class IapCpProductListRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public int	platform;
	public int	store;

	// コンストラクタ
	private IapCpProductListRequest(
		int	platform,
		int	store
	)
	{
		// Wires this instance's factories into the inherited delegate fields; platform and store
		// are read only later, when the form is built.
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.platform = platform;
		this.store = store;
	}

	// インスタンス作成
	public static IapCpProductListRequest Create(
		int	platform,
		int	store
	)
	{
		return new IapCpProductListRequest(
			platform,
			store
		);
	}

	// ヘルパ関数
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate				rspDelegate,
		ServerResponseDelegate				rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions			funcs,
		string								stBaseURL
	)
	{
		string stURL = stBaseURL + "iap/CpProductList.do";
		WWWForm wwwForm = new WWWForm();
		// Sent in this order as decimal strings: platform 1 and store 2 give "1" and "2", and no
		// range check is made.
		wwwForm.AddField( "platform", platform.ToString() );
		wwwForm.AddField( "store", store.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpProductList", funcs );
		serverRequest.sessionExist = true;
		serverRequest.ServerType = SERVER_TYPE.SIM;
		return serverRequest;
	}

	// リクエストクラス生成
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate			rspDelegate,
		ServerResponseDelegate			rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler		errmsgHandlerFatal,
		ServerWebRequestFunctions		funcs
	)
	{
		// The base URL is used without the https rewrite.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new IapCpProductListResponse();
	}
}

// アイテム一覧API（CP商品）( レスポンスクラス )
public class IapCpProductListResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public SvProductID[] product_list;


	public IapCpProductListResponse()
	{
		// Starts as null, not as an empty array, so readers of product_list should allow for null
		// until the parse helper fills it.
		product_list = null;
		__type = "IapCpProductList";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// Steps the helper one MoveNext at a time. A thrown exception is recorded by SetException
		// and the coroutine then ends normally.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_IapCpProductListResponse( dictionary, this );
		while( true )
		{
			try {
				if( !enumeratorParse.MoveNext() )
				{
					break;
				}
			} catch( System.Exception ex ) {
				SetException( ex );
				break;
			}
			yield return enumeratorParse;
		}
	}
};
