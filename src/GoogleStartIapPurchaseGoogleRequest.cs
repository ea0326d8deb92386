/*
 * Builds the form POST for google/StartIapPurchaseGoogle.do from three ints (lang, platform,
 * store) and a string product_id. It also supplies the response that receives
 * need_parental_confirm, item_id and uniq_id. The private constructor, reached through Create,
 * registers RequestFactory and ResponseFactory as the inherited delegates and stores the four
 * values. RequestFactory forwards the unchanged common URL to RequestFactory_Common, which appends
 * the path and fills the form. ParseResponse steps the shared parse helper and records any thrown
 * exception through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Google課金購入開始API
public class GoogleStartIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public int	lang;
	public int	platform;
	public int	store;
	/// <summary>
	/// The only string request value; it is added to the form without conversion.
	/// </summary>
	public string	product_id;

	// コンストラクタ
	private GoogleStartIapPurchaseGoogleRequest(
		int		lang,
		int		platform,
		int		store,
		string	product_id
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.product_id = product_id;
	}

	// インスタンス作成
	public static GoogleStartIapPurchaseGoogleRequest Create(
		int		lang,
		int		platform,
		int		store,
		string	product_id
	)
	{
		return new GoogleStartIapPurchaseGoogleRequest(
			lang,
			platform,
			store,
			product_id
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
		string stURL = stBaseURL + "google/StartIapPurchaseGoogle.do";
		WWWForm wwwForm = new WWWForm();
		// The three ints are sent through ToString in this order, so lang 1, platform 2 and store
		// 3 become "1", "2" and "3".
		wwwForm.AddField( "lang", lang.ToString() );
		wwwForm.AddField( "platform", platform.ToString() );
		wwwForm.AddField( "store", store.ToString() );
		// product_id goes in as is, with no check for empty.
		wwwForm.AddField( "product_id", product_id );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GoogleStartIapPurchaseGoogle", funcs );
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
		// No https rewrite is applied here.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GoogleStartIapPurchaseGoogleResponse();
	}
}

// Google課金購入開始API( レスポンスクラス )
public class GoogleStartIapPurchaseGoogleResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public int		need_parental_confirm;
	public string	item_id;
	public string	uniq_id;


	public GoogleStartIapPurchaseGoogleResponse()
	{
		// need_parental_confirm is an int that starts at 0, and the two strings start empty rather
		// than null, until the parse helper assigns them. item_id and uniq_id share their names
		// with the fields of IapConfirmIapUnderAgeResponse.
		need_parental_confirm = 0;
		item_id = string.Empty;
		uniq_id = string.Empty;
		__type = "GoogleStartIapPurchaseGoogle";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// MoveNext runs inside the try/catch, since C# forbids a yield in that block. An exception
		// goes to SetException and stops the loop.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GoogleStartIapPurchaseGoogleResponse( dictionary, this );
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
