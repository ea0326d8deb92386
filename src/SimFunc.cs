/*
 * Static helpers for the sim scene that read ship, hero, soldier and product records from
 * UserDataManager and the master tables, compute ship HP, and format times and costs. They also
 * settle resource harvests in two steps. UpdateUserResource first recomputes a product's stored
 * amount from its full time and rate. CorrectUserResource then credits that amount to the player,
 * queues it on SimCommunication and moves the full time forward. The Get...Data lookups by user id
 * return null when the key is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SimFunc
{
    public const string LESS_RESOURCE_COL_CODE = "[FF0000]";

    //=========艦=========//
    public static ClShipLevelData GetShipLevelData(
		int	level,
		int	btl_ship_id
		)
	{
        ClShipLevelData cl = DataTableManager.GetLevelData<ClShipLevelData>(btl_ship_id, level);
        return cl;
    }

    public static SvShipAllData GetShipAllData(
		long    user_ship_id
    )
    {
        if (UserDataManager.Ships.ContainsKey(user_ship_id))
        {
            return UserDataManager.Ships[user_ship_id];
        }

        return null;
    }

    public static void AddUserShipData(SvShipAllData ship_all_data)
    {
        UserDataManager.Ships[ship_all_data.key] = ship_all_data;
    }

    public static void RemoveUserShipData(long ship_index)
    {
        UserDataManager.Ships.Remove(ship_index);
    }

    /// <summary>
    /// Copies field by field into an existing record. objdata and soldiers are arrays, so both
    /// records then share the same arrays.
    /// </summary>
    public static void CloneShipAllData(SvShipAllData from, SvShipAllData to)
    {
        to.key = from.key;
        to.pos_x = from.pos_x;
        to.pos_y = from.pos_y;
        to.is_building = from.is_building;
        to.level = from.level;
        to.ship_id = from.ship_id;
        to.soldiers = from.soldiers;
        to.objdata = from.objdata;
        to.last_build_start_time = from.last_build_start_time;
        to.last_build_end_time = from.last_build_end_time;
    }

    public static SvShipObjectOne GetShipObjectOneData(long user_ship_object_id)
    {
        if (UserDataManager.ShipObjs.ContainsKey(user_ship_object_id))
        {
            return UserDataManager.ShipObjs[user_ship_object_id];
        }

        return null;
    }
    
    // 艦の性能HP
    public static int GetShipHP(SvShipAllData sad)
	{
		// Current HP is the fitted objects' own HP plus every base object rated at the ship's
		// level.
		int hp = 0;
        hp += GetHpAdd(sad);
		var	sld = DataTableManager.GetLevelData<ClShipLevelData>( sad.ship_id, sad.level);
        hp += GetHpBase(sld, sad.level);

		return hp;
	}
    
    // 艦の最高性能HP
    public static int GetShipHPMax(SvShipAllData sad)
    {
        return GetShipHPMax(sad.ship_id);
    }
    public static int GetShipHPMax(int ship_id)
    {
        int hp = 0;
        hp += GetHpAddMax(ship_id);
        hp += GetHpBaseMax(ship_id);

        return hp;
    }

    public static int GetHpAdd(SvShipAllData sad)
    {
        int hp = 0;
        if (sad.objdata != null)
        {
            for (int cnt = 0; cnt < sad.objdata.Length; ++cnt)
            {
                hp += sad.objdata[cnt].hp;
            }
        }
        return hp;
    }

    public static int GetHpAddMax(int ship_id)
    {
        SvShipData ssd = BaseDataManager.GetSvShipData(ship_id);
        // The slot count comes from the first level's list, and each slot must be present at every
        // level. For each slot, levels are scanned from the lowest, and the first non-zero object
        // id counts at its own top level. For a slot whose ids are 0, 0, 12, only object 12 is
        // added.
        int obj_index_max = ssd.level[0].obj_list.Length;
        int hp = 0;

        for (int index = 0; index < obj_index_max; ++index)
        {
            for (int lv = 0; lv < ssd.level.Length; ++lv)
            {
                int obj_id = ssd.level[lv].obj_list[index];
                if (obj_id != 0)
                {
                    SvShipObjectData ssod = BaseDataManager.GetSvShipObjectData(obj_id);
                    // 最高レベルを取得
                    int lv_max = ssod.level.Length;
                    // 最高レベルの性能
                    int obj_hp = GetShipObjectHP(obj_id, lv_max);

                    hp += obj_hp;

                    break;
                }
            }
        }

        return hp;
    }

    public static int GetHpBase(ClShipLevelData sld, int level)
    {
        int hp = 0;
        for (int cnt = 0; cnt < sld.base_obj.Length; ++cnt)
        {
            hp += GetShipObjectHP(sld.base_obj[cnt], level);
        }

        return hp;
    }
    /// <summary>
    /// Same sum as GetHpBase, but every base object is rated at level + 1; for level 3 it reads
    /// level 4 data.
    /// </summary>
    public static int GetHpBaseNext(ClShipLevelData sld, int level)
    {
        int hp = 0;
        for (int cnt = 0; cnt < sld.base_obj.Length; ++cnt)
        {
            hp += GetShipObjectHP(sld.base_obj[cnt], level + 1);
        }

        return hp;
    }

    public static int GetHpBaseMax(int ship_id)
    {

        // The top level is the count of level entries, so levels run from 1. That level's table
        // row supplies the base objects, each rated at the same level.
        SvShipData sld = BaseDataManager.GetSvShipData(ship_id);
        // 最高レベルを取得
        int level = sld.level.Length;
        // 最高レベル用の船の情報を取得する
        var cl = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

        // 最高レベルの船の性能を取得
        int hp = 0;
        for (int cnt = 0; cnt < cl.base_obj.Length; ++cnt)
        {
            hp += GetShipObjectHP(cl.base_obj[cnt], level);
        }

        return hp;
    }

    // 船の艤装の性能HP
    public static int GetShipObjectHP(int obj_id, int level)
	{
		int	hp = 0;
        SvShipObjectLevelData	cl = BaseDataManager.GetSvShipObjectLevelData( obj_id, level);
		// Missing level data counts as 0 HP.
		if( cl != null){
			hp = cl.hp;
		}

		return	hp;
	}
    
    // 船の艤装の性能攻撃力
    public static int GetShipObjectATK(int obj_id_str, int level)
	{
        SvShipObjectLevelData cl = BaseDataManager.GetSvShipObjectLevelData(obj_id_str, level);
		return	cl.atk;
	}

    public static ClShipObjectLevelData GetShipObjectLevelData(int obj_id_str, int level)
    {
        return DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id_str, level);
    }
	
	// 乗員データ取得
	public static SvSoldierTeamObj GetSoldierTeamObj(long user_hero_id)
	{
        if (UserDataManager.Soldiers.ContainsKey(user_hero_id))
        {
            return UserDataManager.Soldiers[user_hero_id];
        }

        return null;
	}

    public static SvUserHeroData GetSvUserHeroData(long user_hero_id)
    {
        if (UserDataManager.Heroes.ContainsKey(user_hero_id))
        {
            return UserDataManager.Heroes[user_hero_id];
        }

        return null;
    }

    public static SvUserHeroData GetShipHeroData(long user_ship_id)
    {
        // The ship's hero is the hero of its first soldier; any missing link in that chain gives
        // null.
        if (UserDataManager.Ships.ContainsKey(user_ship_id)
            && UserDataManager.Ships[user_ship_id].soldiers != null
            && UserDataManager.Ships[user_ship_id].soldiers.Length > 0
            && UserDataManager.Ships[user_ship_id].soldiers[0].hero != null)
        {
            return UserDataManager.Ships[user_ship_id].soldiers[0].hero;
        }

        return null;
    }

    //=========その他=========//

    public static string GetTimeString(int time)
    {
        string str = string.Empty;

        // The format is chosen by size, but every format receives days, hours, minutes and seconds
        // as arguments 0 to 3. For 3725 seconds the hour format is used with 0, 1, 2 and 5.
        if (time < 60)
        {
            // "残り[00]秒"
            str = Localization.Get("UPGRADE_REMAIN_SEC");
        }
        else if (time < 3600)
        {
            // "残り[00:00]分"
            str = Localization.Get("UPGRADE_REMAIN_MIN");
        }
        else if (time < 3600 * 24 )
        {
            // "残り[00:00:00]時間"
            str = Localization.Get("UPGRADE_REMAIN_HOUR");
        }
        else
        {
            // "残り[0:00:00:00]日"
            str = Localization.Get("UPGRADE_REMAIN_DAY");
        }

        TimeSpan ts = TimeSpan.FromSeconds(time);
        object[] obj = { ts.Days, ts.Hours, ts.Minutes, ts.Seconds };

        return string.Format(str, obj);
    }
    
    // 貯蔵庫にある資源の、現時点での量を更新
    // resource_type	資源タイプ
    public static int UpdateUserResource( int resource_type)
    {
        if (!UserDataManager.Products.ContainsKey(resource_type))
        {
            return 0;
        }
        SvProductAllData ssm = UserDataManager.Products[resource_type];

        // 現時点の量を算出
        System.DateTime now = TimeUtil.Now;
        System.DateTime max_time = TimeUtil.GetDateTime(ssm.max_time, true);
        TimeSpan ts = max_time - now;
        // The amount now is max minus rate times the hours left until full. With max 1000, 120 per
        // hour and 2.5 hours left, 1000 - 300 gives 700. Types 3 and 4 have their rate divided by
        // 100 first.
        double per_hour = ssm.per_hour;
        if (resource_type == 3 || resource_type == 4)
        {
            per_hour /= 100;
        }
        int now_value = (int)(ssm.max - (ts.TotalHours * per_hour));
        // 制限オーバーしていたら
        if (now_value > ssm.max)
        {
            // Once max_time has passed, the hours left turn negative and the result exceeds max,
            // hence the clamp.
            now_value = ssm.max;
        }
        // The stored value is written before the threshold below, so it keeps small amounts even
        // when 0 is returned.
        ssm.value = now_value;

        if (resource_type == 3 || resource_type == 4)
        {
            // CPだけはいくつでもいい
            return now_value;
        }
        // 1時間あたりの生産量の12分の1に満たなければ0とする
        int auto_collect_num = (int)(per_hour / 12);
        // The threshold is a twelfth of the hourly rate, falling back to max when it rounds to 0
        // or exceeds max. At 120 per hour it is 10, so 7 ready returns 0 while 10 is returned
        // whole.
        if (auto_collect_num == 0 || auto_collect_num > ssm.max)
        {
            auto_collect_num = ssm.max;
        }
        if (now_value < auto_collect_num)
        {
            now_value = 0;
        }

        return now_value;
    }

    // 自動回収時に、ゲーム内の生産補正値を掛ける
    // resource_type	資源タイプ
    // campaign_multiply	ゲーム内補正値
	public static int CorrectUserResource(int resource_type, int campaign_multiply)
	{
        if (!UserDataManager.Products.ContainsKey(resource_type))
        {
            return 0;
        }
        SvProductAllData ssm = UserDataManager.Products[resource_type];
        // Uses the value left by UpdateUserResource, so that call must come first for a fresh
        // amount.
        int sendCollect = ssm.value;

        switch (resource_type)
        {
		// Gold and food are capped. When the multiplied amount would pass the cap, only the room
		// left divided by the multiplier is taken. With gold 950 of 1000, 30 ready and multiplier
		// 2, 1010 exceeds the cap, so 25 is taken and gold becomes 1000.
		case 1:
            // 最大値を超えて取ったらマイナス
            if (UserDataManager.Param.gold + ssm.value * campaign_multiply > UserDataManager.Param.gold_max)
            {
                sendCollect = (UserDataManager.Param.gold_max - UserDataManager.Param.gold) / campaign_multiply;
            }
			UserDataManager.Param.gold += sendCollect * campaign_multiply;
			SeManager.PlaySE("SIM_01");
			break;
		case 2:
            // 最大値を超えて取ったらマイナス
            if (UserDataManager.Param.food + ssm.value * campaign_multiply > UserDataManager.Param.food_max)
            {
                sendCollect = (UserDataManager.Param.food_max - UserDataManager.Param.food) / campaign_multiply;
            }
			UserDataManager.Param.food += sendCollect * campaign_multiply;
			SeManager.PlaySE("SIM_02");
			break;
		// Types 3 and 4 add to both the free and the total counters, with no cap.
		case 3:
			SeManager.PlayUseGem();
			UserDataManager.Cp.cp_free += sendCollect * campaign_multiply;
			UserDataManager.Cp.cp_total += sendCollect * campaign_multiply;
			break;
		case 4:
			SeManager.PlayUseGem();
			UserDataManager.Cp.cp_free += sendCollect * campaign_multiply;
			UserDataManager.Cp.cp_total += sendCollect * campaign_multiply;
			break;
		}
		
        // 収穫、収容物なしの場合はサーバー送信しない
        if (sendCollect == 0)
        {
            // The totals and sound above have already been applied when this returns.
            return 0;
        }

        // 貯蔵庫の中身量を減らす
        ssm.value -= sendCollect;
        // ゲーム内の補正値を掛ける
        sendCollect *= campaign_multiply;
        // サーバーに送信
        SimMain.GetSimMain().m_sim_com.CollectResource(ssm.user_product_id, sendCollect);

        // ネクストタイマーを作成しておく
        System.DateTime now = TimeUtil.Now;
        double per_hour = ssm.per_hour;
        if (resource_type == 3 || resource_type == 4)
        {
            per_hour /= 100;
        }
        // Next full time is now plus the room left in storage divided by rate. For example, max 100
        // with 30 left at 10 per hour gives 7 hours. A rate of 0 makes this divide by zero.
        now = now.AddHours((ssm.max - ssm.value) / per_hour);

        // The new full time is stored back in max_time as whole milliseconds counted from the
        // reference instant built here.
        System.DateTime sDate = new System.DateTime(1970, 1, 1, 0, 0, 0);
        ssm.max_time = (long)(now - sDate.AddHours(9)).TotalMilliseconds;

        return sendCollect;
    }

    // 渡されたintを、3ケタずつに「,」で区切った文字列に変換
    public static string GetResourcesStr(int amount)
    {
        // Digit groups use the current culture's separator; with a comma separator, 1234567
        // becomes 1,234,567 and 0 prints as 0.
        return string.Format("{0:#,0}", amount);
    }

    // 武将IDと船IDから、武将が船にセット可能かどうか（生産武将や鎮守府は乗れない）を返す
    public static bool IsPossibleHeroSetShip(long user_hero_id, long user_ship_id)
    {
        // Indexes both collections directly, so both ids must exist.
        int hero_id = UserDataManager.Heroes[user_hero_id].hero_id;
        int ship_id = UserDataManager.Ships[user_ship_id].ship_id;

        return IsPossibleHeroSetShip(hero_id, ship_id);
    }

    // 武将IDと船IDから、武将が船にセット可能かどうか（生産武将や鎮守府は乗れない）を返す
    public static bool IsPossibleHeroSetShip(int hero_id, int ship_id)
    {
        ClHeroData cl_hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
        ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);

        return IsPossibleHeroSetShip(cl_hero_data, cl_ship_data);
    }

    // 武将IDと船IDから、武将が船にセット可能かどうか（生産武将や鎮守府は乗れない）を返す
    public static bool IsPossibleHeroSetShip(ClHeroData cl_hero_data, ClShipData cl_ship_data)
    {
        // Only the ship type decides the result: a ship whose type is in the blocked list rejects
        // any hero.
        BTL_SHIP_TYPE[] set_not_ship = CantSetShipList();

        foreach (BTL_SHIP_TYPE set_enum in set_not_ship)
        {
            if (cl_ship_data.ship_type == set_enum)
            {
                return false;
            }
        }

        return true;
    }

    public static BTL_SHIP_TYPE[] CantSetShipList()
    {
        // A new array is built on each call, so a caller may change it without affecting others.
        BTL_SHIP_TYPE[] set_not_ship = {BTL_SHIP_TYPE.RESOURCE_GOLD, BTL_SHIP_TYPE.RESOURCE_FOOD};
        return set_not_ship;
    }

    // 艦に乗っている乗員の一覧を返す
    public static List<SvSoldierTeamObj> GetBordingTeamList()
    {
        List<SvSoldierTeamObj> set_team_list = new List<SvSoldierTeamObj>();

        // Ships with no soldier array are skipped; soldiers are collected in the order the ships
        // are enumerated.
        foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
        {
            if (ship_all_data.soldiers != null)
            {
                foreach (SvSoldierTeamObj soldier in ship_all_data.soldiers)
                {
                    set_team_list.Add(soldier);
                }
            }
        }

        return set_team_list;
    }

    // タグ付きの、艦強化にかかるゴールド文字列を返す
    public static string ShipUpgradeCostTagText(int ship_id, int now_level)
    {
        // Costs come from the next level's data, now_level + 1. A gold cost of 0 still produces
        // text, while a negative one yields an empty string.
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
        string add_string = string.Empty;

        string mesage_gold = Localization.Get("SHIP_UPGRADE_COST_GOLD");
        if (ship_level_data.gold >= 0)
            add_string += string.Format(mesage_gold, GetResourcesStr(ship_level_data.gold));

        return add_string;
    }
    // 艦強化にかかるゴールドを持っているかどうかを返す
    public static bool IsHaveEnoughGold(int ship_id, int now_level)
    {
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
        // Missing next-level data means no gold is required, so the check passes.
        int need_value = (ship_level_data != null) ? ship_level_data.gold : 0;

        return UserDataManager.Param.gold >= need_value;
    }

    public static void ColloringResourceText(ref string text)
    {
        // Wraps the text in the red color code and the closing tag; ref lets the caller's string
        // be replaced in place.
        text = LESS_RESOURCE_COL_CODE + text + "[-]";
    }

    // タグ付きの、艦強化にかかる建造設計図の文字列を返す
    public static string ShipUpgradeDrawingCostTagText(int ship_id, int now_level)
    {
        return "<icon=font_item_draught_icon_20>" + ShipUpgradeDrawingCostText(ship_id, now_level);
    }

    public static string ShipUpgradeDrawingCostText(int ship_id, int now_level)
    {
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);

        SvItemData item = UserDataManager.GetItemData(ITEM_TYPE.DRAUGHT, ship_id);
        // A missing drawing item counts as 0, giving text such as 3/10 for owned over required.
        int num = (item == null) ? 0 : item.num;

        return GetResourcesStr(num) + "/" + GetResourcesStr(ship_level_data.req_drawings);
    }

    // 艦強化にかかる建造設計図を持っているかどうかを返す
    public static bool IsHaveEnoughDrawing(int ship_id, int now_level)
    {
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
        // Missing level data requires 0 drawings, and a missing item counts as 0 owned.
        int req_value = (ship_level_data != null) ? ship_level_data.req_drawings : 0;

        SvItemData item = UserDataManager.GetItemData(ITEM_TYPE.DRAUGHT, ship_id);
        int have_value = (item != null) ? item.num : 0;

        return have_value >= req_value;
    }
}
