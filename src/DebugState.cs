/// <summary>
/// Close is -1, so Top takes 0, the default value, and Tutorial ends at 7.
/// </summary>
public enum DebugState
{
	Close = -1,
	Top,
	System,
	Battle,
	Sim,
	Map,
	Tool,
	LogView,
	Tutorial
}
