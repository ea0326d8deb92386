/*
 * Turns ship-object ids and levels into the text an info panel shows: a name, a caption, and a map
 * from parameter title to value string. GetParamDic walks every SHIP_OBJ_INFO_TYPE, asks
 * GetParameter for the value and GetParamTitle for its localized title, and keeps only the
 * non-empty values. Most value getters have two overloads. The id overload loads client table data
 * through DataTableManager and server data through BaseDataManager, and the data overload does the
 * work and returns an empty string when the parameter does not apply. Numbers mostly pass through
 * GetParamStr, which swaps a value for tiered text when ShipObjectInfoData has a row for it. The
 * last helpers read main-cannon and HP data for whole ships, and all members are static and keep
 * no state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipObjectUtil : MonoBehaviour {
    // 名称
    public static string GetObjName(int obj_id) {
        // Reads the name from the server-side object data; an id with no record gives an empty
        // string rather than null.
        SvShipObjectData sv_obj_data = BaseDataManager.GetSvShipObjectData(obj_id);
        if (sv_obj_data != null) {
            return sv_obj_data.obj_name;
        }
        return string.Empty;
    }

    // フレーバーテキスト
    public static string GetFlavor(int obj_id) {
        // The caption is stored as a text uid in the client table and resolved through
        // DataTableManager.GetText; an unknown id gives an empty string.
        ClShipObjectData cl_obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        if(cl_obj_data != null) {
            return DataTableManager.GetText(cl_obj_data.obj_caption_uid);
        }
        return string.Empty;
    }

    // パラメータ
    public static Dictionary<string, string> GetParamDic(int obj_id, int obj_level, int ship_id=-1, int ship_level=-1) {
        Dictionary<string, string> param_dic = new Dictionary<string, string>();
        // Casting 0..Length-1 back to the enum reaches every member only while
        // SHIP_OBJ_INFO_TYPE's values run contiguously from 0. Values outside the named members
        // fall to the default cases and come back empty.
        int total = Enum.GetValues(typeof(SHIP_OBJ_INFO_TYPE)).Length;
        for (int i = 0; i < total; i++) {
            string param_str = GetParameter((SHIP_OBJ_INFO_TYPE)i, obj_id, obj_level, ship_id, ship_level);
            // An empty value means the parameter does not apply to this object, or is 0 (see
            // GetParamStr), so no row is added for it.
            if(param_str != string.Empty) {
                // Dictionary.Add throws if two info types ever share the same localized title, so
                // titles must stay distinct across types.
                param_dic.Add(GetParamTitle((SHIP_OBJ_INFO_TYPE)i), param_str);
            }
        }
        return param_dic;
    }

    // パラメータ
    //  - 設置物固有のパラメータのみを取得に切り替えます
    //  - 艦船パラメータが必要な箇所にはship_id, ship_levelは設定したままとしました
    public static string GetParameter(SHIP_OBJ_INFO_TYPE type, int obj_id, int obj_level, int ship_id=-1, int ship_level=-1) {
        string param_str = string.Empty;
        switch (type) {
            case SHIP_OBJ_INFO_TYPE.HP:
                param_str = GetHpStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.ATTACK:
                param_str = GetAtkStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.RANGE:
                param_str = GetRangeStr(obj_id);
                break;
            case SHIP_OBJ_INFO_TYPE.INTERVAL:
                param_str = GetIntervalStr(obj_id);
                break;
            case SHIP_OBJ_INFO_TYPE.RECOVERY:
                param_str = GetRecoveryStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.RESOURCE:
                param_str = GetResourceStr(obj_id, ship_id, ship_level);
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_HP:
                param_str = GetHeroHpStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_ATK:
                param_str = GetHeroAtkStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.EXP:
                param_str = GetHeroExp(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.SKILL_RELOAD:
                param_str = GetHeroSkillReload(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_SUPORT:
                param_str = GetHeroSuport(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.PERCENT_ATTACK:
                param_str = GetPercentAtkStr(obj_id, obj_level);
                break;
            case SHIP_OBJ_INFO_TYPE.DAMAGE_CUT:
                param_str = GetDamageCutStr(obj_id, obj_level);
                break;
            default:
                break;
        }
        return param_str;
    }

    // パラメータタイトル
    public static string GetParamTitle(SHIP_OBJ_INFO_TYPE type) {
        string title = string.Empty;
        switch (type) {
            case SHIP_OBJ_INFO_TYPE.HP:
                title = Localization.Get("SHIP_OBJ_HP");
                break;
            case SHIP_OBJ_INFO_TYPE.ATTACK:
                title = Localization.Get("SHIP_OBJ_ATK");
                break;
            case SHIP_OBJ_INFO_TYPE.RANGE:
                title = Localization.Get("SHIP_OBJ_RANGE");
                break;
            case SHIP_OBJ_INFO_TYPE.INTERVAL:
                title = Localization.Get("SHIP_OBJ_INTERVAL");
                break;
            case SHIP_OBJ_INFO_TYPE.RECOVERY:
                title = Localization.Get("SHIP_OBJ_RECOVERY");
                break;
            case SHIP_OBJ_INFO_TYPE.RESOURCE:
                title = Localization.Get("SHIP_OBJ_CAPACITY");
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_HP:
                title = Localization.Get("SHIP_OBJ_HERO_HP");
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_ATK:
                title = Localization.Get("SHIP_OBJ_HERO_ATTACK");
                break;
            case SHIP_OBJ_INFO_TYPE.EXP:
                title = Localization.Get("SHIP_OBJ_HERO_EXP");
                break;
            case SHIP_OBJ_INFO_TYPE.SKILL_RELOAD:
                title = Localization.Get("SHIP_OBJ_SKILL_RELOAD");
                break;
            case SHIP_OBJ_INFO_TYPE.HERO_SUPORT:
                title = Localization.Get("SHIP_OBJ_HERO_SUPORT");
                break;
            case SHIP_OBJ_INFO_TYPE.PERCENT_ATTACK:
                title = Localization.Get("SHIP_OBJ_PERCENT_DAMAGE");
                break;
            case SHIP_OBJ_INFO_TYPE.DAMAGE_CUT:
                title = Localization.Get("SHIP_OBJ_DAMAGE_CUT");
                break;
            default:
                break;
        }
        return title;
    }

    /// <summary>
    /// Finds the first damaging hit record of the attack the object fires. Returns false with
    /// hit_data null for a null object, an object with no attack source, an attack id of 0, or an
    /// attack whose hit list holds only zeros.
    /// </summary>
    private static bool TryGetAttackHitData(ClShipObjectData cl_obj_data, out AttackHitData hit_data) {
        hit_data = null;

        if(cl_obj_data == null) {
            return false;
        }
        int attack_id = 0;
        // Sources are tried in a fixed order: a positive weapon id wins over a trap id of 0 or
        // more, and that wins over a ram id of 0 or more. For example, with weapon_id 0 and
        // trap_id 3 the trap's attack_id is used even if ram_id is also set.
        if(cl_obj_data.weapon_id > 0) {
            ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(cl_obj_data.weapon_id);
            attack_id = weapon_data.attack;
        }
        else if((int)cl_obj_data.trap_id >= 0) {
            ShipObjectTrapData trap_data = DataTableManager.GetData<ShipObjectTrapData>((int)cl_obj_data.trap_id);
            attack_id = trap_data.attack_id;
        }
        else if((int)cl_obj_data.ram_id >= 0) {
            ShipObjectRamData ram_data = DataTableManager.GetData<ShipObjectRamData>((int)cl_obj_data.ram_id);
            attack_id = ram_data.attack;
        }
        // 0 here means that none of the three sources was set, or that the chosen source points at
        // attack 0.
        if(attack_id == 0) {
            return false;
        }

        AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
        // Hit ids are scanned in list order, so a list like {0, 12, 7} returns the record for 12
        // and never looks at 7.
        foreach(int hit_id in attack_data.hit) {
            // 最初のほう優先で。ダメ0は一番最後だから、
            if(hit_id != 0) {
                hit_data = DataTableManager.GetData<AttackHitData>(hit_id);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Follows the weapon to its attack, then to the attack's first fly entry, then to that entry's
    /// bomb attack, and returns the bomb attack's first hit record. Any link that is 0 or below
    /// ends the walk with null. Only index 0 of the fly and hit arrays is ever read.
    /// </summary>
    private static AttackHitData GetBombHitData(int weapon_id) {
        // 制御装置
        if(weapon_id > 0) {
            ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(weapon_id);
            if(weapon_data.attack > 0) {
                AttackData attack_data = DataTableManager.GetData<AttackData>(weapon_data.attack);
                if(attack_data.fly[0] > 0) {
                    AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[0]);
                    if(fly_data.bom_at_id > 0) {
                        AttackData bom_attack_data = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
                        if(bom_attack_data.hit[0] > 0) {
                            AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(bom_attack_data.hit[0]);
                            return hit_data;
                        }
                    }
                }
            }
        }
        return null;
    }

    // HP
    public static string GetHpStr(int obj_id, int level) {
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHpStr(obj_level_data);
    }
    public static string GetHpStr(SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        if(obj_level_data != null) {
            // HP goes through GetParamStr, so 0 HP gives an empty string and the HP row drops out
            // of GetParamDic.
            param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.HP, obj_level_data.hp);
        }
        return param_str;
    }

    // 攻撃力
    public static string GetAtkStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetAtkStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Shows the level's atk only for objects whose first damaging hit is PHYSICAL or DIRECT and
    /// actually deals damage, either itself or through a bomb. Any other damage type, a missing
    /// level row or no attack chain gives an empty string.
    /// </summary>
    public static string GetAtkStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        if(obj_level_data != null) {
            AttackHitData hit_data = null;
            if(TryGetAttackHitData(obj_data, out hit_data)) {
                if(hit_data.damage_type == DAMAGE_TYPE.PHYSICAL || hit_data.damage_type == DAMAGE_TYPE.DIRECT) {
                    // A positive damage on the direct hit is enough to show atk.
                    if(hit_data.damage > 0) {
                        param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, obj_level_data.atk);
                    }
                    // 制御装置
                    else {
                        // When the direct hit deals no damage, the weapon's bomb hit decides
                        // instead. Both branches show the same obj_level_data.atk.
                        AttackHitData bom_hit_data = GetBombHitData(obj_data.weapon_id);
                        if(bom_hit_data != null) {
                            if(bom_hit_data.damage > 0) {
                                param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, obj_level_data.atk);
                            }
                        }
                    }
                }
            }
        }
        return param_str;
    }

    // 最大HPに対して（割合攻撃）
    public static string GetPercentAtkStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetPercentAtkStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Applies only when the first damaging hit has the PERCENT damage type. The value is the hit
    /// damage times the level atk times two BtlDef rates. It bypasses GetParamStr, so no tier text
    /// is used and a product of 0 still shows as 0.0.
    /// </summary>
    public static string GetPercentAtkStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        if(obj_level_data != null) {
            AttackHitData hit_data = null;
            if(TryGetAttackHitData(obj_data, out hit_data)) {
                if(hit_data.damage_type == DAMAGE_TYPE.PERCENT) {
                    // N%魔法ダメージ
                    float per = (float)hit_data.damage * (float)obj_level_data.atk * BtlDef.SIM_PARAM_CHANGE_RATE * BtlDef.PERCENT_DAMAGE_RATE;
                    // The format "#0.0" keeps one decimal and at least one integer digit, so 12.34
                    // shows as 12.3 and 0.5 as 0.5.
                    return string.Format(Localization.Get("SHIP_OBJ_PERCENT_ATK_VALUE"), per.ToString("#0.0"));
                }
            }
        }
        return param_str;
    }

    // 索敵範囲
    public static string GetRangeStr(int obj_id) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        return GetRangeStr(obj_data);
    }
    /// <summary>
    /// Needs a positive weapon id and a weapon row; objects that only have a trap or a ram get no
    /// range.
    /// </summary>
    public static string GetRangeStr(ClShipObjectData obj_data) {
        string param_str = string.Empty;
        if(obj_data != null && obj_data.weapon_id > 0) {
            ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(obj_data.weapon_id);
            if(weapon_data != null) {
                // search_range_out is truncated to int before the tier lookup, so 4.9 is looked up
                // as 4, and a range below 1 becomes 0 and is dropped.
                param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.RANGE, (int)weapon_data.search_range_out);
            }
        }
        return param_str;
    }

    // 攻撃速度
    public static string GetIntervalStr(int obj_id) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        return GetIntervalStr(obj_data);
    }
    /// <summary>
    /// Unlike GetRangeStr, this accepts any non-zero weapon id, including a negative one.
    /// </summary>
    public static string GetIntervalStr(ClShipObjectData obj_data) {
        string param_str = string.Empty;
        if(obj_data != null && obj_data.weapon_id != 0) {
            ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData>(obj_data.weapon_id);
            if(weapon_data != null) {
                // attack_frame is converted from frames to seconds at BtlDef.EXCEL_FRAME_RATE and
                // then truncated, so a result of 1.8 seconds displays as 1.
                int attack_sec = (int)BtlFunc.ChangeFrame2Sec(weapon_data.attack_frame, BtlDef.EXCEL_FRAME_RATE);
                // Formatted directly rather than through GetParamStr, so there is no tier text and
                // a 0 still produces a row.
                param_str = string.Format(Localization.Get("SHIP_OBJ_SPEED_VALUE"), attack_sec);
            }
        }
        return param_str;
    }

    // 回復量
    public static string GetRecoveryStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetRecoveryStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Shows the level's atk as the recovery amount when the first damaging hit has the KAIHUKU
    /// type, so for these objects the same atk column serves as heal strength.
    /// </summary>
    public static string GetRecoveryStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        if(obj_level_data != null) {
            AttackHitData hit_data = null;
            if(TryGetAttackHitData(obj_data, out hit_data)) {
                if(hit_data.damage_type == DAMAGE_TYPE.KAIHUKU) {
                    param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.RECOVERY, obj_level_data.atk);
                }
            }
        }
        return param_str;
    }

    // 資源容量
    public static string GetResourceStr(int obj_id, int ship_id, int ship_level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        if(obj_data != null) {
            if(obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.GOLD_TANK) {
                return GetGoldResourceStr(ship_id, ship_level);
            }
            else if(obj_data.ship_obj_facility == SHIP_OBJ_FACILITY.FOOD_TANK) {
                return GetFoodResourceStr(ship_id, ship_level);
            }
        }
        return string.Empty;
    }
    public static string GetGoldResourceStr(int ship_id, int ship_level) {
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, ship_level);
        return GetGoldResourceStr(ship_level_data);
    }
    /// <summary>
    /// Shows the ship level's gold_max through the RESOURCE tier table; 0 or a missing row gives an
    /// empty string.
    /// </summary>
    public static string GetGoldResourceStr(SvShipLevelData ship_level_data) {
        string param_str = string.Empty;
        if(ship_level_data != null) {
            param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.RESOURCE, ship_level_data.gold_max);
        }
        return param_str;
    }
    public static string GetFoodResourceStr(int ship_id, int ship_level) {
        SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, ship_level);
        return GetFoodResourceStr(ship_level_data);
    }
    /// <summary>
    /// Same as the gold version, but reads food_max.
    /// </summary>
    public static string GetFoodResourceStr(SvShipLevelData ship_level_data) {
        string param_str = string.Empty;
        if(ship_level_data != null) {
            param_str = GetParamStr(SHIP_OBJ_INFO_TYPE.RESOURCE, ship_level_data.food_max);
        }
        return param_str;
    }

    // 上昇量HERO系
    public static string GetHeroHpStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHeroHpStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Shows the HP bonus that a passive gives. Only the first passive entry of type HP_CHANGE with
    /// one of the listed allied or own-ship targets counts, and later matches are ignored.
    /// </summary>
    public static string GetHeroHpStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        float passive = 0.0f;
        if(obj_data != null) {
            // A target outside this list is not counted, even when the passive type is HP_CHANGE.
            List<PASSIVE_TGT> valid_tgts = new List<PASSIVE_TGT> {
                PASSIVE_TGT.MYSELF,
                PASSIVE_TGT.MIKATA,
                PASSIVE_TGT.MIKATA_CHARA,
                PASSIVE_TGT.MIKATA_SHIPOBJ,
                PASSIVE_TGT.MIKATA_SHIPCANNON,
                PASSIVE_TGT.MIKATA_GREEN,
                PASSIVE_TGT.MIKATA_GREEN_CHARA,
                PASSIVE_TGT.MIKATA_GREEN_SHIPOBJ,
                PASSIVE_TGT.MIKATA_BLUE,
                PASSIVE_TGT.MIKATA_BLUE_CHARA,
                PASSIVE_TGT.MIKATA_BLUE_SHIPOBJ,
                PASSIVE_TGT.MIKATA_RED,
                PASSIVE_TGT.MIKATA_RED_CHARA,
                PASSIVE_TGT.MIKATA_RED_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_CHARA,
                PASSIVE_TGT.MYSHIP_GREEN,
                PASSIVE_TGT.MYSHIP_GREEN_CHARA,
                PASSIVE_TGT.MYSHIP_GREEN_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_BLUE,
                PASSIVE_TGT.MYSHIP_BLUE_CHARA,
                PASSIVE_TGT.MYSHIP_BLUE_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_RED,
                PASSIVE_TGT.MYSHIP_RED_CHARA,
                PASSIVE_TGT.MYSHIP_RED_SHIPOBJ,
            };
            foreach(SkillPassiveOneData passive_data in obj_data.passive_data) {
                if(valid_tgts.Contains(passive_data.passive_tgt) &&
                   passive_data.passive_type == PASSIVE_TYPE.HP_CHANGE) {
                    passive = passive_data.passive_value;
                    break;
                }
            }
        }
        // A passive of 0 or below, or no matching entry, gives an empty string. The shown number
        // is ToPercentage's result minus 100, so a result of 115 shows as 15.
        if(passive > 0.0f && obj_level_data != null) {
            int increase = BtlFunc.ToPercentage(passive, obj_level_data.passiveCoefficient) - 100;
            param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), increase);
        }
        return param_str;
    }

    public static string GetHeroAtkStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHeroAtkStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Follows the same scheme and target list as GetHeroHpStr, but for ATTACK_CHANGE passives.
    /// </summary>
    public static string GetHeroAtkStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        float passive = 0.0f;
        if(obj_data != null) {
            List<PASSIVE_TGT> valid_tgts = new List<PASSIVE_TGT> {
                PASSIVE_TGT.MYSELF,
                PASSIVE_TGT.MIKATA,
                PASSIVE_TGT.MIKATA_CHARA,
                PASSIVE_TGT.MIKATA_SHIPOBJ,
                PASSIVE_TGT.MIKATA_SHIPCANNON,
                PASSIVE_TGT.MIKATA_GREEN,
                PASSIVE_TGT.MIKATA_GREEN_CHARA,
                PASSIVE_TGT.MIKATA_GREEN_SHIPOBJ,
                PASSIVE_TGT.MIKATA_BLUE,
                PASSIVE_TGT.MIKATA_BLUE_CHARA,
                PASSIVE_TGT.MIKATA_BLUE_SHIPOBJ,
                PASSIVE_TGT.MIKATA_RED,
                PASSIVE_TGT.MIKATA_RED_CHARA,
                PASSIVE_TGT.MIKATA_RED_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_CHARA,
                PASSIVE_TGT.MYSHIP_GREEN,
                PASSIVE_TGT.MYSHIP_GREEN_CHARA,
                PASSIVE_TGT.MYSHIP_GREEN_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_BLUE,
                PASSIVE_TGT.MYSHIP_BLUE_CHARA,
                PASSIVE_TGT.MYSHIP_BLUE_SHIPOBJ,
                PASSIVE_TGT.MYSHIP_RED,
                PASSIVE_TGT.MYSHIP_RED_CHARA,
                PASSIVE_TGT.MYSHIP_RED_SHIPOBJ,
            };
            foreach(SkillPassiveOneData passive_data in obj_data.passive_data) {
                if(valid_tgts.Contains(passive_data.passive_tgt) &&
                   passive_data.passive_type == PASSIVE_TYPE.ATTACK_CHANGE) {
                    passive = passive_data.passive_value;
                    break;
                }
            }
        }
        // Example: if ToPercentage returns 130, the row shows 30.
        if(obj_level_data != null && passive > 0.0f) {
            int increase = BtlFunc.ToPercentage(passive, obj_level_data.passiveCoefficient) - 100;
            param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), increase);
        }
        return param_str;
    }

    public static string GetHeroExp(int obj_id, int level) {
        SvShipObjectData obj_data = BaseDataManager.GetSvShipObjectData(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHeroExp(obj_data, obj_level_data);
    }
    /// <summary>
    /// Shows a bonus only when the server flag has_effect equals 1. The base value is fixed at 1.0,
    /// so passiveCoefficient alone drives the figure.
    /// </summary>
    public static string GetHeroExp(SvShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        if(obj_data != null && obj_data.has_effect == 1 && obj_level_data != null) {
            int increase = BtlFunc.ToPercentage(1.0f, obj_level_data.passiveCoefficient) - 100;
            // Unlike the other hero rows, a result of 0 or less is hidden: a ToPercentage result
            // of 100 gives an increase of 0 and an empty string.
            if(increase > 0) {
                param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), increase);
            }
        }
        return param_str;
    }

    public static string GetHeroSkillReload(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHeroSkillReload(obj_data, obj_level_data);
    }
    /// <summary>
    /// Takes the first SKILL_RELOAD passive whatever its target, unlike the HP and attack rows.
    /// </summary>
    public static string GetHeroSkillReload(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        float passive = 0.0f;
        if(obj_data != null) {
            foreach(SkillPassiveOneData passive_data in obj_data.passive_data) {
                if(passive_data.passive_type == PASSIVE_TYPE.SKILL_RELOAD) {
                    passive = passive_data.passive_value;
                    break;
                }
            }
        }
        if(passive > 0.0f && obj_level_data != null && obj_level_data != null) {
            int increase = BtlFunc.ToPercentage(passive, obj_level_data.passiveCoefficient) - 100;
            param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), increase);
        }
        return param_str;
    }

    public static string GetHeroSuport(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetHeroSuport(obj_data, obj_level_data);
    }
    /// <summary>
    /// Reads the support bonus from the bomb hit that GetBombHitData reaches, not from passive
    /// data. It is scaled by supportCoefficient rather than passiveCoefficient.
    /// </summary>
    public static string GetHeroSuport(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        float passive = 0.0f;
        // A missing obj_data yields no bomb hit data.
        AttackHitData hit_data = obj_data != null ? GetBombHitData(obj_data.weapon_id) : null;
        if(hit_data != null) {
            List<HIT_TGT> valid_tgts = new List<HIT_TGT> {
                HIT_TGT.MIKATA,
                HIT_TGT.MIKATA_ATTACK,
                HIT_TGT.MIKATA_CHARA,
                HIT_TGT.MIKATA_CHARA_SWORD,
                HIT_TGT.MIKATA_CHARA_GUNNER,
                HIT_TGT.MIKATA_CHARA_GIANT,
                HIT_TGT.MIKATA_CHARA_THIEF,
                HIT_TGT.MIKATA_CHARA_FLY,
                HIT_TGT.MIKATA_CHARA_CASTER,
                HIT_TGT.MIKATA_CHARA_KNIGHT,
                HIT_TGT.MIKATA_CHARA_CANNONEER,
                HIT_TGT.MIKATA_CHARA_GREEN,
                HIT_TGT.MIKATA_CHARA_BLUE,
                HIT_TGT.MIKATA_CHARA_RED,
                HIT_TGT.MIKATA_SHIPOBJ,
                HIT_TGT.MIKATA_SHIPOBJ_ATTACK,
                HIT_TGT.MIKATA_SHIPOBJ_RESOURCE,
                HIT_TGT.MIKATA_SHIPOBJ_OBJECT,
                HIT_TGT.MIKATA_SHIPOBJ_GREEN,
                HIT_TGT.MIKATA_SHIPOBJ_BLUE,
                HIT_TGT.MIKATA_SHIPOBJ_RED,
                HIT_TGT.MIKATA_SHIPOBJ_BASE,
                HIT_TGT.MIKATA_SHIPOBJ_ADD
            };
            // The hit must target an ally in the list and point at a status change. A status
            // change id of 0 or a missing record leaves passive at 0, so the row stays empty.
            if(valid_tgts.Contains(hit_data.hit_target) && hit_data.status_change != 0) {
                StatusChangeData status_change_data = DataTableManager.GetData<StatusChangeData>(hit_data.status_change);
                if(status_change_data != null) {
                    passive = status_change_data.val;
                }
            }
        }
        if(obj_level_data != null && passive > 0.0f) {
            int increase = BtlFunc.ToPercentage(passive, obj_level_data.supportCoefficient) - 100;
            param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), increase);
        }
        return param_str;
    }

    public static string GetDamageCutStr(int obj_id, int level) {
        ClShipObjectData obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
        SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
        return GetDamageCutStr(obj_data, obj_level_data);
    }
    /// <summary>
    /// Uses the first GUARD_CHANGE passive, with no target filter.
    /// </summary>
    public static string GetDamageCutStr(ClShipObjectData obj_data, SvShipObjectLevelData obj_level_data) {
        string param_str = string.Empty;
        float passive = 0.0f;
        if(obj_data != null) {
            foreach(SkillPassiveOneData passive_data in obj_data.passive_data) {
                if(passive_data.passive_type == PASSIVE_TYPE.GUARD_CHANGE) {
                    passive = passive_data.passive_value;
                    break;
                }
            }
        }
        if(passive > 0.0f && obj_level_data != null) {
            // The subtraction runs the other way from the other rows, so a ToPercentage result of
            // 80 shows as a cut of 20.
            int decrease = 100 - BtlFunc.ToPercentage(passive, obj_level_data.passiveCoefficient);
            param_str = string.Format(Localization.Get("SHIP_OBJ_HERO_UP_VALUE"), decrease);
        }
        return param_str;
    }

    // テーブル取得ユーティリティ
    public static string GetParamStr(SHIP_OBJ_INFO_TYPE type, int value) {
        // 0 always gives an empty string, which GetParamDic relies on to hide unused parameters.
        if(value == 0) { return string.Empty; }
        string str = string.Empty;
        int level = 1;
        int pre_value = 0;
        while(true) {
            if(DataTableManager.GetDatas<ShipObjectInfoData>().ContainsKey(new LevelKey((int)type, level)) == false) { break; }
            ShipObjectInfoData data = DataTableManager.GetLevelData<ShipObjectInfoData>((int)type, level);
            // Thresholds must not decrease; the first drop ends the walk and keeps the text found
            // so far.
            if(data.value < pre_value) { break; }
            // Example with thresholds 100, 500 and 1000: the value 700 passes levels 1 and 2,
            // stops at 1000 and returns level 2's text. The value 50 stops at level 1, leaves str
            // empty and falls back to the number.
            if(value >= data.value) { level++; pre_value = data.value; str = Localization.Get(data.text_uid); }
            if(value < data.value) { break; }
        }
        // 見つからなかったら数字表記
        if(str == string.Empty) { return SimFunc.GetResourcesStr(value); }
        return str;
    }

    /// <summary>
    /// Returns the name of the first cannon slot above -1 that has server data. A slot without a
    /// record is passed over and the next slot is tried. A missing level row or no usable slot
    /// gives an empty string.
    /// </summary>
    public static string GetMainCannonName(int ship_id, int level) {
        ClShipLevelData cl_ship_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);
        if(cl_ship_data != null) {
            for(int i = 0; i < cl_ship_data.cannon.Length; i++) {
                if(cl_ship_data.cannon[i] > -1) {
                    SvShipCannonData sv_cannon_data = BaseDataManager.GetSvShipCannonData(cl_ship_data.cannon[i]);
                    if(sv_cannon_data != null) {
                        return sv_cannon_data.cannon_name;
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Takes the first cannon slot above -1 and builds its texture path from
    /// BtlDef.SHIP_OBJECT_TEX_PATH, the texture name and ".png". The ship level is reused as the
    /// cannon level.
    /// </summary>
    public static string GetMainCannonTexturePath(int ship_id, int level) {
        ClShipLevelData cl_ship_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);
        for(int i = 0; i < cl_ship_data.cannon.Length; i++) {
            if(cl_ship_data.cannon[i] > -1) {
                ClShipCannonLevelData cl_cannon_level_data = DataTableManager.GetLevelData<ClShipCannonLevelData>(cl_ship_data.cannon[i], level);
                return BtlDef.SHIP_OBJECT_TEX_PATH + cl_cannon_level_data.texture_name + ".png";
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Adds up atk over every cannon slot, each looked up at the ship's level. A slot whose level
    /// data lookup returns null adds nothing.
    /// </summary>
    public static int GetMainCannonAtk(int ship_id, int level) {
        ClShipLevelData cl_ship_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);
        int atk = 0;
        foreach(int cannon_id in cl_ship_data.cannon) {
            SvShipCannonLevelData sv_cannon_level_data = BaseDataManager.GetSvShipCannonLevelData(cannon_id, level);
            if(sv_cannon_level_data != null) {
                atk += sv_cannon_level_data.atk;
            }
        }
        return atk;
    }

    /// <summary>
    /// An object has HP unless its no_hp flag equals 1, and an unknown id counts as having none.
    /// CalcHP_core uses this to skip objects when it sums ship HP.
    /// </summary>
    public static bool HasHp(int ship_obj_id) {
        ClShipObjectData cl_ship_obj_data = DataTableManager.GetData<ClShipObjectData>(ship_obj_id);
        if(cl_ship_obj_data != null) {
            return cl_ship_obj_data.no_hp != 1;
        }
        return false;
    }
}
