/*
 * Drives one quick quest battle. StartQuestBattle builds player data from the given ships into
 * GameWork.s_btl_start_data, fills the sortie order and sends the start request. EndQuestBattle
 * sends an end request with fixed result values and enemy data taken from the start response.
 * get_responsed reflects connect_ok, which each step resets and each default callback sets on
 * success, so callers poll it between the two steps.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
/// <summary>
/// Test quick quest battle util.
/// </summary>
public class TestQuickQuestBattleUtil : MonoBehaviour
{

	private ConnectBase m_Connector = new ConnectBase();

	public bool get_responsed 
	{
		get{ return connect_ok;}
	}

	public GameStartQuestBattleResponse start_battle_response
	{
		get{ return start_quest_resp;}
	}


	public GameEndQuestBattleResponse end_battle_response
	{
		get{ return end_quest_resp;}
	}


	/// <summary>
	/// Filled at start by SetPlayerOrder and reused in the end request, so EndQuestBattle must
	/// follow a StartQuestBattle on the same component.
	/// </summary>
	long[] user_ship_id;
	int[] sortie_index;
	int   helper_id;

	GameStartQuestBattleResponse start_quest_resp;
	GameEndQuestBattleResponse   end_quest_resp;
	bool connect_ok;

	///Quest戦開始
	public void StartQuestBattle(int quest_id, SvShipAllData[] entry_ship, System.Action<bool, ServerWebResponse> callback_method )
	{
		connect_ok = false;
		start_quest_resp = null;

		//クエスト戦開始		
		GameWork.s_btl_start_data = new BtlStartData ();
		BtlStart.SetPlayerData( out GameWork.s_btl_start_data.player_data[0], entry_ship,
		                       "PLAYER", Vector3.zero, 0.0f );
		// Fills the three order fields that are sent with the start request.
		BtlStart.SetPlayerOrder (out user_ship_id, out sortie_index, out helper_id);
		m_Connector.Request(GameStartQuestBattleRequest.Create(quest_id, m_Connector.GetUnderScoreString(user_ship_id), m_Connector.GetUnderScoreString(sortie_index), helper_id), callback_method);
	}


	public void StartQuestBattle(int quest_id, SvShipAllData[] entry_ship)
	{
		StartQuestBattle (quest_id, entry_ship, CallbackStartQuestBattle);
	}


	void CallbackStartQuestBattle (bool success, ServerWebResponse response)
	{
		if (success) {
			start_quest_resp = response as GameStartQuestBattleResponse;
			connect_ok = true;
		}
	}


	///Quest戦終了
	public void EndQuestBattle()
	{
		connect_ok = false;
		end_quest_resp = null;
		// Ends the battle described by the stored start response.
		EndQuestBattle (start_quest_resp, CallbackEndQuestBattle);
	}


	///Quest戦終了
	public void EndQuestBattle(GameStartQuestBattleResponse start_quest_resp, System.Action<bool, ServerWebResponse> callback_method)
	{
		// Without a start response no request is sent, and get_responsed stays false.
		if (start_quest_resp == null) {
			Debug.LogWarning("終了させるクエスト情報がありません");
			return;
		}

		SvShipAllData [] ships = start_quest_resp.enemy_ships;
		// Fixed report values: result 1, 3 stages, 100 exp, 200 gold, and a single remaining hp of
		// 0.
		int result = 1;
		int stage_count = 3;
		int get_exp = 100;
		int get_gold = 200;
		float[] remain_hp = new float[1]{0};
		float[] remain_hp_rate = new float[1]{0};
		int is_drop_item = this.CountDropItem (ships);
		int special_count = 0;
		
		List<long> ship_id = new List<long>();
		List<int> ship_level = new List<int>();
		List<int> hero_id = new List<int>();
		List<int> hero_level = new List<int>();
		
		//敵の情報を詰める
		foreach( SvShipAllData s in ships ){
			ship_id.Add(s.ship_id);
			ship_level.Add(s.level);
			foreach(SvSoldierTeamObj o in s.soldiers){
				hero_id.Add (o.hero.hero_id);
				hero_level.Add(o.hero.level);	
			}
		}
		

		// With an empty commonURL it returns after building the lists, without sending a request.
		if( NetworkContext.commonURL == string.Empty ){
			
			return;
			
		}
		
		m_Connector.Request(GameEndQuestBattleRequest.Create(start_quest_resp.quest_battle_id, result, stage_count, get_exp, get_gold, 
		                                                    m_Connector.GetUnderScoreString(user_ship_id), m_Connector.GetUnderScoreString(remain_hp), m_Connector.GetUnderScoreString(remain_hp_rate),
		                                                    m_Connector.GetUnderScoreString(ship_id.ToArray()), m_Connector.GetUnderScoreString(ship_level.ToArray()), 
		                                                    m_Connector.GetUnderScoreString(hero_id.ToArray()), m_Connector.GetUnderScoreString(hero_level.ToArray()), 
		                                                    is_drop_item, special_count, 0, string.Empty,
		                                                    string.Empty, string.Empty), callback_method);
	}

	void CallbackEndQuestBattle (bool success, ServerWebResponse response)
	{
		// connect_ok is reset by EndQuestBattle, so get_responsed stays false until the end
		// response arrives.
		if (success) {
			end_quest_resp = response as GameEndQuestBattleResponse;
			connect_ok = true;
		}
	}

	/// <summary>
	/// Sums is_drop over ships and soldier heroes; e.g. a ship with is_drop 1 and one soldier with
	/// is_drop 1 gives 2.
	/// </summary>
	public int CountDropItem( SvShipAllData[] ships )
	{
		int result = 0;
		foreach (SvShipAllData ship in ships) {
			result += ship.is_drop;
			foreach( SvSoldierTeamObj obj in ship.soldiers ){
				result += obj.hero.is_drop;
			}
		}
		return result;
	}
}
