/*
 * Static helpers that derive hero stats, names, textures, icons, voices and crew bonuses from
 * three shared lookup sources: master tables in BaseDataManager, client tables in
 * DataTableManager, and the player's owned heroes, crew teams and unlock records in
 * UserDataManager. Each stat is a linear interpolation between a hero's initial and maximum value
 * across the defined max level, then scaled by rarity and evolution coefficients. Most overloads
 * only turn a user hero id or a rarity into those four inputs and delegate. Crew skill effects are
 * summed per effect id and applied as percentage plus flat additions. Awakening is read from
 * unlock records shared by every hero with the same personal id, and it selects nicknames,
 * textures and icon suffixes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------
// ヒーローのユーティリティ
//-------------------------------------------------------------
public static class HeroUtil
{
    /// <summary>
    /// HeroUserData型に変換する
    /// 遷移先でパラメータ計算ができるように変換の時点でBaseDataから数値を引っ張ってくる
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="level"></param>
    /// <param name="rarity"></param>
    /// <param name="evo_num"></param>
    /// <param name="slot_num"></param>
    /// <returns></returns>
    public static SvUserHeroData Convert2UserData(int hero_id, int level, int rarity, int evo_num, int slot_num, bool is_awaoken)
    {
        // Builds a hero record that is not tied to a saved hero: user_hero_id and exp are zero.
        // The stats are computed here from master data, so a receiving screen can show them
        // without more lookups.
        SvUserHeroData user_data = new SvUserHeroData();
        user_data.user_hero_id          = 0;
        user_data.hero_id               = hero_id;
        user_data.rarity                = rarity;
        user_data.level                 = level;

        // ステータスの再計算
        user_data.hp                    = GetHP(hero_id, rarity, level, evo_num);
        user_data.atk                   = GetATK(hero_id, rarity, level, evo_num);
        // The cannon helpers take level before rarity, unlike GetHP and GetATK above, which take
        // rarity before level. Swapping the two arguments would index the rarity table with a
        // level.
        user_data.cannon_interval       = GetHeroCannonIntervalValue(hero_id, level, rarity, evo_num);
        user_data.cannon_skill          = GetHeroCannonSkillValue(hero_id, level, rarity, evo_num);

        user_data.evolve_count          = evo_num;
        // A true flag stores the Awakening enum value and false stores Normal.
        // IsAwoken(HeroAwakeningTypeDef) counts any value at or above Awakening as awakened.
        user_data.awakening_type = ( is_awaoken ) ? (int)HeroAwakeningTypeDef.Awakening : (int)HeroAwakeningTypeDef.Normal;
        user_data.slot_num              = slot_num;
        user_data.exp                   = 0;
        // personal_id is copied from the hero master row. It is the key used for names, nicknames
        // and the awakening state shared across hero variants.
        user_data.personal_id           = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
        return user_data;
    }

    /// <summary>
    /// 初期レアリティが取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static int GetInitRarity(int hero_id)
    {
        // The initial rarity is read from the hero's master row, keyed directly by hero_id.
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        return hero_data.init_rarity;
    }

    /// <summary>
    /// 初期枠数を取得
    /// </summary>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static int GetInitSlotNum(int hero_id)
    {
        // The slot count depends only on the hero's initial rarity, not on any later rarity. That
        // rarity indexes heroRarityList, and the row's init_slot_num is returned.
        int rarity = GetInitRarity(hero_id);
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        return rarity_data.init_slot_num;
    }

    /// <summary>
    /// 現在のHP値取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <param name="level"></param>
    /// <param name="evo_num"></param>
    /// <returns></returns>
    public static int GetHP(int hero_id, int rarity, int level, int evo_num)
    {
        float hp = 0;

        SvHeroRarityData rarity_data    = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero_data            = BaseDataManager.GetBaseData().heroList[hero_id];
        // Evolution rows are indexed by evo_num, the evolution count. The max-stat helpers below
        // pass rarity minus init_rarity here.
        SvHeroEvolutionData evo_data    = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

        //-- hp算出。init_hpが+0%ならinit_hpを返す。--//
        int hp_max = hero_data.max_hp;
        int hp_init = hero_data.init_hp;
        int hp_diff = hp_max - hp_init;
        // Linear growth from init_hp at level 1 toward max_hp at the defined max level. Both
        // hp_diff and the divisor are int, so the per-level step is truncated to a whole number
        // before it is multiplied by level - 1. Example with max level 50, init 100 and max 1078:
        // 978 / 49 = 19, so level 11 gives 100 + 19 * 10 = 290. Level 1 always gives init_hp.
        hp = hp_init + hp_diff / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1) * (level - 1);

        //-- レアリティボーナス (hp_coefficientが0, 1(100%)ならスルー)--//
        if (0 < rarity_data.hp_coefficient)
        {
            // The coefficient multiplies the interpolated value, e.g. 2 turns 290 into 580. A
            // coefficient of 0 or below is ignored, so it does not zero the stat.
            hp *= rarity_data.hp_coefficient;
        }

        //-- 進化ボーナス (hp_coefficientが0, 1(100%)ならスルー)--//
        if (0 < evo_data.hp_coefficient)
        {
            // Applied after the rarity factor. Both are plain multiplications, so their order does
            // not change the product.
            hp *= evo_data.hp_coefficient;
        }


        // The cast drops any fraction left by the coefficients.
        return (int)hp;
    }

    /// <summary>
    /// 現在のATK値取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <param name="level"></param>
    /// <param name="evo_num"></param>
    /// <returns></returns>
    public static int GetATK(int hero_id, int rarity, int level, int evo_num)
    {
        float atk = 0;

        SvHeroRarityData rarity_data    = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero_data            = BaseDataManager.GetBaseData().heroList[hero_id];
        SvHeroEvolutionData evo_data    = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

        //-- atk算出。init_atkが+0%ならinit_atkを返す。--//
        int atk_max     = hero_data.max_atk;
        int atk_init    = hero_data.init_atk;
        int atk_diff    = atk_max - atk_init;
        // Same interpolation as GetHP: integer step (atk_max - atk_init) / (max level - 1),
        // truncated, times level - 1. Example with max level 50, init 50 and max 540: 490 / 49 =
        // 10, so level 20 gives 50 + 10 * 19 = 240.
        atk = atk_init + atk_diff / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) -1) * (level -1);

        //-- レアリティボーナス --//
        if (0 < rarity_data.atk_coefficient)
        {
            // As in GetHP, only positive coefficients apply. The evolution factor follows, and the
            // cast below drops the fraction.
            atk *= rarity_data.atk_coefficient;
        }

        //-- 進化ボーナス --//
        if (0 < evo_data.atk_coefficient)
        {
            atk *= evo_data.atk_coefficient;
        }

        return (int)atk;
    }

    /// <summary>
    /// 砲撃スキル発動率を取得
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="level"></param>
    /// <param name="rarity"></param>
    /// <param name="evo_num"></param>
    /// <returns></returns>
    public static int GetHeroCannonSkillValue(int heroId, int level, int rarity, int evo_num)
    {
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[heroId];
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroEvolutionData evo_data = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];
        // Same level interpolation as GetHP, but both coefficients are always multiplied in with
        // no positive check, so a zero coefficient makes the result 0. The (int) cast truncates
        // the final product. The text and crew helpers below treat a negative stored cannon value
        // as no cannon and pass it through unchanged.
        return (int)(( hero_data.init_cannon_skill + ( hero_data.max_cannon_skill - hero_data.init_cannon_skill ) / ( (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1 ) * ( level - 1 ) ) * rarity_data.cannon_skill_coefficient * evo_data.cannon_skill_coefficient);
    }

    /// <summary>
    /// 砲撃間隔を取得
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="level"></param>
    /// <param name="rarity"></param>
    /// <param name="evo_num"></param>
    /// <returns></returns>
    public static int GetHeroCannonIntervalValue(int heroId, int level, int rarity, int evo_num)
    {
        SvHeroData hero_data            = BaseDataManager.GetBaseData().heroList[heroId];
        SvHeroRarityData rarity_data    = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroEvolutionData evo_data    = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];
        // Mirrors GetHeroCannonSkillValue with the interval columns and the same (hero, level,
        // rarity, evo) argument order.
        return (int)(( hero_data.init_cannon_interval + ( hero_data.max_cannon_interval - hero_data.init_cannon_interval ) / ( (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1 ) * ( level - 1 ) ) * rarity_data.cannon_interval_coefficient * evo_data.cannon_interval_coefficient );
    }

    /// <summary>
    /// 名前取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static string GetName(long user_hero_id)
    {
        // Resolves the owned hero by user id and delegates through its master hero_id.
        SvUserHeroData user_data = UserDataManager.Heroes[user_hero_id];
        return GetName(user_data.hero_id);
    }

    /// <summary>
    /// 名前取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetName(int hero_id)
    {
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        // Names are stored per personal id, so all hero variants of one character share a name. A
        // null personal row returns null instead of doing a text lookup.
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];

        if (personal_data == null)
            return null;

        // name_text_id is a key resolved through DataTableManager.GetText; the personal row holds
        // no literal name.
        return DataTableManager.GetText(personal_data.name_text_id);
    }


    /// <summary>
    /// 名前取得
    /// p-hero_listのpersonal_idを指定する
    /// </summary>
    /// <param name="personal_id"></param>
    /// <returns></returns>
    public static string GetNamePersonalID(int personal_id)
    {
        // Takes the personal id directly and skips the hero row lookup that GetName(int) needs.
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[personal_id];

        if (personal_data == null)
            return null;

        return DataTableManager.GetText(personal_data.name_text_id);
    }

    /// <summary>
    /// 異名取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetNickname(int hero_id)
    {
        string nickname = null;
        // Unlike GetName, the nickname fields are returned as stored, with no text lookup.
        // Awakening is checked across every hero under the personal id, so one awakened variant
        // switches the nickname for all of them.
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];

        // 覚醒名を返す
        if (IsAwoken(hero_id))
        {
            nickname = personal_data.nickname_awakening;
        }
        else
        {
            nickname = personal_data.nickname;
        }

        return nickname;
    }


    /// <summary>
    /// 説明文を取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetCaption(int hero_id)
    {
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        SvHeroPersonalData personal_data = BaseDataManager.GetBaseData().heroPersonalList[hero_data.personal_id];
        // The description is returned raw from the personal row, like the nickname.
        return personal_data.description;
    }

    /// <summary>
    /// 覚醒クエスト中のヒーローを取得する
    /// </summary>
    /// <param name="personal_id"></param>
    /// <returns></returns>
    public static int GetUnderAwakeningQuestPlayingHeroId(int personal_id)
    {
        // Searches the hero variants of one personal id for the one whose hero unlock record
        // (category 6) has param_0 equal to the string "1". The first match in m_heroes order
        // wins, and heroes with no unlock record are skipped. If nothing matches, the first listed
        // variant is returned, so m_heroes needs at least one entry.
        HeroPersonalData p_data = BaseDataManager.GetHeroPersonalData(personal_id);

        // ヒーローの存在チェック (所持しているかどうか)
        foreach (SvHeroData hero in p_data.m_heroes)
        {
            // ヒーローが所持しているか
            // 解放データがなければ
            SvUnlockData c_ulock = UserDataManager.GetUnlockData( 6 /* ヒーロー */, hero.id );
            if (c_ulock == null)
            {
                continue;
            }

            // 覚醒クエスト中だったら
            if (c_ulock.param_0 == 1.ToString())
            {
                return hero.id;
            }
        }

        // なかった場合は、最初のキャラクターを返す
        return p_data.m_heroes[0].id;
    }

    /// <summary>
    /// 各サイズのテクスチャパスを取得
    /// SMALL用はnullが返ってくるので、呼び出し元でそれを考慮すること
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetTexturePath(int hero_id, CharacterData.CHARA_TEX_SIZE size)
    {
        // Delegates to the two-argument GetTextureName, which picks the normal or awakened image
        // from IsAwoken.
        string tex_name = GetTextureName(hero_id, size);

        // 名前が無かったら
        if (string.IsNullOrEmpty(tex_name) || tex_name.Equals("-1"))
        {
            // GetTextureName already returns null for empty or "-1" names, but its LL_BG branch
            // returns chara_bg_tex_path without checking it. This test is what turns a "-1"
            // background into null.
            return null;
        }

        // The folder comes from CHARA_TEX_PATH indexed by the size enum's integer value, so that
        // array has to follow the enum's order. A texture name "abc" becomes folder + "abc.png".
        return Drama.LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_name + ".png";
    }

    /// <summary>
    /// 各サイズのテクスチャパスを取得
    /// SMALL用はnullが返ってくるので、呼び出し元でそれを考慮すること
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetTexturePath(int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening)
    {
        // Same as the overload above, except the caller chooses the awakening variant instead of
        // it being read from unlock data.
        string tex_name = GetTextureName(chara_id, size, awakening);

        // 名前が無かったら
        if (string.IsNullOrEmpty(tex_name) || tex_name.Equals("-1"))
        {
            return null;
        }

        return Drama.LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_name + ".png";
    }


    /// <summary>
    /// 各テクスチャ名取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static string GetTextureName(int hero_id, CharacterData.CHARA_TEX_SIZE size)
    {
        // The client hero row maps hero_id to a character_id, which keys the texture table. The
        // awakening check still uses hero_id.
        ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);

        int chara_id = hero_data.character_id;

        // 覚醒しているか
        if ( IsAwoken(hero_id) )
        {
            return GetTextureName(chara_id, size, HeroAwakeningTypeDef.Awakening);
        }
        
        return GetTextureName(chara_id, size, HeroAwakeningTypeDef.Normal);
    }


    /// <summary>
    /// 各テクスチャ名取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static string GetTextureName(int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening)
    {
        // A missing character row returns null, and GetTexturePath passes that null on.
        CharacterData character_data = DataTableManager.GetData<CharacterData>(chara_id);

        if (character_data == null)
        {
            return null;
        }

        // The background image does not depend on awakening and is returned before the variant
        // choice and the "-1" check.
        if (size == CharacterData.CHARA_TEX_SIZE.LL_BG)
        {
            return character_data.chara_bg_tex_path;
        }

        string tex_name = string.Empty;

        // Any awakening value below Awakening, such as Normal, uses tex_0; Awakening and above use
        // tex_1. chara_tex_data is indexed by the size's integer value.
        if (awakening < HeroAwakeningTypeDef.Awakening)
        {
            tex_name = character_data.chara_tex_data[(int)size].tex_0;
        }
        else
        {
            tex_name = character_data.chara_tex_data[(int)size].tex_1;
        }

        // "-1" in the table marks a size with no image. It is returned as null, like an empty
        // name, which is why callers must handle null for SMALL.
        if (string.IsNullOrEmpty(tex_name) || tex_name.Equals("-1"))
        {
            return null;
        }

        return tex_name;
    }

    /// <summary>
    /// 覚醒しているかどうか
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static bool IsAwoken(int hero_id)
    {
        // Awakening belongs to the character, not to one hero id. Every hero under the same
        // personal id is checked, and the first unlock record whose param_0 parses to an int at or
        // above Awakening returns true. Heroes with no record, or a non-numeric param_0, are
        // skipped, and no match returns false.
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        HeroPersonalData personal_data = BaseDataManager.GetHeroPersonalData(hero_data.personal_id);

        foreach (SvHeroData hero in personal_data.m_heroes)
        {
            // ヒーローが所持しているか
            // 解放データがなければ
            SvUnlockData c_ulock = UserDataManager.GetUnlockData(6 /* ヒーロー */, hero.id);
            if (c_ulock == null)
            {
                continue;
            }
            int lv;
            if (int.TryParse(c_ulock.param_0, out lv) && (int)HeroAwakeningTypeDef.Awakening <= lv) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 覚醒しているかどうか
    /// 　覚醒種別から覚醒判定をする
    /// </summary>
    /// <param name="heroId"></param>
    /// <returns></returns>
    public static bool IsAwoken( HeroAwakeningTypeDef type ) {
        // Compares the enums' integer values, so any type ordered at or above Awakening counts as
        // awakened.
        return ( (int)HeroAwakeningTypeDef.Awakening <= (int)type );
    }

    /// <summary>
    /// HERO_INFOで指定したIDからレベルと現在の経験値から次のレベルまで必要な経験値を取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetNextLevelRequierExp(SvUserHeroData user_hero, int level)
    {
        // The target level is level + 1 capped at the rarity's levelcap. At the cap, the result is
        // the cap level's total minus current exp rather than the exp for a further level; e.g.
        // levelcap 40 and level 40 gives target 40.
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[user_hero.rarity];
        int rarity_level = Mathf.Min(level + 1, rarity_data.levelcap);
        int exp_nextlevel = GetLevelRequireTotalExp(user_hero.user_hero_id, rarity_level);
        // GetLevelRequireTotalExp returns cumulative exp for a level, so subtracting the hero's
        // accumulated exp leaves what is still needed. Example: a total of 1200 and exp 1000 give
        // 200.
        int require_exp = exp_nextlevel - user_hero.exp;
        return require_exp;
    }

    /// <summary>
    /// HERO_INFOで指定したIDからレベルと現在の経験値から次のレベルまで必要な経験値を取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetNextLevelRequierExp(int hero_id, int level, int rarity, int now_exp)
    {
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        // Same capping rule, using explicit values: hero_id is a master hero id and now_exp is
        // accumulated exp. If no level row exists, the total is 0 and the result is -now_exp.
        int rarity_level = Mathf.Min(level + 1, rarity_data.levelcap);
        int exp_nextlevel = GetLevelRequireTotalExp(hero_id, rarity_level);
        int require_exp = exp_nextlevel - now_exp;
        return require_exp;
    }

    /// <summary>
    /// 開発用。レアリティをしていしてやる。
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static int GetMinHP(int hero_id, int rarity)
    {
        // Level 1 and evolution row 0 give the initial HP, scaled only by the given rarity's and
        // evolution row 0's coefficients.
        return GetHP(hero_id, rarity, 1, 0);
    }




    /// <summary>
    /// ヒーローデータから現在の最大HPを取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetMaxHP(long user_hero_id) 
    {
        // Uses the owned hero's current rarity. Because user_hero_id is long, this resolves to the
        // (long, int) overload.
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];

        return GetMaxHP(user_hero_id, hero.rarity);
    }

    /// <summary>
    /// ヒーローデータから現在の最大HP取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="resurce_level">why resource level:rarity</param>
    /// <returns></returns>
    public static int GetMaxHP(long user_hero_id, int rarity)
    {
        // Only this rarity's levelcap is used. GetHP(long, int) then reads rarity and evolve_count
        // from the owned hero record, not from this argument.
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        return GetHP(user_hero_id, rarity_data.levelcap);
    }

    /// <summary>
    /// ヒーローデータから現在の最大HPを取得
    /// 開発用。レアリティを指定してやる。
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetMaxHP(int hero_id, int rarity)
    {
        // For a master hero, the evolution index is taken as rarity minus init_rarity and the
        // level as that rarity's levelcap. Example: init rarity 3 at rarity 5 reads evolution row
        // 2.
        SvHeroRarityData rarity_data    = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero                 = BaseDataManager.GetBaseData().heroList[hero_id];

        return GetHP(hero_id, rarity, rarity_data.levelcap, rarity - hero.init_rarity );
    }

    /// <summary>
    /// レアマックス時のヒーローの最大のHPを返却する（評価比較用に追加）
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static int GetMaxHpAtRareMax(int hero_id) {
        // Uses rarity 6 with its levelcap and evolution index 6 - init_rarity, so a hero with init
        // rarity 4 reads evolution row 2. Otherwise it matches GetMaxHP(int, int).
        int rarity = 6;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        return GetHP(hero_id, rarity, rarity_data.levelcap, rarity - hero.init_rarity);
    }

    /// <summary>
    /// ヒーローデータから現在のHPを取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetHP(long user_hero_id, int level)
    {
        // Rarity and evolution come from the owned record; only the level is supplied by the
        // caller.
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
        return GetHP(hero.hero_id, hero.rarity, level, hero.evolve_count);
    }


    /// <summary>
    /// 開発用。レアリティをしていしてやる。
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static int GetMinATK(int hero_id, int rarity)
    {
        // Like GetMinHP: level 1, evolution row 0 and the given rarity.
        return GetATK(hero_id, rarity, 1, 0);
    }

    /// <summary>
    /// ヒーローデータから現在の最大ATKを取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetMaxATK(long user_hero_id)
    {
        // Same route as GetMaxHP(long): the owned hero's rarity, then the (long, int) overload.
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];

        return GetMaxATK(user_hero_id, hero.rarity);
    }

    /// <summary>
    /// ヒーローデータから現在の最大ATK取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="resurce_level">why resource level:rarity</param>
    /// <returns></returns>
    public static int GetMaxATK(long user_hero_id, int rarity)
    {
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        // Only levelcap comes from the rarity argument. GetATK(long, int) reads rarity and
        // evolve_count from the owned hero.
        return GetATK(user_hero_id, rarity_data.levelcap);
    }

    /// <summary>
    /// ヒーローデータから現在の最大ATK取得
    /// 開発用。レアリティを指定してやる。
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="resurce_level">why resource level:rarity</param>
    /// <returns></returns>
    public static int GetMaxATK(int hero_id, int rarity)
    {
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

        // Level at levelcap and evolution index rarity - init_rarity, as in GetMaxHP(int, int).
        return GetATK(hero_id, rarity, rarity_data.levelcap, rarity - hero.init_rarity );
    }

    /// <summary>
    /// レアマックス時のヒーローの最大のATKを返却する（評価比較用に追加）
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static int GetMaxAtkAtRareMax(int hero_id) {
        // Fixed rarity 6 with its levelcap, as in GetMaxHpAtRareMax.
        int rarity = 6;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        return GetATK(hero_id, rarity, rarity_data.levelcap, rarity - hero.init_rarity);
    }


    /// <summary>
    /// ヒーローデータから現在のATKを取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetATK(long user_hero_id, int level)
    {
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
        // Rarity and evolution come from the owned record; the caller gives only the level.
        return GetATK(hero.hero_id, hero.rarity, level, hero.evolve_count);
    }

    /// <summary>
    /// レアマックス時のヒーローの最大の装備スキル発動率を返却する（評価比較用に追加）
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static int GetMaxCannonSkillAtRareMax(int hero_id)
    {         
        int rarity = 6;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        // The cannon helper takes level before rarity, so levelcap is passed second here.
        return GetHeroCannonSkillValue(hero_id, rarity_data.levelcap, rarity, rarity - hero.init_rarity );
    }

    /// <summary>
    /// レアマックス時のヒーローの最大の装備スキル間隔を返却する（評価比較用に追加）
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static int GetMaxCannonIntervalAtRareMax(int hero_id)
    {
        int rarity = 6;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        // Same pattern as GetMaxCannonSkillAtRareMax, using the interval helper with its
        // level-before-rarity order.
        return GetHeroCannonIntervalValue(hero_id, rarity_data.levelcap, rarity, rarity - hero.init_rarity );
    }


    /// <summary>
    /// ヒーローデータから現在のレベルに上がるのに足りている経験値を取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetLevelRequireTotalExp(long user_hero_id, int level)
    {
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
        // Converts the user hero id into its master hero id; level is the level whose cumulative
        // exp is wanted.
        return GetLevelRequireTotalExp(hero.hero_id, level);
    }

    /// <summary>
    /// ヒーローデータから現在のレベルに上がるのに足りている経験値を取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="rarity"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetLevelRequireTotalExp(int hero_id, int level)
    {
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        // Exp is looked up by the hero's growth_type and level, so heroes with the same growth
        // type share one curve. A missing row returns 0.
        SvHeroLevelData data = BaseDataManager.GetHeroLevelData(hero.growth_type, level);

        if (data == null) return 0;

        return data.req_exp;
    }

    /// <summary>
    /// ヒーローデータから保持可能な兵士の最大数を取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewCapacity(long user_hero_id)
    {
        SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
        // Capacity is the slot_num stored on the owned hero, not a value derived from rarity at
        // read time.
        return hero.slot_num;
    }

    /// <summary>
    /// ヒーローデータから保持中の兵士の数を取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewNum(long user_hero_id)
    {
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        // Soldiers is keyed by the same user hero id as Heroes. The crew count is the length of
        // the team's crew array.
        return team.crew_list.Length;
    }

    /// <summary>
    /// 砲撃スキル発生率　聖金砲補正計算後の値取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetHeroCannonSkillCalcCrewSpecialist(long user_hero_id)
    {
        int skill_ratio = 0;
        // Effect id 3 holds the summed cannon-skill percentage from all crew skills, as built by
        // GetCrewBonusDictinary. If the key is absent, the bonus is 0%.
        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);
        if (skill_dic.ContainsKey(3))
        {
            skill_ratio = skill_dic[3];
        }

        int skill = UserDataManager.Heroes[user_hero_id].cannon_skill;

        if (skill < 0)
        {
            // A negative stored value is returned untouched, so the no-cannon marker is never
            // scaled.
            return skill;
        }

        // Example: skill 40 with a 25% crew effect gives 40 + floor(10.0) = 50.
        return skill + Mathf.FloorToInt(skill*skill_ratio*0.01f);
    }

    /// <summary>
    /// 砲撃間隔　聖金砲補正計算後の値取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetHeroCannonIntervalCalcCrewSpecialist(long user_hero_id)
    {
        int interval_ratio = 0;
        // Effect id 4 holds the summed cannon-interval percentage; it is 0 if no crew skill has
        // it.
        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);
        if (skill_dic.ContainsKey(4))
        {
            interval_ratio = skill_dic[4];
        }


        int interval = UserDataManager.Heroes[user_hero_id].cannon_interval;

        if (interval < 0)
        {
            return interval;
        }

        // Example: interval 30 with 10% gives 30 + floor(3.0) = 33. The percentage is added to the
        // value.
        return interval + Mathf.FloorToInt(interval * interval_ratio * 0.01f);
    }

    /// <summary>
    /// 装備中のスキルのバッファ込みの砲撃スキル発動率。表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static string GetHeroCannonSkillText(int cannon_skill_val, int crew_skill_val = 0)
    {

        // The label format takes the value as {0}. A negative value with no crew bonus shows the
        // none text, and a negative value with a crew bonus shows an empty value. A crew value
        // above 0 appends the bonus format, so 30 with bonus 5 gives the label with "30" followed
        // by the bonus text for 5.
        string cannon_skill_text = Localization.Get("HERO_INFO_CANNON_SKILL");
        string skill_val_str = string.Empty;

        if (cannon_skill_val < 0)
        {
            if (crew_skill_val == 0)
            {
                skill_val_str = Localization.Get("HERO_INFO_CANNON_NONE");
            }
        }
        else
        {
            skill_val_str = cannon_skill_val.ToString();
        }

        string crew_val_format = Localization.Get("HERO_INFO_BONUS_VALUE");
        string crew_val = crew_skill_val > 0 ? string.Format(crew_val_format , crew_skill_val) : string.Empty;

        return string.Format(cannon_skill_text, skill_val_str) + crew_val;
    }

    /// <summary>
    /// 装備中のスキルのバッファ込みの砲撃間隔。表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static string GetHeroCannonIntervalText(int cannon_interval, int crew_interval_val = 0)
    {
        // Same layout as GetHeroCannonSkillText, using the interval label key.
        string cannon_skill_text = Localization.Get("HERO_INFO_CANNON_INTERVAL");
        string skill_val_str = string.Empty;

        if (cannon_interval < 0)
        {
            if (crew_interval_val == 0)
            {
                skill_val_str = Localization.Get("HERO_INFO_CANNON_NONE");
            }
        }
        else
        {
            skill_val_str = cannon_interval.ToString();
        }

        string crew_val_format = Localization.Get("HERO_INFO_BONUS_VALUE");
        string crew_val = crew_interval_val > 0 ? string.Format(crew_val_format, crew_interval_val ) : string.Empty;

        return string.Format(cannon_skill_text, skill_val_str) + crew_val;
    }

    /// <summary>
    /// ヒーローのATK文字列取得
    /// </summary>
    /// <param name="atk"></param>
    /// <returns></returns>
    public static string GetHeroAtkText(int atk)
    {
        // The localized key is a format string with the value as {0}. The HP and Lv helpers below
        // follow the same pattern.
        return string.Format(Localization.Get("HERO_STATUS_ATK"), atk);
    }

    /// <summary>
    /// ヒーローのHP文字列取得
    /// </summary>
    /// <param name="atk"></param>
    /// <returns></returns>
    public static string GetHeroHpText(int hp)
    {
        return string.Format(Localization.Get("HERO_STATUS_HP"), hp);
    }

    /// <summary>
    /// ヒーローのLv文字列取得
    /// </summary>
    /// <param name="atk"></param>
    /// <returns></returns>
    public static string GetHeroLvText(int level)
    {
        return string.Format(Localization.Get("HERO_STATUS_LV"), level);
    }

    /// <summary>
    /// ヒーローの役職取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetUnitTypeName(int hero_id)
    {
        // The client hero row supplies unit_type, which indexes the master unitTypeList. The name
        // is returned as stored.
        ClHeroData hero = DataTableManager.GetData<ClHeroData>(hero_id);

        SvUnitTypeData unit_type_data = BaseDataManager.GetBaseData().unitTypeList[hero.unit_type];
        return unit_type_data.name;
    }

    /// <summary>
    /// クルー一人ひとりのHPボーナスの合計値
    /// 主に表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewBonusHP(long user_hero_id)
    {
        // Flat per-crew HP: sums each crew member's hp field, independent of skills. An empty crew
        // list gives 0.
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        int sum_of_bonus = 0;
        foreach (SvUserCrewData crew in team.crew_list)
        {
            sum_of_bonus += crew.hp;
        }

        return sum_of_bonus;
    }

    /// <summary>
    /// 各クルースキルの聖金砲効果合計値。計算に使う
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewSpecialistHP(long user_hero_id)
    {
        // Effect id 1 is the HP percentage. It is 0 if no crew skill has that effect.
        int skill_hp = 0;

        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);
        if (skill_dic.ContainsKey(1))
        {
            skill_hp = skill_dic[1];
        }

        return skill_hp;
    }

    /// <summary>
    /// クルーを装備した時のHPで増加する値
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetIncrementHpCalculatedCrew(long user_hero_id)
    {
        // Returns only the increase, not base plus increase: floor(base_hp * percent * 0.01) plus
        // the flat crew sum. Example: base 1000, 15%, and crew hp 20 and 30 gives 150 + 50 = 200.
        int base_hp = UserDataManager.Heroes[user_hero_id].hp;

        // クルー効果による加算値
        int skill_hp = GetCrewSpecialistHP(user_hero_id);
        int skill_hp_add = Mathf.FloorToInt((base_hp * skill_hp) * 0.01f);

        // 個別のクルー効果
        int skill_add = GetCrewBonusHP(user_hero_id);

        return skill_hp_add + skill_add;
    }

    /// <summary>
    /// クルー一人ひとりのATKボーナスの合計値
    /// 主に表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewBonusATK(long user_hero_id)
    {
        // Flat per-crew ATK, summed the same way as GetCrewBonusHP.
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        int sum_of_bonus = 0;
        foreach (SvUserCrewData crew in team.crew_list)
        {
            sum_of_bonus += crew.atk;
        }

        return sum_of_bonus;
    }

    /// <summary>
    /// 各クルースキルの　ATKバッファ合計
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewSpecialistATK(long user_hero_id)
    {
        int skill_val = 0;
        // Effect id 2 is the ATK percentage, defaulting to 0.
        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);
        
        if (skill_dic.ContainsKey(2))
        {
           skill_val = skill_dic[2];
        }

        return skill_val;
    }

    /// <summary>
    /// 装備クルーを考慮したATK
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetIncrementATKCalculatedCrew(long user_hero_id)
    {
        // Same form as the HP increment. Example: base 500, 10%, and flat crew atk 12 gives 50 +
        // 12 = 62.
        int base_atk = UserDataManager.Heroes[user_hero_id].atk;

        // クルー効果による加算値
        int skill_atk = GetCrewSpecialistATK(user_hero_id);
        int skill_atk_add = Mathf.FloorToInt((base_atk * skill_atk) * 0.01f);

        // 個別のクルー効果
        int skill_add = GetCrewBonusATK(user_hero_id);

        return skill_atk_add + skill_add;
    }

    /// <summary>
    /// クルー一人ひとりの砲撃スキル発動率ボーナスの合計値
    /// 主に表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewBonusCannonSkill(long user_hero_id)
    {
        // Flat per-crew cannon-skill sum.
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        int sum_of_bonus = 0;
        foreach (SvUserCrewData crew in team.crew_list)
        {
            sum_of_bonus += crew.cannon_skill;
        }

        return sum_of_bonus;
    }

    /// <summary>
    /// 各クルースキルの　砲撃スキル発動率バフ計
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewSpecialistCannonSkill(long user_hero_id)
    {
        int skill_val = 0;

        // Effect id 3 is the cannon-skill percentage, the same value that
        // GetHeroCannonSkillCalcCrewSpecialist reads.
        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);

        if (skill_dic.ContainsKey(3))
        {
            skill_val = skill_dic[3];
        }

        return skill_val;
    }

    /// <summary>
    /// 装備クルーを考慮したヒーロー砲撃スキル発動率
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetIncrementCannonSkillCalculatedCrew(long user_hero_id)
    {
        // A non-negative base returns only the crew increment. A negative base is returned as is,
        // so callers get the no-cannon marker and not an increment of 0.
        int base_cannon_skill = UserDataManager.Heroes[user_hero_id].cannon_skill;

        if (base_cannon_skill >= 0)
        {
            // クルー効果による加算値
            int skill_cannon_skill = GetCrewSpecialistCannonSkill(user_hero_id);
            int skill_cannon_skill_add = Mathf.FloorToInt((base_cannon_skill * skill_cannon_skill) * 0.01f);

            // 個別のクルー効果
            int skill_add = GetCrewBonusCannonSkill(user_hero_id);

            return skill_cannon_skill_add + skill_add;
        }

        return base_cannon_skill;
    }

    /// <summary>
    /// クルー一人ひとりの砲撃間隔ボーナスの合計値
    /// 主に表示用
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewBonusCannonInterval(long user_hero_id)
    {
        // Flat per-crew cannon-interval sum.
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        int sum_of_bonus = 0;
        foreach (SvUserCrewData crew in team.crew_list)
        {
            sum_of_bonus += crew.cannon_interval;
        }

        return sum_of_bonus;
    }

    /// <summary>
    /// 各クルースキルの　砲撃間隔バフ計
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetCrewSpecialistCannonInterval(long user_hero_id)
    {
        int skill_val = 0;
        // Effect id 4 is the cannon-interval percentage.
        Dictionary<int, int> skill_dic = GetCrewBonusDictinary(user_hero_id);
        if (skill_dic.ContainsKey(4))
        {
            skill_val = skill_dic[4];
        }

        return skill_val;
    }

    /// <summary>
    /// 装備クルーを考慮したヒーロー砲撃間隔
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static int GetIncrementCanonIntervalCalculatedCrew(long user_hero_id)
    {
        // Same rule as the cannon-skill increment: a non-negative base gives percentage plus flat
        // crew values, and a negative base is passed through.
        int base_cannon_interval = UserDataManager.Heroes[user_hero_id].cannon_interval;

        if (base_cannon_interval >= 0)
        {
            // クルー効果による加算値
            int skill_cannon_interval = GetCrewSpecialistCannonInterval(user_hero_id);
            int skill_cannon_interval_add = Mathf.FloorToInt((base_cannon_interval * skill_cannon_interval) * 0.01f);

            // 個別のクルー効果
            int skill_add = GetCrewBonusCannonInterval(user_hero_id);

            return skill_cannon_interval_add + skill_add;
        }

        return base_cannon_interval;
    }

    /// <summary>
    /// クルースキルのリスト取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static List<int> GetCrewSkillList(long user_hero_id)
    {
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        // Collects distinct non-zero skill ids from all three slots of every crew member, in
        // first-seen order.
        List<int> list = new List<int>();
        foreach (SvUserCrewData crew in team.crew_list)
        {
            if (!list.Contains(crew.skill1_id) && crew.skill1_id != 0)
            {
                list.Add(crew.skill1_id);
            }

            if (!list.Contains(crew.skill2_id) && crew.skill2_id != 0)
            {
                list.Add(crew.skill2_id);
            }

            if (!list.Contains(crew.skill3_id) && crew.skill3_id != 0)
            {
                list.Add(crew.skill3_id);
            }
        }
        return list;
    }

    /// <summary>
    /// ヒーロースキルのリストを取得
    /// </summary>
    /// <param name="hero_id">途中に覚醒するスキルを含むか</param>
    /// <returns></returns>
    public static List<ClHeroSkillData> GetHeroSkillList(int hero_id, bool awoken)
    {
        // An unknown hero id returns an empty list, not null.
        List<ClHeroSkillData> skill_list = new List<ClHeroSkillData>();

        ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);

        if (hero_data == null)
        { 
            return skill_list;
        }

        // The master row is found through the client row's key.id.
        SvHeroData s_hero_data = BaseDataManager.GetBaseData().heroList[hero_data.key.id];

        foreach (SkillOneData skill_data in s_hero_data.skill_data)
        {
            // Slots with skill_id 0 are empty. Skills flagged awaken == 1 are kept only when
            // awoken is true, and skills with no client table row are left out.
            if (skill_data.skill_id == 0)
            {
                continue;
            }

            if (skill_data.awaken == 1 && !awoken)
            {
                continue;
            }

            ClHeroSkillData skill_table = DataTableManager.GetData<ClHeroSkillData>(skill_data.skill_id);

            if (skill_table != null)
            {
                skill_list.Add(skill_table);
            }
        }

        return skill_list;
    }

    /// <summary>
    /// クルースキルのリスト取得
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static List<string> GetCrewSkillNameList(long user_hero_id)
    {
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        // Groups by skill id, not by effect id: the same skill on two crew members sums its
        // effect_param, so two copies worth 5 give one entry of 10. Each entry becomes a display
        // name through CrewUtil with that total.
        Dictionary<int, int> d = new Dictionary<int,int>();
        foreach (SvUserCrewData crew in team.crew_list)
        {
            if (crew.skill1_id > 0)
            {
                AddSkills(ref d, crew.skill1_id);
            }

            if (crew.skill2_id > 0)
            {
                AddSkills(ref d, crew.skill2_id);
            }

            if (crew.skill3_id > 0)
            {
                AddSkills(ref d, crew.skill3_id);
            }
        }

        List<string> list = new List<string>();
        foreach (int i in d.Keys) {
            list.Add(CrewUtil.GetCrewSkillName(i, d[i]));
        }
        return list;
    }
    /// <summary>
    /// クルースキルIDと値を辞書型で取得
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="skill_id"></param>
    private static void AddSkills(ref Dictionary<int, int> dic, int skill_id)
    {
        // Keyed by skill_id. The first occurrence stores the skill's effect_param, and later
        // occurrences add to it.
        if (skill_id > 0)
        {
            SvCrewSkillData skill_data = BaseDataManager.GetCrewSkillData(skill_id);
            if (dic.ContainsKey(skill_id))
            {
                dic[skill_id] += skill_data.effect_param;
            }
            else { dic.Add(skill_id, skill_data.effect_param); }
        }
    }
    /// <summary>
    /// クルースキルの効果がスキルIDに影響してたのをスキル効果IDに置き換え
    /// </summary>
    /// <param name="user_hero_id"></param>
    /// <returns></returns>
    public static Dictionary<int, int> GetCrewBonusDictinary(long user_hero_id)
    {
        SvSoldierTeamObj team = UserDataManager.Soldiers[user_hero_id];
        // Every positive skill id in each crew member's three slots adds its effect_param under
        // its effect_id, so different skills with one effect stack. Example: skills worth 10 and 5
        // on effect 1 give {1: 15}, which GetCrewSpecialistHP reads as 15%. An empty crew list
        // gives an empty dictionary.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (SvUserCrewData crew in team.crew_list)
        {
            AddSkillEffect(ref dic, crew.skill1_id);
            AddSkillEffect(ref dic, crew.skill2_id);
            AddSkillEffect(ref dic, crew.skill3_id);
        }
        return dic;
    }

    /// <summary>
    /// スキル効果IDごとに効果値を加算
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="skill_id"></param>
    private static void AddSkillEffect(ref Dictionary<int, int> dic, int skill_id)
    {
        // Ids of 0 or below mark empty slots and are skipped before the master lookup.
        if (skill_id > 0)
        {
            SvCrewSkillData skill_data = BaseDataManager.GetCrewSkillData(skill_id);
            if (dic.ContainsKey(skill_data.effect_id))
            {
                dic[skill_data.effect_id] += skill_data.effect_param;
            }
            else { dic.Add(skill_data.effect_id, skill_data.effect_param); }
        }
    }

    /// <summary>
    /// クルーのスキル説明
    /// </summary>
    /// <param name="skill_effect_id"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetCrewBonusStr(int skill_effect_id, int value)
    {
        // Maps an effect id to its localized format, with the value as {0}. Effect 0 returns empty
        // directly. An unlisted id leaves the format empty, so string.Format also returns an empty
        // string.
        string description_format = string.Empty;
        switch (skill_effect_id)
        {
            case 0:
                return string.Empty;
            case 1:
                description_format = Localization.Get("CREW_SET_HP_UP");   // 船HPUP
                break;
            case 2:
                description_format = Localization.Get("CREW_SET_ATK_UP");   // 船攻撃力UP
                break;
            case 3:
                description_format = Localization.Get("CREW_SET_CANNON_SKILL_UP");
                break;
            case 4:
                description_format = Localization.Get("CREW_SET_CANNON_INTERVAL_UP");
                break;
            case 5:
                description_format = Localization.Get("CREW_SET_SHIP_ATTACK_UP");
                break;
            case 6:
                description_format = Localization.Get("CREW_SET_SOLDIER_ATTACK_UP");
                break;
            case 7:
                description_format = Localization.Get("CREW_SET_MONSTER_ATTACK_UP");
                break;
            case 8:
                description_format = Localization.Get("CREW_SET_SHIP_DEFENSE_UP");
                break;
            case 9:
                description_format = Localization.Get("CREW_SET_SOLDIER_DEFENSE_UP");
                break;
            case 10:
                description_format = Localization.Get("CREW_SET_MONSTER_DEFENSE_UP");
                break;
            case 11:
                description_format = Localization.Get("CREW_SET_SKILL_INTERVAL_UP");
                break;
            case 12:
                description_format = Localization.Get("CREW_SET_MOVE_SPEED_UP");   // 移動速度UP
                break;
            case 13:
                description_format = Localization.Get("CREW_SET_SWIM_SPEED_UP");
                break;
            case 14:
                description_format = Localization.Get("CREW_SET_CRITICAL_UP");   // クリティカルUP
                break;
            case 15:
                description_format = Localization.Get("CREW_SET_EXP_UP");
                break;
            default:
                break;
        }

        return string.Format(description_format, value);
    }

        #region カットイン

    // ヒーローボイス再生
    public static bool PlayHeroVoice(int hero_id, HERO_VOICE_ID voice_id)
    {
        // Each missing link returns false before anything plays: no voice id, hero id 0, a missing
        // hero or character row, voice set -1, or a missing voice row. True means PlaySE was
        // called.
        if (voice_id == HERO_VOICE_ID.NONE) { return false; }
        if (hero_id == 0) { return false; }

        // ヒーローIDからキャラクターを割り出す
        ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
        if (hero_data == null) { return false; }

        // キャラクター
        CharacterData char_data = DataTableManager.GetData<CharacterData>(hero_data.character_id);
        if (char_data == null) { return false; }

        if (char_data.id_voice_set == -1) { return false; }

        // キャラクターボイスを割り出す
        VoiceData voice_data = DataTableManager.GetData<VoiceData>(char_data.id_voice_set, (int)voice_id);
        if (voice_data == null) { return false; }

        // 再生
        SeManager.PlaySE(voice_data.sound_name);
        return true;
    }

    #endregion カットイン

    /// <summary>
    /// 売却価格
    /// </summary>
    /// <returns></returns>
    public static int GetSellPrice( long user_hero_id )
    {
        // Heroes the player does not own give 0. For owned heroes, the price depends only on
        // rarity.
        int price = 0;
        if (UserDataManager.Heroes.ContainsKey(user_hero_id))
        {
            SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
            SvUnitSellingData sell = BaseDataManager.GetSvUnitSellingData(hero.rarity);
            price = sell.hero_price;
        }

        return price;
    }

    /// <summary>
    /// 高レアリティかどうか
    /// </summary>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static bool IsHighRarity( int rarity ) {
        // Compares the rarity integer with the Golden enum value, so Golden and every higher value
        // count as high.
        return ( rarity >= (int)(HeroRarityTypeDef.Golden) );
    }

    /// <summary>
    /// ヒーローが新しいかどうか
    /// </summary>
    /// <param name="ulock"></param>
    /// <returns></returns>
    public static bool IsNew(int hero_id)
    {
        // A hero counts as new while it has no category 6 unlock record, the same records the
        // awakening checks read.
        return ( UserDataManager.GetUnlockData( 6, hero_id ) == null );
    }

    /// <summary>
    /// ヒーロー役職のアイコン名を取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="awoken">覚醒</param>
    /// <returns></returns>
    public static string GetHeroTypeIconName(int hero_id, bool awoken)
    {
        // ヒーローデータ
        ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
        // Here hero_id keys both the client row and the master heroList directly.
        SvHeroData s_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        // 職
        ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);
        // The result is the unit type's icon name, then a colour suffix, then "_s" when awoken.
        // For example, a base "icon" on a red awakened hero gives "icon_r_s". Colours not listed
        // add no suffix.
        string icon_name = unit_type_data.icon_name;

        // 色
        switch ((ColorTypeDef)s_hero_data.color)
        {
            case ColorTypeDef.BLUE:
                icon_name += "_b"; break;
            case ColorTypeDef.GREEN:
                icon_name += "_g"; break;
            case ColorTypeDef.RED:
                icon_name += "_r"; break;
            case ColorTypeDef.WHITE:
                icon_name += "_w"; break;
            default: break;
        }

        if (awoken)
        {
            icon_name += "_s";
        }

        return icon_name;
    }

    /// <summary>
    /// ヒーローアイコンの枠のアイコン名を取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="awoken"></param>
    /// <returns></returns>
    public static string GetHeroIconFrameName( int hero_id, bool awoken ) {
        // ヒーローデータ
        SvHeroData s_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        // 色
        ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(s_hero_data.color);
        // The frame name comes from the colour table, keyed by the hero's colour; "_s" is appended
        // when awoken.
        string icon_name = color_data.hero_icon_frame_name;

        // 覚醒
        if( awoken ) {
            icon_name += "_s";
        }

        return icon_name;
    }

    /// <summary>
    /// 船アイコンの枠のアイコン名を取得
    /// </summary>
    /// <param name="hero_id"></param>
    /// <returns></returns>
    public static string GetHeroIconShipFrameName( int hero_id) {
        // ヒーローデータ
        SvHeroData s_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        // 色
        ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(s_hero_data.color);
        // Uses the same colour row as GetHeroIconFrameName, with no awakening suffix.
        string icon_name = color_data.ship_icon_frame_name;
        return icon_name;
    }

	/// <summary>
	/// ヒーローから指名手配書キャンペーンの枚数を取得
	/// </summary>
	/// <param name="personal_id">取得パーソナルID</param>
	/// <param name="add_wanted_poster_count">取得枚数</param>
	/// <param name="hero_id">ヒーローID</param>
	public static void HasWantedPosterCampaignSkillPersonalID( out int personal_id, out int add_wanted_poster_count, int hero_id )
	{
        // Copies two columns from the hero master row into the out parameters, so both are
        // assigned on every call.
        SvHeroData s_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		personal_id = s_hero_data.sp_pid;
		add_wanted_poster_count = s_hero_data.sp_add;
	}
}
