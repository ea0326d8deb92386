/*
 * Builds the request that readies an expedition battle: Create keeps quest_id, the private
 * constructor registers both factory delegates, and RequestFactory_Common, fed the common base URL
 * by RequestFactory, posts the id to the fixed path on the SIM server with a session required.
 */
using UnityEngine;

public class GameReadyExpeditionBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	private GameReadyExpeditionBattleRequest(int quest_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
	}

	/// <summary>
	/// The only way to get an instance, since the constructor is private.
	/// </summary>
	public static GameReadyExpeditionBattleRequest Create(int quest_id)
	{
		return new GameReadyExpeditionBattleRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyExpeditionBattle.do";
		WWWForm form = new WWWForm();
		// Unlike the start request, only quest_id is sent here.
		form.AddField("quest_id", quest_id.ToString());
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyExpeditionBattle", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Supplies the blank expedition ready reply the parser fills.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyExpeditionBattleResponse();
	}
}
