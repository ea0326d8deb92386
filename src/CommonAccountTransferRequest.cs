using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//アカウント引き継ぎ関連API
public class CommonAccountTransferRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public string	account_id;
	public string	uuid;
	public string	password;
	public string	fb_user_id;
	public string	google_id;
	/// <summary>
	/// This is the only non-string request value, so it alone goes through ToString when the form
	/// is built.
	/// </summary>
	public int		platform_type;

	// コンストラクタ
	private CommonAccountTransferRequest(
		string	account_id,
		string	uuid,
		string	password,
		string	fb_user_id,
		string	google_id,
		int		platform_type
	)
	{
		// The delegates are created before the fields are filled, but neither one runs here, so
		// the order does not affect the stored values.
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.account_id = account_id;
		this.uuid = uuid;
		this.password = password;
		this.fb_user_id = fb_user_id;
		this.google_id = google_id;
		this.platform_type = platform_type;
	}

	// インスタンス作成
	public static CommonAccountTransferRequest Create(
		string	account_id,
		string	uuid,
		string	password,
		string	fb_user_id,
		string	google_id,
		int		platform_type
	)
	{
		return new CommonAccountTransferRequest(
			account_id,
			uuid,
			password,
			fb_user_id,
			google_id,
			platform_type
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
		// The base URL given here has already had "http:" rewritten to "https:" by RequestFactory.
		string stURL = stBaseURL + "common/AccountTransfer.do";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField( "account_id", account_id );
		wwwForm.AddField( "uuid", uuid );
		wwwForm.AddField( "password", password );
		wwwForm.AddField( "fb_user_id", fb_user_id );
		wwwForm.AddField( "google_id", google_id );
		// An int such as 2 is sent as the string "2".
		wwwForm.AddField( "platform_type", platform_type.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransfer", funcs );
		// Set false here, unlike every other request in these files, which all set it true.
		serverRequest.sessionExist = false;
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
		return new CommonAccountTransferResponse();
	}
}

// アカウント引き継ぎ関連API( レスポンスクラス )
public class CommonAccountTransferResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public string	account_id;
	public string	account_hash;


	public CommonAccountTransferResponse()
	{
		// Both strings start empty rather than null until the parse helper assigns them.
		account_id = string.Empty;
		account_hash = string.Empty;
		// Matches the request name "CommonAccountTransfer" given to ServerWebRequest.
		__type = "CommonAccountTransfer";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// This is the same stepping loop as the other responses: an exception from MoveNext goes
		// to SetException and stops the iteration.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_CommonAccountTransferResponse( dictionary, this );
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
