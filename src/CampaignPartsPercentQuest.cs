/*
 * The same percent display as CampaignPartsPercent, plus a SetNumber overload that first records
 * an area id so the campaign check in OnEnable is made for that area.
 */
using System;
using UnityEngine;

public class CampaignPartsPercentQuest : CampaignPartsBase
{
    public UICustomLabel m_number_label;
    public UILabel m_off_label;

    public void SetNumber(string format, int number, int area_id)
    {
        // Must be set before SetNumber, because SetNumber triggers OnEnable, which reads
        // m_area_id.
        m_area_id = area_id;
        SetNumber(format, number);
    }
#region    // ==== public methods ====

#endregion // public

#region    // ==== private methods ====
    override protected void CampainStart(SvCampaignData data)
    {
        m_off_label.text = data.param1 + "%\nOFF";
        // Example: an original of 1000 with param1 20 gives 20000 / 100 = 200; any remainder is
        // truncated.
        m_number = (m_org_number * data.param1) / 100;
        string number_str = SimFunc.GetResourcesStr(m_number);
        m_number_label.SetTagText(String.Format(m_format, ColorCode.GetTextColorCode(number_str, ColorType.CampaignNo)));
    }
    override protected void CampainEnd()
    {
        m_number = m_org_number;
        string number_str = SimFunc.GetResourcesStr(m_org_number);
        m_number_label.SetTagText(String.Format(m_format, number_str));
    }
#endregion // private
}
