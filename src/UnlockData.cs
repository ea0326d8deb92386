/// <summary>
/// Unlock records: item_category holds the ItemDef id of what was unlocked.
/// </summary>
public static class UnlockData
{
	public enum CATEGORY
	{
		MASTER_HERO = ItemDef.HERO,
	}
}
