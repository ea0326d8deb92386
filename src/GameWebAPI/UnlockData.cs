namespace GameWebAPI
{
	/// <summary>
	/// Unlock kinds as the API names them; UserDataManager.GetUnlockData takes them as ints.
	/// </summary>
	public static class UnlockData
	{
		public static class UnlockType
		{
			public const int HERO = ItemDef.HERO;
		}
	}
}
