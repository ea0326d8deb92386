/*
 * Static helpers that read crew master data through BaseDataManager and the player's owned crews
 * through UserDataManager.Crews. They return the maximum level, stat bonuses, upgrade and release
 * costs, sale prices, the count of unassigned crews and localized display strings. The cost
 * helpers each come in three overloads that chain together: the owned-crew-id overload looks up
 * the record and returns -1 when it is absent. The record overload unpacks crew id, level and
 * rarity. The raw-value overload does the master-data lookups and returns -1 when a needed entry
 * is null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船員に関連するUtilityクラス
/// </summary>
public static class CrewUtil
{
    //カラーコード
    private const string SKILL_COLOR_CODE = "[006aff]";

    /// <summary>
    /// 船員の最大レベルを返します。
    /// </summary>
    public static int GetCrewMaxLevel( int growth_type = 1 )
    {
        int max_level = 0;
        Dictionary<int, SvCrewLevelData> dictionary = BaseDataManager.GetCrewLevelDataList( growth_type );
        if ( dictionary != null )
        {
            // The number of level entries for the growth type is returned as the max level; a null
            // table leaves the result at 0.
            max_level = dictionary.Values.Count;
        }
        return max_level;
    }


    /// <summary>
    /// HP+の文章を返します。
    /// </summary>
    /// <returns>The hp plus string.</returns>
    /// <param name="hp">Hp.</param>
    public static string GetHpPlusString( int hp )
    {
        string hp_value = Localization.Get( "CREW_SET_HP" );
        string plus_format = Localization.Get( "CREW_SET_PLUS_VALUE" );
        // The localized "+value" format is filled with the number at its {0} placeholder and
        // appended directly after the stat label, with no separator added here.
        return hp_value + string.Format( plus_format, hp );
    }

    /// <summary>
    /// ATK+の文章を返します。
    /// </summary>
    /// <returns>The atk plus string.</returns>
    /// <param name="hp">Atk.</param>
    public static string GetAtkPlusString( int hp )
    {
        // The parameter named hp carries the attack value in this method.
        string hp_value = Localization.Get( "CREW_SET_ATK" );
        string plus_format = Localization.Get( "CREW_SET_PLUS_VALUE" );
        return hp_value + string.Format( plus_format, hp );
    }

    /// <summary>
    /// CANNON_SKILL+の文章を返します。
    /// </summary>
    /// <returns>The cannon skill plus string.</returns>
    /// <param name="cannon_skill">Cannon skill.</param>
    public static string GetCannonSkillPlusString( int cannon_skill )
    {
        string hp_value = Localization.Get( "CREW_SET_CANNON_SKILL" );
        string plus_format = Localization.Get( "CREW_SET_PLUS_VALUE" );
        return hp_value + string.Format( plus_format, cannon_skill );
    }

    /// <summary>
    /// CANNON_INTERVAL+の文章を返します。
    /// </summary>
    /// <returns>The cannon interval plus string.</returns>
    /// <param name="cannon_interval">Cannon interval.</param>
    public static string GetCannonIntervalPlusString( int cannon_interval )
    {
        string hp_value = Localization.Get( "CREW_SET_CANNON_INTERVAL" );
        string plus_format = Localization.Get( "CREW_SET_PLUS_VALUE" );
        return hp_value + string.Format( plus_format, cannon_interval );
    }

    #region PLUS値計算

    public static int GetHpPlus( SvUserCrewData user_crew_data, int level )
    {
        return PlusParam( user_crew_data.base_hp, level );
    }

    public static int GetAtkPlus( SvUserCrewData user_crew_data, int level )
    {
        return PlusParam( user_crew_data.base_atk, level );
    }

    public static int GetCannonSkillPlus( SvUserCrewData user_crew_data, int level )
    {
        return PlusParam( user_crew_data.base_cannon_skill, level );
    }

    public static int GetCannonIntervalPlus( SvUserCrewData user_crew_data, int level )
    {
        return PlusParam( user_crew_data.base_cannon_interval, level );
    }


    private static int PlusParam( int val, int level )
    {
        // The coefficient is the multiplier the base value reaches at the defined max level.
        float coefficient = BaseDataManager.GetDefineData( DefineDataType.CREW_PLUS_PARAM_COEFFICIENT );
        // This uses the defined CREW_MAX_LEVEL rather than the per-growth-type count from
        // GetCrewMaxLevel.
        float MAX_LEVEL = (float)BaseDataManager.GetDefineData( DefineDataType.CREW_MAX_LEVEL );

        // Linear interpolation from val at level 1 to val * coefficient at MAX_LEVEL, truncated
        // toward zero by the int cast; e.g. val 100, coefficient 2, MAX_LEVEL 50, level 25 gives
        // 100 + 100 / 49 * 24 ≈ 148.98, returned as 148.
        return ( int )( val + ( val * coefficient - val ) / ( MAX_LEVEL - 1.0f ) * ( level - 1 ) );

    }

    #endregion

    #region GetCost

    /// <summary>
    /// レベルアップのコストを返す。
    /// データ取得に失敗した場合は-1を返す。
    /// </summary>
    /// <returns>The upgrade cost.</returns>
    /// <param name="crew_id">Crew_id.</param>
    /// <param name="next_level">Next level.</param>
    /// <param name="rarity">Rarity.</param>
    public static int GetUpgradeCost( int crew_id, int next_level, int rarity )
    {
        SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];

        // A next level above the defined max means no further upgrade exists, so -1 is returned.
        if ( next_level > ( int )BaseDataManager.GetDefineData( DefineDataType.CREW_MAX_LEVEL ) )
        {
            return -1;
        }

        if ( crew_data == null )
        {
            return -1;
        }

        // Level data comes from the crew's growth type and rarity data from its crew type, so two
        // crews at the same level and rarity can cost differently.
        SvCrewLevelData level_data = BaseDataManager.GetCrewLevelData( crew_data.growth_type, next_level );
        SvCrewRarityData rarity_data = BaseDataManager.GetSvCrewRarityData( crew_data.crew_type_id, rarity );
        if ( level_data == null || rarity_data == null )
        {
            return -1;
        }

        // The food cost for the level is scaled by the rarity coefficient and truncated; e.g.
        // req_food_lv 150 with a coefficient of 1.5 gives 225.
        return ( int )( level_data.req_food_lv * rarity_data.level_up_coefficient );
    }


    public static int GetUpgradeCost( SvUserCrewData user_crew_data )
    {
        // Adds one to the current level because the cost is for reaching the next level.
        return GetUpgradeCost( user_crew_data.crew_id, user_crew_data.level + 1, user_crew_data.rarity );
    }

    public static int GetUpgradeCost( long user_crew_id )
    {
        // An id not among the player's crews returns -1 before any record is read.
        if ( !UserDataManager.Crews.ContainsKey( user_crew_id ) )
        {
            return -1;
        }

        return GetUpgradeCost( UserDataManager.Crews[user_crew_id] );
    }

    /// <summary>
    /// 解放するのに必要な金額を返します。
    /// データ取得に失敗した場合は-1を返します。
    /// </summary>
    /// <returns>解放金額を返す</returns>
    /// <param name="crew_id">Crew identifier.</param>
    /// <param name="now_level">Now level.</param>
    /// <param name="rarity">Rarity.</param>
    public static int GetReleaseCost( int crew_id, int now_level, int rarity )
    {
        SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];

        if ( crew_data == null )
        {
            return -1;
        }

        // Unlike the upgrade cost, this uses the current level and applies no max-level check.
        SvCrewLevelData level_data = BaseDataManager.GetCrewLevelData( crew_data.growth_type, now_level );
        SvCrewRarityData rarity_data = BaseDataManager.GetSvCrewRarityData( crew_data.crew_type_id, rarity );

        if ( level_data == null || rarity_data == null )
        {
            return -1;
        }
        // The fire requirement for the level is scaled by the rarity's fire coefficient and
        // truncated to int.
        int result = ( int )( level_data.req_food_fire * rarity_data.fire_coefficient );
        return result;
    }

    public static int GetReleaseCost( SvUserCrewData user_crew_data )
    {
        return GetReleaseCost( user_crew_data.crew_id, user_crew_data.level, user_crew_data.rarity );

    }

    public static int GetReleaseCost( long user_crew_id )
    {
        if ( !UserDataManager.Crews.ContainsKey( user_crew_id ) )
        {
            return -1;
        }

        return GetReleaseCost( UserDataManager.Crews[user_crew_id] );
    }


    #endregion

    #region Skillデータ

    /// <summary>
    /// スキルIDから船員スキルの説明文を取得します。
    /// </summary>
    public static string GetCrewSkillName( int skill_id, bool coloring )
    {
        SvCrewSkillData crew_skill_data = BaseDataManager.GetCrewSkillData( skill_id );
        if ( crew_skill_data != null )
        {
            // Both texts come from DataTableManager, and the explanation text is used as a format
            // string.
            string skill_name = DataTableManager.GetText( crew_skill_data.skill_text_id );                 //スキル名を取得
            string text = DataTableManager.GetText( crew_skill_data.explain_text_id );                      //文章を取得

            //数値を挿入したのち
            string skill_effect_str = string.Format( text, crew_skill_data.effect_param );

            // The formatted explanation is wrapped in square brackets after the name, so coloring
            // covers both the name and the explanation.
            string result = skill_name + "[" + skill_effect_str + "]";

            if ( coloring )
            {
                // Wraps the whole combined string, not only the skill name.
                ColloringSkillName( ref result );
            }
            return result;
        }
        return string.Empty;
    }

    /// <summary>
    /// スキル名に色付けをします。
    /// </summary>
    /// <param name="skill_name"></param>
    public static void ColloringSkillName( ref string skill_name )
    {
        // Prepends the bracketed color code and appends "[-]", which closes the color tag.
        skill_name = SKILL_COLOR_CODE + skill_name + "[-]";
    }

    /// <summary>
    /// スキルIDから船員スキルの説明文を取得します。
    /// </summary>
    public static string GetCrewSkillName( int skill_id, int value )
    {
        SvCrewSkillData crew_skill_data = BaseDataManager.GetCrewSkillData( skill_id );
        if ( crew_skill_data != null )
        {
            string skill_name = DataTableManager.GetText( crew_skill_data.skill_text_id );                 //スキル名を取得
            string text = DataTableManager.GetText( crew_skill_data.explain_text_id );                      //文章を取得

            //数値を挿入したのち
            string skill_effect_str = string.Format( text, value );

            // This variant formats the explanation with the caller's value instead of the skill's
            // effect_param, and never applies coloring.
            string result = skill_name + "[" + skill_effect_str + "]";
            return result;
        }
        // An unknown skill id yields an empty string rather than null.
        return string.Empty;
    }

    #endregion

    #region 売却関連

    public static int GetSellPrice( long[] user_crew_ids )
    {
        int sell_price = 0;
        foreach ( long user_crew_id in user_crew_ids )
        {
            // Ids that are not owned add 0, and an id listed twice is counted twice.
            sell_price += GetSellPrice( user_crew_id );
        }

        return sell_price;
    }

    public static int GetSellPrice( long user_crew_id )
    {
        int sell_price = 0;
        if ( UserDataManager.Crews.ContainsKey( user_crew_id ) )
        {
            SvUserCrewData user_crew_data = UserDataManager.Crews[user_crew_id];
            // The price depends only on the crew's rarity, not on its level or type.
            SvUnitSellingData selling_data = BaseDataManager.GetSvUnitSellingData( user_crew_data.rarity );
            sell_price = selling_data.crew_price;
        }
        return sell_price;
    }

    #endregion

    #region 未配属の船員数を返す

    public static int GetUnsetCrewCount()
    {
        int unset_crews = 0;

        foreach ( var keyValue in UserDataManager.Crews )
        {
            // A crew counts as unassigned when its user_hero_id is not a key in the player's
            // Heroes.
            if ( !UserDataManager.Heroes.ContainsKey( keyValue.Value.user_hero_id ) )
            {
                unset_crews++;
            }
        }
        return unset_crews;
    }

    #endregion
}
