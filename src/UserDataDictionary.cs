/*
 * Holds the player's server-side data in one object, with one field per server table named in the
 * comments above each field. Every field is created empty, so none is null right after
 * construction. Tables marked as not kept have no field here.
 */
using System.Collections.Generic;
using LinqWrapper;

/// <summary>
/// Keys and nested dictionaries follow each table's own layout; items and unlocks are keyed twice
/// by int.
/// </summary>
public class UserDataDictionary
{
	/* 
	WEBドキュメントを参照
	*/
	
	//[user_ship]
	public Dictionary<long, SvShipAllData> ships = new Dictionary<long, SvShipAllData>();
	//[user_quest_status]
	public Dictionary<int, SvQuestAllData> quests = new Dictionary<int, SvQuestAllData>();
	//[user_soldier_team]
	public Dictionary<long, SvSoldierTeamObj> soldiers = new Dictionary<long, SvSoldierTeamObj>();
	//[user_soldier]
	public Dictionary<long, SvShipObjectOne> shipObjs = new Dictionary<long, SvShipObjectOne>();
	//[user]
	public SvUserParam param = new SvUserParam();
	//[user_cp]
	public SvUserCP cp = new SvUserCP();
	//[user_area]
	public Dictionary<int, bool> areas = new Dictionary<int, bool>();
	//[user_unlock]
	public Dictionary<int, Dictionary<int, SvUnlockData>> unlocks = new Dictionary<int, Dictionary<int, SvUnlockData>>();
	//[user_item]
	public Dictionary<int, Dictionary<int, SvItemData>> items = new Dictionary<int, Dictionary<int, SvItemData>>();
	//[user_product]
	public Dictionary<int, SvProductAllData> products = new Dictionary<int, SvProductAllData>();
	//[user_landmark]
	public Dictionary<long, SvLandmarkAllData> landmarks = new Dictionary<long, SvLandmarkAllData>();
	//[user_friend]
	public Dictionary<int, SvFriendProfileData> friends = new Dictionary<int, SvFriendProfileData>();
	//[user_expedition]
	public SvExpedition expedition = new SvExpedition();
	//[user_campaign]
	public List<SvCampaignData> campaign = new List<SvCampaignData>();

	//[user_cleardata_boss_rush_by_chapter](保持しない）
	//[user_cleardata_maritime_training](保持しない）
	//[user_skillup]（保持しない）

}
