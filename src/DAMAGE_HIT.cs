/// <summary>
/// Three hit modes are numbered 0 to 2, with NORMAL as 0, the default value.
/// </summary>
public enum DAMAGE_HIT
{
	NORMAL,
	FORCE_HIT,
	FORCE_HIT_MUTEKI
}
