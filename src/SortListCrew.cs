/*
 * Compares two SvUserCrewData records for a crew list sort. Sort only stores the condition, and
 * the caller passes CompareFunc to its own sort routine. Each stat condition puts higher values
 * first. On a tie it falls back to crew type ascending and then user_crew_id descending.
 */
using UnityEngine;

public class SortListCrew
{
	public CrewSortCondition m_crew_sort_condition;

	public enum CrewSortCondition
	{
		SORT_CONDITTON_CREW_GOT,	//	入手順
		SORT_CONDITION_CREW_TYPE,	//	タイプ順
		SORT_CONDITION_CREW_LEVEL,	//	レベル順
		SORT_CONDITION_CREW_RARITY,	//	レアリティ順
		SORT_CONDITION_CREW_HP,		//	Hp順
		SORT_CONDITION_CREW_ATTACK,	//	攻撃力順
		SORT_CONDITION_CREW_FIRE_SKILL,	//	火力順
		SORT_CONDITION_CREW_FIRE_INTERVAL,	//	砲撃速度順
		
	}
	public SortListCrew() 
	{
	}

	public virtual void Sort(int condition)
	{
		m_crew_sort_condition = (CrewSortCondition)condition;
	}

	public virtual int CompareFunc(SvUserCrewData a, SvUserCrewData b )
	{
		// Type order has no case, so it uses only the fallback. At level order, levels 5 and 3
		// give 3 minus 5, which is negative, so the level-5 crew comes first.
		switch(m_crew_sort_condition){
			
			case CrewSortCondition.SORT_CONDITION_CREW_LEVEL:
				if(a.level != b.level){ return b.level - a.level; }
				break;
				
			case CrewSortCondition.SORT_CONDITION_CREW_RARITY:
				if(a.rarity != b.rarity){ return b.rarity - a.rarity; }
				break;
				
			case CrewSortCondition.SORT_CONDITION_CREW_HP:
				if(a.hp != b.hp){ return b.hp - a.hp; }
				break;
				
			case CrewSortCondition.SORT_CONDITION_CREW_ATTACK:
				if(a.atk != b.atk){ return b.atk - a.atk; }
				break;
			
			// 入手順
			case CrewSortCondition.SORT_CONDITTON_CREW_GOT:
				if(b.user_crew_id > a.user_crew_id)	return 1;
				if(b.user_crew_id == a.user_crew_id)return 0;
				
				return -1;
				
			case CrewSortCondition.SORT_CONDITION_CREW_FIRE_SKILL:
				if(a.cannon_skill != b.cannon_skill){ return b.cannon_skill - a.cannon_skill; }
				break;
			
			case CrewSortCondition.SORT_CONDITION_CREW_FIRE_INTERVAL:
				if(a.cannon_interval != b.cannon_interval){ return b.cannon_interval- a.cannon_interval; }
				break;
		}
		
		// タイプ分けはすべてのソートで採用
		var color1 = BaseDataManager.GetBaseData().crewList[a.crew_id].crew_type_id;
		var color2 = BaseDataManager.GetBaseData().crewList[b.crew_id].crew_type_id;
		
		if(color1 == color2){
			if(b.user_crew_id > a.user_crew_id)	return 1;
			if(b.user_crew_id == a.user_crew_id)return 0;
			return -1;
		}
		return color1 - color2;
	}
	
	private SvUserCrewData GetUsetCrewData(Transform t)
	{
		// Returns the icon's UserData, or null when the Transform has no CrewIcon.
		CrewIcon component = t.GetComponent<CrewIcon>();
		if (component != null)
		{
			return component.UserData;
		}
		return null;
	}
}
