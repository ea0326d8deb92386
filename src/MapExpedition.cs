/*
 * Expedition map (series 3). Tapping a hub with an uncleared quest makes it the last quest and
 * opens sortie selection, and a clear without a cultivate reward shows the expedition clear
 * message.
 */
using System.Collections.Generic;
public class MapExpedition:MapBase {
	override protected int m_map_series {
		get {
			return 3;
		}
	}
	override public bool GetUserQuest(int area_id,int hub_id) {
		List<SvQuestAllData> quests=QuestUtil.GetUserQuestsByAreaAndHub(area_id,hub_id,false);
		if(quests.Count==0) {
			return false;
		}
		if(quests[0].is_cleared==1) {
			return false;
		}
		QuestUtil.SetLastQuest(quests[0].quest_id);
		GameWork.s_map_start_data.m_is_pvp_battle=false;
		BtlStart.SortieSelect(QuestUtil.GetLastBaseQuest().max_sortie,new System.Action(m_map_main.SetDramaStartBeforeRTS));
		// Returns false on every path; the sortie selection callback carries the flow on.
		return false;
	}
	override protected void ItemClosed(WindowResponse.Reply rep) {
		SvQuestData quest=QuestUtil.GetLastBaseQuest();
		if(quest.cultivate_id1!=0) {
			base.ItemClosed(rep);
		}else {
			MapQuestClearDirection.Open(false,false,0,0,null,Localization.Get("QUEST_CLEAR_EXPEDITION"),0);
		}
	}
	override protected void FirstHubEnable(int area) {
		GetArea(area).GetHub(0).Enable();
	}
}
