/*
 * Builds the form POST for common/AccountTransferPasswordRegist.do from an account id, a uuid and
 * a password, and supplies the response object that reads the reply. Instances come only from
 * Create, because the constructor is private. The constructor registers RequestFactory and
 * ResponseFactory as the inherited factory delegates. RequestFactory rewrites the common base URL
 * to https before RequestFactory_Common appends the path and fills the form. The response type
 * declares no fields of its own; it only steps the shared parse helper and records any exception
 * it throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//パスワード登録API
public class CommonAccountTransferPasswordRegistRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public string	account_id;
	public string	uuid;
	public string	password;

	// コンストラクタ
	private CommonAccountTransferPasswordRegistRequest(
		string	account_id,
		string	uuid,
		string	password
	)
	{
		// Binds this instance's RequestFactory and the static ResponseFactory into inherited
		// delegate fields. The three values stored below are read later, when
		// RequestFactory_Common builds the form, not at this point.
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.account_id = account_id;
		this.uuid = uuid;
		this.password = password;
	}

	// インスタンス作成
	public static CommonAccountTransferPasswordRegistRequest Create(
		string	account_id,
		string	uuid,
		string	password
	)
	{
		return new CommonAccountTransferPasswordRegistRequest(
			account_id,
			uuid,
			password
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
		// The base is concatenated as is, so it needs a trailing slash for the path to join
		// correctly: a base ending in "/" gives base + "common/AccountTransferPasswordRegist.do".
		string stURL = stBaseURL + "common/AccountTransferPasswordRegist.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField( "account_id", account_id );
		wwwForm.AddField( "uuid", uuid );
		wwwForm.AddField( "password", password );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransferPasswordRegist", funcs );
		// Set true here, whereas CommonAccountTransferRequest sets it false.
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
		// 他の通信と違いhttpsを経由する
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace( "http:", "https:" ) );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountTransferPasswordRegistResponse();
	}
}

// パスワード登録API( レスポンスクラス )
public class CommonAccountTransferPasswordRegistResponse : ServerWebResponse
{
	public CommonAccountTransferPasswordRegistResponse()
	{
		// Same text as the request name passed to ServerWebRequest in RequestFactory_Common.
		__type = "CommonAccountTransferPasswordRegist";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// MoveNext sits inside the try/catch while the yield stays outside it, because C# does not
		// allow yield return inside a try block that has a catch clause.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_CommonAccountTransferPasswordRegistResponse( dictionary, this );
		while( true )
		{
			try {
				if( !enumeratorParse.MoveNext() )
				{
					break;
				}
			} catch( System.Exception ex ) {
				// The exception goes to SetException instead of propagating, and the loop ends
				// early, so this coroutine finishes normally even when parsing fails.
				SetException( ex );
				break;
			}
			// Yields the inner enumerator itself on each step, so whatever drives this coroutine
			// sees the nested enumerator as the current value.
			yield return enumeratorParse;
		}
	}
};
