/// <summary>
/// PL_IDX is 0 and CHARA_IDX is 1; the enum has no MAX.
/// </summary>
public enum CHARA_SKILL_IDX
{
	PL_IDX = 0,
	CHARA_IDX,
}
