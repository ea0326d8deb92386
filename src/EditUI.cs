/// <summary>
/// エディットシーンUI.
/// </summary>

using UnityEngine;

/// <summary>
/// Owns the edit scene UI. Load loads the arrow, creates the main, ship, info and victory condition
/// UI prefabs inside one UIManager group, runs each one's Init, and starts with info mode off. Init
/// is separate and binds the tap manager's events to the fleet set manager. The UI properties
/// return null until Load has run.
/// </summary>
public class EditUI : MonoBehaviour
{
	//=========================================================================
	// 定数定義.
	//=========================================================================
	// UIパス.
	private const string UI_MAIN_PATH			= "Assets/Tool/EditFormation/Prefab/UI/edit_main_ui_root.prefab";
	private const string UI_SHIP_PATH			= "Assets/Tool/EditFormation/Prefab/UI/edit_ship_ui_root.prefab";
	private const string UI_INFO_PATH			= "Assets/Tool/EditFormation/Prefab/UI/edit_info_ui_root.prefab";
	private const string UI_VICT_PATH			= "Assets/Tool/EditFormation/Prefab/UI/edit_victory_cond_ui_root.prefab";

	//=========================================================================
	// 変数定義.
	//=========================================================================
	[SerializeField]
	private SimTapManager m_tap_manager	  = null;		// タップマネージャー.
	[SerializeField]
	private EditArrow	  m_arrow         = null;
	/// <summary>
	/// These four are filled only by Load, from the prefabs created there.
	/// </summary>
	private EditMainUI    m_main_ui  	  = null;		// メインUI.
	private EditShipUI    m_ship_ui  	  = null;		// 戦艦UI.
	private EditInfoUI    m_info_ui  	  = null;		// 戦艦情報UI.
	private EditVictoryCondUI	m_vict_ui = null;

	//-------------------------------------------------------------------------
	// プロパティ.
	//-------------------------------------------------------------------------
	/// <summary>
	/// メインUI.
	/// </summary>
	public EditMainUI Main
	{
		get{ return m_main_ui; }
	}
	/// <summary>
	/// 戦艦UI.
	/// </summary>
	public EditShipUI Ship
	{
		get{ return m_ship_ui; }
	}
	/// <summary>
	/// 戦艦情報UI.
	/// </summary>
	public EditInfoUI Info
	{
		get{ return m_info_ui; }
	}

	/// <summary>
	/// 勝利条件UI.
	/// </summary>
	public EditVictoryCondUI VictoryCond
	{
		get { return m_vict_ui; }
	}
	/// <summary>
	/// 矢印.
	/// </summary>
	public EditArrow Arrow
	{
		get { return m_arrow; }
	}
	//=========================================================================
	// メソッド.
	//=========================================================================
	/// <summary>
	/// 読み込み.
	/// </summary>
	public void Load()
	{
		// アロー.
		m_arrow.Load();


		// UI生成.
		UIManager.BeginGroup("edit");

		// メインUI.
		GameObject work_main_ui = UIManager.Create(UI_MAIN_PATH, PANEL_TYPE.UI_MAIN);
		// The prefab must carry EditMainUI; there is no null check before Init. The same holds for
		// the three UIs below.
		m_main_ui = work_main_ui.GetComponent<EditMainUI>();
		m_main_ui.Init();

		// 戦艦UI.
		GameObject work_ship_ui = UIManager.Create(UI_SHIP_PATH, PANEL_TYPE.UI_MAIN);
		m_ship_ui = work_ship_ui.GetComponent<EditShipUI>();
		m_ship_ui.Init();

		// 戦艦情報UI.
		GameObject work_info_ui = UIManager.Create(UI_INFO_PATH, PANEL_TYPE.UI_MAIN);
		m_info_ui = work_info_ui.GetComponent<EditInfoUI>();
		m_info_ui.Init();

		// 勝利条件UI.
		GameObject work_vic_ui = UIManager.Create(UI_VICT_PATH, PANEL_TYPE.UI_MAIN);
		m_vict_ui = work_vic_ui.GetComponent<EditVictoryCondUI>();
		m_vict_ui.Init();

		// All four UIs are created between BeginGroup and EndGroup, so they belong to the "edit"
		// group.
		UIManager.EndGroup();
		
		// Info mode off means the info panel is hidden and the main and ship UIs are active.
		SetInfoMode(false);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// タップイベント設定.
		SetFleetSetTapEvent();
	}
	
	/// <summary>
	/// 実行.
	/// </summary>
	public void Exec()
	{

	}
	
	/// <summary>
	/// 編成タップイベント設定.
	/// </summary>
	public void SetFleetSetTapEvent()
	{
		// Needs EditMain.Instance.FleetSetMng to exist when it is called.
		EditFleetSetManager mng = EditMain.Instance.FleetSetMng;
		// Each assignment replaces the earlier handler, so calling this again rebinds all events
		// to the current manager.
		m_tap_manager.onTapEvent       = new SimTapManager.OnTapDelegate(mng.OnTap);
		m_tap_manager.onDragMoveEvent  = new SimTapManager.OnDragMoveDelegate(mng.OnDragMove);
		m_tap_manager.onDragEndEvent   = new SimTapManager.OnDragEndDelegate(mng.OnDragEnd);
		m_tap_manager.onLongPressEvent = new SimTapManager.OnLongPressDelegate(mng.OnLongPress);
		m_tap_manager.onPressEvent     = new SimTapManager.OnPressDelegate(mng.OnPress);
		// Release events are cleared and reach no handler.
		m_tap_manager.onReleaseEvent   = null;
	}
	//-------------------------------------------------------------------------
	/// <summary>
	/// アクティブ設定.
	/// </summary>
	public void SetActive(bool is_active)
	{
		// The victory condition UI and the arrow are not affected.
		m_main_ui.gameObject.SetActive(is_active);
		m_ship_ui.gameObject.SetActive(is_active);
	}
	//-------------------------------------------------------------------------
	/// <summary>
	/// 情報閲覧モード.
	/// </summary>
	public void SetInfoMode(bool is_mode_on)
	{
		// The two states exclude each other: on shows the info panel and hides the main and ship
		// UIs, and off does the reverse.
		m_info_ui.gameObject.SetActive(is_mode_on);
		SetActive(!is_mode_on);
	}
	//-------------------------------------------------------------------------
	// メッセージ.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 情報メッセージ.
	/// </summary>
	public void ShowInfo(string msg)
	{
		// Before Load, Main is null, so messages are dropped without error.
		if(Main)
		{
			Main.ShowMsg(msg, EditMsgType.Info);
		}
	}

	/// <summary>
	/// 警告メッセージ.
	/// </summary>
	public void ShowWarn(string msg)
	{
		if(Main)
		{
			Main.ShowMsg(msg, EditMsgType.Warn);
		}
	}

	/// <summary>
	/// エラーメッセージ.
	/// </summary>
	public void ShowError(string msg)
	{
		if(Main)
		{
			Main.ShowMsg(msg, EditMsgType.Error);
		}
	}
}
