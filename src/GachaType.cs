/// <summary>
/// Gacha types; Premium is zero, so values do not line up with GachaTabDef.
/// </summary>
public enum GachaType
{
	Premium,
	Free,
	Tutorial
}
