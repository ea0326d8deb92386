/*
 * Status change record with timing, effect, attack id, change type, value, target, priority,
 * stacking and buff settings. Three shorts come first as Int16 values, followed by ints, enums
 * stored as Int32 and one float, all after the base id key. TextRead reads them back in the same
 * order.
 */
using System.IO;

//======================================================================
// エフェクト/サウンド/状態変化生成
//======================================================================
[System.Serializable]
public class StatusChangeData : IdRecord
{
	public short damage_gap;
	public short time;
	public short wait_time;
	public int eff_play;
	public int at_id;
	public STATUS_CHANGE_TYPE st_type;
	public float val;
	public BTL_TGT_TYPE btl_tgt_type;
	public int prio;
	public STATUS_CHANGE_TARGET_TYPE st_tgt_type;
	public STATUS_CHANGE_SAME_TYPE multiple;
	public int buff_debuff;
	public int use_coef;
	public StatusChangeData() : base((IdKey)null){}
	public StatusChangeData(int _id, 
		short _damage_gap, 
		short _time, 
		short _wait_time, 
		int _eff_play, 
		int _at_id, 
		STATUS_CHANGE_TYPE _st_type, 
		float _val, 
		BTL_TGT_TYPE _btl_tgt_type, 
		int _prio, 
		STATUS_CHANGE_TARGET_TYPE _st_tgt_type, 
		STATUS_CHANGE_SAME_TYPE _multiple, 
		int _buff_debuff, 
		int _use_coef)
		: base(new IdKey(_id))
	{
		damage_gap = _damage_gap;
		time = _time;
		wait_time = _wait_time;
		eff_play = _eff_play;
		at_id = _at_id;
		st_type = _st_type;
		val = _val;
		btl_tgt_type = _btl_tgt_type;
		prio = _prio;
		st_tgt_type = _st_tgt_type;
		multiple = _multiple;
		buff_debuff = _buff_debuff;
		use_coef = _use_coef;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		// The first three fields are Int16, so they take a narrower read than the Int32 fields
		// that follow; writing them as Int32 would misalign everything after them.
		tw.WriteInt16(damage_gap);
		tw.WriteInt16(time);
		tw.WriteInt16(wait_time);
		tw.WriteInt32(eff_play);
		tw.WriteInt32(at_id);
		tw.WriteInt32((int)st_type);
		// val is the only float in the record, sitting between st_type and btl_tgt_type.
		tw.WriteFloat(val);
		tw.WriteInt32((int)btl_tgt_type);
		tw.WriteInt32(prio);
		tw.WriteInt32((int)st_tgt_type);
		tw.WriteInt32((int)multiple);
		tw.WriteInt32(buff_debuff);
		tw.WriteInt32(use_coef);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		damage_gap = tr.ReadInt16();
		time = tr.ReadInt16();
		wait_time = tr.ReadInt16();
		eff_play = tr.ReadInt32();
		at_id = tr.ReadInt32();
		// Enums are cast back from raw ints without range checks.
		st_type = (STATUS_CHANGE_TYPE)tr.ReadInt32();
		val = tr.ReadFloat();
		btl_tgt_type = (BTL_TGT_TYPE)tr.ReadInt32();
		prio = tr.ReadInt32();
		st_tgt_type = (STATUS_CHANGE_TARGET_TYPE)tr.ReadInt32();
		multiple = (STATUS_CHANGE_SAME_TYPE)tr.ReadInt32();
		buff_debuff = tr.ReadInt32();
		// use_coef is the last value of the record.
		use_coef = tr.ReadInt32();
	}
};
