/*
 * Orders hero icons in a UIGrid. Sort stores the condition, and CompareFunc reads each icon's
 * SvUserHeroData through the virtual GetUserHeroData, which subclasses replace to read heroes from
 * other components. When UnableSelect is true, icons whose IconExtend_UnableSelect component is
 * enabled go after the others. The remaining pairs are ordered by the condition, then by color
 * rank, then by user_hero_id ascending.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクターの並び替えに使用
/// </summary>
public class SortWorkHero : SortWorkBase
{
	/// <summary>
	/// キャラクターのソート条件
	/// </summary>
	public enum HeroSortCondition
	{
		SORT_CONDITION_HERO_GOT,			//　入手順
		SORT_CONDITION_HERO_ID,				//　ID順
		SORT_CONDITION_HERO_TYPE,			//　種類順
		SORT_CONDITION_HERO_LEVEL,			//　レベル順
		SORT_CONDITION_HERO_RARITY,			//　レアリティ順
		SORT_CONDITION_HERO_HP, 			//　HP順
		SORT_CONDITION_HERO_ATTACK,			//　攻撃力順
		SORT_CONDITION_HERO_FIRE_SKILL,		//　砲撃力順
		SORT_CONDITION_HERO_FIRE_INTERVAL,	//　砲撃速度順
	};

	// ソート条件
	public HeroSortCondition m_hero_sort_condition;

	/// <summary>
	/// 選択不可への対応
	/// </summary>
	public bool UnableSelect = true;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="grid">ソート対象のUIグリッド</param>
	public SortWorkHero(UIGrid grid) : base(grid)
	{
	}

	/// <summary>
	/// ソート
	/// </summary>
	/// <param name="condition">ソート条件</param>
	public override void Sort(int condition)
	{
		m_hero_sort_condition = (HeroSortCondition)condition;
		base.Sort(condition);
	}

	/// <summary>
	/// 比較関数(並び替え兼ねている)
	/// </summary>
	protected override int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b )
	{
		if (UnableSelect)
		{
			bool unable_a = GetUnableSelect(a);
			bool unable_b = GetUnableSelect(b);

			// Two unselectable icons compare equal here and no other key is checked, so the grid's
			// sort decides their relative order.
			if (unable_a && unable_b) { return 0; }
			if (unable_a && !unable_b) { return 1; }
			if (!unable_a && unable_b) { return -1; }
		}

		// 比較対象のキャラクターのユーザーデータ
		SvUserHeroData d1 = GetUserHeroData(a);
		SvUserHeroData d2 = GetUserHeroData(b);
		
		// Stat conditions compute d2 minus d1, so larger values come first: atk 120 against 90
		// gives -30, placing the 120 hero ahead. Hero id sorts ascending, type order has no case,
		// and acquisition order returns before the color step.
		switch(m_hero_sort_condition){
			case HeroSortCondition.SORT_CONDITION_HERO_LEVEL:
				if(d1.level != d2.level){ return d2.level - d1.level; }
			break;
			
			case  HeroSortCondition.SORT_CONDITION_HERO_ID:
				if(d1.hero_id != d2.hero_id){ return d1.hero_id - d2.hero_id; }
			break;
			
			case HeroSortCondition.SORT_CONDITION_HERO_RARITY:
				if(d1.rarity != d2.rarity){ return d2.rarity - d1.rarity; }
			break;
			
			case  HeroSortCondition.SORT_CONDITION_HERO_HP:
				if(d1.hp != d2.hp){ return d2.hp - d1.hp; }
			break;
			
			case HeroSortCondition.SORT_CONDITION_HERO_ATTACK:
				if(d1.atk != d2.atk){ return d2.atk - d1.atk; }
			break;
			
			case  HeroSortCondition.SORT_CONDITION_HERO_FIRE_SKILL:
				if(d1.cannon_skill != d2.cannon_skill){ return d2.cannon_skill - d1.cannon_skill; }
			break;
			
			case  HeroSortCondition.SORT_CONDITION_HERO_FIRE_INTERVAL:
				if(d1.cannon_interval != d2.cannon_interval){ return d2.cannon_interval - d1.cannon_interval; }
			break;
			
			// 入手順
			case HeroSortCondition.SORT_CONDITION_HERO_GOT:
				if(d1.user_hero_id > d2.user_hero_id)	return 1;
				if(d1.user_hero_id == d2.user_hero_id)	return 0;
				return -1;
		}
		
		//タイプ分けはすべてのソートで採用
		var color1 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[d1.hero_id].color];
		var color2 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[d2.hero_id].color];
	    
	    if(color1 == color2){
			if(d1.user_hero_id > d2.user_hero_id)	return 1;
			if(d1.user_hero_id == d2.user_hero_id)	return 0;
			return -1;
	    }
	    return color1 - color2;
	}
	
	/// <summary>
	/// キャラクター情報を得る
	/// </summary>
	/// <returns>キャラクター情報</returns>
	protected virtual SvUserHeroData GetUserHeroData(UnityEngine.Transform t)
	{
		HeroIcon component = t.GetComponent<HeroIcon>();
		if (component != null)
		{
			return component.UserData;
		}
		return null;
	}
	
	/// <summary>
	/// 選択不可への対応用
	/// </summary>
	protected bool GetUnableSelect(Transform t)
	{
		var component = t.GetComponent<IconExtend_UnableSelect>();
		// Unity's Object truth test counts a missing component as selectable, and a disabled one
		// counts as selectable too.
		return component && component.enabled;
	}
}
