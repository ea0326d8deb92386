/// <summary>
/// Kinds of edit parts, with a trailing MAX count, and three message severities.
/// </summary>
public enum EditPartsType
{
	FORMATION_PARTS,
	PLACEMENT_PARTS,
	INFO_HEADER_PARTS,
	INFO_BODY_PARTS,
	VICTORY_COND_PARTS,
	MAX
}
public enum EditMsgType
{
	Info,
	Warn,
	Error
}
