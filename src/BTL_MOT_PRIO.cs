/// <summary>
/// Ranks MOVE at 0 through RESULT at 4, so later members hold larger values.
/// </summary>
public enum BTL_MOT_PRIO
{
	MOVE = 0,
	ATTACK,
	DAMAGE,
	DEATH,
	RESULT,
}
