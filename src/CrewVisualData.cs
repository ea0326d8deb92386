/*
 * A crew visual record keyed by the pair of crew_type and visual_id. It serializes its three ints
 * after the base record, in the same order on read and write.
 */
using System.IO;

public class CrewVisualData : PairIdRecord
{
	public int crew_type;
	public int visual_id;
	public int serif_set_id;
	
	public CrewVisualData():base(null) {}
	
	public CrewVisualData(int crew_type, int visual_id, int serif_set_id) : base(new PairIdKey(crew_type, visual_id))
	{
		this.crew_type = crew_type;
		this.visual_id = visual_id;
		this.serif_set_id = serif_set_id;
	}
	
	/// <summary>
	/// The read order must mirror TextWrite.
	/// </summary>
	public override void TextRead(TextReader tr)
	{
		base.TextRead (tr);
		this.crew_type = tr.ReadInt32();
		this.visual_id = tr.ReadInt32();
		this.serif_set_id = tr.ReadInt32();
	}
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite (tw);
		tw.WriteInt32(this.crew_type);
		tw.WriteInt32(this.visual_id);
		tw.WriteInt32(this.serif_set_id);
	}
}
