/*
 * Per-attribute record with two float arrays, for attack and recovery power, and four resource
 * name strings. Each array is written as an Int32 count followed by its floats, then the four
 * strings follow in a fixed order; TextRead reads the same sequence.
 */
using System.IO;

//======================================================================
// 属性タイプごとの有利・不利データ
//======================================================================
[System.Serializable]
public class ColorTypeData : IdRecord
{
	public float[] attack_power;
	public float[] recovery_power;
	public string ship_icon_frame_name;
	public string hero_icon_frame_name;
	public string level_deco_tex_name;
	public string sortie_ship_select_name;
	public ColorTypeData() : base((IdKey)null){}
	public ColorTypeData(int _id, 
		float[] _attack_power, 
		float[] _recovery_power, 
		string _ship_icon_frame_name, 
		string _hero_icon_frame_name, 
		string _level_deco_tex_name, 
		string _sortie_ship_select_name)
		: base(new IdKey(_id))
	{
		attack_power = _attack_power;
		recovery_power = _recovery_power;
		ship_icon_frame_name = _ship_icon_frame_name;
		hero_icon_frame_name = _hero_icon_frame_name;
		level_deco_tex_name = _level_deco_tex_name;
		sortie_ship_select_name = _sortie_ship_select_name;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		// Both arrays must be non-null because their Length is read. Their lengths are stored
		// separately, so the two arrays may differ in size.
		tw.WriteInt32(attack_power.Length);
		for(int _i = 0; _i < attack_power.Length; _i++)
		{
			tw.WriteFloat(attack_power[_i]);
		}
		tw.WriteInt32(recovery_power.Length);
		for(int _i = 0; _i < recovery_power.Length; _i++)
		{
			tw.WriteFloat(recovery_power[_i]);
		}
		tw.WriteString(ship_icon_frame_name);
		tw.WriteString(hero_icon_frame_name);
		tw.WriteString(level_deco_tex_name);
		tw.WriteString(sortie_ship_select_name);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		int size = 0;
		// Each array is sized from its own count. A count of 0 gives an empty array, and the next
		// value read is then the following count or string.
		size = tr.ReadInt32();
		attack_power = new float[size];
		for(int _i = 0; _i < size; _i++)
		{
			attack_power[_i] = tr.ReadFloat();
		}
		size = tr.ReadInt32();
		recovery_power = new float[size];
		for(int _i = 0; _i < size; _i++)
		{
			recovery_power[_i] = tr.ReadFloat();
		}
		ship_icon_frame_name = tr.ReadString();
		hero_icon_frame_name = tr.ReadString();
		level_deco_tex_name = tr.ReadString();
		sortie_ship_select_name = tr.ReadString();
	}
};
