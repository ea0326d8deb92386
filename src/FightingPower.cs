/*
 * Computes integer combat-power scores for ships and hero teams. It combines player data, master
 * rows fetched through DataTableManager and tunable coefficients from
 * BaseDataManager.GetDefineData. CalcFightingPowerShipAll sums CalcFightingPowerShip for each
 * ship. That method scales the ship's level and object levels by the ship table's multiplier, then
 * adds each soldier team's score from CalcFightingPowerChara unless told to ignore heroes. A
 * team's score weights the summed hero and crew stats by unit type, then applies the hero
 * multiplier and a crew skill ratio. Every cast to int truncates, so fractions are lost at each
 * step.
 */
using UnityEngine;

public class FightingPower
{
    /// <summary>
    /// 船全体の戦闘力を計算
    /// </summary>
    public static int CalcFightingPowerShipAll(SvShipAllData[] ships)
    {
        int power = 0;
        if (ships == null) {
            return power;
        }
        for (int idx = 0; idx < ships.Length; idx++) {
            power += CalcFightingPowerShip(ships[idx]);
        }
        return power;
    }

    /// <summary>
    /// 船の戦闘力を計算
    /// </summary>
    /// <param name="ignore_hero">true:船員の戦闘力を無視</param>
    public static int CalcFightingPowerShip(SvShipAllData ship, bool ignore_hero = false)
    {
        int power = 0;
        if (ship == null) {
            return power;
        }

        // Example: level 10 with a coefficient of 2.5 gives 25. Two objects at level 3 with an
        // object coefficient of 4 add 12 each, making 49. A ship multiplier of 1.5 then gives 73,
        // because 73.5 is truncated.
        power += (int)(ship.level * BaseDataManager.GetDefineData(DefineDataType.FIGHTING_SHIP_LEVEL_COEFFICIENT));

        if (ship.objdata != null) {
            power += CalcFightingPowerShipObjectAddAll(ship.objdata);
        }
        ClShipData ship_table = DataTableManager.GetData<ClShipData>(ship.ship_id);
        // The ship multiplier covers only the level and object terms; crew power is added
        // afterwards without it.
        power = (int)(power * ship_table.fighting);

        // 乗組員
        if (!ignore_hero) {
            if (ship.soldiers != null) {
                power += CalcFightingPowerCharaAll(ship.soldiers);
            }
        }

        return power;
    }

    public static int CalcFightingPowerCharaAll(SvSoldierTeamObj[] heroes)
    {
        int power = 0;
        if (heroes == null) {
            return power;
        }
        for (int idx = 0; idx < heroes.Length; idx++) {
            // Null slots are skipped here, and CalcFightingPowerChara also returns 0 for a null
            // team or a team without a hero.
            if(heroes[idx] == null) continue;
            power += CalcFightingPowerChara(heroes[idx]);
        }
        return power;
    }

    public static int CalcFightingPowerChara(SvSoldierTeamObj team)
    {
        int power = 0;
        if (team == null) {
            return power;
        }
        SvUserHeroData userHero = team.hero;
        if (userHero == null) {
            return power;
        }
        ClHeroData heroData = DataTableManager.GetData<ClHeroData>(userHero.hero_id);
        ClUnitTypeData unitTypeData = DataTableManager.GetData<ClUnitTypeData>(heroData.unit_type);

        int sumHP = 0;
        int sumATK = 0;
        int sumCannonAtk = 0;
        int sumCannonIntervalRatio = 0;
        // Starts at 1; each nonzero crew skill id adds its coefficient from
        // CalcCrewSkillCoefficient, or 0 when the skill data is missing, so two skills worth 0.25
        // make 1.5.
        float crewAddRatio = 1.0f;

        sumHP += userHero.hp;
        sumATK += userHero.atk;
        sumCannonAtk += userHero.cannon_skill;
		sumCannonIntervalRatio += userHero.cannon_interval;

        // 船員のステータスを加算
        if (team.crew_list != null && team.crew_list.Length > 0) {
            for (int crewIdx = 0; crewIdx < team.crew_list.Length; crewIdx++) {
                SvUserCrewData userCrew = team.crew_list[crewIdx];
                if(userCrew == null) continue;

                sumHP += userCrew.hp;
                sumATK += userCrew.atk;
                sumCannonAtk += userCrew.cannon_skill;
		        sumCannonIntervalRatio += userCrew.cannon_interval;

                if (userCrew.skill1_id != 0) {
                    crewAddRatio += CalcCrewSkillCoefficient(userCrew.skill1_id);
                }
                if (userCrew.skill2_id != 0) {
                    crewAddRatio += CalcCrewSkillCoefficient(userCrew.skill2_id);
                }
                if (userCrew.skill3_id != 0) {
                    crewAddRatio += CalcCrewSkillCoefficient(userCrew.skill3_id);
                }
            }
        }

        float unit_hp_m = 0.0f;
        float unit_atk_m = 0.0f;
        float unit_cannon_m = 0.0f;
        float unit_cannon_atk_m = 0.0f;

        // Only cannoneers weight the cannon attack and cannon interval sums; for every other unit
        // type those two coefficients stay 0 and the sums do not count.
        if (unitTypeData.unit_type == UNIT_TYPE.CANNONEER) {
            // 砲撃
            unit_hp_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_HP_COEFFICIENT);
            unit_atk_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_ATK_COEFFICIENT);
            unit_cannon_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_COEFFICIENT);
            unit_cannon_atk_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_SPD_COEFFICIENT);
        }
        else {
            // 接舷
            unit_hp_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_HP_COEFFICIENT);
            unit_atk_m = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_ATK_COEFFICIENT);
        }
        // 計算
		float resultScore = (sumHP*unit_hp_m) + (sumATK*unit_atk_m) + (sumCannonAtk*unit_cannon_m) + (sumCannonIntervalRatio*unit_cannon_atk_m);
        power = (int)(resultScore * heroData.fighting);
        // Example: a melee team with sumHP 100, sumATK 50 and coefficients 1 and 2 scores 200; a
        // hero multiplier of 1.5 gives 300, and a crew ratio of 1.5 gives 450.
        power = (int)(power * crewAddRatio);

        return power;
    }

    // 船員スキル係数
    static float CalcCrewSkillCoefficient(int skill_id)
    {
        SvCrewSkillData skillData = BaseDataManager.GetCrewSkillData(skill_id);
        if (skillData == null) {
            return 0.0f;
        }
        return skillData.fighting_coefficient;
    }

    // 船アイテム全て計算
    public static int CalcFightingPowerShipObjectAddAll(SvShipObjectOne[] objdatas)
    {
        int power = 0;
        if (objdatas == null) {
            return power;
        }
        for (int idx = 0; idx < objdatas.Length; idx++) {
            if (objdatas[idx] != null) {
                power += CalcFightingPowerShipObject(objdatas[idx].obj_id, objdatas[idx].level);
            }
        }
        return power;
    }
    // 船アイテムひとつ
    public static int CalcFightingPowerShipObject(int ship_obj_id, int level)
    {
        int power = 0;
        if (ship_obj_id == 0) {
            return power;
        }
        // Any nonzero object id scores its level times one shared coefficient, so the object id
        // itself does not change the value; id 0 scores 0 at any level.
        power = (int)(level * BaseDataManager.GetDefineData(DefineDataType.FIGHTING_SHIP_OBJ_COEFFICIENT));
        return power;
    }
}
