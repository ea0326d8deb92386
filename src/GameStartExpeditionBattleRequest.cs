/*
 * Builds the request that starts an expedition battle: Create stores the quest, ship, sortie,
 * friend and campaign values, the private constructor wires both factory delegates, and
 * RequestFactory_Common, given the common base URL, turns them into form fields posted to the
 * fixed path on the SIM server with a session required. The public fields are read when the
 * request is built, so changes made after Create are what get sent.
 */
using UnityEngine;

public class GameStartExpeditionBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	public string user_ship_id;

	public string sortie_index;

	public int friend_id;

	public int[] campaign_id;

	private GameStartExpeditionBattleRequest(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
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
	/// campaign_id has no default here, unlike the quest battle Create, so callers pass it even
	/// when it is null.
	/// </summary>
	public static GameStartExpeditionBattleRequest Create(int quest_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		return new GameStartExpeditionBattleRequest(quest_id, user_ship_id, sortie_index, friend_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/StartExpeditionBattle.do";
		WWWForm form = new WWWForm();
		form.AddField("quest_id", quest_id.ToString());
		form.AddField("user_ship_id", user_ship_id);
		form.AddField("sortie_index", sortie_index);
		form.AddField("friend_id", friend_id.ToString());
		// Null or empty adds nothing; otherwise each id gets its own field under the same name,
		// e.g. {3, 7} sends campaign_id="3" and campaign_id="7".
		if (campaign_id != null && campaign_id.Length > 0)
		{
			foreach (int id in campaign_id)
			{
				form.AddField("campaign_id", id.ToString());
			}
		}
		return new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartExpeditionBattle", funcs)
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
		return new GameStartExpeditionBattleResponse();
	}
}
