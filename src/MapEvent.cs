/*
 * Event map (series 2) that decides which hubs are visible from the user's quests. Hubs with a
 * non-expiring or unexpired user quest, or with a type 7 quest, are enabled and the others are
 * hidden, and timed quests hide their hub when they expire. Hubs shown without any user quest are
 * greyed. Weekly quests not yet unlocked appear as placeholders, with a warning naming their days.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MapEvent:MapBase {
	override protected int m_map_series {
		get {
			return 2;
		}
	}
	override protected void GetUserQuestAdditve(int area_id,int hub_id,List<SvQuestAllData> quests) {
		SvQuestAllData placeholder;
		bool warningShown=false;
		foreach(SvQuestData svQuestData in QuestUtil.GetBaseQuestsByAreaAndHub(area_id,hub_id)) {
			// Only quest_id is set on the placeholder, and the warning is shown once per call
			// however many placeholders are added.
			if(svQuestData.activate_condition==6&&QuestUtil.GetUserQuestByID(svQuestData.id)==null) {
				placeholder=new SvQuestAllData();
				placeholder.quest_id=svQuestData.id;
				if(!warningShown) {
					SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("QUEST_LIST_WEEKLY_WARNING"),GetWeekText(svQuestData.activate_parameter)));
					warningShown=true;
				}
				quests.Add(placeholder);
			}
		}
		base.GetUserQuestAdditve(area_id,hub_id,quests);
	}
	override protected void CheckHubOpen() {
		// Keyed by hub position alone. It holds the first area id seen, which is overwritten with
		// 0 once any quest there has a user quest; only nonzero entries are greyed.
		Dictionary<int,int> greyedHubAreas=new Dictionary<int,int>();
		foreach(SvQuestData svQuestData in QuestUtil.GetBaseQuestBySeries(m_series.GetIds())) {
			SvQuestAllData userQuest=QuestUtil.GetUserQuestByID(svQuestData.id);
			bool shown=false;
			if(userQuest!=null) {
				if(userQuest.has_expiration==0) {
					shown=true;
				}else if(TimeUtil.GetDateTime(userQuest.expiration_time,true)>TimeUtil.Now) {
					shown=true;
					// The coroutine waits the remaining seconds until expiry, then hides the hub.
					StartCoroutine(FriendShareDisable(svQuestData.area_id,svQuestData.position_id,(float)(TimeUtil.GetDateTime(userQuest.expiration_time,true)-TimeUtil.Now).TotalSeconds));
				}
			}
			if(shown||svQuestData.type==7) {
				if(userQuest==null) {
					if(!greyedHubAreas.ContainsKey(svQuestData.position_id)) {
						greyedHubAreas[svQuestData.position_id]=svQuestData.area_id;
					}
				}else {
					greyedHubAreas[svQuestData.position_id]=0;
				}
				HubEnable(svQuestData.area_id,svQuestData.position_id);
			}else {
				HubInvisible(svQuestData.area_id,svQuestData.position_id);
			}
		}
		foreach(int hubId in greyedHubAreas.Keys) {
			if(greyedHubAreas[hubId]!=0) {
				HubSetDisabledColor(greyedHubAreas[hubId],hubId);
			}
		}
	}
	IEnumerator FriendShareDisable(int area_id,int hub_id,float time) {
		yield return new WaitForSeconds(time);
		HubInvisible(area_id,hub_id);
	}
	private string GetWeekText(int week_bits) {
		string text=string.Empty;
		int dayBit=1;
		string delimiter=Localization.Get("QUEST_LIST_WEEK_DELIMITER");
		string[] dayNames=new string[] {
			Localization.Get("QUEST_LIST_WEEK_MON"),
			Localization.Get("QUEST_LIST_WEEK_TUE"),
			Localization.Get("QUEST_LIST_WEEK_WED"),
			Localization.Get("QUEST_LIST_WEEK_THU"),
			Localization.Get("QUEST_LIST_WEEK_FRI"),
			Localization.Get("QUEST_LIST_WEEK_SAT"),
			Localization.Get("QUEST_LIST_WEEK_SUN")
		};
		bool first=true;
		foreach(string dayName in dayNames) {
			// Bit 0 is Monday through bit 6 for Sunday; for example, 5 gives Monday, delimiter,
			// Wednesday, and 0 gives an empty string.
			if((week_bits&dayBit)==dayBit) {
				if(!first) {
					text+=delimiter;
				}
				text+=dayName;
				first=false;
			}
			dayBit<<=1;
		}
		return text;
	}
	override protected int QuestListSort(SvQuestAllData a,SvQuestAllData b) {
		// Sorts ascending by quest_id.
		return a.quest_id-b.quest_id;
	}
}
