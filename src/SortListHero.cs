/*
 * Compares two SvUserHeroData records for a hero list sort, using a condition set through
 * SortContidition. An optional callback marks heroes that cannot be selected, and these go after
 * all selectable ones. Two such heroes compare equal without any further key. Selectable heroes
 * are ordered by the condition, then by a color rank from SortColor.COLOR_TYPE_ORDER, then by
 * user_hero_id ascending.
 */
using System;

/// <summary>
/// キャラクターの並び替えに使用
/// </summary>
public class SortListHero
{
	public enum HeroSortCondition
	{
		SORT_CONDITION_HERO_RARITY,			//　レアリティ順
		SORT_CONDITION_HERO_GOT,			//　入手順
		SORT_CONDITION_HERO_ID,
		SORT_CONDITION_HERO_TYPE,			//　種類順
		SORT_CONDITION_HERO_LEVEL,			//　レベル順
		
		SORT_CONDITION_HERO_HP, 			//　HP順

		SORT_CONDITION_HERO_ATTACK,			//　攻撃力順

		SORT_CONDITION_HERO_FIRE_SKILL,		//　砲撃力順

		SORT_CONDITION_HERO_FIRE_INTERVAL,	//　砲撃速度順

		
	}

	/// <summary>
	/// Holds the enum's first value, rarity order, until SortContidition is called.
	/// </summary>
	private HeroSortCondition m_hero_sort_condition;
	private Func<SvUserHeroData, bool> m_unable_select_callback;

	public SortListHero()
	{
	}

	public void SortContidition(int condition)
	{
		m_hero_sort_condition = (HeroSortCondition)condition;
	}

	public void UnableSelectCallback(Func<SvUserHeroData, bool> unable_select_callback)
	{
		m_unable_select_callback = unable_select_callback;
	}

	// 必要な情報を比較する関数(並びも兼ねている)
	public virtual int CompareFunc(SvUserHeroData hero_a, SvUserHeroData hero_b )
	{
		bool unable_a = GetUnableSelect(hero_a);
		bool unable_b = GetUnableSelect(hero_b);

		if (unable_a && unable_b) { return 0; }
		if (unable_a && !unable_b) { return 1; }
		if (!unable_a && unable_b) { return -1; }
		
		// Stat conditions put higher values first, and hero id sorts ascending. Rarity breaks its
		// own tie by level before it reaches color. Type order has no case and uses only the color
		// step, while acquisition order returns directly.
		switch (m_hero_sort_condition)
		{
			case HeroSortCondition.SORT_CONDITION_HERO_LEVEL:
				if (hero_a.level != hero_b.level) { return hero_b.level - hero_a.level; }
				break;
			case  HeroSortCondition.SORT_CONDITION_HERO_ID:
				if (hero_a.hero_id != hero_b.hero_id) { return hero_a.hero_id - hero_b.hero_id; }
				break;
			case HeroSortCondition.SORT_CONDITION_HERO_RARITY:
				// レアリティ > レベル > 色
				if (hero_a.rarity != hero_b.rarity) { return hero_b.rarity - hero_a.rarity; }
				if (hero_a.level != hero_b.level) { return hero_b.level - hero_a.level; }
				break;
			case  HeroSortCondition.SORT_CONDITION_HERO_HP:
				if (hero_a.hp != hero_b.hp){ return hero_b.hp - hero_a.hp; }
				break;
			case HeroSortCondition.SORT_CONDITION_HERO_ATTACK:
				if (hero_a.atk != hero_b.atk) { return hero_b.atk - hero_a.atk; }
				break;
			case  HeroSortCondition.SORT_CONDITION_HERO_FIRE_SKILL:
				if (hero_a.cannon_skill != hero_b.cannon_skill) { return hero_b.cannon_skill - hero_a.cannon_skill; }
				break;
			case  HeroSortCondition.SORT_CONDITION_HERO_FIRE_INTERVAL:
				if (hero_a.cannon_interval != hero_b.cannon_interval){ return hero_b.cannon_interval - hero_a.cannon_interval; }
				break;
			// 入手順
			case HeroSortCondition.SORT_CONDITION_HERO_GOT:
				if (hero_a.user_hero_id > hero_b.user_hero_id)	{ return 1; }
				if (hero_a.user_hero_id == hero_b.user_hero_id)	{ return 0; }
				return -1;
		}

		// The hero's color indexes the rank table: color 4 gives rank 1 and color 0 gives rank 6,
		// so color 4 heroes come before color 0 heroes.
		int color1 = SortColor.COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color];
		int color2 = SortColor.COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color];
		if (color1 == color2)
		{
			if (hero_a.user_hero_id > hero_b.user_hero_id){ return 1; }
			if (hero_a.user_hero_id == hero_b.user_hero_id){ return 0; }
			
			return -1;
		}
		
		return color1 - color2;
	}

	protected bool GetUnableSelect(SvUserHeroData data)
	{
		// With no callback registered, every hero counts as selectable.
		if (null != m_unable_select_callback)
		{
			return m_unable_select_callback(data);
		}

		return false;
	}
}
