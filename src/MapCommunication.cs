/*
 * Sends the map's server requests through one connector and reacts in callbacks: opening areas,
 * opening treasure boxes, skipping quest battles by sending a start request and then an end
 * request at once, and resetting an expedition before reloading user data and the expedition map.
 * Failures during a battle skip set the map's auto-complete and error flags instead of moving on.
 * The skip callbacks read the last quest again, so it must stay set until the chain finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MapCommunication:SingletonBase<MapCommunication> {
	private ConnectBase m_Connector=new ConnectBase();
	public MapMain m_map_main;
	public MapBase m_map_func;
	private int m_treasure_num;
	public bool IsConnecting() {
		return m_Connector.IsConnecting;
	}
	override protected void OnSingletonDestroy() {
		if(m_Connector!=null&&m_Connector.IsConnecting) {
			m_Connector.Abort();
		}
		// Shutdown aborts any request in flight and also the battle start helper.
		m_Connector=null;
		BtlStart.Abort();
	}
	public void OpenArea(int area) {
		// An area already in the user data skips the server and goes straight to the success
		// callback with no response.
		if(!UserDataManager.Areas.ContainsKey(area)) {
			m_Connector.Request(GameOpenAreaRequest.Create(area),new System.Action<bool,ServerWebResponse>(CallbackGameOpenAreaRequest),false,true);
		}else {
			CallbackGameOpenAreaRequest(true,null);
		}
	}
	public void TresureQuest(int area_id,int hub_id) {
		List<SvQuestAllData> quests=QuestUtil.GetUserQuestsByAreaAndHub(area_id,hub_id,false);
		// Only a hub with exactly one quest that is not yet cleared opens a box; no quests or
		// several quests do nothing.
		if(quests.Count>1) {
			return;
		}
		if(quests.Count==0) {
			return;
		}
		if(quests[0].is_cleared==0) {
			QuestUtil.SetLastQuest(quests[0].quest_id);
			m_Connector.Request(GameOpenTreasureBoxRequest.Create(quests[0].quest_id),new System.Action<bool,ServerWebResponse>(CallbackEndTresureQuest),false,true);
		}
	}
	public void GetResCode(int error_code) {
		m_Connector.Request(GameGetResCodeRequest.Create(error_code),new System.Action<bool,ServerWebResponse>(CallbackGetResCode),false,true);
	}
	public void StartQuestBattleSkip(int quest_id) {
		List<long> shipKeys=new List<long>();
		List<int> sortieIndexes=new List<int>();
		// Keys and sortie indexes are added in pairs, so the two underscore-joined strings line up
		// by position.
		foreach(SvShipAllData ship in UserDataManager.Ships.Values) {
			if(ship.sortie_index!=-1) {
				shipKeys.Add(ship.key);
				sortieIndexes.Add(ship.sortie_index);
			}
		}
		if(QuestUtil.GetLastBaseQuest().type==9) {
			GameStartExpeditionBattleRequest startRequest=GameStartExpeditionBattleRequest.Create(quest_id,m_Connector.GetUnderScoreString(shipKeys.ToArray()),m_Connector.GetUnderScoreString(sortieIndexes.ToArray()),0,null);
			m_Connector.Request(startRequest,new System.Action<bool,ServerWebResponse>(CallbackStartQuestBattleSkip),false,true);
		}else if(QuestUtil.GetLastBaseQuest().type==10||QuestUtil.GetLastBaseQuest().type==11) {
			m_Connector.Request(GameOpenTreasureBoxRequest.Create(quest_id),new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
		}else {
			GameStartQuestBattleRequest startRequest=GameStartQuestBattleRequest.Create(quest_id,m_Connector.GetUnderScoreString(shipKeys.ToArray()),m_Connector.GetUnderScoreString(sortieIndexes.ToArray()),0,null);
			m_Connector.Request(startRequest,new System.Action<bool,ServerWebResponse>(CallbackStartQuestBattleSkip),false,true);
		}
	}
	public void ResetExpedition() {
		m_Connector.Request(GameResetUserExpeditionRequest.Create(),delegate(bool success,ServerWebResponse response) {
			if(success) {
				m_map_main.m_map_func.ClearAreaData();
				// The area data is cleared first, then all user data is fetched and replaced
				// before the expedition map scene loads; if either request fails, nothing further
				// happens.
				m_Connector.Request(GameGetUserDataRequest.Create(),delegate(bool s,ServerWebResponse r) {
					if(s) {
						GameGetUserDataResponse userDataResponse=r as GameGetUserDataResponse;
						UserDataManager.SetUserData(userDataResponse.user_data,true);
						SceneManager.ChangeScene("expedition_map",SceneManager.Type.Object,false,true,false,true,true,true,new KeyValuePair<string,object>[0]);
					}
				},true,true);
			}
		},false,true);
	}
	void CallbackGameOpenAreaRequest(bool success,ServerWebResponse response) {
		if(success) {
			m_map_func.OpenArea();
		}
	}
	void CallbackEndTresureQuest(bool success,ServerWebResponse response) {
		if(success) {
			GameOpenTreasureBoxResponse treasureResponse=response as GameOpenTreasureBoxResponse;
			// The box result is stored as the battle result data before the map is told to wait
			// for the opening.
			GameWork.s_btl_result_data.result_data=treasureResponse.result;
			QuestUtil.SetLastQuestFinished();
			m_map_main.SetTresureOpenWait();
		}
	}
	void CallbackStartQuestBattleSkip(bool success,ServerWebResponse response) {
		if(success) {
			if(QuestUtil.GetLastBaseQuest().type==9) {
				GameStartExpeditionBattleResponse startResponse=response as GameStartExpeditionBattleResponse;
				GameEndExpeditionBattleRequest endRequest=GameEndExpeditionBattleRequest.Create(startResponse.quest_battle_id,1,0,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
				m_Connector.Request(endRequest,new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
			}else {
				GameStartQuestBattleResponse startResponse=response as GameStartQuestBattleResponse;
				// Counts enemy ships flagged as drops; for example, two flagged ships send 2 in
				// the end request.
				m_treasure_num=0;
				foreach(SvShipAllData enemyShip in startResponse.enemy_ships) {
					if(enemyShip.is_drop==1) {
						m_treasure_num++;
					}
				}
				GameEndQuestBattleRequest endRequest=GameEndQuestBattleRequest.Create(startResponse.quest_battle_id,1,0,0,0,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,m_treasure_num,startResponse.sp_ship_num,0,string.Empty,string.Empty,string.Empty);
				m_Connector.Request(endRequest,new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
			}
		}else {
			// A failed start leaves the quest unfinished and raises both flags for the map to
			// handle.
			m_map_main.m_quest_auto_complete=true;
			m_map_main.m_quest_auto_error=true;
		}
	}
	void CallbackEndQuestBattleSkip(bool success,ServerWebResponse response) {
		if(success) {
			QuestUtil.SetLastQuestFinished();
			QuestUtil.ClearLastQuest();
			m_map_func.CheckMapState();
			m_map_main.SetProcNull();
		}else {
			m_map_main.m_quest_auto_complete=true;
			m_map_main.m_quest_auto_error=true;
		}
	}
	void CallbackGetResCode(bool success,ServerWebResponse response) {
		if(success) {
		}
	}
}
