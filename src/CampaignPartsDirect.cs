/*
 * Fills the label by formatting the campaign text with param1 to param4 as {0} to {3}; there is
 * nothing to undo when the campaign ends.
 */
using UnityEngine;
using System;

public class CampaignPartsDirect : CampaignPartsBase
{

    public UILabel m_off_label;

#region    // ==== public methods ====
#endregion // public

#region    // ==== private methods ====
    override protected void CampainStart(SvCampaignData data)
    {
        m_off_label.text = String.Format(data.text, data.param1, data.param2, data.param3, data.param4);
    }
    override protected void CampainEnd(){}
#endregion // private
}
