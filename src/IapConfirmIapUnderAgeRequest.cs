/*
 * Builds the form POST for iap/ConfirmIapUnderAge.do from a single uuid string, and supplies the
 * response that receives item_id and uniq_id. Create calls the private constructor, which
 * registers RequestFactory and ResponseFactory as the inherited delegates and stores the uuid.
 * RequestFactory forwards the unchanged common URL to RequestFactory_Common, which appends the
 * path, adds the uuid and tags the request "IapConfirmIapUnderAge". ParseResponse steps the shared
 * parse helper, recording any thrown exception through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//アイテム確認画面に遷移した時のAPI
public class IapConfirmIapUnderAgeRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public string	uuid;

	// コンストラクタ
	private IapConfirmIapUnderAgeRequest(
		string	uuid
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		// Stored as given, with no check; RequestFactory_Common later places it in the form.
		this.uuid = uuid;
	}

	// インスタンス作成
	public static IapConfirmIapUnderAgeRequest Create(
		string	uuid
	)
	{
		return new IapConfirmIapUnderAgeRequest(
			uuid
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
		string stURL = stBaseURL + "iap/ConfirmIapUnderAge.do";
		WWWForm wwwForm = new WWWForm();
		// The uuid string is added without conversion, unlike the int and long fields elsewhere,
		// which go through ToString.
		wwwForm.AddField( "uuid", uuid );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapConfirmIapUnderAge", funcs );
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
		// commonURL is passed unchanged, with no https swap.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new IapConfirmIapUnderAgeResponse();
	}
}

// アイテム確認画面に遷移した時のAPI( レスポンスクラス )
public class IapConfirmIapUnderAgeResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public string item_id;
	public string uniq_id;


	public IapConfirmIapUnderAgeResponse()
	{
		// Both start empty rather than null until parsing assigns them; they have the same names
		// as the fields in GoogleStartIapPurchaseGoogleResponse.
		item_id = string.Empty;
		uniq_id = string.Empty;
		__type = "IapConfirmIapUnderAge";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// A failing MoveNext is caught, passed to SetException, and ends the loop without
		// rethrowing.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_IapConfirmIapUnderAgeResponse( dictionary, this );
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
