/*
 * Defines the formation record: a code name, an initial position and direction, a list of per-ship
 * slots with x/y coordinates, and a list of victory conditions. BtlShipFormationData writes its
 * base key, then its scalars, then each array as an Int32 count followed by the elements, and
 * TextRead reads the same sequence. BtlShipFormationDebugData reuses that layout unchanged.
 * BtlShipPlacementExData is a separate level-keyed record with a quest id, a code name, ship
 * object entries and unit ids.
 */
using System.IO;

//======================================================================
// フォーメーション
//======================================================================
[System.Serializable]
public class BtlShipFormationOneData : BinaryData
{
	public int file_id;
	public int placement_id;
	public float x;
	public float y;
	public BtlShipFormationOneData(){}
	public BtlShipFormationOneData(int _file_id, 
		int _placement_id, 
		float _x, 
		float _y)
	{
		file_id = _file_id;
		placement_id = _placement_id;
		x = _x;
		y = _y;
	}

	/// <summary>
	/// Field order here is the stored layout: two Int32 ids then two floats, matched one for one by
	/// TextRead.
	/// </summary>
	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(file_id);
		tw.WriteInt32(placement_id);
		tw.WriteFloat(x);
		tw.WriteFloat(y);
	}
	public override void TextRead(TextReader tr)
	{
		file_id = tr.ReadInt32();
		placement_id = tr.ReadInt32();
		x = tr.ReadFloat();
		y = tr.ReadFloat();
	}
};
[System.Serializable]
public class BtlShipFormationData : IdRecord
{
	public string code_name;
	public float init_x;
	public float init_y;
	public float init_dir;
	public BtlShipFormationOneData[] ship_formation_one;
	public BtlVictoryConditionData[] victory_conditions;
	public BtlShipFormationData() : base((IdKey)null){}
	public BtlShipFormationData(IdKey _key, 
		string _code_name, 
		float _init_x, 
		float _init_y, 
		float _init_dir, 
		BtlShipFormationOneData[] _ship_formation_one, 
		BtlVictoryConditionData[] _victory_conditions)
		: base(_key)
	{
		code_name = _code_name;
		init_x = _init_x;
		init_y = _init_y;
		init_dir = _init_dir;
		ship_formation_one = _ship_formation_one;
		victory_conditions = _victory_conditions;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteString(code_name);
		tw.WriteFloat(init_x);
		tw.WriteFloat(init_y);
		tw.WriteFloat(init_dir);
		// Both arrays are read for Length, so they must be non-null; a record with no ships still
		// writes a count of 0.
		tw.WriteInt32(ship_formation_one.Length);
		for(int _i = 0; _i < ship_formation_one.Length; _i++)
		{
			ship_formation_one[_i].TextWrite(tw);
		}
		tw.WriteInt32(victory_conditions.Length);
		for(int _i = 0; _i < victory_conditions.Length; _i++)
		{
			victory_conditions[_i].TextWrite(tw);
		}
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		code_name = tr.ReadString();
		init_x = tr.ReadFloat();
		init_y = tr.ReadFloat();
		init_dir = tr.ReadFloat();
		// Each element is created with its parameterless constructor and then filled by its own
		// TextRead, so the element types need a usable default constructor.
		int size = 0;
		size = tr.ReadInt32();
		ship_formation_one = new BtlShipFormationOneData[size];
		for(int _i = 0; _i < size; _i++)
		{
			ship_formation_one[_i] = new BtlShipFormationOneData();
			ship_formation_one[_i].TextRead(tr);
		}
		size = tr.ReadInt32();
		victory_conditions = new BtlVictoryConditionData[size];
		for(int _i = 0; _i < size; _i++)
		{
			victory_conditions[_i] = new BtlVictoryConditionData();
			victory_conditions[_i].TextRead(tr);
		}
	}
};
/// <summary>
/// Adds no fields and overrides no serialization, so it reads and writes exactly the
/// BtlShipFormationData layout.
/// </summary>
[System.Serializable]
public class BtlShipFormationDebugData : BtlShipFormationData
{
	/// <summary>
	/// Implicitly calls the base parameterless constructor, which leaves the key null until
	/// TextRead.
	/// </summary>
	public BtlShipFormationDebugData(){}
	public BtlShipFormationDebugData(IdKey _key, 
		string _code_name, 
		float _init_x, 
		float _init_y, 
		float _init_dir, 
		BtlShipFormationOneData[] _ship_formation_one, 
		BtlVictoryConditionData[] _victory_conditions)
		: base(_key,  _code_name,  _init_x,  _init_y,  _init_dir,  _ship_formation_one, _victory_conditions)
	{}


};
[System.Serializable]
public class BtlShipPlacementExData : LevelRecord
{
	public int quest_id;
	public string code_name;
	public BtlShipObjPlacementOneData[] ship_obj_place_one;
	public int[] unit_id;
	public BtlShipPlacementExData() : base((LevelKey)null){}
	public BtlShipPlacementExData(LevelKey _key, 
		int _quest_id, 
		string _code_name, 
		BtlShipObjPlacementOneData[] _ship_obj_place_one, 
		int[] _unit_id)
		: base(_key)
	{
		key = _key;
		quest_id = _quest_id;
		code_name = _code_name;
		ship_obj_place_one = _ship_obj_place_one;
		unit_id = _unit_id;
	}

	/// <summary>
	/// Unlike BtlShipPlacementData, this layout has no single ship entry and no trailing ex_id, and
	/// quest_id is written before the code name.
	/// </summary>
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(quest_id);
		tw.WriteString(code_name);
		tw.WriteInt32(ship_obj_place_one.Length);
		for(int _i = 0; _i < ship_obj_place_one.Length; _i++)
		{
			ship_obj_place_one[_i].TextWrite(tw);
		}
		tw.WriteInt32(unit_id.Length);
		for(int _i = 0; _i < unit_id.Length; _i++)
		{
			tw.WriteInt32(unit_id[_i]);
		}
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		quest_id = tr.ReadInt32();
		code_name = tr.ReadString();
		// Each array is sized from the count just read, so a count of 0 gives an empty array
		// rather than null.
		int size = tr.ReadInt32();
		ship_obj_place_one = new BtlShipObjPlacementOneData[size];
		for(int _i = 0; _i < size; _i++)
		{
			ship_obj_place_one[_i] = new BtlShipObjPlacementOneData();
			ship_obj_place_one[_i].TextRead(tr);
		}
		size = tr.ReadInt32();
		unit_id = new int[size];
		for(int _i = 0; _i < size; _i++)
		{
			unit_id[_i] = tr.ReadInt32();
		}
	}
};
