/*
 * Shows the PvP cost as current/max with an icon and starts the PvP opponent lookup on click,
 * closing the sortie window first if one is open.
 */
using UnityEngine;

public class PvPButton : MonoBehaviour
{

	public UIEventListener m_pvp_button;
	public UILabel m_pvp_label;
	public UICustomLabel m_pvp_cost;

	private int m_cost_old;
	private int m_cost_max_old;

	void Start ()
	{
		m_pvp_button.onClick = OnClickPvPButton;
		m_pvp_label.text = Localization.Get("MAP_UI_PVP");
		// The -1 start makes the first Update redraw the label, unless real values are -1.
		m_cost_old = -1;
		m_cost_max_old = -1;
	}
	
	void Update ()
	{
		UpdatePvPCost();
	}

	void UpdatePvPCost()
	{
		// The label is rebuilt only when the cost or the max changes, not every frame.
		if(m_pvp_cost)
		{
			if(UserDataManager.Param.pvp_cost != m_cost_old ||
					UserDataManager.Param.pvp_cost_max != m_cost_max_old)
			{
				m_pvp_cost.SetTagText("<icon=font_pvp_icon_24>" + UserDataManager.Param.pvp_cost + "/" + UserDataManager.Param.pvp_cost_max);
				m_cost_old = UserDataManager.Param.pvp_cost;
				m_cost_max_old = UserDataManager.Param.pvp_cost_max;
			}
		}
	}

	private void OnClickPvPButton(GameObject go)
	{
		if( SortieSelectWindow.Instance != null )
		{
			SortieSelectWindow.CloseWindow();
		}

		BtlStart.GetPvPOpponent (false);
	}
}
