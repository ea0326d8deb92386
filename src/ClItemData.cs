/*
 * A client item record that is written to and read from a text stream. TextRead must read the
 * fields in the same order that TextWrite writes them, after the base record's own data. sp_flag
 * is stored as an int: it is written as 1 or 0 and read back as true for any positive value.
 */
using System.IO;

[System.Serializable]
public class ClItemData : IdRecord
{
	public string item_icon_name;
	public int item_def_id;
	public RESULT_ITEM_TYPE result_item_type;
	public bool sp_flag;
	public ITEM_NAME_TYPE name_type;
	public string name_id;
	public string explanation_id;
	
	public ClItemData():base(null) {}
	
	public ClItemData(int _id
					, string _item_icon_name
					, int _item_type
					, RESULT_ITEM_TYPE _result_item_type
					, int _sp_flag
					, ITEM_NAME_TYPE _name_type
					, string _name_id
					, string _explanation_id) : base(new IdKey (_id))
	{
		item_icon_name = _item_icon_name;
		item_def_id = _item_type;
		result_item_type = _result_item_type;
		// Any positive value sets the flag; 0 or a negative value clears it.
		sp_flag		= ( 0 < _sp_flag ) ? true : false;
		name_type = _name_type;
		name_id = _name_id;
		explanation_id = _explanation_id;
	}
	
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite (tw);
		tw.WriteString(this.item_icon_name);
		tw.WriteInt32(this.item_def_id);
		tw.WriteInt32((int)this.result_item_type);
		tw.WriteInt32(this.sp_flag?1:0);
		tw.WriteInt32((int)this.name_type);
		tw.WriteString(this.name_id);
		tw.WriteString(this.explanation_id);
	}
	
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		this.item_icon_name = tr.ReadString();
		this.item_def_id = tr.ReadInt32();
		this.result_item_type = (RESULT_ITEM_TYPE)tr.ReadInt32();
		// Uses the same positive test as the constructor, so a stored 1 reads back as true.
		this.sp_flag = (0 < tr.ReadInt32()) ? true : false;
		this.name_type = (ITEM_NAME_TYPE)tr.ReadInt32();
		this.name_id = tr.ReadString();
		this.explanation_id = tr.ReadString();
	}
}
