/// <summary>
/// NODE0 through NODE17 take 0 to 17, so MAX is 18; NONE is -1.
/// </summary>
public enum BRIDGE_NODE
{
	NONE = -1,
	NODE0,
	NODE1,
	NODE2,
	NODE3,
	NODE4,
	NODE5,
	NODE6,
	NODE7,
	NODE8,
	NODE9,
	NODE10,
	NODE11,
	NODE12,
	NODE13,
	NODE14,
	NODE15,
	NODE16,
	NODE17,

	MAX,
}
