/// <summary>
/// Two-state GUARD_MUKOU switch with OFF as zero and ON as one.
/// </summary>
public enum GUARD_MUKOU
{
	OFF,
	ON
}
