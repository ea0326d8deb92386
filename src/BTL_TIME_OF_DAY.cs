public enum BTL_TIME_OF_DAY
{
	DAY = 0,		//昼
	NIGHT,			//夜

	/// <summary>
	/// MAX equals two.
	/// </summary>
	MAX,
}
