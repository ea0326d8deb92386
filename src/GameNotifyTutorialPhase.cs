/*
 * Tells the server which tutorial phase the player has reached. Create keeps the phase number and
 * registers the request and response factories. RequestFactory posts it as the field phase to
 * game/NotifyTutorialPhase.do under NetworkContext.commonURL, with a session and the SIM server
 * type. The response parses through its helper and stores any exception instead of throwing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameNotifyTutorialPhaseRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Taken when the form is built, so a change after Create but before the build is the value
	/// that is sent.
	/// </summary>
	public int phase;

	private GameNotifyTutorialPhaseRequest(int phase)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.phase = phase;
	}

	public static GameNotifyTutorialPhaseRequest Create(int phase)
	{
		return new GameNotifyTutorialPhaseRequest (phase);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// URLを作成
		string url = stBaseURL + "game/NotifyTutorialPhase.do";
		// フォームを作成
		WWWForm dataList = new WWWForm ();
		// Sent as the decimal text of the int, e.g. phase 3 posts "3".
		dataList.AddField("phase", phase.ToString());

		// リクエストを作成
		var ret = new ServerWebRequest (
			url,
			dataList,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameNotifyTutorialPhase",
			funcs);
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;

		return ret;
	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, 
		ServerWebRequestFunctions funcs)
	{
		// The URL base is read from NetworkContext.commonURL at this moment, so it must already be
		// set.
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.commonURL);
	}
	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyTutorialPhaseResponse();
	}
}

// レスポンス
public class GameNotifyTutorialPhaseResponse : ServerWebResponse
{


	public GameNotifyTutorialPhaseResponse()
	{
		__type = "GameNotifyTutorialPhase";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
	{
		System.Collections.IEnumerator ie = ServerResponseParseHelper.ParseClass_GameNotifyTutorialPhaseResponse(dictionary, this);
		while(true)
		{
			try
			{
				// C# forbids yield return inside a try that has a catch, so the try wraps only
				// MoveNext. An exception from any step ends parsing and is kept through
				// SetException.
				if(!ie.MoveNext())
					break;
			}
			catch(Exception e)
			{
				SetException( e );
				break;
			}
			// Each resume of this coroutine runs one more step of the helper.
			yield return ie;
		}
	}
}
