/*
 * Defines battle unit data: a per-unit record of id, level, AI type, rarity, HP, attack and ship
 * attack multipliers, and a level-keyed record of one leader plus a list of followers. Each
 * TextRead reads exactly the values its TextWrite emits, in the same order.
 */
using System.IO;

//======================================================================
// バトル用ユニットデータ
//======================================================================
[System.Serializable]
public class BtlUnitOneData : BinaryData
{
	public int id;
	public int lv;
	public int ai_type;
	public int rarity;
	public int hp;
	public int atk;
	public float ship_atk_power;
	public float ship_atk_speed;
	public SvUserHeroData user_hero_data;
	public BtlUnitOneData(){}
	/// <summary>
	/// These defaults apply only to units built in code; units loaded through TextRead take every
	/// value from the stream.
	/// </summary>
	public BtlUnitOneData(int _id, 
		int _lv, 
		int _ai_type = 1, 
		int _rarity = 1, 
		int _hp = 0, 
		int _atk = 100, 
		float _ship_atk_power = 1.0f, 
		float _ship_atk_speed = 1.0f, 
		SvUserHeroData _user_hero_data = null)
	{
		id = _id;
		lv = _lv;
		ai_type = _ai_type;
		rarity = _rarity;
		hp = _hp;
		atk = _atk;
		ship_atk_power = _ship_atk_power;
		ship_atk_speed = _ship_atk_speed;
		user_hero_data = _user_hero_data;
	}

	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32(id);
		tw.WriteInt32(lv);
		tw.WriteInt32(ai_type);
		tw.WriteInt32(rarity);
		tw.WriteInt32(hp);
		tw.WriteInt32(atk);
		tw.WriteFloat(ship_atk_power);
		// user_hero_data is not part of the stream, so it never survives a write and read.
		tw.WriteFloat(ship_atk_speed);
	}
	public override void TextRead(TextReader tr)
	{
		id = tr.ReadInt32();
		lv = tr.ReadInt32();
		ai_type = tr.ReadInt32();
		rarity = tr.ReadInt32();
		hp = tr.ReadInt32();
		atk = tr.ReadInt32();
		ship_atk_power = tr.ReadFloat();
		ship_atk_speed = tr.ReadFloat();
		// Set to null so that an object read into again does not keep hero data from before the
		// read.
		user_hero_data = null;
	}
};
[System.Serializable]
public class BtlUnitData : LevelRecord
{
	public BtlUnitOneData unit_leader;
	public BtlUnitOneData[] unit_follower;
	public BtlUnitData() : base((LevelKey)null){}
	public BtlUnitData(LevelKey _key, 
		BtlUnitOneData _unit_leader, 
		BtlUnitOneData[] _unit_follower)
		: base(_key)
	{
		unit_leader = _unit_leader;
		unit_follower = _unit_follower;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		// unit_leader is written with no count or null flag, so it must be set. The followers come
		// next as an Int32 count and that many entries.
		unit_leader.TextWrite(tw);
		tw.WriteInt32(unit_follower.Length);
		for(int _i = 0;  _i < unit_follower.Length; _i++)
		{
			unit_follower[_i].TextWrite(tw);
		}
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		unit_leader = new BtlUnitOneData();
		unit_leader.TextRead(tr);
		int size = tr.ReadInt32();
		unit_follower = new BtlUnitOneData[size];
		for(int _i = 0;  _i < size; _i++)
		{
			unit_follower[_i] = new BtlUnitOneData();
			unit_follower[_i].TextRead(tr);
		}
	}
};
