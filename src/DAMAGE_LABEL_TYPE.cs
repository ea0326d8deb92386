/// <summary>
/// Seven label kinds are numbered 0 to 6, and MAX follows them with value 7.
/// </summary>
public enum DAMAGE_LABEL_TYPE
{
	NORMAL_ATTACK,
	NORMAL_DEFENSE,
	BIG_ATTACK,
	BIG_DEFENSE,
	SMALL_ATTACK,
	SMALL_DEFENSE,
	HEAL,
	MAX
}
