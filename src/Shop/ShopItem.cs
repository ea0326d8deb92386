/*
 * Plain data record for one shop product, filled from store product info and read by ShopItemCell
 * and ShopWindow.
 */
namespace Shop
{
	/// <summary>
	/// ショップ商品情報
	/// </summary>
	public class ShopItem
	{
		public ShopItemType type;
		public string price;
		public int num_pay;
		public int num_free;
		public string name;
		public string product_id;
		public SvCpPrizepackData[] prizes;
		public SvCpShopItemLimited limited_item;
		public int priority;
		public string img_name = "shop_gem_01";
	}
}
