/*
 * Purchase connection for the decoration shop that charges a premium item's listed price
 * unchanged, with no campaign adjustment.
 */
using System;
namespace Scout
{
	public class PurchaseConnection_DecoShop : PurchaseConnection 
    {
	    public PurchaseConnection_DecoShop( IScoutItem purchase_item, Action<bool> delegate_finished ) : base( purchase_item, delegate_finished )
	    {
	    }
	
	    public override int GetCampaignCost(PremiumShopItem item)
	    { 
            return item.Price;
        }
	}
}
