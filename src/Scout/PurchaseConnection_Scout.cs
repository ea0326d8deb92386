/*
 * Purchase connection for scout purchases, where a premium item's cost is its listed price run
 * through CampaignUtil at the scout campaign rate.
 */
using System;
namespace Scout
{
    public class PurchaseConnection_Scout : PurchaseConnection 
    {
	    public PurchaseConnection_Scout( IScoutItem purchase_item, Action<bool> delegate_finished ) : base( purchase_item, delegate_finished )
	    {
	    }
	
	    public override int GetCampaignCost(PremiumShopItem item)
	    { 
            return CampaignUtil.GetCost(item.Price, CampaignTypeDef.SCOUT_RATE);
        }
    }
}
