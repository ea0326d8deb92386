/*
 * Collects the character talks shown in the simulation view: hero encounter and awakening dramas,
 * and crew lines triggered by hero level, HP, attack, crew level sum, player level, agito level
 * and random picks. Initialize passes every owned hero through EvaluateHero, then lets randomly
 * chosen heroes with crews speak the player, agito and random talks. Each talk is appended through
 * AddComunication to m_dramas under the hero's user_hero_id, and GetHeroTalk and GetCrewTalk hand
 * out filtered copies of those lists. All state is static; m_dramas is emptied only by Dispose and
 * RemoveHero, while m_rts_random outlives Dispose so random talks already drawn are replayed
 * rather than redrawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimUnitCommunicationManager
{
    /// <summary>
    /// An unlock parameter equal to this value marks a hero whose encounter drama is due;
    /// TryAdd_NewHeroDrama goes on only with it.
    /// </summary>
    const int BD_INVALID_AWAKEN_LEVEL = -1;
    const int BD_INVALID_AWAKEN_QUEST_ID = -1;
    /// <summary>
    /// Exclusive upper bound for how many random talks Initialize draws (0 to 2) and the initial
    /// capacity of m_rts_random; ChooseTalkerFrom uses five times it, 15, as its cutoff.
    /// </summary>
    const int RANDOM_MAX = 3;

    /// <summary>
    /// 新規ヒーローが出現している
    /// </summary>
    public static Dictionary< int, SvUserHeroData> m_new_heros = new Dictionary< int, SvUserHeroData >();

    /// <summary>
    /// 解放可能なヒーローがいる
    /// </summary>
    public static Dictionary<int, SvUserHeroData> m_awakable_heros = new Dictionary<int, SvUserHeroData>();

    /// <summary>
    /// Talks per hero, keyed by user_hero_id; one list can mix the hero's own dramas (user_crew_id
    /// 0) with lines from crews on that hero's team.
    /// </summary>
    public static Dictionary<long, List<UnitCommunicate>> m_dramas = new Dictionary<long, List<UnitCommunicate>>();
    /// <summary>
    /// Random talk drawn for each hero, keyed by user_hero_id. Dispose does not clear it;
    /// Initialize drops heroes that no longer have crews and re-adds the rest to m_dramas, so a
    /// drawn line stays the same across refreshes.
    /// </summary>
    public static Dictionary<long, UnitCommunicate> m_rts_random = new Dictionary<long, UnitCommunicate>( RANDOM_MAX);

    /// <summary>
    /// Holds crew_id values (not user_crew_id), each at most once, of crews that have at least one
    /// talk registered.
    /// </summary>
    public static List<int> m_crew_list = new List<int>();          // 生成してあるクルーIDリスト

    /// <summary>
    /// m_dramas is not cleared here, so unless Dispose runs first, talks from an earlier call stay
    /// and the new ones are appended after them.
    /// </summary>
    public static void Initialize()
    {
        // Only the crew list is rebuilt here; AddComunication refills it as crew talks are added.
        m_crew_list.Clear();        // クルーリスト再編成

        // ヒロイン出現・解放発言チェック
        foreach (var item in UserDataManager.Heroes.Values)
        {
            // Runs for every owned hero, not only those that lead a team.
            EvaluateHero(item);
        }

        //各ヒーローズのポジションに所属中のクルー
        List<SvUserHeroData> crewing_heroes = new List<SvUserHeroData>();
        // Gathers the hero of each team that has at least one crew member; these are the only
        // speakers for player, agito and random talks.
        foreach (var item in UserDataManager.Soldiers)
        {
            // クルーがいる隊のみ挨拶チェック対象
            if (item.Key == 0)                      // ヒーローID 0 は対象外
            {
                continue;
            }
            else if (item.Value.crew_list.Length > 0)
            {
                crewing_heroes.Add(item.Value.hero);
            }
        }

        // ランダム会話チェック
        List<long> remove_keys = new List<long>();  // 今回クルーリストに該当しないIDキー
        // Keys are collected first and removed in a separate loop because removing from a
        // Dictionary while enumerating it throws InvalidOperationException.
        foreach (var kv in m_rts_random)
        {
            // Matches on user_hero_id, the same key the random talk was stored under.
            bool is_crewing = crewing_heroes.Exists(i => i.user_hero_id == kv.Key);
            if (!is_crewing)
            {
                remove_keys.Add(kv.Key);            // 今回クルーリストに該当しないので削除
            }
        }
        {
            // 今回クルーリストに該当しないものは削除
            foreach (var key in remove_keys)
            {
                m_rts_random.Remove(key);
            }
        }

        // With no crewed hero there is no speaker, so player, agito and random talks are all
        // skipped; m_rts_random is already empty after the pruning above in that case.
        if (0 < crewing_heroes.Count)
        {
            // Playerのレベルアップ会話チェック
            SvUserHeroData talker = ChooseTalkerFrom(crewing_heroes);
            // A talker is drawn separately for each talk type, so the player and agito lines can
            // come from different heroes or from the same one.
            TryAdd_PlayerLevelTalk(talker);

            // アジトのレベルアップ会話チェック
            talker = ChooseTalkerFrom(crewing_heroes);
            TryAdd_AgitoLevelTalk(talker);

            // New random talks are drawn only when none survived the pruning; otherwise the
            // survivors are replayed as they are and a partial set is not topped up. Example: two
            // stored, one hero loses its crew, one is left, so only that one is re-added.
            if ( m_rts_random.Count == 0 )
            {
                // ランダム発生数を3未満で設定
                int randomCount = UnityEngine.Random.Range( 0, RANDOM_MAX);

                for (int ri = 0; ri < randomCount; ri++)
                {
                    talker = ChooseTalkerFrom(crewing_heroes);
                    // ChooseTalkerFrom can return the same hero twice and
                    // TryAdd_AfterRTSRandomTalk uses Dictionary.Add, so this check avoids a
                    // duplicate-key exception and means fewer than randomCount talks may be added.
                    if (talker != null && !m_rts_random.ContainsKey(talker.user_hero_id))
                    {
                        TryAdd_AfterRTSRandomTalk(talker);
                    }
                }
            }
            else
            {
                // 今までに抽選された発言を参照へ
                foreach (var item in m_rts_random)
                {
                    if (item.Value != null)
                    {
                        // Re-adds the same stored UnitCommunicate objects, so the same line
                        // reappears after Dispose has emptied m_dramas, and its crew is registered
                        // in m_crew_list again.
                        AddComunication(item.Key, item.Value);
                    }
                }
            }

        }

    }

    /// <summary>
    /// Reads the hero master entry and its personal data; the unlock parameter then decides whether
    /// an encounter drama (value -1) or an awakening drama (value 0) can be queued, while the four
    /// crew-line checks run whether or not unlock data exists.
    /// </summary>
    public static void EvaluateHero(SvUserHeroData item)
    {
        int hero_id = item.hero_id;
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        SvHeroPersonalData personal = BaseDataManager.GetBaseData().heroPersonalList[hero.personal_id];

        SvUnlockData sv_unlock = UserDataManager.GetUnlockData(6, hero_id);
        if (sv_unlock != null)
        {
            // int.Parse throws FormatException when param_0 is not an integer, so this unlock
            // entry must hold a number.
            int aw_condition = int.Parse(sv_unlock.param_0);

            // Both are called, but each accepts a different aw_condition value, so at most one of
            // them queues a drama.
            TryAdd_NewHeroDrama(item, aw_condition, personal);
            TryAdd_AwakeningDrama(item, aw_condition, personal);
        }

        TryAdd_HeroLevelTalk(hero, item);                    // ヒロインレベルアップチェック
        TryAdd_HeroHpTalk(hero, item);
        TryAdd_HeroAtkTalk(hero, item);
        TryAdd_CrewLevelTalk(hero, item);                    // クルーレベルアップチェック
    }

    /// <summary>
    /// m_new_heros, m_awakable_heros and m_crew_list are left as they are, so an encounter or
    /// awakening drama for the same personal id is not queued again until Dispose.
    /// </summary>
    public static void RemoveHero(SvUserHeroData user_hero_data)
    {
        m_dramas.Remove(user_hero_data.user_hero_id);
        m_rts_random.Remove(user_hero_data.user_hero_id);
    }

    /// <summary>
    /// Below the cutoff it picks uniformly from the given heroes; once m_dramas holds 14 or more
    /// heroes, (Count + 1) &lt; 15 fails and it picks among heroes that already have talks, looked
    /// up in UserDataManager.Heroes, so the number of heroes with talks stops growing. Example:
    /// Count 13 gives 14 &lt; 15, from the list; Count 14 gives 15, from m_dramas. The first branch
    /// returns null for an empty list.
    /// </summary>
    private static SvUserHeroData ChooseTalkerFrom(List<SvUserHeroData> heroes)
    {
        if ((m_dramas.Count + 1) < RANDOM_MAX * 5)
        {
            int index = UnityEngine.Random.Range(0, heroes.Count);

            int selected = 0;
            foreach (var hero in heroes)
            {
                if (selected == index)
                {
                    return hero;
                }
                ++selected;
            }
        }
        else
        {
            int index = UnityEngine.Random.Range(0, m_dramas.Count);

            int selected = 0;
            // A Dictionary has no positional access, so the drawn index is reached by counting
            // entries in enumeration order.
            foreach (var drama in m_dramas)
            {
                if (selected == index)
                {
                    return UserDataManager.Heroes[drama.Key];
                }
                ++selected;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Gives keys such as "Commu_PLAYER_LEVEL", since formatting an enum value writes its name.
    /// </summary>
    public static string GetPlayerPrefsKey(UNIT_COMMU_TYPE type)
    {
        return string.Format("Commu_{0}", type);
    }

    /// <summary>
    /// m_rts_random is not cleared here, which is what lets Initialize replay earlier random talks
    /// after a refresh.
    /// </summary>
    public static void Dispose()
    {
        // 新規ヒーロー通知データ
        m_new_heros.Clear();
        // 解放可能通知データ
        m_awakable_heros.Clear();

        m_dramas.Clear();
        m_crew_list.Clear();
    }

    /// <summary>
    /// Returns a new list, so callers can remove entries without changing m_dramas, holding only
    /// the hero's own talks (user_crew_id 0) such as encounter and awakening dramas. Null when the
    /// hero has no talks at all; an empty list when it has only crew lines.
    /// </summary>
    public static List<UnitCommunicate> GetHeroTalk(long user_hero_id)
    {
        if (!m_dramas.ContainsKey(user_hero_id))
        {
            return null;
        }

        var results = new List<UnitCommunicate>(m_dramas[user_hero_id]);
        results.RemoveAll(i => (i.user_crew_id != 0));
        return results;
    }

    /// <summary>
    /// Looks up by the crew's user_hero_id, then keeps only lines spoken by this user_crew_id; null
    /// when the hero has no talks.
    /// </summary>
    public static List<UnitCommunicate> GetCrewTalk(SvUserCrewData user_data)
    {
        List<UnitCommunicate> dramas;
        if (!m_dramas.TryGetValue(user_data.user_hero_id, out dramas))
        {
            return null;
        }

        var results = new List<UnitCommunicate>(dramas);
        results.RemoveAll(i => (i.user_crew_id != user_data.user_crew_id));

        return results;
    }

    /// <summary>
    /// Null when the crew visual or its serif set for this type is missing.
    /// </summary>
    public static UnitCommuDataList GetSerif(int crew_type, int visual_id, UNIT_COMMU_TYPE type)
    {
        CrewVisualData visual = DataTableManager.GetData< CrewVisualData >(crew_type, visual_id);

        if (visual == null)
        {
            return null;
        }

        UnitCommuDataList serif_list = BaseDataManager.GetUnitCommunicationData(visual.serif_set_id, type);

        if (serif_list == null)
        {
            return null;
        }

        return serif_list;
    }

    /// <summary>
    /// Returns the first entry, in datas order, whose progress is at least the requested one: with
    /// progress values 1, 3, 5 a request for 2 yields the entry with 3, and a request for 6 yields
    /// null.
    /// </summary>
    public static SvUnitCommuData GetSerifProgress(int crew_type, int visual_id, UNIT_COMMU_TYPE type, int progress)
    {
        UnitCommuDataList serif_list = GetSerif(crew_type, visual_id, type);

        SvUnitCommuData returnSerif = null;

        if (serif_list == null)
        {
            return returnSerif;
        }

        for (int i = 0; i < serif_list.datas.Count; ++i)
        {
            if (serif_list.datas[i].progress >= progress)
            {
                return serif_list.datas[i];
            }
        }

        return returnSerif;
    }

    /// <summary>
    /// Picks uniformly among the team's crews (the int Range excludes Length, so the index is
    /// valid); null when the crew array is null or empty.
    /// </summary>
    private static SvUserCrewData GetRandomCrew(long user_hero_id)
    {
        SvSoldierTeamObj soldier_data = UserDataManager.Soldiers[user_hero_id];
        SvUserCrewData[] crews = soldier_data.crew_list;

        if (crews == null || crews.Length == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, crews.Length);

        SvUserCrewData user_crew = crews[index];

        return user_crew;
    }

    /// <summary>
    /// Draws one crew, finds its serif for the milestone `progress` and accepts it only when the
    /// serif's threshold is at most the current value. Example: hero level 12, hero_level_achieve
    /// 2, so progress 3; a serif with threshold 10 is returned, one with threshold 15 gives null.
    /// The drawn crew is written to user_crew_data even when null is returned.
    /// </summary>
    private static SvUnitCommuData GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE type, int progress, int threshold, long user_hero_id, out SvUserCrewData user_crew_data)
    {
        SvUserCrewData user_crew = GetRandomCrew(user_hero_id);

        user_crew_data = user_crew;

        if (user_crew == null)
        {
            return null;
        }

        var crew = BaseDataManager.GetBaseData().crewList[user_crew.crew_id];

        SvUnitCommuData serif = GetSerifProgress(crew.crew_type_id, user_crew.visual_id, type, progress);

        if (serif == null)
        {
            return null;
        }

        // A serif whose threshold is above the current value is not earned yet; returning null
        // means no talk is queued for this milestone on this call.
        if (serif.threshold > threshold)
        {
            return null;
        }

        return serif;
    }

    /// <summary>
    /// Unlike the progress variant, this ignores progress and threshold and picks any entry of the
    /// crew's serif set at random.
    /// </summary>
    private static SvUnitCommuData GetRandomCrewSerif(UNIT_COMMU_TYPE type, long user_hero_id, out SvUserCrewData user_crew_data)
    {
        SvUserCrewData user_crew = GetRandomCrew(user_hero_id);

        user_crew_data = user_crew;

        if (user_crew == null)
        {
            return null;
        }

        var crew = BaseDataManager.GetBaseData().crewList[user_crew.crew_id];

        UnitCommuDataList serif_list = GetSerif(crew.crew_type_id, user_crew.visual_id, type);
        if (serif_list == null)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, serif_list.datas.Count);
        SvUnitCommuData serif = serif_list.datas[index];

        return serif;
    }


    /// <summary>
    /// Creates the hero's list on first use; crew lines also record the crew's crew_id, with
    /// Contains keeping each id once.
    /// </summary>
    private static void AddComunication(long user_hero_id, UnitCommunicate uc)
    {
        List<UnitCommunicate> list = null;
        if (!m_dramas.ContainsKey(user_hero_id))
        {
            list = new List<UnitCommunicate>();
            m_dramas[user_hero_id] = list;
        }
        else
        {
            list = m_dramas[user_hero_id];
        }

        list.Add(uc);

        // クルーの発言ならクルーIDリストに登録
        if (uc.user_crew_id != 0)
        {
            var crew = UserDataManager.Crews[uc.user_crew_id];
            if (crew != null)
            {
                if (!m_crew_list.Contains(crew.crew_id))
                {
                    m_crew_list.Add(crew.crew_id);
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the unlock value is not -1 or the personal data has no encounter
    /// drama ("NONE"); it returns true even when the personal id is already in m_new_heros and
    /// nothing is added. Keying by personal_id means several owned heroes sharing one personal id
    /// yield a single encounter drama until Dispose.
    /// </summary>
    private static bool TryAdd_NewHeroDrama(SvUserHeroData user_hero_data, int aw_condition, SvHeroPersonalData personal_data)
    {
        if (aw_condition != BD_INVALID_AWAKEN_LEVEL)
        {
            return false;
        }

        if (personal_data.encount_drama == "NONE")
        {
            return false;
        }

        int personal_id = user_hero_data.personal_id;
        if (!m_new_heros.ContainsKey(personal_id))
        {
            m_new_heros.Add(personal_id, user_hero_data);

            UnitCommunicate uc = new UnitCommunicate();
            uc.type = UNIT_COMMU_TYPE.ENCOUNTER;
            uc.quest_id = null;
            uc.user_hero_id = user_hero_data.user_hero_id;
            uc.user_crew_id = 0;
            uc.hero_id = user_hero_data.hero_id;
            // Keeps the unlock value, which can only be -1 at this point.
            uc.crnt_progress = aw_condition;
            uc.drama_name = personal_data.encount_drama;

            AddComunication(user_hero_data.user_hero_id, uc);
        }

        return true;
    }

    /// <summary>
    /// The milestone is hero_level_achieve + 1 and the current level is the value compared with the
    /// serif threshold, so a line appears once the level reaches the threshold for the next
    /// milestone.
    /// </summary>
    private static bool TryAdd_HeroLevelTalk(SvHeroData hero_data, SvUserHeroData user_hero_data)
    {
        int next_level = user_hero_data.hero_level_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.HERO_LEVEL, next_level, user_hero_data.level, user_hero_data.user_hero_id, out user_crew_data);
        if (serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.HERO_LEVEL;
        uc.quest_id = null;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.hero_id = user_hero_data.hero_id;
        uc.crnt_progress = next_level;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);

        return true;
    }

    /// <summary>
    /// Same milestone scheme as the level talk, using hero_atk_achieve and the current atk.
    /// </summary>
    private static bool TryAdd_HeroAtkTalk(SvHeroData hero_data, SvUserHeroData user_hero_data)
    {
        int next_achieve = user_hero_data.hero_atk_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.HERO_ATK, next_achieve, user_hero_data.atk, user_hero_data.user_hero_id, out user_crew_data);
        if (serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.HERO_ATK;
        uc.quest_id = null;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.hero_id = user_hero_data.hero_id;
        uc.crnt_progress = next_achieve;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);

        return true;
    }

    /// <summary>
    /// Same milestone scheme, using hero_hp_achieve and the current hp.
    /// </summary>
    private static bool TryAdd_HeroHpTalk(SvHeroData hero_data, SvUserHeroData user_hero_data)
    {
        int next_achieve = user_hero_data.hero_hp_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.HERO_HP, next_achieve, user_hero_data.hp, user_hero_data.user_hero_id, out user_crew_data);
        if (serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.HERO_HP;
        uc.quest_id = null;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.hero_id = user_hero_data.hero_id;
        uc.crnt_progress = next_achieve;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);

        return true;
    }

    /// <summary>
    /// This guard comes first because GetRandomCrew indexes UserDataManager.Soldiers directly for
    /// the same hero.
    /// </summary>
    private static bool TryAdd_CrewLevelTalk(SvHeroData hero_data, SvUserHeroData user_hero_data)
    {
        if (!UserDataManager.Soldiers.ContainsKey(user_hero_data.user_hero_id))
        {
            return false;
        }

        SvUserCrewData[] crews = UserDataManager.Soldiers[user_hero_data.user_hero_id].crew_list;
        if (crews == null || crews.Length == 0)
        {
            return false;
        }

        // The compared value is the total of all team crew levels; crews at levels 10, 20 and 5
        // give 35.
        int sum_of_crew_level = 0;
        foreach (var crew in crews)
        {
            sum_of_crew_level += crew.level;
        }

        int next_achieve = user_hero_data.crew_level_achieve + 1;

        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL, next_achieve, sum_of_crew_level, user_hero_data.user_hero_id, out user_crew_data);
        if (serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL;
        uc.quest_id = null;
        uc.hero_id = user_hero_data.hero_id;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.crnt_progress = next_achieve;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);

        return true;
    }

    /// <summary>
    /// The talk goes into both m_dramas and m_rts_random; Dictionary.Add throws on an existing key,
    /// which is why Initialize checks ContainsKey before calling.
    /// </summary>
    private static bool TryAdd_AfterRTSRandomTalk(SvUserHeroData user_hero_data)
    {
        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerif(UNIT_COMMU_TYPE.RTS_RANDOM, user_hero_data.user_hero_id, out user_crew_data);
        if (serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.RTS_RANDOM;
        uc.quest_id = null;
        uc.hero_id = user_hero_data.hero_id;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        // Random lines have no milestone, so progress is 0.
        uc.crnt_progress = 0;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);
        m_rts_random.Add(user_hero_data.user_hero_id, uc);      // 抽選された発言をためておく

        return true;
    }

    /// <summary>
    /// The milestone is the stored PlayerPrefs value plus one (1 when nothing is stored), compared
    /// with the player's level; a null talker returns false.
    /// </summary>
    private static bool TryAdd_PlayerLevelTalk(SvUserHeroData user_hero_data)
    {
        string key = GetPlayerPrefsKey(UNIT_COMMU_TYPE.PLAYER_LEVEL);
        int prev_level = UnityEngine.PlayerPrefs.GetInt(key, 0);
        int next_level  = prev_level + 1;

        if (user_hero_data == null)
        {
            return false;
        }
        
        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.PLAYER_LEVEL, next_level, UserDataManager.Param.level, user_hero_data.user_hero_id, out user_crew_data);
        if ( serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.PLAYER_LEVEL;
        uc.quest_id = null;
        uc.hero_id = user_hero_data.hero_id;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.crnt_progress = next_level;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);
        return true;
    }

    /// <summary>
    /// Same scheme as the player talk with its own PlayerPrefs key; the compared value is the sum
    /// over all UserDataManager.Landmarks, so landmarks at levels 2, 3 and 4 give 9.
    /// </summary>
    private static bool TryAdd_AgitoLevelTalk(SvUserHeroData user_hero_data)
    {
        string key = GetPlayerPrefsKey(UNIT_COMMU_TYPE.AGITO_LEVEL);
        int prev_level = UnityEngine.PlayerPrefs.GetInt(key, 0);
        int next_level  = prev_level + 1;

        // 全てのアジトレベルの合計値を算出
        int total_level = 0;
        foreach(var item in UserDataManager.Landmarks)
        {
            total_level += item.Value.level;
        }
        if (user_hero_data == null)
        {
            return false;
        }
        
        SvUserCrewData user_crew_data;
        SvUnitCommuData serif = GetRandomCrewSerifDataByProgress(UNIT_COMMU_TYPE.AGITO_LEVEL, next_level, total_level, user_hero_data.user_hero_id, out user_crew_data);
        if ( serif == null)
        {
            return false;
        }

        UnitCommunicate uc = new UnitCommunicate();
        uc.type = UNIT_COMMU_TYPE.AGITO_LEVEL;
        uc.quest_id = null;
        uc.hero_id = user_hero_data.hero_id;
        uc.user_hero_id = user_hero_data.user_hero_id;
        uc.user_crew_id = user_crew_data.user_crew_id;
        uc.crnt_progress = next_level;
        uc.serif = serif;

        AddComunication(user_hero_data.user_hero_id, uc);

        return true;
    }

    /// <summary>
    /// True when any awakening quest listed for this personal data is already in the user's quests;
    /// a null quest list counts as none.
    /// </summary>
    private static bool IsAwakeningQuestExists(SvHeroPersonalData personal_data)
    {
        HeroPersonalData awk = BaseDataManager.GetHeroPersonalData(personal_data.id);
        List<SvQuestData> ql = awk.m_awakening_quests;
        if (ql == null)
        {
            return false;
        }

        foreach ( var q in ql)
        {
            if (UserDataManager.Quests.ContainsKey(q.id))
            {
                return true;
            }
        }

        return false;
    }
 
    /// <summary>
    /// Needs unlock value 0, a positive awaken_level, the level condition, no awakening quest yet,
    /// a named drama and an opened hub for the start quest. Like the encounter drama, it returns
    /// true even when the personal id is already in m_awakable_heros.
    /// </summary>
    private static bool TryAdd_AwakeningDrama(SvUserHeroData user_hero_data, int aw_condition, SvHeroPersonalData sv_data)
    {
        if (aw_condition != 0)
        {
            return false;
        }

        if (sv_data.awaken_level <= 0)
        {
            return false;
        }

        bool awKoudengo = false;
        // For an evolved hero with an entry at rarity - 1, awKoudengo is true when awaken_level
        // fits within that entry's levelcap, and the current-level check below is skipped.
        // Example: evolve_count 1, rarity 4, heroRarityList[3].levelcap 50, awaken_level 50, so a
        // level-30 hero still passes.
        if (0 < user_hero_data.evolve_count && BaseDataManager.GetBaseData().heroRarityList.ContainsKey(user_hero_data.rarity - 1))
        {
            SvHeroRarityData heroRarity = BaseDataManager.GetBaseData().heroRarityList[user_hero_data.rarity - 1];
            awKoudengo = (sv_data.awaken_level <= heroRarity.levelcap);
        }
        if (!awKoudengo)
        {
            if (user_hero_data.level < sv_data.awaken_level)
            {
                return false;
            }
        }

        if (IsAwakeningQuestExists(sv_data))
        {
            return false; // already done
        }

        if (sv_data.awaken_drama == "NONE")
        {
            return false; // no drama
        }
        
        // 解放/解禁イベントをトリガ
        SvHeroPersonalData hero_personal = BaseDataManager.GetBaseData().heroPersonalList[user_hero_data.personal_id];
        // The start quest id here comes from heroPersonalList by the owned hero's personal_id,
        // while quest_id below uses sv_data, found through the hero master's personal_id.
        if (!QuestUtil.IsHubOpened(hero_personal.awaken_start_quest_id))
        {
            return false;
        }
        
        int personal_id = user_hero_data.personal_id;
        // Keyed by personal_id like m_new_heros, so each personal id gets one awakening drama
        // until Dispose.
        if (!m_awakable_heros.ContainsKey(personal_id))
        {
            m_awakable_heros.Add(personal_id, user_hero_data);

            UnitCommunicate uc = new UnitCommunicate();
            uc.type             = UNIT_COMMU_TYPE.AWAKENING;
            uc.quest_id         = sv_data.awaken_start_quest_id;
            uc.user_hero_id     = user_hero_data.user_hero_id;
            uc.user_crew_id     = 0;
            uc.hero_id          = user_hero_data.hero_id;
            uc.crnt_progress    = aw_condition;
            uc.drama_name       = sv_data.awaken_drama;

            AddComunication(user_hero_data.user_hero_id, uc);
        }

        return true;
    }
}
