namespace Shop
{
	/// <summary>
	/// Kind of a shop cell: a gem pack (Cp, the default), an item set (ItemPack), or an offer that
	/// cannot be bought from the shop itself.
	/// </summary>
	public enum ShopItemType
	{
		Cp,
		ItemPack,
		Offer,
	}
}
