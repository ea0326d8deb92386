/*
 * Builds the form POST for iap/UserAgeChangeExec.do from two ints, year and month, and supplies
 * the response that receives an int limit. The private constructor, reached through Create,
 * registers RequestFactory and ResponseFactory as the inherited delegates and stores both values.
 * RequestFactory forwards the unchanged common URL to RequestFactory_Common, which appends the
 * path and adds year and month as decimal strings. ParseResponse steps the shared parse helper and
 * records any exception through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//年齢変更API
public class IapUserAgeChangeExecRequest : ServerWebRequestFunctions
{
	// リクエストパラメータ
	public int	year;
	/// <summary>
	/// No range is enforced here; any int is accepted and passed on.
	/// </summary>
	public int	month;

	// コンストラクタ
	private IapUserAgeChangeExecRequest(
		int	year,
		int	month
	)
	{
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate( ResponseFactory );
		this.year = year;
		this.month = month;
	}

	// インスタンス作成
	public static IapUserAgeChangeExecRequest Create(
		int	year,
		int	month
	)
	{
		return new IapUserAgeChangeExecRequest(
			year,
			month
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
		string stURL = stBaseURL + "iap/UserAgeChangeExec.do";
		WWWForm wwwForm = new WWWForm();
		// Both are sent as given with no validation, so year 2000 and month 13 would become "2000"
		// and "13".
		wwwForm.AddField( "year", year.ToString() );
		wwwForm.AddField( "month", month.ToString() );
		ServerWebRequest serverRequest = new ServerWebRequest( stURL, wwwForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapUserAgeChangeExec", funcs );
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
		// commonURL is used as is, with no scheme change.
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
	}

	// レスポンスクラス生成
	public static ServerWebResponse ResponseFactory()
	{
		return new IapUserAgeChangeExecResponse();
	}
}

// 年齢変更API( レスポンスクラス )
public class IapUserAgeChangeExecResponse : ServerWebResponse
{
	// レスポンスパラメータ
	public int limit;


	public IapUserAgeChangeExecResponse()
	{
		// limit starts at 0 until the parse helper assigns it.
		limit = 0;
		__type = "IapUserAgeChangeExec";
	}

	// レスポンス内容の解析
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// MoveNext is wrapped in try/catch, while the yield stays outside, as C# requires. Any
		// exception is passed to SetException and ends the loop.
		IEnumerator enumeratorParse = ServerResponseParseHelper.ParseClass_IapUserAgeChangeExecResponse( dictionary, this );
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
