/*
 * Static helpers for quests. The class remembers a "last quest" pair: SetLastQuest fills it and
 * the GetLast* accessors read it. Lookups join each player record in UserDataManager.Quests to its
 * base definition in BaseDataManager by quest id, and many filters keep only quests whose start
 * and end times bracket TimeUtil.Now. Other helpers decide whether an area, a hub or a
 * friend-share quest is open. The Jump* methods check that a target is open, can wait on a confirm
 * dialog, and then write area, hub and quest into GameWork.s_map_start_data before calling
 * SceneManager.ChangeScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestUtil
{
	//	最後に遊んだクエスト
	static private SvQuestAllData m_last_user_quest = null;
	static private SvQuestData m_last_base_quest = null;

	static public void SetLastQuest(int quest_id)
	{
		// Both lookups return null rather than throwing for an unknown id, so after an unknown id
		// the GetLast* accessors return 0.
		m_last_user_quest = GetUserQuestByID(quest_id);
		m_last_base_quest = GetBaseQuestByID(quest_id);
	}

	static public void ClearLastQuest()
	{
		m_last_user_quest = null;
		m_last_base_quest = null;
	}

	static public void SetLastQuestFinished()
	{
		if (m_last_user_quest != null)
		{
			// The field holds the object read from UserDataManager.Quests, so this flag is visible
			// through that dictionary entry as long as the entry has not been replaced. With no
			// last quest nothing changes.
			m_last_user_quest.is_cleared = 1;
		}
	}

	static public SvQuestAllData GetLastUserQuest()
	{
		return m_last_user_quest;
	}

	static public SvQuestData GetLastBaseQuest()
	{
		return m_last_base_quest;
	}

	static public bool IsTravelEventArea(int area_id)
	{
		SvCampaignData campaign;
		// The campaign must exist, which fills campaign, and must be valid now. Only then is
		// param1 used as a MapSeries key.
		if (CampaignUtil.HasCampaign(out campaign, CampaignTypeDef.AREA_TRAVEL_OPEN))
		{
			if (CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_TRAVEL_OPEN))
			{
				MapSeries map_ids = DataTableManager.GetData<MapSeries>(campaign.param1);
				// Only the first id of the series is compared, so an area later in the series
				// gives false.
				return map_ids.GetIds()[0] == area_id;
			}
		}
		return false;
	}

	static public int GetLastCultivateId(int step)
	{
		// Steps 0, 1 and 2 pick cultivate_id1, cultivate_id2 and cultivate_id3. Any other step, or
		// no last quest, returns 0; for example, step 1 returns cultivate_id2.
		int cultivate_id = 0;
		if (m_last_base_quest != null)
		{
			switch (step)
			{
			case 0:
				cultivate_id = m_last_base_quest.cultivate_id1;
				break;
			case 1:
				cultivate_id = m_last_base_quest.cultivate_id2;
				break;
			case 2:
				cultivate_id = m_last_base_quest.cultivate_id3;
				break;
			}
		}
		return cultivate_id;
	}

	static public int GetLastAreaId()
	{
		if (m_last_base_quest != null) return m_last_base_quest.area_id;
		return 0;
	}

	static public int GetLastHubId()
	{
		if (m_last_base_quest != null) return m_last_base_quest.position_id;
		return 0;
	}

	static public int GetLastQuestId()
	{
		if (m_last_user_quest != null) return m_last_user_quest.quest_id;
		return 0;
	}

	//	IDからユーザークエストを取得
	static public SvQuestAllData GetUserQuestByID(int quest_id)
	{
		// Checking the key first turns a missing id into null instead of a KeyNotFoundException
		// from the indexer.
		if (UserDataManager.Quests.ContainsKey(quest_id))
		{
			return UserDataManager.Quests[quest_id];
		}
		return null;
	}

	//	IDからベースクエストを取得
	static public SvQuestData GetBaseQuestByID(int quest_id)
	{
		if (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id))
		{
			return BaseDataManager.GetBaseData().questList[quest_id];
		}
		return null;
	}

	//	エリアの指定からユーザークエストを取得
	static public List<SvQuestAllData> GetUserQuestsByAreaAndHub(int area_id, int hub_id, bool ignore_repeat=false)
	{
		// Three filters apply in turn. The base quest must match both area and hub (position_id).
		// It must then be repeatable, not yet cleared, or ignore_repeat must be set. Finally now
		// must fall within start_time..end_time inclusive. For example, a cleared, non-repeatable
		// quest is dropped unless ignore_repeat is true.
		List<SvQuestAllData> quests = new List<SvQuestAllData>();

		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(user_quest.quest_id);
			if (base_quest.area_id == area_id && base_quest.position_id == hub_id)
			{
				if (base_quest.is_repeatable == 1 || user_quest.is_cleared == 0 || ignore_repeat)
				{
					System.DateTime now = TimeUtil.Now;
					if (TimeUtil.GetDateTime(base_quest.start_time, true) <= now
					 && TimeUtil.GetDateTime(base_quest.end_time, true) >= now)
					{
						quests.Add(user_quest);
					}
				}
			}
		}
		
		return quests;
	}

	//	エリアの指定からベースクエストを取得
	static public List<SvQuestData> GetBaseQuestsByAreaAndHub(int area_id, int hub_id)
	{
		// Uses the same area, hub and time-window test as the user version, but over every base
		// definition. There is no repeat or cleared check, so quests the player has no record of
		// are included.
		List<SvQuestData> quests = new List<SvQuestData>();

		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			if (quest.area_id == area_id && quest.position_id == hub_id)
			{
				System.DateTime now = TimeUtil.Now;
				if (TimeUtil.GetDateTime(quest.start_time, true) <= now
				 && TimeUtil.GetDateTime(quest.end_time, true) >= now)
				{
					quests.Add(quest);
				}
			}
		}
		return quests;
	}

	//	エリアIDからユーザークエストを取得
	static public List<SvQuestAllData> GetUserQuestBySeries(int[] ids)
	{
		// Keeps player quests whose base area_id appears anywhere in ids, then applies the time
		// window. For example, ids {3,4} keeps a running quest in area 4.
		List<SvQuestAllData> quests = new List<SvQuestAllData>();
		foreach (SvQuestAllData svQuest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = GetBaseQuestByID(svQuest.quest_id);
			bool find = false;
			foreach (int area_id in ids)
			{
				if (area_id == quest.area_id)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				System.DateTime now_day_time = TimeUtil.Now;
				if (TimeUtil.GetDateTime(quest.start_time, true) <= now_day_time
				 && TimeUtil.GetDateTime(quest.end_time, true) >= now_day_time)
				{
					quests.Add(svQuest);
				}
			}
		}
		return quests;
	}

	//	エリアIDからベースクエストを取得
	static public List<SvQuestData> GetBaseQuestBySeries(int[] ids)
	{
		// Matches on area only, with no time-window check, unlike GetUserQuestBySeries.
		List<SvQuestData> quests = new List<SvQuestData>();

		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			bool find = false;
			foreach (int area_id in ids)
			{
				if (area_id == quest.area_id)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				quests.Add(quest);
			}
		}
		return quests;
	}

	//	タイプの指定からベースクエストを取得
	static public List<SvQuestData> GetBaseQuestsByKind(QUEST_KIND kind)
	{
		List<SvQuestData> quests = new List<SvQuestData>();
		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			// Compares the stored int type with the enum's int value.
			if (quest.type == (int)kind)
			{
				quests.Add(quest);
			}
		}
		return quests;
	}

	//	タイプの指定からユーザークエストを取得
	static public List<SvQuestAllData> GetUserQuestsByKind(int gd_kind)
	{
		List<SvQuestAllData> quests = new List<SvQuestAllData>();
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(user_quest.quest_id);
			// Takes a raw int kind and compares it directly with the base type.
			if (base_quest.type == gd_kind)
			{
				quests.Add(user_quest);
			}
		}
		return quests;
	}
	
	//	フレンドシェアのクエストを探す
	static public bool HasFriendShare()
	{
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = GetBaseQuestByID(user_quest.quest_id);
			// Returns true on the first friend-share quest whose expiration flag is 1 and whose
			// expiration time is strictly later than now. IsFriendShareOpened applies the same
			// test to a single id.
			if (base_quest.type == (int)QUEST_KIND.FRIEND_SHARE &&
			    user_quest.has_expiration == 1 &&
				TimeUtil.GetDateTime(user_quest.expiration_time, true) > TimeUtil.Now)
			{
				return true;
			}
		}
		return false;
	}

	//	エリアの終了判定
	static public bool IsAreaComplete(int area_id)
	{
		// Starts at true and turns false at the first counted quest with no player record or not
		// cleared. An area with no counted quests reports complete.
		bool is_complete = true;
		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values)
		{
			if (quest.area_id == area_id)
			{
				//	エクストラ、フリーミッション、リンク付与クエストは除く
				if (quest.type == (int)QUEST_KIND.EXTRA
				 || quest.type == (int)QUEST_KIND.FREE_MISSION 
				 || quest.type == (int)QUEST_KIND.ADD_LINK)
				{
					continue;
				}
				SvQuestAllData user_quest = QuestUtil.GetUserQuestByID(quest.id);
				if (user_quest == null || user_quest.is_cleared == 0)
				{
					is_complete = false;
					break;
				}
			}
		}
		return is_complete;
	}

	//	新規クエストの有無
	static public bool HasNewQuest(int area_id)
	{
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
			// Returns true at the first player quest in the area that is flagged new.
			if (base_quest.area_id == area_id && user_quest.is_new == 1)
			{
				return true;
			}
		}
		return false;
	}

	//	Continueクエストの有無
	static public bool HasNextQuest(int area_id)
	{
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData base_quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
			// Only NORMAL-kind quests that are not cleared count as something to continue.
			if (base_quest.area_id == area_id && user_quest.is_cleared == 0 && base_quest.type == (int)QUEST_KIND.NORMAL)
			{
				return true;
			}
		}
		return false;
	}

	// クエストをプレイできるか？
	static public bool CanPlayQuest(int quest_id)
	{
		// Requires a player record for the quest, then uses the hub rule.
		SvQuestAllData playerQuest = GetUserQuestByID(quest_id);
		if (playerQuest == null)
		{
			return false;
		}
		return IsHubOpened(quest_id);
	}

	// エリアが開いているか？
	static public bool IsAreaOpened(int area_id)
	{
		// A missing key and a stored false both mean closed.
		if (!UserDataManager.Areas.ContainsKey(area_id))
		{
			return false;
		}
		if (!UserDataManager.Areas[area_id])
		{
			return false;
		}
		return true;
	}

	// hubが開いているか？
	static public bool IsHubOpened(int quest_id)
	{
		// The hub rule has three cases. A closed area gives false. Hub 1 is open. Any other hub is
		// open only when some cleared player quest in the same area has cultivate_id1 equal to
		// this hub id; for example, hub 3 opens once a cleared quest in the area has cultivate_id1
		// == 3.
		SvQuestData base_quest = GetBaseQuestByID(quest_id);
		int area_id = base_quest.area_id;
		int hub_id = base_quest.position_id;

		// エリアが閉じていたら開かない
		if (!IsAreaOpened(area_id))
		{
			return false;
		}

		// hub_id が 1 は最初から開いている
		if (hub_id == 1)
		{
			return true;
		}

		foreach (SvQuestAllData svQuest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = GetBaseQuestByID(svQuest.quest_id);
			if (svQuest.is_cleared == 1
					&& quest.area_id == area_id
					&& quest.cultivate_id1 == hub_id)
			{
				return true;
			}
		}
		return false;
	}

	// フレンドシェアのクエストか
	static public bool IsFriendShare(int quest_id)
	{
		// A quest id unknown to the base data gives false rather than failing.
		SvQuestData quest = GetBaseQuestByID(quest_id);
		if (quest == null)
		{
			return false;
		}
		return quest.type == (int)QUEST_KIND.FRIEND_SHARE;
	}

	//	有効期間のシェアクエが存在するか
	static public bool IsFriendShareOpened(int quest_id)
	{
		SvQuestAllData user_quest = GetUserQuestByID(quest_id);
		if (user_quest == null)
		{
			return false;
		}
		// Both the player record and the base record must exist before the expiry test from
		// HasFriendShare is applied.
		SvQuestData base_quet = GetBaseQuestByID(quest_id);
		if (base_quet == null)
		{
			return false;
		}
		if (base_quet.type == (int)QUEST_KIND.FRIEND_SHARE &&
		user_quest.has_expiration == 1 &&
			TimeUtil.GetDateTime(user_quest.expiration_time, true) > TimeUtil.Now)
		{
			return true;
		}
		return false;
	}
	//	クエスト遷移の統一化
	static public bool JumpQuestMap(int quest_id, bool do_confirm, DIALOG_KIND kind=DIALOG_KIND.NONE)
	{
		// まだどのhubも開いていない.
		if (!CanPlayQuest(quest_id))
		{
			return false;
		}
		// With do_confirm the jump runs only if the dialog replies OK. The method still returns
		// true as soon as the checks pass, so true means the jump was offered, not done.
		SvQuestData quest_base = GetBaseQuestByID(quest_id);
		if (do_confirm)
		{
			DialogMessage.Open(kind, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.OK)
				{
					JumpQuest(quest_base);
				}
			});
		}
		else
		{
			JumpQuest(quest_base);
		}
		return true;
	}

	static private void JumpQuest(SvQuestData quest_base)
	{
		// The target is written before the scene change so the map scene can read it. This path
		// always goes to Scene.map, whatever the quest kind.
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = quest_base.area_id;
		GameWork.s_map_start_data.m_open_quest_hub = quest_base.position_id;
		GameWork.s_map_start_data.m_open_quest_id = quest_base.id;
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
	}

	//	エリア遷移の統一化
	static public bool JumpAreaMap(int quest_id, bool do_confirm, DIALOG_KIND kind=DIALOG_KIND.NONE)
	{
		// Only area openness is checked here, not the hub and not the player record.
		SvQuestData quest_base = GetBaseQuestByID(quest_id);
		// エリアが開いていない時は何もしない.
		if (!IsAreaOpened(quest_base.area_id))
		{
			return false;
		}

		if (do_confirm)
		{
			DialogMessage.Open(kind, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.OK)
				{
					JumpArea(quest_base);
				}
			});
		}
		else
		{
			JumpArea(quest_base);
		}
		return true;
	}

	static private void JumpArea(SvQuestData quest_base)
	{
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = quest_base.area_id;
		// Hub and quest are written as 0, and the scene comes from MapSceneOf instead of a fixed
		// map.
		GameWork.s_map_start_data.m_open_quest_hub = 0;
		GameWork.s_map_start_data.m_open_quest_id = 0;
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(MapSceneOf(quest_base)));
	}

	/// <summary>
	/// The map scene of a quest's kind: travel-event and friend-share quests are on event_map,
	/// expedition quests on expedition_map, and everything else on map.
	/// </summary>
	static public Scene MapSceneOf(SvQuestData quest_base)
	{
		switch(quest_base.type)
		{
		case (int)QUEST_KIND.TRAVEL_EVENT:
		case (int)QUEST_KIND.FRIEND_SHARE:
			return Scene.event_map;
		case (int)QUEST_KIND.EXPEDITION:
			return Scene.expedition_map;
		default:
			return Scene.map;
		}
	}

	//	hub遷移の統一化
	static public bool JumpHubMap(int quest_id, bool do_confirm, DIALOG_KIND kind=DIALOG_KIND.NONE)
	{
		// Uses the hub rule alone, so no player record for quest_id is required, unlike
		// JumpQuestMap.
		if (!IsHubOpened(quest_id))
		{
			return false;
		}
		SvQuestData quest_base = GetBaseQuestByID(quest_id);

		if (do_confirm)
		{
			DialogMessage.Open(kind, null, (WindowResponse.Reply rep) =>
			{
				if (rep == WindowResponse.Reply.OK)
				{
					JumpHub(quest_base);
				}
			});
		}
		else
		{
			JumpHub(quest_base);
		}
		return true;
	}

	static public bool JumpFriendShareHub(int hub_id)
	{
		// The hub always opens in area 100 on event_map, with no openness check, and the method
		// always returns true.
		const int FRIENDSHARE_AREA_ID = 100;
		ChangeSceneParam scene = SceneUtil.GetSceneChangeParam(Scene.event_map);
		scene.user_data = true;
		scene.stack = true;			// 戻るボタン押してBP押したときに帰れるように
		JumpHub(FRIENDSHARE_AREA_ID, hub_id, scene);
		return true;
	}

	static private void JumpHub(SvQuestData quest_base)
	{
		// This overload always targets Scene.map.
		JumpHub(quest_base.area_id, quest_base.position_id, SceneUtil.GetSceneChangeParam(Scene.map));
	}

	static private void JumpHub(int area_id, int hub_id, ChangeSceneParam scene_param)
	{
		GameWork.s_map_start_data.m_is_open_quest = true;
		GameWork.s_map_start_data.m_open_quest_area = area_id;
		GameWork.s_map_start_data.m_open_quest_hub = hub_id;
		// The three jump paths write different quest ids: the real id in JumpQuest, 0 in JumpArea
		// and -1 here.
		GameWork.s_map_start_data.m_open_quest_id = -1;
		SceneManager.ChangeScene(scene_param);
	}

	//	エリアIDの集合から、一番開いてるもののIDを返却
	static public int GetLimitArea(int[] ids)
	{
		// The result starts at the last element, and each enabled area overwrites it in array
		// order. The result is therefore the last enabled id, or the last element when none is
		// enabled. For example, ids {1,2,3} with areas 1 and 2 enabled returns 2, and with none
		// enabled returns 3.
		int limit_id = ids[ids.Length - 1];
		foreach (int area_id in ids)
		{
			if (BaseDataManager.GetMapEnable(area_id))
			{
				limit_id = area_id;
			}
		}

		return limit_id;
	}
}
