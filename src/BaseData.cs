/*
 * Gathers every master table into one object with one public field per table. Some tables are
 * int-keyed dictionaries that allow direct lookup. The rest are plain arrays, which a reader has
 * to scan. Nothing here fills or checks the fields, so each one is null until it is assigned.
 */
using System.Collections.Generic;

public class BaseData
{
    public Dictionary<int, SvHeroData> heroList;
    public Dictionary<int, SvHeroPersonalData> heroPersonalList;
    public Dictionary<int, SvCrewData> crewList;
    /// <summary>
    /// An array table has no key, so finding one entry means a linear scan over it. A null or empty
    /// array yields no match.
    /// </summary>
    public SvCrewSkillData[] crewSkillList;
    public SvCrewGrowthTypeData[] crewGrowthTypeList;
    public SvCrewRarityTypeData[] crewRarityTypeList;
    public Dictionary<int, SvUnitTypeData> unitTypeList;
    public SvHeroGrowthTypeData[] heroGrowthTypeList;
    public Dictionary<int, SvHeroRarityData> heroRarityList;
    public Dictionary<int, SvHeroEvolutionData> heroEvolutionList;
    public Dictionary<int, SvHeroSkillData> heroSkillList;
    public Dictionary<int, SvQuestData> questList;
    public Dictionary<int, SvShipData> shipList;
    public Dictionary<int, SvLandmarkData> landmarkList;
    public SvMapData[] mapList;
    public SvMapHubData[] mapHubList;
    public SvResCodeData[] resCodeList;
    public SvResourceExchangeData[] cpExchangeList;
    public SvResourceCpRateData[] cpRateList;
    public Dictionary<int, SvUnitSellingData> unitSellingList;
    public Dictionary<int, SvShipObjectData> shipObjectList;
    public Dictionary<int, SvShipCannonData> shipCannonList;
    public Dictionary<int, SvScoutLineupData> scoutLineupList;
    public SvUserLevelData[] userLevelList;
    public SvUnitCommuData[] unitCommuList;
    public SvShopProduct[] shopProductList;
	public SvInAppProductData[] inappProductList;
    /// <summary>
    /// Settings come as an array rather than a dictionary, so looking up a key means scanning every
    /// SvDefine.
    /// </summary>
    public SvDefine[] defineList;
    public SvChatData[] chatList;
    public SvRotationBanner[] bannerList;
    public SvItemTrainingData[] itemTrainingList;
    public SvItemResourceTicketData[] itemResourceTicketList;
};
