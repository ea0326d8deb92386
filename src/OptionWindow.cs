/*
 * Builds the three-tab option screen. CreateAndOpen creates the tabbed full window, attaches this
 * component and calls Load, which stores the window, hooks open and close, labels the tabs and
 * loads the three tab prefabs. Selecting a tab clears the list, hides the other panels and shows
 * the chosen panel. Each panel is instantiated on first use and reused afterward, so its Awake
 * runs once. On close, any running request is aborted, chat restarts if the profile tab changed
 * the user name, and the window object is destroyed.
 */
using UnityEngine;

public class OptionWindow : MonoBehaviour
{
	ScrollListWithTabWindow m_window;

	GameObject m_option_01_prefab;
	GameObject m_option_02_prefab;
	GameObject m_option_03_prefab;

	OptionContents01 m_option_contents_01;
	OptionContents02 m_option_contents_02;
	OptionContents03 m_option_contents_03;

	ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// Index constants for the profile, setting and other tabs; Load uses the same indices 0 to 2
	/// directly.
	/// </summary>
	private struct TabType
	{
		public const int Profile = 0;
		public const int Setting = 1;
		public const int Other = 2;
	}


	public static OptionWindow CreateAndOpen()
	{
		var prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab";
		var window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(prefab_path, PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();	// 先にセットアップ
		OptionWindow option_window = window.gameObject.AddComponent<OptionWindow>();

		// Load must come before SetActive and Open, since both read m_window, which Load assigns.
		option_window.Load();
		option_window.SetActive(true);
		option_window.Open();
		
		return option_window;
	}

	// ロードします(Windowが生成された後に呼び出す)
	public void Load()
	{
		// Windowの参照を保持
		m_window = GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;

		// タブのボタン
		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);
		m_window.SelectToggle(0);
		m_window.SetToggleText(0, Localization.Get("OPTION_TAB_PROFILE"));
		m_window.SetToggleText(1, Localization.Get("OPTION_TAB_SETTING"));
		m_window.SetToggleText(2, Localization.Get("OPTION_TAB_OTHER"));
		m_window.SetToggleChangeEvent(0, OnClickProfile );
		m_window.SetToggleChangeEvent(1, OnClickSetting );
		m_window.SetToggleChangeEvent(2, OnClickOther );

		// Clears the badge count on all three tabs.
		for(int i = 0; i < 3; i++){
			m_window.SetToggleMarkNum(i, 0);
		}
		
		// プレハブのロード
		m_option_01_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_01.prefab") as GameObject;
		m_option_02_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_02.prefab") as GameObject;
		m_option_03_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Option/option_03.prefab") as GameObject;
	}

	public void SetActive( bool is_active )
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
		return;
	}
	
	private void OnOpen()
	{
	}
	
	private void OnClose()
	{
		// Aborts a request on m_Connector still running when the window closes.
		if(m_Connector.IsConnecting == true) {
			m_Connector.Abort();
		}

		// ユーザー名変えてたらチャットインしなおす
		if(m_option_contents_01 != null && m_option_contents_01.IsChanagedUserName == true) {
			SingletonBase<ChatManager>.Instance.ReStart();
		}

		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	void OnClickProfile( bool is_selected )
	{
		if(is_selected == true) {
			// Only the newly selected toggle's call (true) does work, so each tab switch runs once
			// even if deselect events also arrive.
			m_window.RemoveChildAll();
			HideSetting();
			HideOther();
			SetProfile();
		}
	}
	
	void OnClickSetting( bool is_selected )
	{
		if(is_selected == true) {
			m_window.RemoveChildAll();
			HideProfile();
			HideOther();
			SetSetting();
		}
	}
	
	void OnClickOther( bool is_selected )
	{
		if(is_selected == true) {
			m_window.RemoveChildAll();
			HideProfile();
			HideSetting();
			SetOther();
		}
	}

	void SetProfile()
	{
		// Built only once; later visits reactivate the same panel, so its labels keep values from
		// first creation.
		if( m_option_contents_01 == null ){
			GameObject obj = SceneManager.Instantiate(m_option_01_prefab) as GameObject;
			m_option_contents_01 = obj.GetComponent<OptionContents01>();
			m_window.AddAnchorChild(obj.transform, ScrollListWindow.Anchor.Center);
		}
		// Copies the scroll view panel depth so the profile panel's inner grid draws with the
		// list.
		m_option_contents_01.SetPanelDepth(m_window.m_scroll_view.panel.depth);
		m_option_contents_01.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	void SetSetting()
	{
		if( m_option_contents_02 == null ){
			GameObject obj = SceneManager.Instantiate(m_option_02_prefab) as GameObject;
			m_option_contents_02 = obj.GetComponent<OptionContents02>();
			m_window.AddAnchorChild(obj.transform, ScrollListWindow.Anchor.Center);
		}
		m_option_contents_02.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	void SetOther()
	{
		if( m_option_contents_03 == null ){
			GameObject obj = SceneManager.Instantiate(m_option_03_prefab) as GameObject;
			m_option_contents_03 = obj.GetComponent<OptionContents03>();
			m_window.AddAnchorChild(obj.transform, ScrollListWindow.Anchor.Center);
		}
		// The other-tab panel gets the same depth copy as the profile panel.
		m_option_contents_03.SetPanelDepth(m_window.m_scroll_view.panel.depth);
		m_option_contents_03.gameObject.SetActive(true);
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}

	void HideProfile()
	{
		// Unity's bool conversion skips panels that were never created or were destroyed.
		if(m_option_contents_01) m_option_contents_01.gameObject.SetActive(false);
	}

	void HideSetting()
	{
		if(m_option_contents_02) m_option_contents_02.gameObject.SetActive(false);
	}

	void HideOther()
	{
		if(m_option_contents_03) m_option_contents_03.gameObject.SetActive(false);
	}
}
