/*
 * Builds the form POST for game/BuildUserLandmark.do from a landmark_id and a pos_index, and
 * supplies the response that carries the resulting user_landmark_id. Create calls the private
 * constructor, which registers RequestFactory and ResponseFactory as the inherited delegates and
 * stores both ints. RequestFactory passes NetworkContext.commonURL unchanged. Unlike the two
 * account transfer requests, this one therefore keeps whatever scheme the base URL has. The
 * response steps the shared parse helper and hands any exception to SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//建設API
public class GameBuildUserLandmarkRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public int	landmark_id;
	public int	pos_index;

	// コンストラクタ
	private GameBuildUserLandmarkRequest(
		int	landmark_id,
		int	pos_index
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.landmark_id = landmark_id;
		this.pos_index = pos_index;
	}

	// インスタンス作成
	public static GameBuildUserLandmarkRequest Create(
		int	landmark_id,
		int	pos_index
	)
	{
		return new GameBuildUserLandmarkRequest(
			landmark_id,
			pos_index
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
		string stURL = stBaseURL + "game/BuildUserLandmark.do";
		WWWForm wwwForm = new WWWForm();
		// Both ints are sent as decimal strings: landmark_id 12 and pos_index 3 become the form
		// values "12" and "3".
		wwwForm.AddField( "landmark_id", landmark_id.ToString() );
		wwwForm.AddField( "pos_index", pos_index.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameBuildUserLandmark", funcs );
		// Set true, as in every request here except CommonAccountTransferRequest.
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
		// The base URL is used as given, with no https rewrite.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new GameBuildUserLandmarkResponse();
	}
}

// 建設API( レスポンスクラス )
public class GameBuildUserLandmarkResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public long		user_landmark_id;


	public GameBuildUserLandmarkResponse()
	{
		// Starts at 0L until parsing assigns it. It is a long, the same type that the cancel, get,
		// immediate build and upgrade requests take as their input.
		user_landmark_id = 0L;
		__type = "GameBuildUserLandmark";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// An exception from MoveNext goes to SetException and ends the loop; otherwise the inner
		// enumerator is yielded step by step.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_GameBuildUserLandmarkResponse( dictionary, this );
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
