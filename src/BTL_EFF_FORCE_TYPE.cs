/// <summary>
/// OFF is 0, FORCE is 1 and FORCE_DEAD is 2; there is no MAX.
/// </summary>
public enum BTL_EFF_FORCE_TYPE
{
	OFF = 0,

	FORCE,
	FORCE_DEAD,
}
