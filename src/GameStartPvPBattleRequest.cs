/*
 * Builds the call that starts a PvP battle, and the response holding the new battle id, a friend's
 * hero team and the opponent's data. Create fills in defaults for the friend and campaign values,
 * then the constructor stores everything and wires the inherited delegates. RequestFactory_Common
 * posts to game/StartPvPBattle.do with the session on the SIM server, repeating one form key for
 * each campaign id. ParseResponse fills the response through the shared helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStartPvPBattleRequest : ServerWebRequestFunctions
{
	public long revenge_log_id;
	public string user_ship_id;
	public string sortie_index;
	public int friend_id;
	/// <summary>
	/// May be null; the request factory then leaves the key out of the form entirely.
	/// </summary>
	public int[] campaign_id;
	private  GameStartPvPBattleRequest(long revenge_log_id, string user_ship_id, string sortie_index, int friend_id, int[] campaign_id)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.revenge_log_id = revenge_log_id;
		this.user_ship_id = user_ship_id;
		this.sortie_index = sortie_index;
		this.friend_id = friend_id;
		this.campaign_id = campaign_id;
	}
	/// <summary>
	/// friend_id defaults to 0 and is still sent as "0". A null campaign_id is stored as is and is
	/// handled when the form is built.
	/// </summary>
	public static  GameStartPvPBattleRequest	Create(long revenge_log_id, string user_ship_id, string sortie_index, int friend_id = 0, int[] campaign_id = null)
	{
		return new GameStartPvPBattleRequest(revenge_log_id, user_ship_id, sortie_index, friend_id, campaign_id);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL+"game/StartPvPBattle.do" ;
		WWWForm form = new WWWForm () ;
		// The revenge log id and friend id go out as decimal text; the ship and sortie strings are
		// added unchanged.
		form.AddField("revenge_log_id", revenge_log_id.ToString()) ;
		form.AddField("user_ship_id", user_ship_id) ;
		form.AddField("sortie_index", sortie_index) ;
		form.AddField("friend_id", friend_id.ToString()) ;
		// A null or empty array adds nothing. Otherwise the same key repeats once per element; for
		// example, {3, 7} sends campaign_id=3 and then campaign_id=7, in array order.
		if (campaign_id != null && campaign_id.Length > 0) {
			foreach(int elem in campaign_id) {
				form.AddField("campaign_id", elem.ToString());
			} 
		} 

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameStartPvPBattle", funcs);

		// Requires the session and targets the SIM server type.
		webReq.sessionExist = true ;
		webReq.ServerType = SERVER_TYPE.SIM ;
		return webReq ;
	}
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}
	public static  ServerWebResponse ResponseFactory()
	{
		return new GameStartPvPBattleResponse();
	}
}

public class GameStartPvPBattleResponse : ServerWebResponse
{
	public long pvp_battle_id;
	public SvSoldierTeamObj friend_hero;
	public SvPvPBattleData opponent_data;
	public GameStartPvPBattleResponse()
	{
		// The battle id starts at 0 and both objects are created up front, so nothing here is null
		// even if parsing stops early.
		pvp_battle_id = 0;
		friend_hero = new SvSoldierTeamObj();
		opponent_data = new SvPvPBattleData();
	__type = "GameStartPvPBattle";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameStartPvPBattleResponse (dictionary, this);
		for (;;) {
			// Only MoveNext is inside the try, since C# forbids yield return in a try with a
			// catch; any exception goes to SetException and ends iteration.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
