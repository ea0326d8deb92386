/*
 * Victory condition entry: a target type plus two indexes, written as three Int32 values with the
 * enum stored as its underlying int.
 */
using System.IO;

//======================================================================
// 勝利条件
//======================================================================
[System.Serializable]
public class BtlVictoryConditionData : BinaryData
{
	public VICTORY_CONDITION_TGT_TYPE tgt_type;
	public int ship_index;
	public int index;
	public BtlVictoryConditionData(){}
	public BtlVictoryConditionData(VICTORY_CONDITION_TGT_TYPE _tgt_type, 
		int _ship_index, 
		int _index)
	{
		tgt_type = _tgt_type;
		ship_index = _ship_index;
		index = _index;
	}

	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32((int)tgt_type);
		tw.WriteInt32(ship_index);
		tw.WriteInt32(index);
	}
	public override void TextRead(TextReader tr)
	{
		// The int is cast back without range checks, so a value outside the enum's defined members
		// passes through unchanged.
		tgt_type = (VICTORY_CONDITION_TGT_TYPE)tr.ReadInt32();
		ship_index = tr.ReadInt32();
		index = tr.ReadInt32();
	}
};
