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
		SvQuestAllData a;
		bool b=false;
		foreach(SvQuestData svQuestData in QuestUtil.GetBaseQuestsByAreaAndHub(area_id,hub_id)) {
			// Quests with activate condition 6 that the user does not own yet are added as
			// placeholder entries carrying only the quest id.
			if(svQuestData.activate_condition==6&&QuestUtil.GetUserQuestByID(svQuestData.id)==null) {
				a=new SvQuestAllData();
				a.quest_id=svQuestData.id;
				// The weekly warning message is shown at most once per call, using the first
				// matching quest's days.
				if(!b) {
					SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("QUEST_LIST_WEEKLY_WARNING"),GetWeekText(svQuestData.activate_parameter)));
					b=true;
				}
				quests.Add(a);
			}
		}
		base.GetUserQuestAdditve(area_id,hub_id,quests);
	}
	override protected void CheckHubOpen() {
		Dictionary<int,int> str=new Dictionary<int,int>();
		foreach(SvQuestData svQuestData in QuestUtil.GetBaseQuestBySeries(m_series.GetIds())) {
			SvQuestAllData b=QuestUtil.GetUserQuestByID(svQuestData.id);
			bool c=false;
			if(b!=null) {
				// Shared quests with no expiry stay shown; those with a future expiry are hidden
				// once the remaining seconds have passed.
				if(b.has_expiration==0) {
					c=true;
				}else if(TimeUtil.GetDateTime(b.expiration_time,true)>TimeUtil.Now) {
					c=true;
					StartCoroutine(FriendShareDisable(svQuestData.area_id,svQuestData.position_id,(float)(TimeUtil.GetDateTime(b.expiration_time,true)-TimeUtil.Now).TotalSeconds));
				}
			}
			// Type 7 hubs are shown even without a user quest. A hub is greyed only while none of
			// its quests is owned: once any owned quest marks it 0, it stays 0.
			if(c||svQuestData.type==7) {
				if(b==null) {
					if(!str.ContainsKey(svQuestData.position_id)) {
						str[svQuestData.position_id]=svQuestData.area_id;
					}
				}else {
					str[svQuestData.position_id]=0;
				}
				HubEnable(svQuestData.area_id,svQuestData.position_id);
			}else {
				HubInvisible(svQuestData.area_id,svQuestData.position_id);
			}
		}
		foreach(int c in str.Keys) {
			if(str[c]!=0) {
				HubSetDisabledColor(str[c],c);
			}
		}
	}
	IEnumerator FriendShareDisable(int area_id,int hub_id,float time) {
		yield return new WaitForSeconds(time);
		HubInvisible(area_id,hub_id);
	}
	/// <summary>
	/// Bit 0 is Monday through bit 6 Sunday, e.g. 0b0000101 gives Mon, delimiter, Wed.
	/// </summary>
	private string GetWeekText(int week_bits) {
		string a=string.Empty;
		int b=1;
		string c=Localization.Get("QUEST_LIST_WEEK_DELIMITER");
		string[] array=new string[] {
			Localization.Get("QUEST_LIST_WEEK_MON"),
			Localization.Get("QUEST_LIST_WEEK_TUE"),
			Localization.Get("QUEST_LIST_WEEK_WED"),
			Localization.Get("QUEST_LIST_WEEK_THU"),
			Localization.Get("QUEST_LIST_WEEK_FRI"),
			Localization.Get("QUEST_LIST_WEEK_SAT"),
			Localization.Get("QUEST_LIST_WEEK_SUN")
		};
		bool b2=true;
		string[] array2=array;
		foreach(string c2 in array2) {
			if((week_bits&b)==b) {
				if(!b2) {
					a+=c;
				}
				a+=c2;
				b2=false;
			}
			b<<=1;
		}
		return a;
	}
	override protected int QuestListSort(SvQuestAllData a,SvQuestAllData b) {
		// Ascending by quest id; subtracting is fine while ids stay far below int range.
		return a.quest_id-b.quest_id;
	}
}
