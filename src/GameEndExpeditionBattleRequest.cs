/*
 * Builds the call that reports the end of an expedition battle, and the response object that
 * receives the quest result. Create copies nine values into public fields and wires the inherited
 * request and response delegates. RequestFactory_Common posts every field to
 * game/EndExpeditionBattle.do as form text on the SIM server with a session. ParseResponse lets
 * the shared helper fill the result object, catching any failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEndExpeditionBattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Pairs with the battle id sent by the other battle calls in this set, such as the recovery
	/// notice.
	/// </summary>
	public long quest_battle_id;
	/// <summary>
	/// Kept as an int rather than a bool, so it is sent as text such as "1" or "0".
	/// </summary>
	public int is_success;
	public int point;
	/// <summary>
	/// The ship and hero fields are already formatted strings; this class sends them as given, with
	/// no checks.
	/// </summary>
	public string my_ship_basic_facility_hp;
	public string my_ship_add_facility_hp;
	public string my_hero_data;
	public string enemy_ship_basic_facility_hp;
	public string enemy_ship_add_facility_hp;
	public string enemy_hero_data;
	/// <summary>
	/// Sets both factory delegates before the fields, so an instance is ready to build its request
	/// as soon as Create returns it.
	/// </summary>
	private  GameEndExpeditionBattleRequest(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		ReqFactoryDelegate = RequestFactory ;
		RespFactoryDelegate = ResponseFactory ;
		this.quest_battle_id = quest_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.my_ship_basic_facility_hp = my_ship_basic_facility_hp;
		this.my_ship_add_facility_hp = my_ship_add_facility_hp;
		this.my_hero_data = my_hero_data;
		this.enemy_ship_basic_facility_hp = enemy_ship_basic_facility_hp;
		this.enemy_ship_add_facility_hp = enemy_ship_add_facility_hp;
		this.enemy_hero_data = enemy_hero_data;
	}
	public static  GameEndExpeditionBattleRequest	Create(long quest_battle_id, int is_success, int point, string my_ship_basic_facility_hp, string my_ship_add_facility_hp, string my_hero_data, string enemy_ship_basic_facility_hp, string enemy_ship_add_facility_hp, string enemy_hero_data)
	{
		return new GameEndExpeditionBattleRequest(quest_battle_id, is_success, point, my_ship_basic_facility_hp, my_ship_add_facility_hp, my_hero_data, enemy_ship_basic_facility_hp, enemy_ship_add_facility_hp, enemy_hero_data);
	}
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL comes from the caller, so RequestFactory can point this request at
		// NetworkContext.commonURL while other callers pass a different base.
		string url = stBaseURL+"game/EndExpeditionBattle.do" ;
		WWWForm form = new WWWForm () ;
		// Numbers become decimal text for the form; for example, a point value of 1250 goes out as
		// "1250" and a long battle id keeps all its digits.
		form.AddField("quest_battle_id", quest_battle_id.ToString()) ;
		form.AddField("is_success", is_success.ToString()) ;
		form.AddField("point", point.ToString()) ;
		// The six string fields are added unchanged, in the same order the constructor takes them.
		form.AddField("my_ship_basic_facility_hp", my_ship_basic_facility_hp) ;
		form.AddField("my_ship_add_facility_hp", my_ship_add_facility_hp) ;
		form.AddField("my_hero_data", my_hero_data) ;
		form.AddField("enemy_ship_basic_facility_hp", enemy_ship_basic_facility_hp) ;
		form.AddField("enemy_ship_add_facility_hp", enemy_ship_add_facility_hp) ;
		form.AddField("enemy_hero_data", enemy_hero_data) ;

		ServerWebRequest webReq = new ServerWebRequest (url, form , rspDelegate, rspErrDelegate, 
			errmsgHandler,errmsgHandlerFatal, "GameEndExpeditionBattle", funcs);

		// Marks the request as needing the current session, and the next line routes it to the SIM
		// server type.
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
		return new GameEndExpeditionBattleResponse();
	}
}

public class GameEndExpeditionBattleResponse : ServerWebResponse
{
	public SvQuestResultData result;
	public GameEndExpeditionBattleResponse()
	{
		// Created before parsing, so readers of result never see null even when parsing stops
		// early.
		result = new SvQuestResultData();
	__type = "GameEndExpeditionBattle";

	}

	override public IEnumerator ParseResponse(Dictionary <string, object> dictionary)
	{
		var en = ServerResponseParseHelper.ParseClass_GameEndExpeditionBattleResponse (dictionary, this);
		for (;;) {
			// Only MoveNext sits in the try, because a yield return cannot appear inside a try
			// with a catch; an exception is handed to SetException and ends iteration.
			try { if (!en.MoveNext()) break; } catch (System.Exception ex) { SetException (ex); break; } yield return en;
		}
	}

}
