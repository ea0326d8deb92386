/*
 * Builds the form POST for game/UpgradeUserLandmark.do from one long user_landmark_id, and
 * supplies a response type that declares no fields. Create calls the private constructor, which
 * registers RequestFactory and ResponseFactory as the inherited delegates and stores the id.
 * RequestFactory forwards the unchanged common URL to RequestFactory_Common. That method appends
 * the path, adds the id as a decimal string and tags the request "GameUpgradeUserLandmark".
 * ParseResponse steps the shared parse helper and hands any exception to SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//強化API
public class GameUpgradeUserLandmarkRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public long	user_landmark_id;

	// コンストラクタ
	private GameUpgradeUserLandmarkRequest(
		long	user_landmark_id
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		// Read later by RequestFactory_Common; nothing else in this class uses it.
		this.user_landmark_id = user_landmark_id;
	}

	// インスタンス作成
	public static GameUpgradeUserLandmarkRequest Create(
		long	user_landmark_id
	)
	{
		return new GameUpgradeUserLandmarkRequest(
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
		string stURL = stBaseURL + "game/UpgradeUserLandmark.do";
		WWWForm wwwForm = new WWWForm();
		// long.ToString sends the whole 64-bit value; an id of 123 is sent as "123".
		wwwForm.AddField( "user_landmark_id", user_landmark_id.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserLandmark", funcs );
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
		// The common URL is passed without the https swap used by the account transfer requests.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameUpgradeUserLandmarkResponse();
	}
}

// 強化API( レスポンスクラス )
public class GameUpgradeUserLandmarkResponse : ServerWebResponse
{
	public GameUpgradeUserLandmarkResponse()
	{
		// No response fields exist; only the name is set, matching the one given to
		// ServerWebRequest.
		__type = "GameUpgradeUserLandmark";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// Same guarded stepping as the other responses: a failure inside the helper is recorded by
		// SetException and ends the loop.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GameUpgradeUserLandmarkResponse( dictionary, this );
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
