/// <summary>
/// Plain data for scout, deco-point shop and premium shop entries, each keyed by lineup_id and
/// carrying item and price fields.
/// </summary>
public class SvUserScoutItemData
{
    public int index;
    public int lineup_id;
    public long param_id;
    public int item_type;
    public int num;
};

public class SvUserDecoPointShopItem
{
	public int index;
	public int lineup_id;
	public int item_type;
	public int item_id;
	public int item_num;
	public int price;
}

public class SvUserPremiumItemData
{
	public int lineup_id;
	public int item_type;
	public int item_id;
	public int item_num;
	public int point_type;	// 0:gem, 1:deco_point
	public int price;
	public int shop_type;
	public long tm_restock;
}
