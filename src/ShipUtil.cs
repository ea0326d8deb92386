/*
 * Classifies ship ids by the battle ship type in their client table row, maps fort ids to height
 * levels, and sums a ship's HP. CalcHP and CalcMaxHP share CalcHP_core, which adds the HP of each
 * object that has HP. It counts the base objects of the ship's level first and then the objects
 * the ship carries, and takes saved HP wherever save data provides it.
 */
using UnityEngine;

public class ShipUtil {
    /// <summary>
    /// Anything that is not a monster, a fort or a fort sub counts as a ship, so MOTHER and every
    /// other type return true.
    /// </summary>
    public static bool IsShip(int ship_id) {
        BTL_SHIP_TYPE type = GetShipType(ship_id);
        return (type != BTL_SHIP_TYPE.MONSTER) && (type != BTL_SHIP_TYPE.FORT) && (type != BTL_SHIP_TYPE.FORT_SUB);
    }

    public static bool IsMotherShip(int ship_id) {
        BTL_SHIP_TYPE type = GetShipType(ship_id);
        return type == BTL_SHIP_TYPE.MOTHER;
    }

    public static bool IsMonster(int ship_id) {
        return GetShipType(ship_id) == BTL_SHIP_TYPE.MONSTER;
    }

    public static bool IsFort(int ship_id) {
        BTL_SHIP_TYPE type = GetShipType(ship_id);
        return (type == BTL_SHIP_TYPE.FORT) || (type == BTL_SHIP_TYPE.FORT_SUB);
    }

    /// <summary>
    /// Decided by the id range alone, with no table lookup.
    /// </summary>
    public static bool IsEnemyPrivateShip(int ship_id) {
        // from 出撃艦船idテーブルのComment
		//	.敵専用   敵艦船ID     70000000〜79999999       10000000台
        if((70000000 <= ship_id) && (ship_id < 80000000)) {
            return true;
        }
        return false;
    }

    public static BTL_SHIP_TYPE GetShipType(int ship_id) {
        ClShipData data = DataTableManager.GetData<ClShipData>(ship_id);
        return data.ship_type;
    }

    /// <summary>
    /// Only FORT, not FORT_SUB, gets a height level from 1 to 3, and other types return -1. A FORT
    /// id missing from the switch logs a warning, calls Debug.Break, which pauses play in the
    /// editor, and then also returns -1.
    /// </summary>
    public static int GetFortHeightLv(int ship_id) {
        if(GetShipType(ship_id) == BTL_SHIP_TYPE.FORT) {
            switch(ship_id) {
            case 60010000:    // 棒
                return 1;
            case 60010001:
            case 60010003:
                return 2;
            case 60010002:
            case 60010004:
                return 3;
            default:
                Debug.LogWarning(string.Format("SHIP_IDが未定義の砦モデルです. SHIP_ID:{0}", ship_id));
                Debug.Break();
                break;
            }
        }
        return -1;
    }
    public static int CalcHP(SvShipAllData ship_data, SvExpeditionSaveShip save_data=null) {
        return CalcHP_core(ship_data, save_data);
    }

    /// <summary>
    /// Passes no save data, so the HP of every object comes from the level tables.
    /// </summary>
    public static int CalcMaxHP(SvShipAllData ship_data) {
        return CalcHP_core(ship_data);
    }

    /// <summary>
    /// Saved HP arrays are matched to objects by position: basic_facility_hp[i] belongs to
    /// base_obj[i], and add_facility_hp[i] to objdata[i]. A null array, or an index past its end,
    /// falls back to table HP. Example: base_obj {A, 0, B} with saved {300, 0} adds 300 for A,
    /// skips the 0 slot, and takes B's table HP because index 2 is past the saved length.
    /// </summary>
    private static int CalcHP_core(SvShipAllData ship_data, SvExpeditionSaveShip save_data = null) {
        int ret = 0;
        int total;
        int i;
        int id;
        int lv;
        bool save_exist;

        int ship_id = ship_data.ship_id;
        int ship_lv = ship_data.level;

        ClShipLevelData cl_ship_lv_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, ship_lv);
        int[] base_obj = cl_ship_lv_data.base_obj;
        SvShipObjectOne[] svObjs = ship_data.objdata;

        save_exist = (save_data != null && save_data.basic_facility_hp != null);
        int[] basic_facility_hp = null;
        if(save_exist) {
            basic_facility_hp = save_data.basic_facility_hp;
        }

        total = base_obj.Length;
        for(i = 0; i < total; ++i) {
            id = base_obj[i];
            // Slots with an id of 0 or below, and objects without HP, add nothing but still use up
            // an index in the saved array.
            if(id <= 0) { continue; }                   // 該当なし
            if(ShipObjectUtil.HasHp(id) == false) { continue; }
            if(save_exist && i < basic_facility_hp.Length) {
                ret += basic_facility_hp[i];
            } else {
                lv = ship_lv;   // セーブデータによりleveが違う場合もあるのでship_id_dataを使用する
                SvShipObjectLevelData detail = BaseDataManager.GetSvShipObjectLevelData(id, lv);
                ret += detail.hp;
            }
        }

        total = svObjs.Length;

        save_exist = (save_data != null && save_data.add_facility_hp != null);
        int[] add_facility_hp = null;
        if(save_exist) {
            add_facility_hp = save_data.add_facility_hp;
        }

        for(i = 0; i < total; ++i) {
            id = svObjs[i].obj_id;
            if(id <= 0) { continue; }                   // 該当なし
            if(ShipObjectUtil.HasHp(id) == false) { continue; }
            if(save_exist && i < add_facility_hp.Length) {
                ret += add_facility_hp[i];
            } else {
                lv = svObjs[i].level;
                SvShipObjectLevelData detail = BaseDataManager.GetSvShipObjectLevelData(id, lv);
                ret += detail.hp;
            }
        }

        return ret;
    }
}
