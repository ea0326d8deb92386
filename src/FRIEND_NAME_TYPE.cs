/// <summary>
/// How a friend name is classed: none, friend, or helper.
/// </summary>
public enum FRIEND_NAME_TYPE
{
	NONE,
	FRIEND,
	HELPER
}
