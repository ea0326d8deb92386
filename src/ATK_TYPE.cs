public enum ATK_TYPE
{
	NONE = -1,
	CLOSE = 0,		//近距離
	LONG = 1,		//遠距離
	/// <summary>
	/// MAX equals the count of real kinds, two, and NONE stays outside that range.
	/// </summary>
	MAX,
}
