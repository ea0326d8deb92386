/*
 * Shows the free tab and sets its badge to the largest number of plays that any one pack's
 * free-ticket slot allows with the points held.
 */
using UnityEngine;

public class GachaPage_Free : GachaPageBase
{
    public override GachaTabDef Tab
    {
        get { return GachaTabDef.Free; }
    }
    
    [SerializeField] private GameObject badge;
    [SerializeField] private UILabel badge_label;

    public void CalcBadgeNum()
    {
        int num = 0;
        
        foreach( GachaContentBase unit in Contents )
        {
            foreach(SvGachaPack pack in unit.GachaPack)
            {
                // Looks only at the slot the pack will use; 250 free gacha points against a cost
                // of 100 give 2. The badge shows the maximum across packs and is hidden at 0.
                if (!GachaUtil.UseGachaType2(pack) && pack.state_1.ticket_id == (int)PointKind.FREE_GACHA_TICKET)
                {
                    num = Mathf.Max(num, GachaUtil.GetPlayableNumPerResource(pack.state_1.ticket_id, pack.state_1.point));
                }
                else if (GachaUtil.UseGachaType2(pack) && pack.state_2.ticket_id == (int)PointKind.FREE_GACHA_TICKET)
                {
                    num = Mathf.Max(num, GachaUtil.GetPlayableNumPerResource(pack.state_2.ticket_id, pack.state_2.point));
                }
            }
        }

        badge_label.text = num.ToString();

        badge.SetActive(0 != num);
    }
}
