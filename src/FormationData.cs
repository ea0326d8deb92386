/*
 * Turns a battle formation table entry into an array of SvShipAllData, one per slot whose file_id
 * and placement_id are both above -1, filling in position, ship objects and soldier teams from the
 * placement, level and unit tables. ConvertShipAllData walks the slots and calls
 * ConvertPlacementData for each kept one. ConvertPlacementData sizes the objdata and soldiers
 * arrays up front with the counting helpers. It then fills them through ConvertShipObject,
 * ConvertShipObjPlacementOneData and ConvertSoldierPlacementOneData, which share a running index
 * passed by ref. Each counting helper uses the same filter as the loop that fills the matching
 * array, so the arrays come out exactly full.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FormationData
{
	private const int SHIPOBJ_LV_COEFFICIENT = 3;

	/// <summary>
	/// Uses the same test as ConvertShipAllData, so this count equals the number of entries it
	/// fills.
	/// </summary>
	private static int GetShipCount(BtlShipFormationOneData[] formations)
	{
		int count = 0;
		foreach (BtlShipFormationOneData btlShipFormationOneData in formations)
		{
			if (btlShipFormationOneData.file_id > -1 && btlShipFormationOneData.placement_id > -1)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Gathers the distinct positive object ids listed across levels 1 through level, in first-seen
	/// order; e.g. level 2 with lists {5,0} and {5,7} gives {5,7}. A level of 0 or less yields an
	/// empty array.
	/// </summary>
	private static int[] GetShipObjectIDs(int ship_id, int level)
	{
		List<int> ids = new List<int>();
		for (int i = 1; i <= level; i++)
		{
			SvShipLevelData svShipLevelData = BaseDataManager.GetSvShipLevelData(ship_id, i);
			foreach (int obj_id in svShipLevelData.obj_list)
			{
				if (obj_id > 0)
				{
					if (!ids.Contains(obj_id))
					{
						ids.Add(obj_id);
					}
				}
			}
		}
		return ids.ToArray();
	}

	/// <summary>
	/// Counts entries with a positive ship_obj_id, matching the filter in
	/// ConvertShipObjPlacementOneData.
	/// </summary>
	private static int GetShipObjectCount(BtlShipObjPlacementOneData[] objects)
	{
		int count = 0;
		foreach (BtlShipObjPlacementOneData btlShipObjPlacementOneData in objects)
		{
			if (0 < btlShipObjPlacementOneData.ship_obj_id)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts non-negative ids, so 0 counts as a unit here, unlike the positive-id tests for
	/// objects and followers; this matches ConvertSoldierPlacementOneData.
	/// </summary>
	private static int GetUnitCount(int[] units)
	{
		int count = 0;
		foreach (int unit_id in units)
		{
			if (unit_id >= 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts followers with a positive id, used to size crew_list before it is filled.
	/// </summary>
	private static int GetFollowerCount(BtlUnitOneData[] followers)
	{
		int count = 0;
		foreach (BtlUnitOneData btlUnitOneData in followers)
		{
			if (0 < btlUnitOneData.id)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Discards the formation's start position and direction.
	/// </summary>
	public static SvShipAllData[] ConvertShipAllData(int id)
	{
		Vector3 init_pos = Vector3.zero;
		float init_dir = 0f;
		return FormationData.ConvertShipAllData(ref init_pos, ref init_dir, id);
	}

	/// <summary>
	/// Looks up the formation by id and discards the per-ship placement file and placement ids.
	/// </summary>
	public static SvShipAllData[] ConvertShipAllData(ref Vector3 init_pos, ref float init_dir, int id)
	{
		int[] placement_file_ids = null;
		int[] placement_ids = null;
		BtlShipFormationData data = DataTableManager.GetData<BtlShipFormationData>(id);
		return FormationData.ConvertShipAllData(ref init_pos, ref init_dir, ref placement_file_ids, ref placement_ids, data);
	}

	/// <summary>
	/// Writes the formation start point into init_pos, with init_x on x, init_y on z and y at 0. It
	/// returns the ships together with their file and placement ids in parallel arrays of the same
	/// length.
	/// </summary>
	public static SvShipAllData[] ConvertShipAllData(ref Vector3 init_pos, ref float init_dir, ref int[] placemnet_file_id, ref int[] placemnet_id, BtlShipFormationData formation)
	{
		init_pos = Vector3.zero;
		init_pos.x = formation.init_x;
		init_pos.y = 0f;
		init_pos.z = formation.init_y;
		init_dir = formation.init_dir;
		// Arrays are sized from the filtered count, so skipped slots leave no gaps; idx advances
		// only on kept slots.
		SvShipAllData[] ships = new SvShipAllData[FormationData.GetShipCount(formation.ship_formation_one)];
		placemnet_file_id = new int[ships.Length];
		placemnet_id = new int[ships.Length];
		int idx = 0;
		foreach (BtlShipFormationOneData btlShipFormationOneData in formation.ship_formation_one)
		{
			if (btlShipFormationOneData.file_id > -1 && btlShipFormationOneData.placement_id > -1)
			{
				ships[idx] = FormationData.ConvertPlacementData(btlShipFormationOneData);
				placemnet_file_id[idx] = btlShipFormationOneData.file_id;
				placemnet_id[idx] = btlShipFormationOneData.placement_id;
				idx++;
			}
		}
		return ships;
	}

	/// <summary>
	/// Fetches the placement record by the slot's file and placement id and places the ship at the
	/// slot's x and y.
	/// </summary>
	public static SvShipAllData ConvertPlacementData(BtlShipFormationOneData one)
	{
		BtlShipPlacementData levelData = DataTableManager.GetLevelData<BtlShipPlacementData>(one.file_id, one.placement_id);
		return FormationData.ConvertPlacementData(levelData, one.x, one.y);
	}

	public static SvShipAllData ConvertPlacementData(BtlShipPlacementData placement, float x, float y)
	{
		SvShipAllData svShipAllData = new SvShipAllData();
		BtlShipPlacementExData btlShipPlacementExData = null;
		// With no placement record, the result keeps its default fields, with objdata and soldiers
		// left null.
		if (placement == null)
		{
			return svShipAllData;
		}
		// Extra data is read from the placement's own file, and only when ex_id is positive.
		if (placement.ex_id > 0)
		{
			btlShipPlacementExData = DataTableManager.GetLevelData<BtlShipPlacementExData>(placement.key.id, placement.ex_id);
		}
		int ship_id = placement.ship_place_one.ship_id;
		int ship_level = placement.ship_place_one.lv;
		svShipAllData.ship_id = ship_id;
		svShipAllData.level = ship_level;
		svShipAllData.pos_x = x;
		svShipAllData.pos_y = y;
		svShipAllData.is_building = 0;
		int[] shipObjectIDs = FormationData.GetShipObjectIDs(svShipAllData.ship_id, svShipAllData.level);
		// Object slots are the distinct unlocked ids plus the positive extra entries; e.g. 3
		// unlocked ids and 2 extra entries give 5 slots.
		int obj_count = shipObjectIDs.Length;
		if (btlShipPlacementExData != null)
		{
			obj_count += FormationData.GetShipObjectCount(btlShipPlacementExData.ship_obj_place_one);
		}
		svShipAllData.objdata = new SvShipObjectOne[obj_count];
		int start_idx = 0;
		// Unlocked objects get level ship_level * 3, e.g. ship level 4 gives 12, and indices from
		// 0; start_idx then points past them.
		FormationData.ConvertShipObject(ref svShipAllData, ref start_idx, shipObjectIDs, ship_level * 3, 0);
		if (btlShipPlacementExData != null)
		{
			// Extra objects follow in objdata, with indices offset by the unlocked-id count so
			// both groups share one index sequence.
			FormationData.ConvertShipObjPlacementOneData(ref svShipAllData, ref start_idx, btlShipPlacementExData.ship_obj_place_one, shipObjectIDs.Length);
		}
		int soldier_count = FormationData.GetUnitCount(placement.unit_id);
		if (btlShipPlacementExData != null)
		{
			soldier_count += FormationData.GetUnitCount(btlShipPlacementExData.unit_id);
		}
		svShipAllData.soldiers = new SvSoldierTeamObj[soldier_count];
		// The fill restarts at 0 because soldiers is a separate array. Base units come first, then
		// extra units, both read from the placement's file.
		start_idx = 0;
		int unit_file_idx = placement.key.id;
		FormationData.ConvertSoldierPlacementOneData(ref svShipAllData, ref start_idx, placement.unit_id, unit_file_idx);
		if (btlShipPlacementExData != null)
		{
			FormationData.ConvertSoldierPlacementOneData(ref svShipAllData, ref start_idx, btlShipPlacementExData.unit_id, unit_file_idx);
		}
		return svShipAllData;
	}

	/// <summary>
	/// Fills objdata from count onward with hp fixed at 0 and atk at 100. Each index is start_idx
	/// plus the entry's position in the source array, so skipped entries leave gaps in the
	/// numbering. The caller must have sized objdata.
	/// </summary>
	public static void ConvertShipObjPlacementOneData(ref SvShipAllData all, ref int count, BtlShipObjPlacementOneData[] ship_obj_place_one, int start_idx)
	{
		for (int i = 0; i < ship_obj_place_one.Length; i++)
		{
			if (0 < ship_obj_place_one[i].ship_obj_id)
			{
				all.objdata[count] = new SvShipObjectOne();
				all.objdata[count].level = ship_obj_place_one[i].lv;
				all.objdata[count].obj_id = ship_obj_place_one[i].ship_obj_id;
				all.objdata[count].hp = 0;
				all.objdata[count].atk = 100;
				all.objdata[count].index = start_idx + i;
				count++;
			}
		}
	}

	/// <summary>
	/// For each non-negative id, loads the unit from unit_file_idx and builds a team: the leader
	/// becomes the hero and positive-id followers become crew. user_hero_id is set to 1 for every
	/// team. count ends just past the last team written.
	/// </summary>
	public static void ConvertSoldierPlacementOneData(ref SvShipAllData all, ref int count, int[] unit_id, int unit_file_idx)
	{
		foreach (int id in unit_id)
		{
			if (id >= 0)
			{
				BtlUnitData levelData = DataTableManager.GetLevelData<BtlUnitData>(unit_file_idx, id);
				all.soldiers[count] = new SvSoldierTeamObj();
				all.soldiers[count].hero = new SvUserHeroData();
				all.soldiers[count].hero.hero_id = levelData.unit_leader.id;
				all.soldiers[count].hero.user_hero_id = 1L;
				all.soldiers[count].hero.level = levelData.unit_leader.lv;
				all.soldiers[count].hero.hp = levelData.unit_leader.hp;
				all.soldiers[count].hero.atk = levelData.unit_leader.atk;
				all.soldiers[count].hero.ai_type = levelData.unit_leader.ai_type;
				all.soldiers[count].crew_list = new SvUserCrewData[FormationData.GetFollowerCount(levelData.unit_follower)];
				int crew_idx = 0;
				foreach (BtlUnitOneData btlUnitOneData in levelData.unit_follower)
				{
					if (0 < btlUnitOneData.id)
					{
						all.soldiers[count].crew_list[crew_idx] = new SvUserCrewData();
						all.soldiers[count].crew_list[crew_idx].crew_id = btlUnitOneData.id;
						all.soldiers[count].crew_list[crew_idx].level = btlUnitOneData.lv;
						all.soldiers[count].crew_list[crew_idx].hp = btlUnitOneData.hp;
						all.soldiers[count].crew_list[crew_idx].atk = btlUnitOneData.atk;
						crew_idx++;
					}
				}
				count++;
			}
		}
	}

	/// <summary>
	/// Takes hp and atk from the object level table. Each index is start_idx plus the position in
	/// ship_obj_ids.
	/// </summary>
	public static void ConvertShipObject(ref SvShipAllData all, ref int count, int[] ship_obj_ids, int level, int start_idx)
	{
		for (int i = 0; i < ship_obj_ids.Length; i++)
		{
			int obj_id = ship_obj_ids[i];
			if (0 < obj_id)
			{
				SvShipObjectLevelData svShipObjectLevelData = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
				all.objdata[count] = new SvShipObjectOne();
				all.objdata[count].level = level;
				all.objdata[count].obj_id = obj_id;
				all.objdata[count].hp = svShipObjectLevelData.hp;
				all.objdata[count].atk = svShipObjectLevelData.atk;
				all.objdata[count].index = start_idx + i;
				count++;
			}
		}
	}
}
