/// <summary>
/// Flight modes: plain, or aimed at a target, position, owner, bomb, tap or XZ point.
/// </summary>
public enum FLY_TYPE
{
	NORMAL,
	TARGET,
	TARGET_POS,
	TARGET_OWNER,
	TARGET_BOM,
	TARGET_TAP,
	TARGET_XZ
}
