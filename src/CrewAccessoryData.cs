/*
 * A crew accessory record keyed by the pair of crew_type and skill_id. Both key values are also
 * kept as fields and serialized after the base record, in the same order on read and write.
 */
using System.IO;

public class CrewAccessoryData : PairIdRecord
{
	public int crew_type;
	public int skill_id;
	public CREW_ACCESSORY_POS pos;
	public int number;
	public int priority;
	
	public CrewAccessoryData():base(null) {}
	
	/// <summary>
	/// The pair key and the fields come from the same arguments, so they start out equal.
	/// </summary>
	public CrewAccessoryData(int crew_type, int skill_id, CREW_ACCESSORY_POS pos, int number, int priority) : base(new PairIdKey(crew_type, skill_id))
	{
		this.crew_type = crew_type;
		this.skill_id = skill_id;
		this.pos = pos;
		this.number = number;
		this.priority = priority;
	}
	
	/// <summary>
	/// The read order must match the write order in TextWrite below.
	/// </summary>
	public override void TextRead(TextReader tr)
	{
		base.TextRead (tr);
		this.crew_type = tr.ReadInt32();
		this.skill_id = tr.ReadInt32();
		this.pos = (CREW_ACCESSORY_POS)tr.ReadInt32();
		this.number = tr.ReadInt32();
		this.priority = tr.ReadInt32();
	}
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite (tw);
		tw.WriteInt32(this.crew_type);
		tw.WriteInt32(this.skill_id);
		tw.WriteInt32((int)this.pos);
		tw.WriteInt32(this.number);
		tw.WriteInt32(this.priority);
	}
}
