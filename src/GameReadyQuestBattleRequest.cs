/*
 * Builds the request that readies a quest battle: Create stores quest_id, the private constructor
 * binds RequestFactory and ResponseFactory to the base class delegates, and RequestFactory_Common,
 * given the common base URL, sends the id as a form field to the fixed path on the SIM server with
 * a session required.
 */
using UnityEngine;

public class GameReadyQuestBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	private GameReadyQuestBattleRequest(int quest_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
	}

	public static GameReadyQuestBattleRequest Create(int quest_id)
	{
		return new GameReadyQuestBattleRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyQuestBattle.do";
		WWWForm form = new WWWForm();
		// Read at build time, so e.g. a quest_id of 1001 set after Create is sent as "1001".
		form.AddField("quest_id", quest_id.ToString());
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyQuestBattle", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyQuestBattleResponse();
	}
}
