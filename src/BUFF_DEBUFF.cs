/// <summary>
/// BUFF is 0 and DEBUFF is 1, with no MAX member.
/// </summary>
public enum BUFF_DEBUFF
{
	BUFF = 0,
	DEBUFF,
}
