/*
 * Wires the PvP menu buttons to localized labels and click handlers: ranking, battle log, an
 * optional defence button and a decoration point shop. Each window button first closes any open
 * SortieSelectWindow, and the shop button switches to the scout scene.
 */
using UnityEngine;

public class PvPMenu : MonoBehaviour
{
	[SerializeField] private UIEventListener m_ranking_button;
	[SerializeField] private UILabel m_ranking_label;
	[SerializeField] private UIEventListener m_log_button;
	[SerializeField] private UILabel m_log_label;
	[SerializeField] private GameObject m_log_badge;

	[SerializeField] public UIEventListener m_defense_button;
	[SerializeField] private UILabel m_defense_label;

	[SerializeField] private UIEventListener m_deco_shop_button;

	private void Start()
	{
		m_ranking_button.onClick = OnClickRankingButton;
		m_ranking_label.text = Localization.Get("SIM_UI_RANKING");
		// The defence button may be left unassigned in the prefab, so its handler and label are
		// set only when it exists.
		if (m_defense_button != null)
		{
			m_defense_button.onClick = OnClickDefenseButton;
			m_defense_label.text = Localization.Get("SIM_UI_DEFFENSE");
		}
		m_log_button.onClick = OnClickLogButton;
		m_log_label.text = Localization.Get("SIM_UI_LOG");
		
		m_deco_shop_button.onClick = OnPointShopButton;
	}
	
	/// <summary>
	/// Runs on every enable, so the log badge matches the current battle log badge state each time
	/// the menu is shown.
	/// </summary>
	private void OnEnable()
	{
		if (m_log_badge != null)
		{
			bool is_valid = (UserDataManager.IsBadgeValid((int)BADGE_TYPE.BATTLE_LOG) == true);
			m_log_badge.SetActive(is_valid);
		}		
	}
	
	private void OnPointShopButton(GameObject go)
	{
		// The shop kind is handed over through a static field, as the scene change takes no shop
		// argument; the two branches differ only in whether a SimMain is present.
		ScoutMain.s_shoptype = ScoutMain.ShopType.DecoPointShop;
		if ( SimMain.GetSimMain() != null )
		{
			SimMain.ChangeSceneFromSim("scout", SceneManager.Type.Object, false, true, false, true, true, true);
		}
		else
		{
			SceneManager.ChangeScene("scout", SceneManager.Type.Object, false, true, false, true, true, true);
		}
	}

	private void OnClickRankingButton(GameObject go)
	{
		SortieSelectWindow.CloseWindow();
		RankingWindow.CreateAndOpen();
	}

	private void OnClickLogButton(GameObject go)
	{
		SortieSelectWindow.CloseWindow();
		PvPLogWindow.CreateAndOpen();
	}

	private void OnClickDefenseButton(GameObject go)
	{
		SortieSelectWindow.CloseWindow();
		GameObject obj = new GameObject("DefenceSelect");
		SceneManager.AddChild(obj);
		DefenceSelect nd = obj.AddComponent<DefenceSelect>();
		// The new component's Start runs after this call returns, so the limit of 7 is in place
		// before its window opens.
		nd.SetMax(7);
	}
}
