/// <summary>
/// Holds one member, NONE, equal to 0, and no MAX entry.
/// </summary>
public enum BTL_SE
{
	NONE = 0,
}
