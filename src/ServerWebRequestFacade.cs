/*
 * Builds requests through per-call factories and queues each on the manager for its server type;
 * once a request has been sent, it parses the reply on a coroutine and hands the result back under
 * an integer handle. ServerWebRequestFunctions supplies two factories: one builds the request, the
 * other an empty response to fill. Parsing is spread over frames: the JSON text is parsed first,
 * then the response's ParseResponse runs, and both loops yield to the next frame when the frame's
 * time budget is used up. A handle's slot holds null until a finished or failed response is stored
 * there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ServerWebRequestFunctions
{
	public delegate ServerWebRequest ServerWebRequestFactoryDelegate(
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs);
	public ServerWebRequestFactoryDelegate ReqFactoryDelegate;

	public delegate ServerWebResponse ServerResponseFactoryDelegate();
	public ServerResponseFactoryDelegate RespFactoryDelegate;
}


public class ServerWebRequestFacade : SingletonBase<ServerWebRequestFacade> {

	private ServerWebRequestFacade(){}

	private int mHandleCount = 0;
	/// <summary>
	/// Keyed by handle; a null value means the response is not ready yet or was already taken by
	/// EndResponse.
	/// </summary>
	private Dictionary<int, ServerWebResponse> dicServerWebResponse = new Dictionary<int, ServerWebResponse>();

	/// <summary>
	/// 負荷分散のフレーム処理時間割合、Update待機判定のフレーム⽐（0～1）
	/// </summary>
	public float mFrameOccupyRate = 0.9f;

	/// <summary>
	/// 最低でもこの割合はパースを行う
	/// </summary>
	public float mFrameMinProcRate = 0.4f;

	/// <summary>
	/// インターフェース
	/// </summary>
	public static ServerWebRequest Request(
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebRequestFunctions funcs, ServerWebAccessManager.ErrorMessageHandler errmsgHandler=null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal=null)
	{
		// The factory fills in the request's ServerType, which picks the manager the request is
		// queued on.
		return Instance._request(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs);
	}

	public static int StartResponse ( ServerWebRequest oServerWebRequest )
	{
		return Instance._response( oServerWebRequest );
	}

	public static ServerWebResponse GetResponse ( int handle )
	{
		// 見つからない場合は、Null .
		if (Instance.dicServerWebResponse.ContainsKey (handle)) {
			return Instance.dicServerWebResponse [handle];
		}
		else {
			return null;
		}
	}
	public static void EndResponse ( int handle )
	{
		Instance.dicServerWebResponse [handle] = null;
	}

	public static void Abort(ServerWebRequest oServerWebRequest)
	{
		Instance._abort(oServerWebRequest);
	}

	protected override void OnSingletonAwake()
	{
	}

	protected override void OnSingletonDestroy()
	{
		StopAllCoroutines();
	}

	private ServerWebRequest _request(
		ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		ServerWebRequest oServerWebRequest = funcs.ReqFactoryDelegate(
			rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs);
		ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Request(oServerWebRequest);
		
		return oServerWebRequest;
	}

	private int _response ( ServerWebRequest oServerWebRequest )
	{
		// Handles start at 1 and grow by one per call, so none is reused.
		int handle = ++mHandleCount;
		StartCoroutine(_response_core(oServerWebRequest, handle));
		return handle;
	}

	private IEnumerator _response_core ( ServerWebRequest oServerWebRequest, int handle)
	{
		dicServerWebResponse[handle] = null;

		ServerWebResponse oResponse = oServerWebRequest.m_FuncObj.RespFactoryDelegate();
		// A missing response from the factory is replaced by an ErrorResponse, so a failure still
		// has an object to carry its exception.
		if (oResponse == null) {
			oResponse = new ErrorResponse ();
		}

		// A request that has already failed is not parsed; its exception becomes the response's.
		if (oServerWebRequest.Exception != null) {
			oResponse.SetException(oServerWebRequest.Exception);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		TutorialJSONInterceptor.Intercept(oServerWebRequest.stURL, oServerWebRequest.stReturn);
		ServerSimpleJSONAsync serverSimpleJSON = null;
		try {
			serverSimpleJSON = new ServerSimpleJSONAsync( oServerWebRequest.stReturn, true );
		} catch (Exception ex) {
			oResponse.SetException(ex);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		// At a target of 30 frames per second a frame lasts 33.3 ms, so a loop yields once 30 ms
		// have passed since its last yield and 13.3 ms since it resumed. A negative
		// targetFrameRate, such as Unity's default of -1, makes both limits negative, so the loop
		// yields after every step.
		float maxWaitTime = 1f / Application.targetFrameRate * mFrameOccupyRate;
		float minProcTime = 1f / Application.targetFrameRate * mFrameMinProcRate;

		float lastTime = Time.realtimeSinceStartup;
		float lastTime2 = lastTime;
		IEnumerator en = serverSimpleJSON.parseAsync ();
		yield return en;

		while (en.MoveNext ()) {
			if (serverSimpleJSON.Exception != null) {
				oResponse.SetException(serverSimpleJSON.Exception);
				dicServerWebResponse[handle] = oResponse;
				yield break;
			}

			float nextTime = Time.realtimeSinceStartup;
			// 決められた時間が経過していたら、次フレームに回して、一息つく
			if (nextTime - lastTime >= maxWaitTime && nextTime - lastTime2 >= minProcTime) {
				yield return en;
				lastTime = nextTime;
				lastTime2 = Time.realtimeSinceStartup;
			}
		}
		if (serverSimpleJSON.Exception != null) {
			oResponse.SetException(serverSimpleJSON.Exception);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		lastTime = Time.realtimeSinceStartup;

		var resultDict = serverSimpleJSON.ResultDictionary;
		// A missing result dictionary is reported as socket error 10051, which
		// ServerWebAccessManager treats as retryable.
		if (resultDict == null) {
			// Nullはネットワーク到達不能扱い
			var socketEx = new System.Net.Sockets.SocketException(10051);
			oResponse.SetException(socketEx);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		en = oResponse.ParseResponse (resultDict);
		yield return en;
		while (en.MoveNext ()) {
			// ParseResponse reports failure through the response's own exception; the partly
			// filled response is stored as it is.
			if (oResponse.exception != null) {
				dicServerWebResponse [handle] = oResponse;
				yield break;
			}

			float nextTime = Time.realtimeSinceStartup;
			// 決められた時間が経過していたら、次フレームに回して、一息つく
			if (nextTime - lastTime >= maxWaitTime && nextTime - lastTime2 >= minProcTime) {
				yield return en;
				lastTime = nextTime;
				lastTime2 = Time.realtimeSinceStartup;
			}
		}

		// 返却した
		dicServerWebResponse [handle] = oResponse;
	}

	private void _abort(ServerWebRequest oServerWebRequest)
	{
		// Routes the abort to the manager for the request's ServerType.
		ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Abort(oServerWebRequest);
	}
}
