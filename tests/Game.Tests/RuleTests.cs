using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Rules the jobs rest on, through the game's own classes: hero list order, request parameter
// encoding, the error kind of a response code, campaign discounts and time display.
public class RuleTests : IDisposable
{
	public RuleTests()
	{
		var data = new BaseData();
		data.heroPersonalList = new Dictionary<int, SvHeroPersonalData>();
		data.mapList = new SvMapData[0];
		// colour rank (SortColor): colour 4 before 3 before 5
		data.heroList = new Dictionary<int, SvHeroData> { { 1, new SvHeroData { color = 4 } }, { 2, new SvHeroData { color = 3 } }, { 3, new SvHeroData { color = 5 } } };
		data.resCodeList = new[] { new SvResCodeData { res = 0, state = 0 }, new SvResCodeData { res = 101, state = 1 }, new SvResCodeData { res = 900, state = 2 } };
		BaseDataManager.SetBaseData(data);
		UserDataManager.SetUserData(new UserData(), false);
	}

	public void Dispose()
	{
		UserDataManager.Clear();
		BaseDataManager.SetBaseData(null);
		TimeManager.ServerTime = 0;
		EngineLoop.Reset();
	}

	static SvUserHeroData Hero(int user_hero_id, int hero_id, int rarity, int level)
	{
		return new SvUserHeroData { user_hero_id = user_hero_id, hero_id = hero_id, rarity = rarity, level = level };
	}

	static long[] Sorted(SortListHero sort, params SvUserHeroData[] heroes)
	{
		var list = new List<SvUserHeroData>(heroes);
		list.Sort(sort.CompareFunc);
		return list.ConvertAll(h => h.user_hero_id).ToArray();
	}

	// --- hero list order (hero roster, compose, sortie) ---

	[Fact]
	public void HeroListByRarityGoesRarityThenLevelThenColourWithUnselectableLast()
	{
		var sort = new SortListHero();
		sort.SortContidition((int)SortListHero.HeroSortCondition.SORT_CONDITION_HERO_RARITY);
		sort.UnableSelectCallback(h => h.user_hero_id == 10);
		Assert.Equal(new long[] { 6, 5, 4, 3, 2, 10 }, Sorted(sort,
			Hero(10, 1, 5, 50),	// the best, but unselectable
			Hero(2, 3, 3, 10), Hero(3, 2, 3, 10), Hero(4, 1, 3, 10),	// ties broken by colour rank
			Hero(5, 1, 3, 20), Hero(6, 1, 4, 1)));
	}

	[Fact]
	public void HeroListByAcquisitionFollowsTheUserHeroIdAlone()
	{
		var sort = new SortListHero();
		sort.SortContidition((int)SortListHero.HeroSortCondition.SORT_CONDITION_HERO_GOT);
		Assert.Equal(new long[] { 1, 2, 3 }, Sorted(sort, Hero(3, 1, 5, 50), Hero(1, 3, 1, 1), Hero(2, 2, 3, 10)));
	}

	// --- request parameters ---

	[Fact]
	public void EncodedRequestParametersDecodeBackOnTheServer()
	{
		string query = "user_id=7&name=a%20b&_tm_=638000000000000000";
		var form = GameServer.DecodeParams("param=" + ServerParamsUtil.Encrypt(query, false));
		Assert.Equal("7", form["user_id"]);
		Assert.Equal("a b", form["name"]);
		Assert.Equal("638000000000000000", form["_tm_"]);
	}

	// --- network errors: which dialog a response code gets ---

	[Fact]
	public void ResponseCodeStateDecidesTheErrorKindAndUnknownOrNoMasterDataIsFatal()
	{
		var manager = new GameObject("webaccess").AddComponent<ServerWebAccessManager>();
		MethodInfo get = typeof(ServerWebAccessManager).GetMethod("GetErrorType", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<int, int> kind = res => (int)get.Invoke(manager, new object[] { res });
		Assert.Equal(1, kind(101));	// normal error dialog
		Assert.Equal(2, kind(900));	// fatal: retry / reboot
		Assert.Equal(2, kind(555));	// not in the list
		BaseDataManager.SetBaseData(null);
		Assert.Equal(2, kind(101));	// no master data yet
	}

	// --- campaigns ---

	[Fact]
	public void CampaignRateCutsTheCostOnlyFromItsStartUntilBeforeItsEnd()
	{
		TimeManager.ServerTime = 1700000000000L;
		long now = TimeManager.CurrentTime;
		var stamina = new SvCampaignData { campaign_id = 7, type = (int)CampaignTypeDef.STAMINA_DISCOUNT_RATE, param1 = 50, start = now - 60000, end = now + 60000 };
		UserDataManager.SetUserCampaign(new[] { stamina });
		Assert.Equal(2, CampaignUtil.GetCost(5, CampaignTypeDef.STAMINA_DISCOUNT_RATE));	// 50 %, rounded down
		Assert.Equal(7, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE));
		Assert.Equal(5, CampaignUtil.GetCost(5, CampaignTypeDef.PVPCOST_DISCOUNT_RATE));	// no campaign of that type

		stamina.end = now;	// ended exactly now
		Assert.Equal(5, CampaignUtil.GetCost(5, CampaignTypeDef.STAMINA_DISCOUNT_RATE));
		Assert.Equal(0, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE));
		stamina.start = now + 1000;	// not yet begun
		stamina.end = now + 60000;
		Assert.Equal(5, CampaignUtil.GetCost(5, CampaignTypeDef.STAMINA_DISCOUNT_RATE));
	}

	// --- tagged label text (icons, colours) ---

	[Fact]
	public void TaggedTextAfterAnIconLabelAndAnUnknownColourKeepsItsWords()
	{
		var label = new GameObject("reward").AddComponent<UICustomLabel>();
		label.SetTagText("<icon=font_gold_icon_32>200");
		Assert.Single(label.m_icons);
		Assert.Equal("HP < 10", label.SetTagText("HP < 10"));	// short: shown as given, no icon left over
		Assert.Equal("<color=red>Storm</color> ahead", StringTagProcessor.Translate("<color=red>Storm</color> ahead"));	// a colour not in the table
	}

	// --- time display (build / recovery timers) ---

	[Fact]
	public void RemainingTimeShowsDaysApartOnlyInTheDayFormats()
	{
		Assert.Equal("1日 01:01:01", TimeUtil.Time2String(90061, TimeUtil.TIME_TYPE.DHHMMSS));
		Assert.Equal("25:01:01", TimeUtil.Time2String(90061, TimeUtil.TIME_TYPE.HHMMSS));
		Assert.Equal("01:01", TimeUtil.Time2String(61, TimeUtil.TIME_TYPE.MMSS));
		Assert.Equal("00:00:00", TimeUtil.Time2String(-5, TimeUtil.TIME_TYPE.HHMMSS));
	}
}
