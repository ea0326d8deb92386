/*
 * Builds the form POST for game/CancelUserLandmark.do, naming its target by a single long
 * user_landmark_id, and supplies a response type with no fields. Create calls the private
 * constructor, which registers RequestFactory and ResponseFactory as the inherited delegates
 * before storing the id. RequestFactory hands the unchanged common URL to RequestFactory_Common.
 * That method appends the path, fills one form field and tags the request
 * "GameCancelUserLandmark". The response only steps the shared parse helper and sends any
 * exception to SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//キャンセルAPI
public class GameCancelUserLandmarkRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public long	user_landmark_id;

	// コンストラクタ
	private GameCancelUserLandmarkRequest(
		long	user_landmark_id
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		// The only stored value; it is read when RequestFactory_Common fills the form.
		this.user_landmark_id = user_landmark_id;
	}

	// インスタンス作成
	public static GameCancelUserLandmarkRequest Create(
		long	user_landmark_id
	)
	{
		return new GameCancelUserLandmarkRequest(
			user_landmark_id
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
		string stURL = stBaseURL + "game/CancelUserLandmark.do";
		WWWForm wwwForm = new WWWForm();
		// long.ToString keeps the full 64-bit value, so an id like 9000000000, beyond int range,
		// is sent as "9000000000".
		wwwForm.AddField( "user_landmark_id", user_landmark_id.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCancelUserLandmark", funcs );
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
		// No https rewrite: commonURL is passed as is.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameCancelUserLandmarkResponse();
	}
}

// キャンセルAPI( レスポンスクラス )
public class GameCancelUserLandmarkResponse : ServerWebResponse
{
	public GameCancelUserLandmarkResponse()
	{
		// No response fields are declared; only the type name is set, and it matches the name
		// given to ServerWebRequest.
		__type = "GameCancelUserLandmark";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// MoveNext is guarded by the try/catch, because a yield cannot sit in that block. A thrown
		// exception is passed to SetException and ends the loop.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GameCancelUserLandmarkResponse( dictionary, this );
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
