/*
 * Shows param1 as a percent-off label and displays the stored number scaled by that percent in a
 * campaign colour; CampainEnd restores the original number and uncoloured text.
 */
using System;
using UnityEngine;

public class CampaignPartsPercent : CampaignPartsBase
{
    public UICustomLabel m_number_label;
    public UILabel m_off_label;

#region    // ==== public methods ====

#endregion // public

#region    // ==== private methods ====
    override protected void CampainStart(SvCampaignData data)
    {
        m_off_label.text = data.param1 + "%\nOFF";
        // Integer math truncates. Example: an original of 250 with param1 30 gives 7500 / 100 =
        // 75.
        m_number = (m_org_number * data.param1) / 100;
        string number_str = SimFunc.GetResourcesStr(m_number);
        m_number_label.SetTagText(String.Format(m_format, ColorCode.GetTextColorCode(number_str, ColorType.CampaignNo)));
    }
    override protected void CampainEnd()
    {
        // Restores the value that SetNumber saved.
        m_number = m_org_number;
        string number_str = SimFunc.GetResourcesStr(m_org_number);
        m_number_label.SetTagText(String.Format(m_format, number_str));
    }
#endregion // private
}
