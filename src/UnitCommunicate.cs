/*
 * Data holder for one unit communication event, with ids, progress, type, dialogue data and an
 * optional quest id.
 */
using UnityEngine;

public class UnitCommunicate
{
	public int 		hero_id;
	public long 	user_hero_id;
	public long 	user_crew_id;
	public int  	crnt_progress;

	public UNIT_COMMU_TYPE 	type;
	public SvUnitCommuData 	serif;
	public string 			drama_name;	// ドラマ終了時に呼ばれるふきだしイベント判断用
    public int?              quest_id;
}
