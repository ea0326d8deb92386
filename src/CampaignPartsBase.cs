/*
 * Base class for UI parts that show a number which a campaign can adjust. Awake hides the object.
 * SetNumber stores the format and number, then triggers OnEnable, either directly or by activating
 * the object. OnEnable checks for a campaign of m_type that is valid for m_area_id and passes the
 * optional extra condition. If it does, the subclass's CampainStart runs and a coroutine hides the
 * part and calls CampainEnd at the campaign's end time; if not, the part is hidden and CampainEnd
 * runs at once.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class CampaignPartsBase : MonoBehaviour
{
    /// <summary>
    /// An optional extra check; when it is null, only the campaign checks apply.
    /// </summary>
    public Func<bool> funcAdditionalCondition;
    public CampaignTypeDef m_type;
    SvCampaignData m_campaign_data;
    ServerWebRequest m_request;
    protected int m_number;
    protected int m_org_number;
    protected string m_format;
    protected int m_area_id;

#region    // ==== public methods ====
    protected CampaignPartsBase(){}

    public int CrntNumber { get { return m_number; } }
    public void SetNumber(string format, int number)
    {
        m_format = format;
        m_number = number;
        // Keeps the unadjusted value so that CampainEnd can restore it after a campaign changes
        // m_number.
        m_org_number = number;
        if (gameObject.activeSelf)
        {
            // The object is already active, so Unity will not call OnEnable again; it is called
            // here by hand.
            OnEnable();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

#endregion // public

#region    // ==== private methods ====
    abstract protected void CampainStart(SvCampaignData data);
    abstract protected void CampainEnd();


    void Awake()
    {
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        if ( CampaignUtil.HasCampaign(out m_campaign_data, m_type)
          && CampaignUtil.IsCampaignValid(m_campaign_data, m_area_id)
          && ((null == funcAdditionalCondition) || (null != funcAdditionalCondition && funcAdditionalCondition())) )
        {
            gameObject.SetActive(true);

            CampainStart(m_campaign_data);
            StartCoroutine (WaitCampaignEnd ());
        }
        else
        {
            gameObject.SetActive(false);
            CampainEnd();
        }
    }

    void OnDestroy()
    {
    }
    IEnumerator WaitCampaignEnd()
    {
        DateTime ed = TimeUtil.GetDateTime(m_campaign_data.end, true);
        TimeSpan span = ed - TimeUtil.Now;
        // Waits for the seconds remaining until the campaign's end time.
        yield return new WaitForSeconds( (float)span.TotalSeconds );
        gameObject.SetActive (false);
        CampainEnd();
    }
#endregion // private
}
