/// <summary>
/// Plain data for a purchasable product entry: identifiers, currency amounts, an optional
/// limited-offer block and an array of prize entries.
/// </summary>
public class SvProductID {
	public string product_id;
	public string item_name;
	public int add_cp;
	public int cp_buy;
	public int cp_free;
	public string img_name;
	public SvCpShopItemLimited limited_item;
	public SvCpPrizepackData[] prizes;
    public int is_itemset;
    public int priority;
    public int group_id;
}

public class SvCpShopItemLimited {
	public int is_first_only;
	public string message;
};

public class SvCpPrizepackData {
	public int prize_type;
	public int prize_id;
	public int prize_num;
	public string prize_name;
};
