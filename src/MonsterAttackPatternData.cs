/*
 * Attack pattern record for a ship: a list of weapon ids, a special weapon id with its time, and
 * an intro sound id with its time. The weapon list is stored as an Int32 count and that many ids,
 * before the scalar fields.
 */
using System.IO;

//======================================================================
// 船の攻撃パターン
//======================================================================
[System.Serializable]
public class MonsterAttackPatternData : IdRecord
{
	public int[] weapon_id;
	public int sp_weapon_id;
	public int sp_time;
	public string intro_se_id;
	public int intro_se_time;
	public MonsterAttackPatternData() : base((IdKey)null){}
	public MonsterAttackPatternData(int _id, 
		int[] _weapon_id, 
		int _sp_weapon_id, 
		int _sp_time, 
		string _intro_se_id, 
		int _intro_se_time)
		: base(new IdKey(_id))
	{
		weapon_id = _weapon_id;
		sp_weapon_id = _sp_weapon_id;
		sp_time = _sp_time;
		intro_se_id = _intro_se_id;
		intro_se_time = _intro_se_time;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		// weapon_id must be non-null. An empty list still writes its count of 0, so the reader
		// stays aligned.
		tw.WriteInt32(weapon_id.Length);
		for(int _i = 0; _i < weapon_id.Length; _i++)
		{
			tw.WriteInt32(weapon_id[_i]);
		}
		tw.WriteInt32(sp_weapon_id);
		tw.WriteInt32(sp_time);
		tw.WriteString(intro_se_id);
		tw.WriteInt32(intro_se_time);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		int size = tr.ReadInt32();
		weapon_id = new int[size];
		for(int _i = 0; _i < size; _i++)
		{
			weapon_id[_i] = tr.ReadInt32();
		}
		sp_weapon_id = tr.ReadInt32();
		sp_time = tr.ReadInt32();
		intro_se_id = tr.ReadString();
		intro_se_time = tr.ReadInt32();
	}
};
