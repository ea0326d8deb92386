/*
 * Builds the form POST for game/ImmediateBuildUserLandmark.do from a long user_landmark_id and an
 * int use_cp, and supplies a response type with no fields. Create is the only way in, because the
 * constructor is private. The constructor registers RequestFactory and ResponseFactory as the
 * inherited delegates and stores both values. RequestFactory passes the unchanged common URL to
 * RequestFactory_Common, which appends the path and adds both values to the form as strings. The
 * response only steps the shared parse helper and records any exception.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//即時建設API
public class GameImmediateBuildUserLandmarkRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public long	user_landmark_id;
	/// <summary>
	/// An int, unlike the long id; it is sent through ToString with no check on its range.
	/// </summary>
	public int	use_cp;

	// コンストラクタ
	private GameImmediateBuildUserLandmarkRequest(
		long	user_landmark_id,
		int		use_cp
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.user_landmark_id = user_landmark_id;
		this.use_cp = use_cp;
	}

	// インスタンス作成
	public static GameImmediateBuildUserLandmarkRequest Create(
		long	user_landmark_id,
		int		use_cp
	)
	{
		return new GameImmediateBuildUserLandmarkRequest(
			user_landmark_id,
			use_cp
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
		string stURL = stBaseURL + "game/ImmediateBuildUserLandmark.do";
		WWWForm wwwForm = new WWWForm();
		// user_landmark_id is the same long the build response returns; an id of 7 is sent as "7".
		wwwForm.AddField( "user_landmark_id", user_landmark_id.ToString() );
		// use_cp is sent as given, so 50 becomes "50", and zero or negative values reach the form
		// unchanged.
		wwwForm.AddField( "use_cp", use_cp.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameImmediateBuildUserLandmark", funcs );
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
		// No https rewrite: commonURL is used as is.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameImmediateBuildUserLandmarkResponse();
	}
}

// 即時建設API( レスポンスクラス )
public class GameImmediateBuildUserLandmarkResponse : ServerWebResponse
{
	public GameImmediateBuildUserLandmarkResponse()
	{
		// Only the type name is set, matching the request name "GameImmediateBuildUserLandmark".
		__type = "GameImmediateBuildUserLandmark";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// An exception from MoveNext is captured by SetException and stops the iteration. Each
		// successful step yields the inner enumerator.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserLandmarkResponse( dictionary, this );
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
