/*
 * Battle master record: an id-keyed record with one float time, written after the base key fields
 * and read back in the same order.
 */
using System.IO;

//======================================================================
// バトルマスタ
//======================================================================
[System.Serializable]
public class BattleData : IdRecord
{
	public float time;
	public BattleData() : base((IdKey)null){}
	public BattleData(int _id, 
		float _time)
		: base(new IdKey(_id))
	{
		time = _time;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteFloat(time);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		time = tr.ReadFloat();
	}
};
