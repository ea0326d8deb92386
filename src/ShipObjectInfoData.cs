/*
 * Level-keyed record built from an id and a level. It adds an int value and a text id string,
 * written after the base key fields and read back in the same order.
 */
using System.IO;

//======================================================================
// 船レベルデータ
//======================================================================
[System.Serializable]
public class ShipObjectInfoData : LevelRecord
{
	public int value;
	public string text_uid;
	public ShipObjectInfoData() : base((LevelKey)null){}
	public ShipObjectInfoData(int _id, 
		int _level, 
		int _value, 
		string _text_uid)
		: base(new LevelKey(_id, _level))
	{
		value = _value;
		text_uid = _text_uid;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(value);
		tw.WriteString(text_uid);
	}
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		value = tr.ReadInt32();
		text_uid = tr.ReadString();
	}
};
