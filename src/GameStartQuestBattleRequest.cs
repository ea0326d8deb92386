/*
 * Builds the request that starts a quest battle, with the same fields and form layout as the
 * expedition start request but a different path and request name. Create stores the values, the
 * private constructor wires both factory delegates, and RequestFactory_Common, given the common
 * base URL, posts them to the SIM server with a session required.
 */
using UnityEngine;

public class GameStartQuestBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	public string user_ship_id;

	public string sortie_index;

	public int friend_id;

	public int[] campaign_id;

	private GameStartQuestBattleRequest(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.quest_id = quest_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}

	/// <summary>
	/// campaign_id defaults to null, which sends no campaign field at all.
	/// </summary>
	public static GameStartQuestBattleRequest Create(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id = null)
	{
		return new GameStartQuestBattleRequest(quest_id, user_ship_id, sortie_index, friend_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/StartQuestBattle.do";
		WWWForm form = new WWWForm();
		form.AddField("quest_id", quest_id.ToString());
		// user_ship_id and sortie_index are strings passed through unchanged, while the int fields
		// are sent as decimal text.
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("sortie_index", sortie_index);
		form.AddField("friend_id", friend_id.ToString());
		// Repeats the campaign_id key once per id, e.g. {5} sends a single campaign_id="5"; an
		// empty array behaves like null.
		if (campaign_id != null && campaign_id.Length > 0)
		{
			foreach (int id in campaign_id)
			{
				form.AddField("campaign_id", id.ToString());
			}
		}
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartQuestBattle", funcs)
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
		return new GameStartQuestBattleResponse();
	}
}
