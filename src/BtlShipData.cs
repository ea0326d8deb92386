/*
 * Defines the serialized ship placement record for a level: one ship entry, a list of ship object
 * entries and a list of unit ids. Each class writes its fields in a fixed order through TextWrite,
 * and TextRead reads them back in that same order, so the two methods must change together. Nested
 * entries delegate to their own TextWrite and TextRead. Arrays are stored as an Int32 count
 * followed by that many elements.
 */
using System.IO;

//======================================================================
// 船データ
//======================================================================
[System.Serializable]
public class BtlShipPlacementOneData : BinaryData
{
	public int ship_id;
	public int lv;
	public BtlShipPlacementOneData(){}
	public BtlShipPlacementOneData(int _ship_id, 
		int _lv)
	{
		ship_id = _ship_id;
		lv = _lv;
	}

	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(ship_id);
		tw.WriteInt32(lv);
	}
	public override void TextRead(TextReader tr)
	{
		ship_id = tr.ReadInt32();
		lv = tr.ReadInt32();
	}
};
[System.Serializable]
public class BtlShipObjPlacementOneData : BinaryData
{
	public int ship_obj_id;
	public int lv;
	public BtlShipObjPlacementOneData(){}
	public BtlShipObjPlacementOneData(int _ship_obj_id, 
		int _lv)
	{
		ship_obj_id = _ship_obj_id;
		lv = _lv;
	}

	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(ship_obj_id);
		tw.WriteInt32(lv);
	}
	public override void TextRead(TextReader tr)
	{
		ship_obj_id = tr.ReadInt32();
		lv = tr.ReadInt32();
	}
};
[System.Serializable]
public class BtlShipPlacementData : LevelRecord
{
	public string set_name;
	public string template_id;
	public string code_name;
	public BtlShipPlacementOneData ship_place_one;
	public BtlShipObjPlacementOneData[] ship_obj_place_one;
	public int[] unit_id;
	public int ex_id;
	/// <summary>
	/// The parameterless constructor passes a null key, and base.TextRead later fills the key from
	/// the stream.
	/// </summary>
	public BtlShipPlacementData() : base((LevelKey)null){}
	public BtlShipPlacementData(LevelKey _key, 
		string _set_name, 
		string _template_id, 
		string _code_name, 
		BtlShipPlacementOneData _ship_place_one, 
		BtlShipObjPlacementOneData[] _ship_obj_place_one, 
		int[] _unit_id, 
		int _ex_id)
		: base(_key)
	{
		set_name = _set_name;
		template_id = _template_id;
		code_name = _code_name;
		ship_place_one = _ship_place_one;
		ship_obj_place_one = _ship_obj_place_one;
		unit_id = _unit_id;
		ex_id = _ex_id;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteString(set_name);
		tw.WriteString(template_id);
		tw.WriteString(code_name);
		// ship_place_one and both arrays are dereferenced without checks, so they must be non-null
		// before writing; an empty array writes only a count of 0.
		ship_place_one.TextWrite(tw);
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
		tw.WriteInt32(ex_id);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		set_name = tr.ReadString();
		template_id = tr.ReadString();
		code_name = tr.ReadString();
		// Reading rebuilds every nested object and array from scratch, sizing each array from the
		// count just read; a count of 0 yields an empty array, not null.
		int size = 0;
		ship_place_one = new BtlShipPlacementOneData();
		ship_place_one.TextRead(tr);
		size = tr.ReadInt32();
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
		ex_id = tr.ReadInt32();
	}
};
