/// <summary>
/// Eight kinds are numbered 0 to 7, with CP as 0, the default value.
/// </summary>
public enum ConsumeType
{
	CP,
	Gold,
	Food,
	Stamina,
	Time,
	PvPCost,
	GachaPoint,
	DecoPoint
}
