/*
 * Holds the signed-in user's server data in static tables and keeps the links between them in
 * step. Incoming UserData objects are queued by SetUserDataPool and merged by SetUserData. The
 * merge hands each one to per-table setters that overwrite by key, or clear the table first when
 * refresh is set. Heroes and crews have their own id-keyed maps besides the soldier teams. Teams
 * are also embedded in each ship's soldiers array, and ship objects in each ship's objdata array.
 * The Insert, Update and Delete methods edit one entity and then repair those embedded arrays
 * through SetHeroToTeam, SetCrewToTeam, SetTeamToShip and SetShipObjToShip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーから来たユーザデータを管理するクラス
/// </summary>
public class UserDataManager : SingletonBase<UserDataManager>
{
	/// <summary>
	/// 未読バッジのインスタンス
	/// </summary>
	private static int s_new_badge_flags = 0;
	// The badge bits by name (GameDef.BADGE_*).
	public const int NEW_BADGE_MAIL = GameDef.BADGE_MAIL_BOX, NEW_BADGE_LOG = GameDef.BADGE_PVP_LOG, NEW_BADGE_ACHV = GameDef.BADGE_ACHIEVEMENT,
		NEW_BADGE_DAILY = GameDef.BADGE_DAILY_MISSION, NEW_BADGE_FRIEND = GameDef.BADGE_FRIEND, NEW_BADGE_SHOP = GameDef.BADGE_CP_SHOP;
	/// <summary>
	/// Exposes the mail badge bit under a type-qualified name.
	/// </summary>
	public static class UserBadgeType { public const int MAIL = NEW_BADGE_MAIL; }

	/// <summary>
	/// ログイン初期化済みかどうかのフラグ
	/// </summary>
	public static bool IsReady
	{
		get
		{
			// Becomes true once SetUserData creates the dictionary, and false again after Clear.
			return s_userdata != null;
		}
	}

	/// <summary>
	/// ユーザID
	/// </summary>
	private static int s_user_id;
	/// <summary>
	/// ユーザIDを操作するプロパティたち。
	/// </summary>
	public static int UserID
	{
		get
		{
			return s_user_id;
		}
	}
	/// <summary>
	/// フレンドコード
	/// </summary>
	private static int s_friend_code;
	/// <summary>
	/// フレンドコードを操作するプロパティ。
	/// </summary>
	public static int FriendCode
	{
		get
		{
			return s_friend_code;
		}
	}

	/// <summary>
	/// 英雄データテーブル
	/// </summary>
	private static Dictionary<long, SvUserHeroData> s_heroes = new Dictionary<long, SvUserHeroData>();

	/// <summary>
	/// 英雄データテーブルを操作するプロパティ。
	/// </summary>
	public static ReadonlyDictionary<SvUserHeroData> Heroes
	{
		get
		{
			return ReadonlyDictionary<SvUserHeroData>.Data(s_heroes);
		}
	}

	/// <summary>
	/// 乗組員データテーブル
	/// </summary>
	private static Dictionary<long, SvUserCrewData> s_crews = new Dictionary<long, SvUserCrewData>();

	/// <summary>
	/// 乗組員データテーブルを操作するプロパティ。
	/// </summary>
	public static ReadonlyDictionary<SvUserCrewData> Crews
	{
		get
		{
			return ReadonlyDictionary<SvUserCrewData>.Data(s_crews);
		}
	}

	/// <summary>
	/// ユーザデータオブジェクト
	/// </summary>
	private static UserDataDictionary s_userdata = null;
	/// <summary>
	/// 兵士テーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<long, SvSoldierTeamObj> Soldiers { get { return s_userdata.soldiers; } }
	/// <summary>
	/// 船データテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<long, SvShipAllData> Ships { get { return s_userdata.ships; } }
	/// <summary>
	/// クエストデータテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<int, SvQuestAllData> Quests { get { return s_userdata.quests; } }
	/// <summary>
	/// 船オブジェクトデータテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<long, SvShipObjectOne> ShipObjs { get { return s_userdata.shipObjs; } }
	/// <summary>
	/// 商品データテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<int, SvProductAllData> Products { get { return s_userdata.products; } }
	/// <summary>
	/// 名所データテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<long, SvLandmarkAllData> Landmarks { get { return s_userdata.landmarks; } }
	/// <summary>
	/// 仲間プロフィールデータテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<int, SvFriendProfileData> Friends { get { return s_userdata.friends; } }
	/// <summary>
	/// ユーザデータにアクセスするプロパティ。
	/// </summary>
	public static SvUserParam Param { get { return s_userdata.param; } }
	/// <summary>
	/// コイン情報にアクセスするプロパティ。
	/// </summary>
	public static SvUserCP Cp { get { return s_userdata.cp; } }
	/// <summary>
	/// 遠征データ。
	/// </summary>
	public static SvExpedition Expedition { get { return s_userdata.expedition; } }
	/// <summary>
	/// エリア開放状況。
	/// </summary>
	public static Dictionary<int, bool> Areas { get { return s_userdata.areas; } }
	/// <summary>
	/// アイテムのテーブルにアクセスするプロパティ。
	/// </summary>
	public static Dictionary<int, Dictionary<int, SvItemData>> Items { get { return s_userdata.items; } }
	/// <summary>
	/// フレンドサマリ にアクセスするプロパティ。
	/// </summary>
	private static SvFriendSummaryData s_friend_summary_data;
	public static SvFriendSummaryData FriendSummary { get { return s_friend_summary_data; } }
	/// <summary>
	/// キャンペーンデータ
	/// </summary>
	public static List<SvCampaignData> Campaign { get { return s_userdata.campaign; } }

	/// <summary>
	/// Bit set of unread badges, one bit per GameDef.BADGE_* value; bits build up from every merged
	/// UserData.
	/// </summary>
	public static int NewBadgeFlags
	{
		get
		{
			return s_new_badge_flags;
		}
	}

	/// <summary>
	/// データ初期化。
	/// 生成されているデータをすべて削除し、ログイン前の状態に戻します。
	/// </summary>
	public static void Clear()
	{
		// Dropping the dictionary makes every table property throw a NullReferenceException until
		// SetUserData runs again. User id, friend code, friend summary, badge flags and the
		// pending pool keep their values.
		s_userdata = null;

		s_heroes.Clear();
		s_crews.Clear();
	}

	public static Dictionary<int, SvUnlockData> GetUnlockDatas(int item_kind)
	{
		// Null is returned both when no unlock map exists and when the kind is unknown, so callers
		// cannot tell the two apart.
		if (s_userdata.unlocks == null)
		{
			return null;
		}
		else if (s_userdata.unlocks.ContainsKey(item_kind))
		{
			return s_userdata.unlocks[item_kind];
		}
		return null;
	}
	/// <summary>
	/// Two-level lookup, category first and item id second; a missing key at either level returns
	/// null instead of throwing.
	/// </summary>
	public static SvUnlockData GetUnlockData(int item_kind, int item_id)
	{
		if (s_userdata.unlocks == null)
		{
			return null;
		}
		else if (s_userdata.unlocks.ContainsKey(item_kind) && s_userdata.unlocks[item_kind].ContainsKey(item_id))
		{
			return s_userdata.unlocks[item_kind][item_id];
		}
		return null;
	}
	public static Dictionary<int, SvItemData> GetItemDatas(int item_kind)
	{
		if (s_userdata.items == null)
		{
			return null;
		}
		else if (s_userdata.items.ContainsKey(item_kind))
		{
			return s_userdata.items[item_kind];
		}
		return null;
	}
	public static SvItemData GetItemData(int item_kind, int item_id)
	{
		if (s_userdata.items == null)
		{
			return null;
		}
		else if (s_userdata.items.ContainsKey(item_kind) && s_userdata.items[item_kind].ContainsKey(item_id))
		{
			return s_userdata.items[item_kind][item_id];
		}
		return null;
	}

	public static bool IsBadgeValid(int gm_def_badge)
	{
		// Example: flags 0b0110 with badge 0b0100 gives 0b0100, which is non-zero, so the badge is
		// valid. When several bits are passed, the badge is valid if any one of them is set.
		return ((s_new_badge_flags & gm_def_badge) != 0);
	}
	public static void InvalidateBadge(int gm_def_badge)
	{
		// Clears only the given bits; other unread badges keep their state.
		s_new_badge_flags &= ~(gm_def_badge);
	}

	/////////////////////////////////////////////////////////////////

	/// <summary>
	/// 船情報を追加。
	/// </summary>
	/// <param name="ships"></param>
	public static void SetUserShips(SvShipAllData[] ships, bool refresh = false)
	{
		// A null array leaves the table untouched even when refresh is set, so refresh clears only
		// the tables that arrive with data.
		if (ships == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.ships.Clear();
		}
		foreach (SvShipAllData ship in ships)
		{
			// Keyed assignment, so a ship already present is replaced rather than added twice.
			s_userdata.ships[ship.key] = ship;
		}
	}

	/// <summary>
	/// クエスト進捗データを追加。
	/// </summary>
	/// <param name="quests"></param>
	public static void SetUserQuests(SvQuestAllData[] quests, bool refresh = false)
	{
		if (quests == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.quests.Clear();
		}
		foreach (SvQuestAllData quest in quests)
		{
			s_userdata.quests[quest.quest_id] = quest;
		}
	}

	/// <summary>
	/// 兵士情報を追加。
	/// </summary>
	/// <param name="soldiers">ユーザーデータ</param>
	public static void SetUserSoldiers(SvSoldierTeamObj[] soldiers, bool refresh = false)
	{
		if (soldiers == null)
		{
			return;
		}

		if (refresh)
		{
			s_userdata.soldiers.Clear();
			// Refreshing soldiers also empties the hero and crew maps, because both are rebuilt
			// from the teams below.
			s_heroes.Clear();
			s_crews.Clear();
		}
		foreach (SvSoldierTeamObj team in soldiers)
		{
			SetUserSoldiers_Team(team);
		}
	}

	/// <summary>
	/// 兵士チームを登録。
	/// </summary>
	/// <param name="team"></param>
	public static void SetUserSoldiers_Team(SvSoldierTeamObj team)
	{
		// A team without a real hero is stored under key 0, which holds crews not assigned to any
		// hero; each such team replaces the one stored before it.
		if (team.hero == null || team.hero.hero_id == 0 || team.hero.user_hero_id == 0)
		{
			s_userdata.soldiers[0] = team;
		}
		else
		{
			s_userdata.soldiers[team.hero.user_hero_id] = team;
			s_heroes[team.hero.user_hero_id] = team.hero;
		}
		if (team.crew_list == null)
		{
			// Sets the empty list on the team itself, which is the instance stored above.
			team.crew_list = new SvUserCrewData[0];
		}
		else
		{
			foreach (SvUserCrewData crew in team.crew_list)
			{
				// Crews are also indexed by their own id, so they can be found without knowing
				// their team.
				s_crews[crew.user_crew_id] = crew;
			}
		}
	}

	/// <summary>
	/// 船オブジェクト情報を追加。
	/// </summary>
	/// <param name="ship_objs">ユーザーデータ</param>
	public static void SetUserShipObject(SvShipObjectOne[] ship_objs, bool refresh = false)
	{
		if (ship_objs == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.shipObjs.Clear();
		}
		foreach (SvShipObjectOne ship_obj in ship_objs)
		{
			s_userdata.shipObjs[ship_obj.user_ship_obj_id] = ship_obj;
		}
	}

	/// <summary>
	/// ユーザデータを追加。
	/// </summary>
	/// <param name="param">ユーザーデータ</param>
	public static void SetUserParam(SvUserParam param)
	{
		if (param == null)
		{
			return;
		}
		s_userdata.param = param;
	}

	/// <summary>
	/// コイン情報を追加。
	/// </summary>
	/// <param name="cp">コイン情報</param>
	public static void SetUserCp(SvUserCP cp)
	{
		if (cp == null)
		{
			return;
		}
		s_userdata.cp = cp;
	}

	/// <summary>
	/// エリア開放状況データを追加。
	/// </summary>
	/// <param name="areas">エリア開放状況</param>
	public static void SetUserArea(int[] areas, bool refresh = false)
	{
		if (areas == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.areas.Clear();
		}
		foreach (int area in areas)
		{
			// Each area is recorded as true; refresh is the only way an area leaves the map.
			s_userdata.areas[area] = true;
		}
	}

	/// <summary>
	/// アイテムアンロック状況データを追加
	/// </summary>
	/// <param name="datas"></param>
	public static void SetUserUnlocks(SvUnlockData[] datas, bool refresh = false)
	{
		if (datas == null)
		{
			return;
		}

		if (refresh)
		{
			s_userdata.unlocks.Clear();
		}
		foreach (SvUnlockData data in datas)
		{
			// Creates the inner map for a new category on first use, so the keyed assignment below
			// has a target.
			if (!s_userdata.unlocks.ContainsKey(data.item_category))
			{
				s_userdata.unlocks[data.item_category] = new Dictionary<int, SvUnlockData>();
			}
			s_userdata.unlocks[data.item_category][data.item_id] = data;
		}
	}

	/// <summary>
	/// アイテムデータを追加
	/// </summary>
	/// <param name="datas"></param>
	public static void SetUserItems(SvItemData[] datas, bool refresh = false)
	{
		if (datas == null)
		{
			return;
		}

		if (refresh)
		{
			s_userdata.items.Clear();
		}
		foreach (SvItemData data in datas)
		{
			if (!s_userdata.items.ContainsKey(data.category))
			{
				s_userdata.items[data.category] = new Dictionary<int, SvItemData>();
			}
			s_userdata.items[data.category][data.id] = data;
		}
	}

	/// <summary>
	/// 名所情報を追加。
	/// </summary>
	/// <param name="landmarks"></param>
	public static void SetUserLandmark(SvLandmarkAllData[] landmarks, bool refresh = false)
	{
		if (landmarks == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.landmarks.Clear();
		}
		foreach (SvLandmarkAllData landmark in landmarks)
		{
			s_userdata.landmarks[landmark.user_landmark_id] = landmark;
		}
	}

	/// <summary>
	/// 商品情報を追加。
	/// </summary>
	/// <param name="products"></param>
	public static void SetUserProducts(SvProductAllData[] products, bool refresh = false)
	{
		if (products == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.products.Clear();
		}
		foreach (SvProductAllData product in products)
		{
			// Products are keyed by type, so of two products with the same type only the later one
			// is kept.
			s_userdata.products[product.type] = product;
		}
	}

	/// <summary>
	/// フレンドご協力プロフィール情報を追加。
	/// </summary>
	/// <param name="friends"></param>
	public static void SetUserFriends(SvFriendProfileData[] friends, bool refresh = false)
	{
		if (friends == null)
		{
			return;
		}
		if (refresh)
		{
			s_userdata.friends.Clear();
		}
		foreach (SvFriendProfileData friend in friends)
		{
			s_userdata.friends[friend.user_id] = friend;
		}
	}

	/// <summary>
	/// フレンド機能お知らせ情報を追加。
	/// </summary>
	/// <param name="friend_summary"></param>
	public static void SetUserFriendSummary(SvFriendSummaryData friend_summary)
	{
		if (friend_summary == null)
		{
			return;
		}
		// This table lives in its own field rather than in s_userdata, so Clear does not reset it.
		s_friend_summary_data = friend_summary;
	}

	/// <summary>
	/// 遠征情報追加。
	/// </summary>
	/// <param name="expedition"></param>
	public static void SetUserExpedition(SvExpedition expedition)
	{
		if (expedition == null)
		{
			return;
		}
		s_userdata.expedition = expedition;
	}

	/// <summary>
	/// キャンペーン情報追加。
	/// </summary>
	/// <param name="campaign"></param>
	public static void SetUserCampaign(SvCampaignData[] campaign, bool refresh = false)
	{
		if (campaign == null)
		{
			return;
		}

		if (refresh)
		{
			s_userdata.campaign.Clear();
		}
		for (int i = 0; i < campaign.Length; i++)
		{
			// Entries are appended, not keyed, so merging the same campaign twice without refresh
			// stores two copies; the type lookups in CampaignUtil only ever see the first.
			s_userdata.campaign.Add(campaign[i]);
		}
	}

	/// <summary>
	/// 期限切れのキャンペーンが有効のままになっている場合、無効にする処理を追加
	/// </summary>
	public static void RefreshCampaign()
	{
		if (0 < UserDataManager.Campaign.Count)
		{
			// Walks backwards so that RemoveAt does not shift the entries still to be visited.
			// Validity is judged by type, so each entry is tested through the first campaign of
			// its type rather than through itself.
			for (int i = UserDataManager.Campaign.Count - 1; 0 <= i; i--)
			{
				if (!CampaignUtil.IsCampaignValid((CampaignTypeDef)UserDataManager.Campaign[i].type))
				{
					UserDataManager.Campaign.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// ユーザデータを追加。
	/// </summary>
	/// <param name="userdata">ユーザーデータ</param>
	/// <param name="refresh">リフレッシュ</param>
	public static void SetUserData(int user_id, int friend_code, UserData userdata = null, bool refresh = false)
	{
		// Id and friend code are stored before the merge, and are set even when userdata is null.
		s_user_id = user_id;
		s_friend_code = friend_code;

		SetUserData(userdata, refresh);
	}

	public static void ApplyUserDataPool()
	{
		// Queues a new UserData and merges the whole pool without refresh.
		SetUserData(new UserData(), false);
	}

	/// <summary>
	/// ユーザデータを追加。
	/// </summary>
	/// <param name="userdata">ユーザーデータ</param>
	/// <param name="refresh">リフレッシュ</param>
	public static void SetUserData(UserData userdata = null, bool refresh = false)
	{
		// The first call creates the dictionary that every table property reads.
		if (s_userdata == null)
		{
			s_userdata = new UserDataDictionary();
		}
		if (userdata != null)
		{
			SetUserDataPool(userdata);
		}

		// Pooled entries are applied in arrival order, so for keyed tables the later entry wins.
		// With refresh set, each pooled entry clears the tables again, so only the last entry
		// carrying a given table survives.
		foreach (UserData pool in m_userdata_pool)
		{
			SetUserShips(pool.ships, refresh);
			SetUserQuests(pool.quests, refresh);
			SetUserSoldiers(pool.soldiers, refresh);
			SetUserShipObject(pool.shipObjs, refresh);
			SetUserParam(pool.param);
			SetUserCp(pool.cp);
			SetUserArea(pool.areas, refresh);
			SetUserUnlocks(pool.unlocks, refresh);
			SetUserItems(pool.items, refresh);
			SetUserProducts(pool.products, refresh);
			SetUserLandmark(pool.landmarks, refresh);
			SetUserFriends(pool.friends, refresh);
			SetUserFriendSummary(pool.friend);
			SetUserExpedition(pool.expedition);
			SetUserCampaign(pool.campaign, refresh);
			// Badge bits are OR-ed in and never cleared here; only InvalidateBadge removes them.
			s_new_badge_flags |= pool.new_badge_flags;
		}
		// Emptying the pool keeps the next SetUserData from applying the same data again.
		m_userdata_pool.Clear();
	}

	private static List<UserData> m_userdata_pool = new List<UserData>();
	public static void SetUserDataPool(UserData userdata)
	{
		m_userdata_pool.Add(userdata);
	}
	public static List<UserData> GetUserDataPool()
	{
		// Returns the live list, so changes made by the caller affect the next merge.
		return m_userdata_pool;
	}

	//---------------------------------------------------------------------------------
	// API影響範囲

	/// <summary>
	/// 乗組員追加見込み
	/// </summary>
	public static void InsertCrew(SvUserCrewData unit)
	{
		if (unit == null || unit.user_crew_id == 0)
		{
			return;
		}
		// Attaches the crew to the team of its user_hero_id before indexing it. A crew whose hero
		// has no team is skipped there, but is still indexed here.
		SetCrewToTeam(unit, 0);
		s_crews[unit.user_crew_id] = unit;
	}

	/// <summary>
	/// 英雄・乗組員を追加
	/// </summary>
	/// <param name="unit"></param>
	/// <param name="crews"></param>
	public static void InsertHero(SvUserHeroData unit, SvUserCrewData[] crews = null)
	{
		if (unit == null || unit.user_hero_id == 0)
		{
			return;
		}
		// Creates or updates the hero's team and places it on the ship in the hero's user_ship_id.
		// A before id of 0 means there is no earlier ship to remove it from.
		SetHeroToTeam(unit, 0);
		s_heroes[unit.user_hero_id] = unit;
		if (crews != null)
		{
			foreach (SvUserCrewData crew in crews)
			{
				InsertCrew(crew);
			}
		}
	}

	/// <summary>
	/// チームを追加追加見込み
	/// </summary>
	/// <param name="team"></param>
	[System.Obsolete("チームは直接設定せずに英雄を追加するときに自動で追加するのでInsertHeroの使用を推奨")]
	public static void InsertTeam(SvSoldierTeamObj team)
	{
		if (team == null || team.hero.user_hero_id == 0)
		{
			return;
		}
		// Registers the team under its hero, then adds it to the hero's current ship.
		SetUserSoldiers_Team(team);
		SetTeamToShip(team, 0);
	}

	/// <summary>
	/// 船追加見込み
	/// </summary>
	/// <param name="ship"></param>
	public static void InsertShip(SvShipAllData ship)
	{
		if(ship == null || ship.key == 0)
		{
			return;
		}
		s_userdata.ships[ship.key] = ship;
		// Each embedded ship object is also indexed and linked back to its ship.
		foreach(SvShipObjectOne shipobj in ship.objdata)
		{
			InsertShipobj(shipobj);
		}
	}

	/// <summary>
	/// 船オブジェクト追加見込み
	/// </summary>
	/// <param name="shipobj"></param>
	public static void InsertShipobj(SvShipObjectOne shipobj)
	{
		if (shipobj == null || shipobj.user_ship_obj_id == 0)
		{
			return;
		}
		s_userdata.shipObjs[shipobj.user_ship_obj_id] = shipobj;
		SetShipObjToShip(shipobj, 0);
	}

	/// <summary>
	/// 英雄を更新見込み
	/// </summary>
	/// <param name="hero"></param>
	public static void UpdateHero(SvUserHeroData hero, long before_user_ship_id)
	{
		if (hero == null || hero.user_hero_id == 0)
		{
			return;
		}
		long key = hero.user_hero_id;
		// A hero without a team is ignored, so UpdateHero never creates heroes; InsertHero does
		// that.
		if (!UserDataManager.Soldiers.ContainsKey(hero.user_hero_id))
		{
			return;
		}
		// Moves the team from before_user_ship_id to the hero's new user_ship_id.
		SetHeroToTeam(hero, before_user_ship_id);
		if (s_heroes.ContainsKey(key))
		{
			s_heroes[key] = hero;
		}
	}

	/// <summary>
	/// 乗組員を更新見込み
	/// </summary>
	/// <param name="crew"></param>
	public static void UpdateCrew(SvUserCrewData crew, long before_user_hero_id)
	{
		if (crew == null || crew.user_crew_id == 0)
		{
			return;
		}
		// Unknown crews are ignored here, as in UpdateHero.
		if (s_crews.ContainsKey(crew.user_crew_id)) 
		{
			s_crews[crew.user_crew_id] = crew;
		}
		else
		{
			return;
		}
		// Moves the crew out of the team of before_user_hero_id and into the team of its current
		// user_hero_id.
		SetCrewToTeam(crew, before_user_hero_id);
	}

	/// <summary>
	/// 船更新見込み
	/// </summary>
	/// <param name="ship"></param>
	public static void UpdateShip(SvShipAllData ship)
	{
		if(ship == null || ship.key == 0)
		{
			return;
		}
		if (!Ships.ContainsKey(ship.key))
		{
			return;
		}
		SvShipAllData current = Ships[ship.key];
		// Only a change in object count starts the scan; arrays of equal length are taken to hold
		// the same objects.
		bool isChanged = current.objdata.Length != ship.objdata.Length;
		if (isChanged)
		{
			foreach (SvShipObjectOne before in current.objdata)
			{
				bool Exsist = false;
				foreach (SvShipObjectOne after in ship.objdata)
				{
					if (before.user_ship_obj_id == after.user_ship_obj_id)
					{
						Exsist = true;
						break;
					}
				}
				// Objects missing from the new ship are written back into ShipObjs as stored on
				// the old ship. Example: old objects {1,2,3} and new {1,3} store object 2 again.
				if (!Exsist)
				{
					ShipObjs[before.user_ship_obj_id] = before;
				}
			}
		}
		// The new ship replaces the stored one, including its objdata and soldiers arrays.
		Ships[ship.key] = ship;
	}

	/// <summary>
	/// 船オブジェクト更新見込み
	/// </summary>
	/// <param name="shipobj"></param>
	public static void UpdateShipobj(SvShipObjectOne shipobj, long before_user_ship_id)
	{
		if (shipobj == null || shipobj.user_ship_obj_id == 0)
		{
			return;
		}
		if (!ShipObjs.ContainsKey(shipobj.user_ship_obj_id))
		{
			return;
		}
		// The earlier ship is read from the stored entry, whatever value the caller passed.
		before_user_ship_id = ShipObjs[shipobj.user_ship_obj_id].user_ship_id;
		ShipObjs[shipobj.user_ship_obj_id] = shipobj;
		SetShipObjToShip(shipobj, before_user_ship_id);
	}

	/// <summary>
	/// 英雄を削除。
	/// </summary>
	/// <param name="user_hero_id"></param>
	public static void DeleteHero(long user_hero_id)
	{
		// Only a hero present in s_heroes goes on to have its team deleted.
		if(!s_heroes.Remove(user_hero_id))
		{
			return;
		}
		DeleteTeam(user_hero_id);
	}

	/// <summary>
	/// Looks up the team by hero id and hands it to the public overload.
	/// </summary>
	private static void DeleteTeam(long user_hero_id)
	{
		if (s_userdata.soldiers.ContainsKey(user_hero_id))
		{
			DeleteTeam(s_userdata.soldiers[user_hero_id]);
		}
	}

	/// <summary>
	/// チームを削除。英雄と乗組員もろとも。
	/// </summary>
	/// <param name="team"></param>
	public static void DeleteTeam(SvSoldierTeamObj team)
	{
		// Takes the team off its ship first, using the ship id on the hero of the team passed in.
		if (0 != team.hero.user_ship_id)
		{
			_RemoveTeamFromShip(team.hero.user_ship_id, team.hero.user_hero_id);
		}
		if (!s_userdata.soldiers.ContainsKey(team.hero.user_hero_id))
		{
			return;
		}
		SvSoldierTeamObj target_team = s_userdata.soldiers[team.hero.user_hero_id];
		// Every crew of the stored team is removed from the crew index, so deleting a hero drops
		// its crews too.
		if(0 < target_team.crew_list.Length)
		{
			foreach(SvUserCrewData crew in target_team.crew_list)
			{
				s_crews.Remove(crew.user_crew_id);
			}
		}
		s_heroes.Remove(team.hero.user_hero_id);
		s_userdata.soldiers.Remove(team.hero.user_hero_id);
	}

	/// <summary>
	/// 乗組員を削除。
	/// </summary>
	/// <param name="crew"></param>
	public static void DeleteCrew(SvUserCrewData crew)
	{
		if (crew == null || crew.user_crew_id == 0)
		{
			return;
		}
		// Unlinks the crew from its team before dropping it from the index.
		DeleteCrewToTeam(crew);
		if (!s_crews.Remove(crew.user_crew_id))
		{
			return;
		}
	}

	private static void DeleteCrewToTeam(SvUserCrewData crew)
	{
		if (!s_userdata.soldiers.ContainsKey(crew.user_hero_id))
		{
			return;
		}
		SvSoldierTeamObj team = s_userdata.soldiers[crew.user_hero_id];
		if (0 != team.hero.user_ship_id)
		{
			// With the hero's own ship as both old and new ship, this removes the team entry and
			// appends the stored team object itself. The crew_list change below is then seen
			// through the ship as well.
			SetTeamToShip(team, team.hero.user_ship_id);
		}
		for (int i = 0; i < team.crew_list.Length; i++)
		{
			if (crew.user_crew_id == team.crew_list[i].user_crew_id)
			{
				List<SvUserCrewData> crews = new List<SvUserCrewData>(team.crew_list);
				crews.RemoveAt(i);
				team.crew_list = crews.ToArray();
				break;
			}
		}
	}

	/// <summary>
	/// 船オブジェクトを削除。
	/// </summary>
	/// <param name="shipobj"></param>
	public static void DeleteShipobj(SvShipObjectOne shipobj)
	{
		if (shipobj == null || shipobj.user_ship_obj_id == 0)
		{
			return;
		}
		// Only objects attached to a ship need unlinking from that ship's objdata.
		if (shipobj.user_ship_id != 0)
		{
			DeleteShipobjToShip(shipobj);
		}
		if (!ShipObjs.Remove(shipobj.user_ship_obj_id))
		{
			return;
		}
	}

	private static void DeleteShipobjToShip(SvShipObjectOne shipobj)
	{
		if (!s_userdata.ships.ContainsKey(shipobj.user_ship_id))
		{
			return;
		}
		SvShipAllData ship = s_userdata.ships[shipobj.user_ship_id];
		for (int i = 0; i < ship.objdata.Length; i++)
		{
			if (shipobj.user_ship_obj_id == ship.objdata[i].user_ship_obj_id)
			{
				List<SvShipObjectOne> objs = new List<SvShipObjectOne>(ship.objdata);
				objs.RemoveAt(i);
				ship.objdata = objs.ToArray();
				break;
			}
		}
	}

	/// <summary>
	/// 英雄・乗組員をチームに入れる
	/// 英雄は既にチームにいることを保証
	/// </summary>
	public static void InsertHeroToShip(long user_ship_id, SvUserHeroData hero, SvUserCrewData[] crews = null)
	{
		// Indexes the ship directly, so the ship id must be loaded, or a KeyNotFoundException is
		// thrown.
		SvShipAllData ship = s_userdata.ships[user_ship_id];
		SvSoldierTeamObj team = new SvSoldierTeamObj();
		team.hero = hero;
		// A temporary team holding the given crews is appended to the ship.
		team.crew_list = crews;
		List<SvSoldierTeamObj> soldiers = new List<SvSoldierTeamObj>(ship.soldiers);
		soldiers.Add(team);
		ship.soldiers = soldiers.ToArray();

		hero.user_ship_id = user_ship_id;
		// UpdateHero finds the temporary entry by hero id and replaces it with the hero's stored
		// team. If the hero has no stored team, UpdateHero returns early and the temporary entry
		// stays on the ship.
		UpdateHero(hero, 0);
	}

	/// <summary>
	/// 英雄・乗組員をチームから外す
	/// </summary>
	public static void RemoveHeroFromShip(long user_ship_id, SvUserHeroData hero)
	{
		hero.user_ship_id = 0;
		// With user_ship_id already 0, SetTeamToShip removes the team from the old ship and adds
		// it to none.
		UpdateHero(hero, user_ship_id);
	}

	//---------------------------------------------------------------------------------
	// 内包データ更新テーブル

	private static void SetHeroToTeam(SvUserHeroData hero, long before_user_ship_id)
	{
		if (hero == null || hero.user_hero_id == 0)
		{
			return;
		}

		long hero_id = hero.user_hero_id;
		SvSoldierTeamObj target_team;
		if (s_userdata.soldiers.ContainsKey(hero_id))
		{
			s_userdata.soldiers[hero_id].hero = hero;
			target_team = s_userdata.soldiers[hero_id];
		}
		else
		{
			// A hero without a team gets a new one with an empty crew list, so later crew edits
			// never meet a null array.
			target_team = new SvSoldierTeamObj();
			target_team.hero = hero;
			target_team.crew_list = new SvUserCrewData[0];
			s_userdata.soldiers[hero_id] = target_team;
		}
		SetTeamToShip(target_team, before_user_ship_id);
	}

	private static void SetCrewToTeam(SvUserCrewData unit, long before_user_hero_id)
	{
		if (unit == null || unit.user_crew_id == 0)
		{
			return;
		}
		if (!s_userdata.soldiers.ContainsKey(unit.user_hero_id))
		{
			// 存在しない英雄に所属する乗組員が来たらただ無視する
			if(unit.user_hero_id != 0)
			{
				return;
			}
			// Crews with user_hero_id 0 go into the key-0 team, created here with a blank hero
			// when missing.
			SvSoldierTeamObj noteam = new SvSoldierTeamObj();
			noteam.hero = new SvUserHeroData();
			noteam.crew_list = new SvUserCrewData[0];
			s_userdata.soldiers[unit.user_hero_id] = noteam;
		}

		// 元があったら削除
		long before_ship_id = 0;
		// Removes the crew from its earlier team if it is listed there.
		if (s_userdata.soldiers.ContainsKey(before_user_hero_id))
		{
			SvSoldierTeamObj before = s_userdata.soldiers[before_user_hero_id];
			for (int i = 0; i < before.crew_list.Length; i++)
			{
				if (before.crew_list[i].user_crew_id == unit.user_crew_id)
				{
					List<SvUserCrewData> crews = new List<SvUserCrewData>(before.crew_list);
					crews.RemoveAt(i);
					s_userdata.soldiers[before_user_hero_id].crew_list = crews.ToArray();
					break;
				}
			}
			// The earlier ship is the old hero's ship; for before id 0 the new team's own ship is
			// used. So InsertCrew removes and re-adds the team on that same ship.
			if(before_user_hero_id != 0)
			{
				before_ship_id = s_userdata.soldiers[before_user_hero_id].hero.user_ship_id;
			}
			else
			{
				before_ship_id = s_userdata.soldiers[unit.user_hero_id].hero.user_ship_id;
			}
		}

		// 新しいチームに入る
		SvSoldierTeamObj target = s_userdata.soldiers[unit.user_hero_id];

		List<SvUserCrewData> newcrews;
		if (target.crew_list != null && 0 < target.crew_list.Length)
		{
			newcrews = new List<SvUserCrewData>(target.crew_list);
		}
		else
		{
			newcrews = new List<SvUserCrewData>();
		}
		// A crew already in the target team (put there by the answer's user data) is replaced, not listed twice.
		newcrews.RemoveAll(c => c.user_crew_id == unit.user_crew_id);
		newcrews.Add(unit);
		s_userdata.soldiers[unit.user_hero_id].crew_list = newcrews.ToArray();

		// Moves the updated team from the earlier ship to its hero's current ship.
		SetTeamToShip(s_userdata.soldiers[unit.user_hero_id], before_ship_id);
	}

	/// <summary>
	/// 兵士に対して船IDの設定が変わったらその登録を傷つかないように書き換える。
	/// </summary>
	/// <param name="team"></param>
	/// <param name="before_user_ship_id"></param>
	private static void SetTeamToShip(SvSoldierTeamObj team, long before_user_ship_id)
	{
		if (team == null)
		{
			return;
		}
		// The target ship comes from the hero; before_user_ship_id names the ship it may still be
		// listed on.
		long next_user_ship_id = team.hero.user_ship_id;
		// An unknown earlier ship stops the whole move, so the team is not added to the new ship
		// either.
		if(0 != before_user_ship_id && !s_userdata.ships.ContainsKey(before_user_ship_id))
		{
			return;
		}

		// 元要素を削除
		if (0 != before_user_ship_id)
		{
			_RemoveTeamFromShip(before_user_ship_id, team.hero.user_hero_id);
		}

		// 新要素を登録
		if (0 != next_user_ship_id)
		{
			// The new ship is indexed directly and must be loaded.
			SvShipAllData next_ship = s_userdata.ships[next_user_ship_id];
			for (int i = 0; i < next_ship.soldiers.Length; i++)
			{
				// If the hero is already listed, its entry is replaced in place, so the ship never
				// holds two teams for one hero.
				if (next_ship.soldiers[i].hero.user_hero_id == team.hero.user_hero_id)
				{
					next_ship.soldiers[i] = team;
					return;
				}
			}
			List<SvSoldierTeamObj> soldierobjs = new List<SvSoldierTeamObj>(s_userdata.ships[next_user_ship_id].soldiers);
			// Appends the team stored in Soldiers for this hero, which need not be the object
			// passed in.
			soldierobjs.Add(Soldiers[team.hero.user_hero_id]);
			s_userdata.ships[next_user_ship_id].soldiers = soldierobjs.ToArray();
		}
	}

	private static void SetShipObjToShip(SvShipObjectOne shipobj, long before_user_ship_id)
	{
		// Objects that are not attached to a ship, or that have no id, have nothing to link.
		if(shipobj == null || shipobj.user_ship_id == 0 || shipobj.user_ship_obj_id == 0)
		{
			return;
		}
		long user_ship_id = shipobj.user_ship_id;
		if (!s_userdata.ships.ContainsKey(user_ship_id))
		{
			return;
		}
		else if (0 != before_user_ship_id && !s_userdata.ships.ContainsKey(before_user_ship_id))
		{
			return;
		}
		// Removes the object from the earlier ship's objdata; when the earlier and current ship
		// are the same, it is appended again below.
		if (0 != before_user_ship_id)
		{
			SvShipObjectOne[] before_objs = Ships[before_user_ship_id].objdata;
			for(int i = 0; i < before_objs.Length; i++)
			{
				if(before_objs[i].user_ship_obj_id == shipobj.user_ship_obj_id)
				{
					List<SvShipObjectOne> objs = new List<SvShipObjectOne>(before_objs);
					objs.RemoveAt(i);
					Ships[before_user_ship_id].objdata = objs.ToArray();
					break;
				}
			}
		}
		SvShipAllData ship = s_userdata.ships[user_ship_id];
		for (int i = 0; i < ship.objdata.Length; i++)
		{
			// An object already on the ship is replaced in place rather than added a second time.
			if (ship.objdata[i].user_ship_obj_id == shipobj.user_ship_obj_id)
			{
				s_userdata.ships[user_ship_id].objdata[i] = shipobj;
				return;
			}
		}
		List<SvShipObjectOne> shipobjs = new List<SvShipObjectOne>(ship.objdata);
		// Appends the entry from the shipObjs index, so the object must be indexed before this
		// call, as InsertShipobj and UpdateShipobj do.
		shipobjs.Add(s_userdata.shipObjs[shipobj.user_ship_obj_id]);
		s_userdata.ships[user_ship_id].objdata = shipobjs.ToArray();
	}

	private static void _RemoveTeamFromShip(long user_ship_id, long user_hero_id)
	{
		// Removes the first team with the given hero id from the ship's soldiers array; the ship
		// id must be loaded.
		SvShipAllData before_ship = s_userdata.ships[user_ship_id];
		SvSoldierTeamObj[] before_soldiers = before_ship.soldiers;
		for(int j = 0; j < before_soldiers.Length; j++)
		{
			if(before_soldiers[j].hero.user_hero_id == user_hero_id)
			{
				List<SvSoldierTeamObj> soldiers = new List<SvSoldierTeamObj>(before_ship.soldiers);
				soldiers.RemoveAt(j);
				before_ship.soldiers = soldiers.ToArray();
				break;
			}
		}
	}
}
