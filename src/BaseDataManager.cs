/*
 * Takes one BaseData snapshot and re-indexes its lists into static lookup tables keyed by ids,
 * growth types, categories, areas and groups, then serves getters that return null, false, -1 or
 * an empty list when a key is missing. SetBaseData is the only entry point. It clears every table,
 * runs each builder against the snapshot, and stores the snapshot last. Several getters read that
 * stored snapshot directly, so SetBaseData must have run with non-null data before they are
 * called. Some builders also edit the snapshot in place, turning "<BR>" markers into newlines in
 * hero descriptions and skill explanations.
 */
using System;
using System.Collections.Generic;

public class BaseDataManager : SingletonBase<BaseDataManager>
{
	/// <summary>
	/// Keys are the enum member names that GetDefineData builds with ToString; when a key repeats
	/// in defineList, the first value is kept.
	/// </summary>
	private static Dictionary<string, float> m_define_data           = new Dictionary<string, float>();				// 定数データ		<Key:定数名,Value:定数値>

	/// <summary>
	/// Later entries overwrite earlier ones with the same growth type and level_id, so the last
	/// duplicate in heroGrowthTypeList is kept.
	/// </summary>
	private static Dictionary<int, Dictionary<int, SvHeroLevelData>> m_hero_level                = new Dictionary<int, Dictionary<int, SvHeroLevelData>>();		// ユニットレベルデータ(ランク別)	<Key:成長ID,<Level ID,UnitLevelData>>
	private static Dictionary<int, Dictionary<int, SvCrewLevelData>> m_crew_level                = new Dictionary<int, Dictionary<int, SvCrewLevelData>>();

	private static Dictionary<int, Dictionary<int, SvMapHubData>> m_map_hub                    = new Dictionary<int, Dictionary<int, SvMapHubData>>();	        // HUBデータ		<Key:AreaID,<HubID,MapHubData>>

	/// <summary>
	/// The outer key is the key of basedata.shipList, so GetSvShipData and GetSvShipLevelData share
	/// ship ids. Within one ship, the first entry for a level_id is kept.
	/// </summary>
	private static Dictionary<int, Dictionary<int, SvShipLevelData>> m_ship_lv                   = new Dictionary<int, Dictionary<int, SvShipLevelData>>();            // 船レベルデータ	<Key:ID,<Key:レベルID,ShipLevelData>>
	private static Dictionary<int, Dictionary<int, SvShipObjectLevelData>> m_shipobj_lv                = new Dictionary<int, Dictionary<int, SvShipObjectLevelData>>();
	private static Dictionary<int, Dictionary<int, SvShipCannonLevelData>> m_cannon_lv                 = new Dictionary<int, Dictionary<int, SvShipCannonLevelData>>();

	private static Dictionary<int, SvUserLevelData> m_user_level_data                     = new Dictionary<int, SvUserLevelData>();   // コマンドユーザーのレベルデータ

	private static Dictionary<int, HeroPersonalData> m_hero_personal_data                  = new Dictionary<int, HeroPersonalData>();		// ヒーローの個人データ<Key:PersonalID,個人データ>
	/// <summary>
	/// Stored keys are always fresh PairIdKey objects, while lookups probe with the shared
	/// PairIdKey.instance. Overwriting that probe's ids therefore never changes a key that is
	/// already in this table.
	/// </summary>
	private static Dictionary<PairIdKey, UnitCommuDataList> m_unit_commu_data              = new Dictionary<PairIdKey, UnitCommuDataList>();// ユニットの会話データ<Key:PairIDKey,会話データ>
	private static Dictionary<int, SvCrewSkillData> m_crew_skill_data                 = new Dictionary<int, SvCrewSkillData>();

	private static Dictionary<int, Dictionary<int, SvCrewRarityData>> m_crew_rarity_data               = new Dictionary<int, Dictionary<int, SvCrewRarityData>>();

	private static Dictionary<int, Dictionary<int, SvItemTrainingData>> m_item_training                 = new Dictionary<int, Dictionary<int, SvItemTrainingData>>();		// 訓練・素材アイテムINIT情報
	private static Dictionary<int, Dictionary<int,SvItemResourceTicketData>> m_item_resource_ticket        = new Dictionary<int, Dictionary<int, SvItemResourceTicketData>>();	// リソースチケットINIT情報

	/// <summary>
	/// Each group keeps its banners in the order they appear in bannerList.
	/// </summary>
	private static Dictionary<int, List<SvRotationBanner>> m_rot_banner                   = new Dictionary<int, List<SvRotationBanner>>();

	private static Dictionary<int, bool>  m_map_enable                    = new Dictionary<int, bool>();


	/// <summary>
	/// Assigned after all tables are built. GetResourceCpRateData, GetResourceExchangeData,
	/// GetSvShipData, GetSvShipObjectData, GetSvShipCannonData, GetSvUnitSellingData and
	/// GetSvChatData dereference it without a null check.
	/// </summary>
	private static BaseData m_basedata = null;

	/// <summary>
	/// True only after SetBaseData ran with a non-null argument. Clear and SetBaseData(null) both
	/// leave it false.
	/// </summary>
	public static bool IsValidBaseData() { return(m_basedata != null); }

	/// <summary>
	/// Empties every table and drops the snapshot, so one load never mixes with data from the
	/// previous one.
	/// </summary>
	private static void Clear()
	{
		m_define_data.Clear();
		m_hero_level.Clear();
		m_crew_level.Clear();
		m_map_hub.Clear();
		m_ship_lv.Clear();
		m_shipobj_lv.Clear();
		m_cannon_lv.Clear();
		m_user_level_data.Clear();
		m_hero_personal_data.Clear();
		m_unit_commu_data.Clear();
		m_crew_skill_data.Clear();
		m_crew_rarity_data.Clear();
		m_item_training.Clear();
		m_item_resource_ticket.Clear();
		m_rot_banner.Clear();
		m_map_enable.Clear();

		m_basedata = null;
	}

    /// <summary>
    /// Passing null leaves every table empty and IsValidBaseData false. Otherwise each builder
    /// fills its own table. BuildHeroPersonalData creates the personal entries itself before it
    /// attaches quests and heroes to them.
    /// </summary>
    public static void SetBaseData(BaseData basedata)
    {
		Clear();

		if(basedata!=null){
			SetHeroGrowthType(basedata);
			SetHeroSkil(basedata);
			SetCrewGrowthType(basedata);
			SetMapHub( basedata );
			SetDefineData( basedata );
			SetShipLevelData( basedata );
			SetShipObjectLevelData( basedata );
			SetShipCannonLevelData( basedata );
			BuildHeroPersonalData( basedata );
			SetUserLevelData( basedata );
			SetUnitCommuData( basedata );
			SetCrewSkillData( basedata );
			SetCrewRarityData( basedata );
			SetItemTrainingData( basedata );
			SetItemResourceTicketData( basedata );
			SetRoationBannerData( basedata );
			SetMapEnable( basedata );
		}
		
		// Stored only after the builders finish, so a builder that throws leaves the tables partly
		// filled and IsValidBaseData false.
		m_basedata = basedata;
    }

	/// <summary>
	/// Makes one wrapper per entry in heroPersonalList under the same key. Awakening quests and
	/// hero records are attached afterwards, and each goes only to a personal id that already has a
	/// wrapper.
	/// </summary>
	private static void BuildHeroPersonalData(BaseData basedata)
	{
		// 全個人ヒーローデータを作成する
		foreach( KeyValuePair<int, SvHeroPersonalData> pair in basedata.heroPersonalList )
		{
			SvHeroPersonalData person_data = basedata.heroPersonalList[ pair.Key ];
			// Edits the shared SvHeroPersonalData in place, so the snapshot returned by
			// GetBaseData also shows the newline form.
			person_data.description = person_data.description.Replace("<BR>","\n");
			m_hero_personal_data[ pair.Key ] = new HeroPersonalData();
			m_hero_personal_data[ pair.Key ].m_personal_data = pair.Value;
		}

		// Must come after the loop above, because both helpers skip any personal id that has no
		// wrapper yet.
		SetAwakeningQuestListTo( m_hero_personal_data, basedata.questList );
		SetHeroListTo( m_hero_personal_data, basedata.heroList );
	}

	/// <summary>
	/// Attaches to m_hero_personal_data directly; the heroes argument is not read here. A null
	/// questList leaves every m_awakening_quests list untouched.
	/// </summary>
	private static void SetAwakeningQuestListTo( Dictionary<int,HeroPersonalData> heroes, Dictionary<int,SvQuestData> questList )
	{
		// 派生イベントクエストデータ取得
		if( questList == null ){ return; }
		SvQuestData[] aw_event_quests_data = LinqWrapper.Linq.ToArray<SvQuestData>(LinqWrapper.Linq.Where<SvQuestData>( questList.Values, i => 
		{
			// Keeps quests whose type is 4 and that name a nonzero awaken_hero_personal_id.
			return (i.type==4)&&(i.awaken_hero_personal_id!=0);
		}));//ここを変えれば分離可能
		foreach( SvQuestData quest in aw_event_quests_data )
		{
			// unladyedのデータのIDを表示してしまうので検閲
			if( !m_hero_personal_data.ContainsKey( quest.awaken_hero_personal_id ) ) continue;

			// This list belongs to the stored wrapper, so adding to it fills that hero's entry
			// directly.
			List<SvQuestData> aw_quests = m_hero_personal_data[ quest.awaken_hero_personal_id ].m_awakening_quests;

			// Adds the matching quest first and then walks back through its ancestors while
			// activate_condition is 2, using activate_parameter as the parent's key in questList.
			// For example, quest 30 (condition 2, parameter 20), quest 20 (condition 2, parameter
			// 10) and quest 10 (any other condition) give the list 30, 20, 10.
			SvQuestData parent_quest = quest;
			aw_quests.Add( parent_quest );
			// 親クエストを遡って探す
			while( parent_quest.activate_condition == 2 )
			{
				parent_quest = questList[ parent_quest.activate_parameter ];
				aw_quests.Add( parent_quest );
			}
		}
	}

	/// <summary>
	/// Groups hero records under their personal_id; a null heroList leaves every m_heroes list
	/// untouched.
	/// </summary>
	private static void SetHeroListTo( Dictionary<int,HeroPersonalData> heroes, Dictionary<int,SvHeroData> heroList )
	{
		if( heroList == null ){ return; }
		foreach( KeyValuePair<int, SvHeroData> pair in heroList ) // usableなデータはquest経由でのみ手に入る
		{
			HeroPersonalData person_data = null;
			// Heroes whose personal_id has no personal entry are dropped and cannot be reached
			// through GetHeroPersonalData.
			if( !heroes.TryGetValue( pair.Value.personal_id, out person_data ) )
			{ /* usableなデータの検閲所 */ continue; }
			person_data.m_heroes.Add(pair.Value);
		}
	}

	/// <summary>
	/// Builds growth_type → level_id → level record. A growth type that appears more than once
	/// merges its levels into one inner table.
	/// </summary>
	private static void SetHeroGrowthType(BaseData basedata)
	{
		// ユニットレベルデータの定義
		if (basedata.heroGrowthTypeList != null)
		{
			foreach(SvHeroGrowthTypeData svData in basedata.heroGrowthTypeList)
			{
				if (!m_hero_level.ContainsKey(svData.growth_type))
				{
					m_hero_level[svData.growth_type] = new Dictionary<int,SvHeroLevelData>();
				}
				foreach(SvHeroLevelData svData_Level in svData.level)
				{
					m_hero_level[svData.growth_type][svData_Level.level_id] = svData_Level;
				}
			}
		}
	}

	/// <summary>
	/// Rewrites each explanation in the snapshot itself and builds no table; callers read the
	/// skills through GetBaseData.
	/// </summary>
	private static void SetHeroSkil(BaseData basedata)
	{
		if( basedata.heroSkillList == null )
			return;
		
		foreach(int key in basedata.heroSkillList.Keys)
		{
			basedata.heroSkillList[key].explanation = basedata.heroSkillList[key].explanation.Replace("<BR>","\n");
		}
	}

	private static void SetCrewGrowthType(BaseData basedata)
	{
		// ユニットレベルデータの定義
		if (basedata.crewGrowthTypeList != null)
		{
			foreach(SvCrewGrowthTypeData svData in basedata.crewGrowthTypeList)
			{
				if (!m_crew_level.ContainsKey(svData.growth_type))
				{
					m_crew_level[svData.growth_type] = new Dictionary<int,SvCrewLevelData>();
				}
				foreach(SvCrewLevelData svData_Level in svData.level)
				{
					m_crew_level[svData.growth_type][svData_Level.level_id] = svData_Level;
				}
			}
		}
	}

	/// <summary>
	/// Builds area_id → hub_id → hub record; the last hub with the same pair wins.
	/// </summary>
	private static void SetMapHub(BaseData basedata)
	{
		// HUBデータの定義
		if(basedata.mapHubList!=null){
			foreach(SvMapHubData svData in basedata.mapHubList){
				if(!m_map_hub.ContainsKey(svData.area_id))
				{
					m_map_hub[svData.area_id] = new Dictionary<int, SvMapHubData>();
				}
				m_map_hub[svData.area_id][svData.hub_id] = svData;
			}	
		}
	}

	/// <summary>
	/// Unlike the level tables, duplicates here keep the first value.
	/// </summary>
	private static void SetDefineData(BaseData basedata)
	{
		if(basedata.defineList!=null){
			foreach(SvDefine svData in basedata.defineList){
				if(!m_define_data.ContainsKey(svData.key)){
					m_define_data.Add(svData.key, svData.value);
				}
			}	
		}
	}

	private static void SetShipLevelData(BaseData basedata)
	{
		// 船レベルデータの定義
		if (basedata.shipList != null)
		{
			foreach(int key in basedata.shipList.Keys)
			{
				// Starts a new inner table for each ship id; no ship's table is shared or merged
				// with another's.
				m_ship_lv[key] = new Dictionary<int, SvShipLevelData>();
				foreach( SvShipLevelData lv in basedata.shipList[key].level )
				{
					if(!m_ship_lv[key].ContainsKey(lv.level_id))
					{
						m_ship_lv[key][lv.level_id] = lv;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same layout and first-wins rule as SetShipLevelData, keyed by the shipObjectList key.
	/// </summary>
	private static void SetShipObjectLevelData(BaseData basedata)
	{
		// 船レベルデータの定義
		if (basedata.shipObjectList != null)
		{
			foreach(int key in basedata.shipObjectList.Keys)
			{
				m_shipobj_lv[key] = new Dictionary<int, SvShipObjectLevelData>();
				foreach( SvShipObjectLevelData lv in basedata.shipObjectList[key].level )
				{
					if( !m_shipobj_lv[key].ContainsKey(lv.level_id) )
					{
						m_shipobj_lv[key][lv.level_id] = lv;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same layout and first-wins rule as SetShipLevelData, keyed by the shipCannonList key.
	/// </summary>
	private static void SetShipCannonLevelData(BaseData basedata)
	{
		// 大砲レベルデータの定義
		if (basedata.shipCannonList != null)
		{
			foreach(int key in basedata.shipCannonList.Keys)
			{
				m_cannon_lv[key] = new Dictionary<int, SvShipCannonLevelData>();
				foreach( SvShipCannonLevelData lv in basedata.shipCannonList[key].level )
				{
					if( !m_cannon_lv[key].ContainsKey(lv.level_id) )
					{
						m_cannon_lv[key][lv.level_id] = lv;
					}
				}
			}
		}
	}

	/// <summary>
	/// Keyed by level_id; the first record for a level is kept.
	/// </summary>
	private static void SetUserLevelData(BaseData basedata)
	{
		// コマンドユーザーのレベルデータ
		if (basedata.userLevelList != null)
		{
			foreach(SvUserLevelData svData in basedata.userLevelList)
			{
				if(!m_user_level_data.ContainsKey(svData.level_id))
				{
					m_user_level_data.Add(svData.level_id, svData);
				}
			}
		}
	}

	/// <summary>
	/// Appends rather than replaces, so each group_id collects every banner that names it.
	/// </summary>
	private static void SetRoationBannerData(BaseData basedata)
	{
		// ローテーションバナーデータ
		if (basedata.bannerList != null)
		{
			foreach(SvRotationBanner svData in basedata.bannerList)
			{
				if( !m_rot_banner.ContainsKey( svData.group_id ) )
				{
					m_rot_banner.Add( svData.group_id, new List<SvRotationBanner>() );
				}
				m_rot_banner[ svData.group_id ].Add( svData );
			}
		}
	}

	private static void SetMapEnable(BaseData basedata)
	{
		foreach(SvMapData svData in basedata.mapList)
		{
			// Only is_enable equal to 1 counts as enabled; any other value is stored as false.
			m_map_enable[ svData.area_id ] = svData.is_enable == 1;
		}
	}

	/// <summary>
	/// Groups commu lines by the pair (serif_set_id, commu_type) into one UnitCommuDataList per
	/// pair, keeping source order.
	/// </summary>
	private static void SetUnitCommuData(BaseData basedata)
	{
		if (basedata.unitCommuList == null)
		{ return; }

		UnitCommuDataList commu_datas = null;
		foreach( SvUnitCommuData commu in basedata.unitCommuList )
		{
			// The shared probe key only does the lookup. The stored key is built separately below.
			PairIdKey.instance.id_1 = commu.serif_set_id;
			PairIdKey.instance.id_2 = commu.commu_type;
			if( !m_unit_commu_data.ContainsKey( PairIdKey.instance ) )
			{
				commu_datas = new UnitCommuDataList();
				commu_datas.commu_type = commu.commu_type;
				commu_datas.serif_set_id = commu.serif_set_id;
				commu_datas.datas = new List<SvUnitCommuData>();
				m_unit_commu_data.Add( new PairIdKey( commu.serif_set_id, commu.commu_type ), commu_datas );
			}
			else
			{
				commu_datas = m_unit_commu_data[ PairIdKey.instance ];
			}
			commu_datas.datas.Add(commu);
		}
	}

    /// <summary>
    /// Keyed by the skill field; the first record for a skill id is kept.
    /// </summary>
    private static void SetCrewSkillData(BaseData basedata)
    {
		if (basedata.crewSkillList != null)
		{
			foreach(SvCrewSkillData svData in basedata.crewSkillList)
			{
				if(!m_crew_skill_data.ContainsKey(svData.skill))
				{
					m_crew_skill_data.Add(svData.skill, svData);
				}
			}
		}
    }

	/// <summary>
	/// Builds rarity_type → rarity_id → record; the last duplicate wins.
	/// </summary>
	private static void SetCrewRarityData(BaseData basedata)
    {
		if (basedata.crewRarityTypeList != null)
		{
			foreach(SvCrewRarityTypeData svData in basedata.crewRarityTypeList)
			{
				if(!m_crew_rarity_data.ContainsKey(svData.rarity_type))
				{
					m_crew_rarity_data[svData.rarity_type] = new Dictionary<int, SvCrewRarityData>();
				}
				foreach(SvCrewRarityData svData_Level in svData.rarity)
				{
					m_crew_rarity_data[svData.rarity_type][svData_Level.rarity_id] = svData_Level;
				}
			}
		}
    }

	/// <summary>
	/// Builds item_category → item_id → record, last duplicate wins. It is public, so calling it
	/// again outside SetBaseData adds to or overwrites the current table without clearing it.
	/// </summary>
	public static void SetItemTrainingData(BaseData basedata)
	{
		if (basedata.itemTrainingList != null)
		{
			foreach(SvItemTrainingData svData in basedata.itemTrainingList)
			{
				if(!m_item_training.ContainsKey(svData.item_category))
				{
					m_item_training[svData.item_category] = new Dictionary<int, SvItemTrainingData>();
				}

				m_item_training[svData.item_category][svData.item_id] = svData;
			}
		}
	}

	/// <summary>
	/// Same category → item_id layout and overwrite rule as SetItemTrainingData, and also public.
	/// </summary>
	public static void SetItemResourceTicketData(BaseData basedata)
	{
		if (basedata.itemResourceTicketList != null)
		{
			foreach(SvItemResourceTicketData svData in basedata.itemResourceTicketList)
			{
				if(!m_item_resource_ticket.ContainsKey(svData.item_category))
				{
					m_item_resource_ticket[svData.item_category] = new Dictionary<int, SvItemResourceTicketData>();
				}

				m_item_resource_ticket[svData.item_category][svData.item_id] = svData;
			}
		}
	}

	/// <summary>
	/// The enum is cast to int to match commu_type as stored by SetUnitCommuData. The returned
	/// object is the stored one, so edits to its list change the table.
	/// </summary>
	public static UnitCommuDataList GetUnitCommunicationData(int serif_set_id, UNIT_COMMU_TYPE commu_type)
	{
		PairIdKey.instance.id_1 = serif_set_id;
		PairIdKey.instance.id_2 = (int)commu_type;
		if (!m_unit_commu_data.ContainsKey(PairIdKey.instance))    { return null; }
		return m_unit_commu_data[PairIdKey.instance];
	}

	public static HeroPersonalData GetHeroPersonalData( int hero_personal_id )
	{
		if( !m_hero_personal_data.ContainsKey(hero_personal_id) )
		{ return null; }

		return m_hero_personal_data[ hero_personal_id ];
	}

	/// <summary>
	/// Linear scan over every hero's awakening chain, returning the first hero whose chain holds
	/// quest_id. Because ancestors are included, an ancestor quest also resolves to that hero.
	/// </summary>
	public static HeroPersonalData GetHeroPersonalDataFromQuestID( int quest_id )
	{
		foreach( HeroPersonalData data in m_hero_personal_data.Values )
		{
			foreach( SvQuestData quest in data.m_awakening_quests )
			{
				if( quest.id == quest_id ){ return data; }
			}
		}
		return null;
	}

    /// <summary>
    /// Returns the live inner table rather than a copy.
    /// </summary>
    public static Dictionary<int, SvHeroLevelData> GetHeroLevelDataList(int growth_type)
    {
		if (!m_hero_level.ContainsKey(growth_type)){ return null; }
		return m_hero_level[growth_type];
    }

	public static SvHeroLevelData GetHeroLevelData(int growth_type, int level)
	{
		Dictionary<int, SvHeroLevelData> level_list = GetHeroLevelDataList(growth_type);
		if( level_list == null ){ return null; }
		if( !level_list.ContainsKey(level) ) return null;
		
		return level_list[level];
	}

    public static Dictionary<int, SvCrewLevelData> GetCrewLevelDataList(int growth_type)
    {
		if (!m_crew_level.ContainsKey(growth_type)){ return null; }
		return m_crew_level[growth_type];
    }

	public static SvCrewLevelData GetCrewLevelData(int growth_type, int level)
	{
		if( !m_crew_level.ContainsKey(growth_type) ){ return null; }
		if( !m_crew_level[growth_type].ContainsKey(level) ) return null;
		
		return m_crew_level[growth_type][level];
	}

	public static SvMapHubData GetMapHubData(int area_id, int hub_id)
	{
		if( !m_map_hub.ContainsKey(area_id) ){ return null; }
		if( !m_map_hub[area_id].ContainsKey(hub_id) ) return null;
		
		return m_map_hub[area_id][hub_id];
	}

	/// <summary>
	/// Returns the snapshot's array itself; null only when the snapshot has no cpRateList.
	/// </summary>
	public static SvResourceCpRateData[] GetResourceCpRateData()
	{
		if( m_basedata.cpRateList == null ){ return null; }
		
		return m_basedata.cpRateList;
	}
	
	public static SvResourceExchangeData GetResourceExchangeData( int id )
	{
		if( m_basedata.cpExchangeList == null ){ return null; }
		
		// The id is used as an array index. With Length 3, id 3 gives null and id 2 gives the last
		// element.
		if( m_basedata.cpExchangeList.Length <= id ) return null;
		
		return m_basedata.cpExchangeList[ id ];
	}

	/// <summary>
	/// Reads the snapshot's shipList rather than a built table; this gives the ship record, while
	/// GetSvShipLevelData gives its levels.
	/// </summary>
	public static SvShipData GetSvShipData(int ship_id)
	{
		if( !m_basedata.shipList.ContainsKey(ship_id) ){ return null; }
		
		return m_basedata.shipList[ship_id];
	}

	public static SvShipLevelData GetSvShipLevelData(int ship_id, int level)
	{
		if( !m_ship_lv.ContainsKey(ship_id) ){ return null; }
		if( !m_ship_lv[ship_id].ContainsKey(level) ) return null;
		
		return m_ship_lv[ship_id][level];
	}

	public static SvShipObjectData GetSvShipObjectData(int obj_id)
	{
		if( !m_basedata.shipObjectList.ContainsKey(obj_id) ){ return null; }
		
		return m_basedata.shipObjectList[obj_id];
	}	

	public static SvShipObjectLevelData GetSvShipObjectLevelData(int obj_id, int level)
	{
		if( !m_shipobj_lv.ContainsKey(obj_id) ){ return null; }
		if( !m_shipobj_lv[obj_id].ContainsKey(level) ) return null;
		
		return m_shipobj_lv[obj_id][level];
	}

	public static SvShipCannonData GetSvShipCannonData(int cannon_id)
	{
		if( !m_basedata.shipCannonList.ContainsKey(cannon_id) ) { return null; }
		
		return m_basedata.shipCannonList[cannon_id];
	}

	public static SvShipCannonLevelData GetSvShipCannonLevelData(int cannon_id, int level)
	{
		if( !m_cannon_lv.ContainsKey(cannon_id) ){ return null; }
		if( !m_cannon_lv[cannon_id].ContainsKey(level) ) return null;
		
		return m_cannon_lv[cannon_id][level];
	}

	/// <summary>
	/// A missing group gives a new empty list, so callers can iterate without a null check. A found
	/// group gives the stored list itself.
	/// </summary>
	public static List<SvRotationBanner> GetRotationBanner( int group_id )
	{
		if( !m_rot_banner.ContainsKey( group_id ) ){ return new List<SvRotationBanner>(); }
		
		return m_rot_banner[ group_id ];
	}

	public static float GetDefineData(DefineDataType type)
	{
		// 定数データの定義
		if(m_define_data.ContainsKey(type.ToString()))
		{
			return m_define_data[type.ToString()];
		}
		// -1 marks a missing constant, so a constant stored as -1 looks the same as an absent one.
		return -1;
	}

	// BaseDataを取得
	public static BaseData GetBaseData()
	{
		return m_basedata;
	}

    // コマンドユーザーのレベルデータを取得
    public static SvUserLevelData GetSvUserLevelData(int level)
    {
		if (m_user_level_data.ContainsKey(level))
		{
	        return m_user_level_data[level];
		}
		return null;
    }

    // クルースキルデータを取得
    public static SvCrewSkillData GetCrewSkillData(int crew_skill_id)
    {
		if( !m_crew_skill_data.ContainsKey(crew_skill_id) ){ return null; }

        return m_crew_skill_data[crew_skill_id];
    }

    // クルーレアリティデータを取得
    public static SvCrewRarityData GetSvCrewRarityData(int rarity_type, int rarity)
    {
		if( !m_crew_rarity_data.ContainsKey(rarity_type) ){ return null; }
		if( !m_crew_rarity_data[rarity_type].ContainsKey(rarity) ) return null;
		
		return m_crew_rarity_data[rarity_type][rarity];
    }

    // クルー売却情報
    public static SvUnitSellingData GetSvUnitSellingData(int rarity)
    {
		if( !m_basedata.unitSellingList.ContainsKey(rarity) ){ return null; }
		
		return m_basedata.unitSellingList[rarity];
    }

    // チャット情報
    public static SvChatData GetSvChatData()
    {
		// Only the first chat entry is ever returned; null covers both a missing list and an empty
		// one.
		if( ( m_basedata.chatList != null ) && ( m_basedata.chatList.Length >= 1 ) )
		{
			return m_basedata.chatList[ 0 ];
		}
        return null;
    }

	public static SvItemTrainingData GetItemTraningData(int item_category, int item_id)
	{
		if( !m_item_training.ContainsKey(item_category) ){ return null; }
		if( !m_item_training[item_category].ContainsKey(item_id) ) return null;

		return m_item_training[item_category][item_id];
	}

	public static SvItemResourceTicketData GetItemResourceTicketData(int item_category, int item_id)
	{
		if( !m_item_resource_ticket.ContainsKey(item_category) ){ return null; }
		if( !m_item_resource_ticket[item_category].ContainsKey(item_id) ) return null;

		return m_item_resource_ticket[item_category][item_id];
	}

	public static bool GetMapEnable(int area_id)
	{
		if( m_map_enable.ContainsKey(area_id) )
		{
			return m_map_enable[area_id];
		}
		// Areas absent from mapList count as disabled.
		return false;
	}
}
