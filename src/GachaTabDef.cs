/// <summary>
/// Gacha tabs; Tutorial is zero here, unlike GachaType, so casting between them mismatches.
/// </summary>
public enum GachaTabDef
{
	Tutorial,
	Premium,
	Free
}
