/*
 * Sets up the main sim screen's HUD buttons and the slide tweens that move them in and out. Load
 * wires the click handlers, sets the localized labels, decides whether the build button is
 * visible, loads the bottom tab and slides everything in after 0.5 seconds. The build button opens
 * a ship selection menu: the HUD slides out while the menu is open, and closing it in any way
 * destroys it and slides the HUD back. The map button leaves the scene through SimMain so ships
 * and resources are settled first.
 */
using UnityEngine;

// シミュレーションメイン画面のUI操作

public class SimMainUI : MonoBehaviour
{
	//★VIEW
	//マップコントロール
	[SerializeField] private UIEventListener m_map_button = null;	// マップボタン
	[SerializeField] private UILabel m_map_label = null;			// マップラベル
	[SerializeField] private TweenPosition m_map_tween = null;		// マップトゥイーン
	/// <summary>
	/// Shown only when QuestUtil reports a friend share.
	/// </summary>
	[SerializeField] private GameObject m_map_friend_share;			// マップ友達共有アイコン
	//建設コントロール
	[SerializeField] private UIEventListener m_build_button = null;	// 建設ボタン
	[SerializeField] private UILabel m_build_label = null;			// 建設ラベル
	[SerializeField] private TweenPosition m_build_tween = null;	// 建設トゥイーン
	[SerializeField] private GameObject m_build_badge = null;		// 建設バッヂ
	//ミッションコントロール
	[SerializeField] private UIEventListener m_mission_button = null; // ミッションボタン
	[SerializeField] private UILabel m_mission_label = null;		// ミッションラベル
	[SerializeField] private TweenPosition m_mission_tween = null;	// ミッショントゥイーン
	//ショップコントロール
	[SerializeField] private UIEventListener m_shop_button = null;		// ショップボタン
	[SerializeField] private UILabel m_shop_label = null;				// ショップラベル
	[SerializeField] private TweenPosition m_shop_tween = null;			// ショップトゥイーン
	//チャットコントロール
	[SerializeField] private TweenPosition m_chat_tween = null;		// チャットトゥイーン
	[SerializeField] private UIEventListener m_chat_button = null;	// チャットボタン
	[SerializeField] private UILabel m_chat_label = null;			// チャットラベル
	[SerializeField] private ChatOneLineMessage m_chat_message = null; // チャットメッセージ
	//PVPコントロール
	[SerializeField] private TweenPosition m_pvp_tween = null;	// PVPトゥイーン
	[SerializeField] private PvPButton m_pvp_button = null;		// PVPボタン

	//バナーボタンコントロール
	[SerializeField] private UIEventListener m_banner_button = null;// バナーボタン
	[SerializeField] private TweenPosition m_banner_tween = null;	// バナートゥイーン

	//アイテム
	[SerializeField] private TweenPosition m_item_tween = null;		// アイテムトゥイーン

	//メール
	[SerializeField] private TweenPosition m_mail_tween = null;		// メールトゥイーン

	//キャンペーン
	[SerializeField] private TweenPosition m_campain_tween = null;	// キャンペーントゥイーン

	//バハムートボタンコントロール
	[SerializeField] private UIEventListener m_bahamut_button = null;// バハムートボタン

	//タブボタン
	[SerializeField] private SimMainUITab m_tab = null;

	//出撃艦タブメニュー
	SelectTabMenu m_select_tab_menu = null;

	//★GET(読み取り専用プロパティ)
	public GameObject MapButton{ get {return m_map_button.gameObject;} }
	public GameObject BuildButton{ get {return m_build_button.gameObject;} }
	public ChatOneLineMessage ChatOneLineMessage{ get {return m_chat_message;} }
	/// <summary>
	/// Reaches the inner button object held by the PvPButton component.
	/// </summary>
	public GameObject PvPButton{ get {return m_pvp_button.m_pvp_button.gameObject;} }
	/// <summary>
	/// Holds the menu created by OpenBuildTabMenu; OnClickBuildButton ignores clicks while it is
	/// non-null.
	/// </summary>
	public SelectTabMenu BuildShipSelectMenu{ get{ return m_select_tab_menu; } }

	public SimMainUITab TabUI { get { return m_tab; } }

	//★FUNC
	/*
	 * ロード
	 */
	public void Load()
	{
		LoadMapButotn();

		LoadBuildButton();

		LoadMissionButton();

		LoadChatButton();

		LoadShopButton();

		LoadBanner();

		LoadBahamutButton();

		//最下層のタブ
		m_tab.LoadTab();
		
		//トゥイーン再生
		PlayAllTween(true, 0.5f);
	}

	/*
	 * 再生
	 */
	public void PlayAllTween(bool forward,float delay=0.0f)
	{
		// Every tween in this array gets the same delay and direction; mail and the tab are driven
		// separately below.
		TweenPosition[] tweans=new TweenPosition[]{m_map_tween, m_build_tween, m_shop_tween, m_mission_tween, m_chat_tween, m_banner_tween, m_item_tween, m_pvp_tween, m_campain_tween};
		
		foreach (TweenPosition tween in tweans)
		{
			// The delay is overwritten on every call, so a call without a delay, such as from
			// OpenBuildTabMenu, resets it to 0.
			tween.delay = delay;
			tween.Play(forward);
		}
		PlayMailTween(forward, delay);
		m_tab.PlayTween(forward, delay);
	}
	void PlayMailTween(bool forward, float delay)
	{
		if (forward)
		{
			// Mail slides in only while its badge is valid, but always slides out.
			if (UserDataManager.IsBadgeValid(UserDataManager.UserBadgeType.MAIL)) //バッヂ対象の場合
			{
				m_mail_tween.delay = delay;
				m_mail_tween.Play(true);
			}
		}
		else
		{
			m_mail_tween.delay = delay;
			m_mail_tween.Play(false);
		}
	}

	/*
	 * 建築ボタン無効化
	 */
	public void DisableBuildButton()
	{
		// Hides the button only when no buildable ship remains; the GameObject is deactivated
		// after the reverse tween finishes.
		bool is_build = IsBuildButton();
		if (!is_build)
		{
			m_build_tween.PlayReverse();
			m_build_tween.SetOnFinished(()=>{ m_build_button.gameObject.SetActive(false); } );
		}
	}
	
	// マップボタン.
	private void LoadMapButotn() {
		m_map_button.onClick = this.OnClickMapButton;

		//マップは友達から依頼が来ているかどうか
		m_map_friend_share.SetActive( QuestUtil.HasFriendShare() );

		//マップラベル
		m_map_label.text = Localization.Get( "SIM_UI_MAP" );
	}
	// 建設ボタン.
	private void LoadBuildButton() {
		m_build_button.onClick = this.OnClickBuildButton;

		//建設ラベル
		m_build_label.text = Localization.Get( "SIM_UI_BUILD_SHIP" );
		// 建設バッヂの設定.
		this.SetBuildBadge();
	}
	/**
	 * 建築バッヂのセット
	 */
	private void SetBuildBadge() {
		bool is_build = IsBuildButton();
		// The button is visible only while IsBuildButton finds a ship to build.
		m_build_button.gameObject.SetActive( is_build );
	}
	/*
	 * 建築バッヂを演出するか
	 */
	private bool IsBuildButton()
	{
		// Returns true for the first owned ship at level 0. Resource ships are skipped until the
		// MAP_ResourceShip tutorial is done; for example, a sole level-0 RESOURCE_GOLD ship before
		// that tutorial gives false.
		foreach(var ship in UserDataManager.Ships.Values){
			ClShipData cl_ship = DataTableManager.GetData<ClShipData>(ship.ship_id);
			// 資源船はまだボタンを表示しない
			if (cl_ship.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD ||cl_ship.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD ){
				if (!TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip)){
					// 次のチュートリアルをみる前はスルー
					continue;
				}
			}
			if (ship.level == 0){
				return( true );
			}	
		}
		return( false );
	}
	// ミッションボタン.
	private void LoadMissionButton() {
		m_mission_button.onClick = this.OnClickMissionButton;

		//ミッションラベル
		m_mission_label.text = Localization.Get( "SIM_UI_MISSION" );
	}

	// チャットボタン.
	private void LoadChatButton() {
		m_chat_button.onClick = this.OnClickChatButton;
		//チャットラベル
		m_chat_label.text = Localization.Get( "SIM_UI_CHAT" );
	}

	// ショップボタン.
	private void LoadShopButton() {
		//ショップラベル
		m_shop_label.text = Localization.Get( "SIM_UI_SHOP" );
	}

	// バナーボタン.
	private void LoadBanner() {
		m_banner_button.onClick = this.OnClickBannerButton;
	}

	// バハムートボタン.
	private void LoadBahamutButton() {
		m_bahamut_button.onClick = this.OnClickBahamutButton;
	}

	//マップボタンが押されたら
	private void OnClickMapButton(GameObject go)
	{
		// SE:選択.
		SeManager.PlaySelect();

		// Going through SimMain moves the ships and collects resources before the scene switch.
		SimMain.ChangeSceneFromSim( "map",SceneManager.Type.Object, true, true );
	}
	/*
	 * クリックイベント：艦作成
	 */
	public void OnClickBuildButton( GameObject go )
	{
		// 連打対策（トゥイーン中）
		if( m_build_tween.enabled ){
			// Clicks are ignored while the build tween is still moving.
			return;
		}
		// 連打対策（作成中にボタン押下）
		if( m_select_tab_menu != null ){
			// Clicks are ignored while a selection menu already exists.
			return;
		}

		OpenBuildTabMenu();
	}
	
	private void OpenBuildTabMenu()
	{
		// 連打対策（作成中）
		FleetSetManager fleet_set = SimMain.GetSimMain().GetFleetSetManager;
		// The menu does not open while a ship is being moved, placed temporarily or drag-built.
		if( fleet_set.SetMode == FormationSetMode.MOVE_SHIP || fleet_set.SetMode == FormationSetMode.MOVE_TEMP || fleet_set.SetMode == FormationSetMode.DRAG_BUILD ){
			return;
		}

		// The HUD slides out at once with no delay while the menu is open.
		PlayAllTween( false );
		SimMain.GetSimMain().GetSimUI.m_building_set_ui.SetActiveButtonObj( null, 0, 0 );

		fleet_set.ConfirmShipPos();
		// Ship positions are confirmed first, and the mode is then set to NONE so the layout
		// cannot be adjusted while choosing.
		fleet_set.ChangeFormationSetMode( FormationSetMode.NONE );	// この選択中に配置を調整できないように、スイッチを落としておきます。

		SeManager.PlayOpenWindow();

		if( m_select_tab_menu == null ){
			m_select_tab_menu = SelectTabMenu.CreateTabMenu( gameObject, PANEL_TYPE.UI_MAIN );
		}
		// Three callbacks are registered: a tap builds a temporary ship, cancel plays the cancel
		// sound, and a drag builds the ship at the drop position. All three close the menu through
		// OnCloseTab.
		m_select_tab_menu.SetShipList( ( SelectTabItemPart item ) => {
			fleet_set.BuildTempUserShip( item.m_tab_item_data.personal_id );

			this.OnCloseTab();

		}, null, ( GameObject obj ) => {
			SeManager.PlayCancel();

			this.OnCloseTab();

		}, ( SelectTabItemPart item, Vector2 pos ) => {
			
			fleet_set.BuildTempUserShipDragOut( item.m_tab_item_data.personal_id, pos );

			this.OnCloseTab();
		} );

		m_select_tab_menu.OpenAnim();
	}

	private void OnCloseTab()
	{
		// Destroys the menu and slides the HUD back in.
		m_select_tab_menu.CloseAndDestroy();
		PlayAllTween( true );
	}

	//ミッションが押されたら
	private void OnClickMissionButton(GameObject go)
	{
		AchievementWindow.CreateAndOpen();
	}

	//チャットボタンが押されたら.
	private void OnClickChatButton(GameObject go)
	{
		ChatViewController.Instance.OpenChatLogWindow();
	}

	//バナーが押されたら
	private void OnClickBannerButton(GameObject go)
	{
		Debug.Log("banner");
	}

	//バハムートが押されたら
	private void OnClickBahamutButton(GameObject go)
	{
		string bahamutSchema = NetworkContext.bahamutURL;
		// Nothing is opened when NetworkContext has no URL set.
		if (string.IsNullOrEmpty(bahamutSchema)) return;

		Application.OpenURL(bahamutSchema);
	}
}
