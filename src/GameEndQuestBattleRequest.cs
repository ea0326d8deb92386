/*
 * Builds the call that reports the end of a quest battle, and the response that carries the quest
 * result and any level-up data. Create copies eighteen values into public fields and sets the
 * inherited delegates. RequestFactory_Common turns the fields into one form posted to
 * game/EndQuestBattle.do with a session on the SIM server. The response pre-creates both result
 * objects before ParseResponse hands the reply to the shared parse helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEndQuestBattleRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;
	/// <summary>
	/// An int rather than a bool, so it travels as text such as "1" or "0".
	/// </summary>
	public int is_success;
	public int point;
	public int gold;
	public int food;
	public string user_ship_id;
	/// <summary>
	/// The position, ship, hero and level values are strings here, so any list or multi-value
	/// format has to be built before Create is called.
	/// </summary>
	public string atk_pos_x;
	public string atk_pos_y;
	public string ship_id;
	public string ship_level;
	public string hero_id;
	public string hero_level;
	public int item_num;
	public int sp_item_num;
	public int battle_time;
	public string object_param;
	public string damage;
	public string fighting_power;
	/// <summary>
	/// Private; Create passes its arguments straight through in the same order, so both parameter
	/// lists must change together.
	/// </summary>
	private  GameEndQuestBattleRequest(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power)
	{
		// Both delegates are set first, so the instance can build its request and response as soon
		// as Create returns.
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.quest_battle_id = quest_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.gold = gold;
		this.food = food;
		this.user_ship_id = user_ship_id;
		this.atk_pos_x = atk_pos_x;
		this.atk_pos_y = atk_pos_y;
		this.ship_id = ship_id;
		this.ship_level = ship_level;
		this.hero_id = hero_id;
		this.hero_level = hero_level;
		this.item_num = item_num;
		this.sp_item_num = sp_item_num;
		this.battle_time = battle_time;
		this.object_param = object_param;
		this.damage = damage;
		this.fighting_power = fighting_power;
	}
	public static  GameEndQuestBattleRequest	Create(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num, int battle_time, string object_param, string damage, string fighting_power)
	{
		return new GameEndQuestBattleRequest(quest_battle_id, is_success, point, gold, food, user_ship_id, atk_pos_x, atk_pos_y, ship_id, ship_level, hero_id, hero_level, item_num, sp_item_num, battle_time, object_param, damage, fighting_power);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path joins the caller's base URL with no separator added, so the base must already
		// end in one.
		string url = stBaseURL+"game/EndQuestBattle.do" ;
		WWWForm form = new WWWForm () ;
		// Each numeric field becomes decimal text; for example, a gold value of 300 is sent as
		// "300" and a battle time of 95 as "95".
		form.AddField("quest_battle_id", quest_battle_id.ToString()) ;
		form.AddField("is_success", is_success.ToString()) ;
		form.AddField("point", point.ToString()) ;
		form.AddField("gold", gold.ToString()) ;
		form.AddField("food", food.ToString()) ;
		// String fields go into the form exactly as stored, with no trimming or validation.
		form.AddField("user_ship_id", user_ship_id) ;
		form.AddField("atk_pos_x", atk_pos_x) ;
		form.AddField("atk_pos_y", atk_pos_y) ;
		form.AddField("ship_id", ship_id) ;
		form.AddField("ship_level", ship_level) ;
		form.AddField("hero_id", hero_id) ;
		form.AddField("hero_level", hero_level) ;
		form.AddField("item_num", item_num.ToString()) ;
		form.AddField("sp_item_num", sp_item_num.ToString()) ;
		form.AddField("battle_time", battle_time.ToString()) ;
		// The form keys match the field names one for one, so renaming a field here changes what
		// the server receives.
		form.AddField("object_param", object_param) ;
		form.AddField("damage", damage) ;
		form.AddField("fighting_power", fighting_power) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameEndQuestBattle", funcs);

		// Needs the active session and targets the SIM server type, like every request in this
		// set.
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
		return new GameEndQuestBattleResponse();
	}
}

public class GameEndQuestBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;
	public SvLevelupData levelup;
	public GameEndQuestBattleResponse()
	{
		// Both objects are created up front, so result and levelup are non-null even if parsing
		// fails partway through.
		result = new SvQuestResultData();
		levelup = new SvLevelupData();
	__type = "GameEndQuestBattle";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse (dictionary, this);
		for (;;) {
			// yield return is not allowed inside a try with a catch, so only MoveNext is guarded.
			// A throw is passed to SetException and ends the loop instead of propagating.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
