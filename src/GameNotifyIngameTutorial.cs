/*
 * Reports an in-game tutorial step to the server. Create stores ingame_id and registers the
 * factories, and RequestFactory posts the id as a form field to game/NotifyIngameTutorial.do under
 * NetworkContext.commonURL. The response class holds no fields of its own and only runs its parse
 * helper, recording any exception on itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameNotifyIngameTutorialRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Read when the form is built, not when Create runs, so the value held at build time is what
	/// gets sent.
	/// </summary>
	public int ingame_id;

	private GameNotifyIngameTutorialRequest(int ingame_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ingame_id = ingame_id;
	}

	public static GameNotifyIngameTutorialRequest Create(int ingame_id)
	{
		return new GameNotifyIngameTutorialRequest (ingame_id);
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
		string url = stBaseURL + "game/NotifyIngameTutorial.do";
		// フォームを作成
		WWWForm dataList = new WWWForm ();
		// The form takes string values, so the id is sent as its decimal text.
		dataList.AddField("ingame_id", ingame_id.ToString());

		// リクエストを作成
		var ret = new ServerWebRequest (
			url,
			dataList,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameNotifyIngameTutorial",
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
		// The base URL is read from NetworkContext at build time, so it must be set before this
		// runs. RequestFactory_Common accepts any other base.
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
		return new GameNotifyIngameTutorialResponse();
	}
}

// レスポンス
public class GameNotifyIngameTutorialResponse : ServerWebResponse
{


	public GameNotifyIngameTutorialResponse()
	{
		__type = "GameNotifyIngameTutorial";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
	{
		System.Collections.IEnumerator ie = ServerResponseParseHelper.ParseClass_GameNotifyIngameTutorialResponse(dictionary, this);
		while(true)
		{
			try
			{
				// A yield return is not allowed in a try block with a catch, so only MoveNext is
				// guarded. A parse exception is recorded through SetException and stops the loop.
				if(!ie.MoveNext())
					break;
			}
			catch(Exception e)
			{
				SetException( e );
				break;
			}
			// Hands back the helper's enumerator after each step, so the caller drives parsing
			// step by step.
			yield return ie;
		}
	}
}
