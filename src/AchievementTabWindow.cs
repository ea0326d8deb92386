/*
 * Tab window with a campaign element that can be switched on and checked for activity.
 */
using UnityEngine;

public class AchievementTabWindow : ScrollListWithTabWindow
{
	public CampaignPartsDirect m_campain;
	public UILabel m_text_full_complete;

	public void SetCampaign()
	{
		m_campain.gameObject.SetActive(true);
	}

	public bool IsCampainActive()
	{
		return m_campain.gameObject.activeSelf;
	}
}
