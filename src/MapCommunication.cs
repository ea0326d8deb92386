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
		// Any request still in flight is aborted before the connector is dropped.
		if(m_Connector!=null&&m_Connector.IsConnecting) {
			m_Connector.Abort();
		}
		m_Connector=null;
		BtlStart.Abort();
	}
	public void OpenArea(int area) {
		// An area the user already has skips the server call and goes straight to the success
		// callback with a null response.
		if(!UserDataManager.Areas.ContainsKey(area)) {
			GameOpenAreaRequest a=GameOpenAreaRequest.Create(area);
			m_Connector.Request(a,new System.Action<bool,ServerWebResponse>(CallbackGameOpenAreaRequest),false,true);
		}else {
			CallbackGameOpenAreaRequest(true,null);
		}
	}
	public void TresureQuest(int area_id,int hub_id) {
		List<SvQuestAllData> a=QuestUtil.GetUserQuestsByAreaAndHub(area_id,hub_id,false);
		// Only a hub holding exactly one user quest is handled; zero or several quests do nothing.
		if(a.Count>1) {
			return;
		}
		if(a.Count==0) {
			return;
		}
		// Already cleared treasure quests are not reopened.
		if(a[0].is_cleared==0) {
			QuestUtil.SetLastQuest(a[0].quest_id);
			GameOpenTreasureBoxRequest b=GameOpenTreasureBoxRequest.Create(a[0].quest_id);
			m_Connector.Request(b,new System.Action<bool,ServerWebResponse>(CallbackEndTresureQuest),false,true);
		}
	}
	public void GetResCode(int error_code) {
		GameGetResCodeRequest a=GameGetResCodeRequest.Create(error_code);
		m_Connector.Request(a,new System.Action<bool,ServerWebResponse>(CallbackGetResCode),false,true);
	}
	public void StartQuestBattleSkip(int quest_id) {
		List<long> a=new List<long>();
		List<int> b=new List<int>();
		// Only ships with a sortie slot (sortie_index other than -1) are sent; keys and indexes
		// stay paired by position.
		foreach(SvShipAllData c in UserDataManager.Ships.Values) {
			if(c.sortie_index!=-1) {
				a.Add(c.key);
				b.Add(c.sortie_index);
			}
		}
		// Type 9 takes the expedition battle path; types 10 and 11 only open a treasure box; all
		// others take the normal quest battle path.
		if(QuestUtil.GetLastBaseQuest().type==9) {
			GameStartExpeditionBattleRequest d=GameStartExpeditionBattleRequest.Create(quest_id,m_Connector.GetUnderScoreString(a.ToArray()),m_Connector.GetUnderScoreString(b.ToArray()),0,null);
			m_Connector.Request(d,new System.Action<bool,ServerWebResponse>(CallbackStartQuestBattleSkip),false,true);
		}else if(QuestUtil.GetLastBaseQuest().type==10||QuestUtil.GetLastBaseQuest().type==11) {
			GameOpenTreasureBoxRequest c=GameOpenTreasureBoxRequest.Create(quest_id);
			m_Connector.Request(c,new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
		}else {
			GameStartQuestBattleRequest d=GameStartQuestBattleRequest.Create(quest_id,m_Connector.GetUnderScoreString(a.ToArray()),m_Connector.GetUnderScoreString(b.ToArray()),0,null);
			m_Connector.Request(d,new System.Action<bool,ServerWebResponse>(CallbackStartQuestBattleSkip),false,true);
		}
	}
	public void ResetExpedition() {
		// The user data is fetched again only after a successful reset, and the scene reloads only
		// after that fetch succeeds.
		m_Connector.Request(GameResetUserExpeditionRequest.Create(),delegate(bool success,ServerWebResponse response) {
			if(success) {
				m_map_main.m_map_func.ClearAreaData();
				m_Connector.Request(GameGetUserDataRequest.Create(),delegate(bool s,ServerWebResponse r) {
					if(s) {
						GameGetUserDataResponse a=r as GameGetUserDataResponse;
						UserDataManager.SetUserData(a.user_data,true);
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
			GameOpenTreasureBoxResponse a=response as GameOpenTreasureBoxResponse;
			GameWork.s_btl_result_data.result_data=a.result;
			QuestUtil.SetLastQuestFinished();
			m_map_main.SetTresureOpenWait();
		}
	}
	void CallbackStartQuestBattleSkip(bool success,ServerWebResponse response) {
		if(success) {
			// Skipping is a start request followed straight away by an end request; both responses
			// are cast to the type that matches the quest type checked in StartQuestBattleSkip.
			if(QuestUtil.GetLastBaseQuest().type==9) {
				GameStartExpeditionBattleResponse a=response as GameStartExpeditionBattleResponse;
				GameEndExpeditionBattleRequest b=GameEndExpeditionBattleRequest.Create(a.quest_battle_id,1,0,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
				m_Connector.Request(b,new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
			}else {
				GameStartQuestBattleResponse a=response as GameStartQuestBattleResponse;
				// Reset before counting so a previous skip's drops are not carried over.
				m_treasure_num=0;
				foreach(SvShipAllData c in a.enemy_ships) {
					if(c.is_drop==1) {
						m_treasure_num++;
					}
				}
				GameEndQuestBattleRequest b=GameEndQuestBattleRequest.Create(a.quest_battle_id,1,0,0,0,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,m_treasure_num,a.sp_ship_num,0,string.Empty,string.Empty,string.Empty);
				m_Connector.Request(b,new System.Action<bool,ServerWebResponse>(CallbackEndQuestBattleSkip),false,true);
			}
		}else {
			// A failed request still marks auto-complete, with the error flag set so MapMain can
			// tell it apart from success.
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
