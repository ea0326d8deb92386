/// <summary>
/// New-badge bits of UserDataManager, as a PvP menu asks for them.
/// </summary>
public enum BADGE_TYPE
{
	BATTLE_LOG = UserDataManager.NEW_BADGE_LOG,
}
