/*
 * HP recovery record with a wait time, an effect value, a recovery type and an amount, serialized
 * after the base id key.
 */
using System.IO;

//======================================================================
// HP回復+エフェクト/サウンド
//======================================================================
[System.Serializable]
public class RecoverData : IdRecord
{
	public short wait_time;
	public int eff_play;
	public RECOVER_TYPE rc_type;
	public float val;
	public RecoverData() : base((IdKey)null){}
	public RecoverData(int _id, 
		short _wait_time, 
		int _eff_play, 
		RECOVER_TYPE _rc_type, 
		float _val)
		: base(new IdKey(_id))
	{
		wait_time = _wait_time;
		eff_play = _eff_play;
		rc_type = _rc_type;
		val = _val;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		// wait_time is a short and is stored as Int16, so TextRead must read it with ReadInt16 to
		// keep the later fields aligned.
		tw.WriteInt16(wait_time);
		tw.WriteInt32(eff_play);
		tw.WriteInt32((int)rc_type);
		tw.WriteFloat(val);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		wait_time = tr.ReadInt16();
		eff_play = tr.ReadInt32();
		rc_type = (RECOVER_TYPE)tr.ReadInt32();
		val = tr.ReadFloat();
	}
};
