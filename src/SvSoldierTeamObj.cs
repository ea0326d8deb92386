/*
 * Plain data holders: a team pairs one hero with its crew array, and a formation groups teams
 * under an area and ship placement.
 */
using UnityEngine;

/// <summary>
///	Ｓｖ隊のシングルデータ
/// </summary>
public class SvSoldierTeamObj
{
	public SvUserHeroData	hero;
	public SvUserCrewData[] crew_list;
}

/// <summary>
///	Ｓｖフォーメーションデータ
/// </summary>
public class SvSoldierFormation
{
	public int area_id;
	public int ship_placement_id;
	public SvSoldierTeamObj[] soldiers;
}
