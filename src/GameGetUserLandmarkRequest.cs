/*
 * Builds the form POST for game/GetUserLandmark.do from one long user_landmark_id, and supplies
 * the response that receives an array of SvLandmarkAllData. The private constructor, reached
 * through Create, registers RequestFactory and ResponseFactory as the inherited delegates and
 * stores the id. RequestFactory forwards the unchanged common URL to RequestFactory_Common, which
 * appends the path and adds the id as a decimal string. ParseResponse steps the shared parse
 * helper, recording any thrown exception through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//メニュー表示API
public class GameGetUserLandmarkRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public long	user_landmark_id;

	// コンストラクタ
	private GameGetUserLandmarkRequest(
		long	user_landmark_id
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.user_landmark_id = user_landmark_id;
	}

	// インスタンス作成
	public static GameGetUserLandmarkRequest Create(
		long	user_landmark_id
	)
	{
		return new GameGetUserLandmarkRequest(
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
		string stURL = stBaseURL + "game/GetUserLandmark.do";
		WWWForm wwwForm = new WWWForm();
		// The long is turned into text with ToString; an id of 42 is sent as "42".
		wwwForm.AddField( "user_landmark_id", user_landmark_id.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserLandmark", funcs );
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
		// The common URL is used without any scheme change.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserLandmarkResponse();
	}
}

// メニュー表示API( レスポンスクラス )
public class GameGetUserLandmarkResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public SvLandmarkAllData[]	landmarks;


	public GameGetUserLandmarkResponse()
	{
		// Starts as null, not as an empty array, so code reading landmarks should allow for null
		// until the parse helper assigns it.
		landmarks = null;
		__type = "GameGetUserLandmark";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// Runs the parse helper's enumerator one step at a time. An exception ends the loop after
		// SetException records it, rather than escaping to the caller.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GameGetUserLandmarkResponse( dictionary, this );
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
