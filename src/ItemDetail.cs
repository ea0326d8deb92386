/// <summary>
/// Item categories looked up by the gacha; GetItemData takes them as ints.
/// </summary>
public static class ItemDetail
{
	public const int CATEGORY_MULTI_GACHA_TICKET = ItemDef.GACHA_TICKET;
}
