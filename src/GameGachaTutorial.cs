/*
 * Builds the gacha tutorial call to the server and parses its reply. Create returns a request
 * whose constructor registers RequestFactory and ResponseFactory as its delegates. RequestFactory
 * posts an empty form to game/GachaTutorial.do under NetworkContext.commonURL. ResponseFactory
 * supplies the object whose ParseResponse passes the decoded reply to the parse helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameGachaTutorialRequest : ServerWebRequestFunctions
{
	private GameGachaTutorialRequest()
	{
		// Both delegates are set before Create returns, so the instance can be used as soon as it
		// exists.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGachaTutorialRequest Create()
	{
		return new GameGachaTutorialRequest ();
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
		string url = stBaseURL + "game/GachaTutorial.do";
		// フォームを作成
		WWWForm dataList = new WWWForm ();

		// リクエストを作成
		var ret = new ServerWebRequest (
			url,
			dataList,
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			"GameGachaTutorial",
			funcs);
		// Marks the call as needing a session and routes it to the SIM server type.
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
		return new GameGachaTutorialResponse();
	}
}

// レスポンス
public class GameGachaTutorialResponse : ServerWebResponse
{
	/// <summary>
	/// Starts as null and stays null unless parsing sets it, so readers must allow for null.
	/// </summary>
	public SvUserHeroData[] heroes;
	

	public GameGachaTutorialResponse()
	{
		heroes = null;
		__type = "GameGachaTutorial";
	}
	
	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
	{
		System.Collections.IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGachaTutorialResponse(dictionary, this);
		while(true)
		{
			try
			{
				// MoveNext sits inside the try because C# allows no yield return in a try block
				// that has a catch clause. An exception from any parse step is stored with
				// SetException and ends the loop instead of escaping the coroutine.
				if(!ie.MoveNext())
					break;
			}
			catch(Exception e)
			{
				SetException( e );
				break;
			}
			// Yields the helper's enumerator itself after each step, so parsing advances one step
			// per resume.
			yield return ie;
		}
	}
}
