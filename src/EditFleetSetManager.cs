/*
 * Runs a formation editor: it loads formation and placement tables, builds an editable fleet of
 * ship objects for the chosen formation, and lets the user add, move, swap, delete and inspect
 * ships, set victory conditions, and create, rename, copy, paste, delete, save or battle-test
 * formations. Control runs as a mode state machine: ChangeMode calls the leaving mode's end
 * handler, rebinds the tap, press and drag handlers through InitEvent, then runs the new mode's
 * Init_ method, and Exec, called each frame from outside, runs the current mode's Exec_ method.
 * Pointer input comes in through the public OnTap, OnPress and OnDrag methods and UI button
 * callbacks, which forward to whichever handlers the current mode bound. Load must run first,
 * because it fills m_formation_data_list and m_ship_list, which almost every other method indexes.
 * Static fields carry the selected indices, sort, search word and edited list across a battle so
 * the next Load resumes from them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

//==============================================================
/**
*	@file	EditFleetSetManager.cs
*	@brief	フォーメーション編集マネージャー
*	@date	2014/08/16
*/
//==============================================================
public class EditFleetSetManager : MonoBehaviour
{
	/// デリゲート定義
	delegate void OnTapDelegate(Vector2 tap_pos);
	delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);
	delegate void OnDragEndDelegate(Vector2 end_pos);
	delegate void OnLongPressDelegate(Vector2 pos);
	delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	/// <summary>
	/// Called by ChangeMode just before the current mode is replaced; only SHOW_PLACEMENT_LIST
	/// binds one.
	/// </summary>
	delegate void OnEndMode();

	/// 編集モード
	enum EditFormationSetMode {
		NONE = 0,				// なし
		WAIT,					// 待機

		SELECT_SHIP,			// 編艦選択
		MOVE_SHIP,				// 艦移動
		SHOW_PLACEMENT_LIST,	// 艦追加
		INFO,					// 艦情報

		NEW,					// 追加
		LOAD,					// 編集
		SAVE,					// セーブ
		BATTLE,					// ゲーム開始
		RENAME,					// リネーム
		DELETE,					// 削除
	}

	// ソートID
	enum SortID : int {
		ID_ASC = 0,		// ID昇順
		ID_DESC,		// ID降順
		QUEST_ID_ASC,	// QUEST_ID昇順
		QUEST_ID_DESC,	// QUEST_ID降順
		TEMPLETE_ID_ASC,// TEMPLETE_ID昇順
		TEMPLETE_ID_DESC,// TEMPLETE_ID降順
		POWER_ASC,		// 戦力昇順
		POWER_DESC,		// 戦力降順
		MAX,
	};

	// 次のフレームまつよう命令する数
	private const int WAIT_FRAME_COUNT = 2;

	// レイヤー番号
	private const int LAYER_SEA = 12;		// 海面
	/// <summary>
	/// Both layer numbers are used as bit positions when building raycast masks, e.g. 1 &lt;&lt; 18
	/// for ships and 1 &lt;&lt; 12 for the sea.
	/// </summary>
	private const int LAYER_SHIP = 18;		// 船
	
	/// <summary>
	/// World position every ship offset is measured from; SetFleetFormaition reads it from the
	/// formation data and SwitchAnchor replaces it with an entry of s_anchor.
	/// </summary>
	[SerializeField]
	private Vector3			m_fleet_setting_anchor;			// フォーメーション基準点

	/// <summary>
	/// Selects which Exec_ method runs each frame; change it only through ChangeMode so handlers
	/// and Init_ methods stay in step.
	/// </summary>
	private EditFormationSetMode	m_set_mode;					// 演出モード
	/// <summary>
	/// Target mode that WAIT switches to once its frame delay runs out; Exec_WAIT resets it to NONE
	/// after using it.
	/// </summary>
	private EditFormationSetMode	m_wait_mode;				// 待ち状態後のモード	

	private SortID					m_sort_id;					// ソートID
	/// <summary>
	/// Stored upper-cased by the search field handler; Init_LOAD keeps only formations whose code
	/// name contains it.
	/// </summary>
	private string					m_serach_word;				// 検索文字

	/// <summary>
	/// Last tapped object (ship, crew member or ship object); the victory condition methods read
	/// its type and indices.
	/// </summary>
	private EditTapObject			m_selected_obj;				// 現在選択してるオブジェクト

	// シーン共通データ参照
	private EditMain		m_edit_main;			// EditMainクラスのインスタンスへの参照
	private EditCamera		m_main_camera;			// メインのカメラ
	private EditCamera		m_info_camera;			// 情報確認用のカメラ
	private EditUI			m_ui;					// UIの表示更新
	private EditMainUI		m_main_ui;				// メイン画面のUIへの参照

	// フォーメーション編集用データ
	private EditShipWrapper				m_select_ship;			// 編集用の船情報
	/// <summary>
	/// Ship objects of the formation on screen; rebuilt by SetFleetFormaition and reordered by
	/// m_index in AlignShip and SaveForimation.
	/// </summary>
	private List<EditShipWrapper>		m_ship_list;			// 編集用の船リスト

	/// <summary>
	/// Subset of m_placement_data_list offered in the add-ship list; the quest input field replaces
	/// it by matching set_name.
	/// </summary>
	private List<PlacementDataWrapper>	m_placement_work_list;	// 全placementデータ(選択したクエストによって更新)
	/// <summary>
	/// Each wrapper's index equals its position in this list; AddFormation, DeleteFormation and
	/// paste all keep that true, and ChangeFormation relies on it.
	/// </summary>
	private List<FormationDataWrapper>	m_formation_data_list;	// 編集用のフォーメーションデータ
	private List<PlacementDataWrapper>	m_placement_data_list;	// 編集用のplacement一覧

	/// <summary>
	/// Static so the values outlive this component; Init_BATTLE writes them and Init reads them
	/// back.
	/// </summary>
	private static int LAST_SELECT_FORMATION_INDEX		= 0;	// 最後に選択したフォーメーションのインデックス
	private static int LAST_SELECT_ATK_FORMATION_INDEX	= 0;	// 最後に選択したATKフォーメーションのインデックス
	private static int LAST_SELECT_DEF_FORMATION_INDEX	= 0;	// 最後に選択したDEFフォーメーションのインデックス
	private static SortID LAST_SELECT_SORT_ID			= SortID.ID_ASC;	// 最後にソートしたID
	private static string LAST_SELECT_SEARCH_WORD		= string.Empty;		// 最後に検索したワード

	/// <summary>
	/// When non-null, LoadFromationData reuses this list, so edits made before a battle are still
	/// there afterwards.
	/// </summary>
	private static List<FormationDataWrapper> FORMATION_DATA_LIST	= null;	// シーンまたぎ保持用

	/// <summary>
	/// Label order matches SortID values: the popup handler turns the position of the chosen label
	/// into a SortID, so position 3 gives QUEST_ID_DESC.
	/// </summary>
	private static List<string> SORT_ITEMS = new List<string>(){
			"ID昇順",
			"ID降順",
			"クエストID昇順",
			"クエストID降順",
			"テンプレID昇順",
			"テンプレID降順",
			"戦力昇順",
			"戦力降順",
	};

	/// <summary>
	/// Exec returns early until Load has set this.
	/// </summary>
	private bool			m_load_end;					// ロード終了フラグ

	/// <summary>
	/// Set by a save or a delete; WriteFormationData only writes the file when it is true.
	/// </summary>
	private bool			m_modified;					// フォーメーションデータ更新フラグ
	/// <summary>
	/// Position in m_formation_data_list of the formation on screen; SetCurrentFormationInfo and
	/// SaveForimation index the list with it.
	/// </summary>
	private int 			m_current_formation_index;	// 編集中のフォーメーションインデックス
	private int 			m_atk_formation_index;		// 攻撃時のフォーメーションインデックス
	private int 			m_def_formation_index;		// 防衛時のフォーメーションインデックス
	/// <summary>
	/// Red marker sphere drawn at m_fleet_setting_anchor; CreateAnchorSphere replaces it and
	/// SwitchAnchor moves it.
	/// </summary>
	private GameObject		m_anchor_sphere;			// 碇のGameObject

	/// <summary>
	/// Whole degrees: ChangeDirection floors 360 times the slider value, and ConvertShipAllData
	/// also fills it from the formation.
	/// </summary>
	private float			m_dir;						// ビルド船の向いてる方向
	private AD_TYPE			m_ad;						// 艦隊発信位置
	/// <summary>
	/// s_anchor and s_forward are both indexed by the integer value of m_ad; SetFleetFormaition
	/// picks AD_ATK when the anchor equals the first entry.
	/// </summary>
	private static Vector3[] s_anchor = new Vector3[]{ Vector3.zero, BtlDef.PvP_ENEMY_INIT_POS };
	private static Vector3[] s_forward = new Vector3[]{ Vector3.right, -Vector3.right };
	/// <summary>
	/// Fleet facing for the current side, read from s_forward with the same index AlignShip uses.
	/// </summary>
	public Vector3 Forward { get { return s_forward[ (int)m_ad ]; } }
	
	/// <summary>
	/// Seconds left before Exec hides the current message; ShowInfo, ShowWarn and ShowError set it
	/// to 2.
	/// </summary>
	private float			m_message_timer;			// 警告ダイアログ表示時間
	/// <summary>
	/// Holds a reference to the copied wrapper; OnClick_PASTE clones it only when the paste is
	/// confirmed.
	/// </summary>
	private FormationDataWrapper m_copy_temp;			// フォーメーションデータのコピー用テンポラリ

	/// <summary>
	/// Rebuilt on every AlignShip call; AddEditShip asks it for line capacity and Init_SAVE checks
	/// its OverFlow.
	/// </summary>
	private EditSortieLineManager	m_sortie_line_manager;	// 出撃ラインの管理
	/// <summary>
	/// Working victory conditions of the current formation, with duplicates removed by
	/// SetFleetFormaition; SaveForimation writes them back.
	/// </summary>
	private List<BtlVictoryConditionData> m_victory_cond_works;

	/// <summary>
	/// Exec_WAIT calls counted since Init_WAIT.
	/// </summary>
	private int		m_wait_frame_counter;		//< Waitフレームのカウンター

	// モードごとのイベント
	private OnTapDelegate			onTapEvent;
	/// <summary>
	/// These handlers are cleared and rebound by InitEvent on each mode change; a null handler
	/// means that input is ignored in the mode.
	/// </summary>
	private OnDragMoveDelegate		onDragMoveEvent;
	private OnDragEndDelegate		onDragEndEvent;
	private OnLongPressDelegate		onLongPressEvent;
	private OnPressDelegate			onPressEvent;
	private OnEndMode				onEndModeEvent;

	/**
	*	ロード
	*/
	public void Load()
	{
		// Order matters: Init fetches the scene references and restores the static state,
		// placement data must exist before formations are read, and the current formation index
		// has to be valid before the header and fleet are built from it.
		Init();
		
		LoadPlacementData();
		LoadFromationData();
		
		SetCurrentFormationInfo();
		SetFleetFormaition();
		
		SetupQuestInputField();
		SetupSortPopuList();
		SetupSearchInputField();
		
		// Builds the marker after SetFleetFormaition, since the anchor position and m_ad come from
		// the loaded formation.
		CreateAnchorSphere();

		ChangeMode( EditFormationSetMode.NONE );

		m_load_end = true;
	}

	/**
	*	初期化
	*/
	public void Init()
	{
		// Takes every shared UI and camera reference from the EditMain singleton, so EditMain must
		// exist before this runs.
		m_edit_main = EditMain.Instance;			// EditMainクラスのインスタンスの参照を取得
		m_ui = m_edit_main.EditUI;
		m_main_ui = m_ui.Main;
		m_main_camera = m_edit_main.MainCamera;
		m_info_camera = m_edit_main.InfoCamera;

		m_select_ship = null;

		m_load_end = false;
		m_modified = false;

		// Restores the indices saved by Init_BATTLE; on a first run they are 0, so the list needs
		// at least one formation.
		m_current_formation_index = LAST_SELECT_FORMATION_INDEX;
		m_atk_formation_index = LAST_SELECT_ATK_FORMATION_INDEX;
		m_def_formation_index = LAST_SELECT_DEF_FORMATION_INDEX;
		m_fleet_setting_anchor = Vector3.zero;

		m_message_timer = 0;
		m_sort_id = LAST_SELECT_SORT_ID;
		m_serach_word = LAST_SELECT_SEARCH_WORD;
		m_copy_temp = null;

		m_wait_mode = EditFormationSetMode.NONE;
		// Null on a first run, which makes LoadFromationData build the list from the data tables.
		m_formation_data_list = FORMATION_DATA_LIST;
		
		// Binds the NONE handlers without running Init_NONE, since the ships and cameras are not
		// ready yet.
		InitEvent( EditFormationSetMode.NONE );
	}

	/**
	*	更新
	*/
	public void Exec()
	{
		// Keeps input-free modes from running on half-loaded data.
		if( !m_load_end )
		{
			return;
		}

		// メッセージの制御
		if( m_message_timer > 0 )
		{
			// The message is hidden on the first frame the timer drops below zero, so a 2 second
			// message lasts about 2 seconds of frame time.
			m_message_timer -= Time.deltaTime;
			if( m_message_timer < 0 )
			{
				m_main_ui.HideMsg();
			}
		}

		// Only the current mode's Exec_ method runs; most are empty, and WAIT, INFO and SAVE do
		// work each frame.
		switch( m_set_mode )
		{
		case EditFormationSetMode.WAIT:					Exec_WAIT();					break;
		case EditFormationSetMode.NONE:					Exec_NONE(); 					break;
		case EditFormationSetMode.SELECT_SHIP:			Exec_SELECT_SHIP();				break;
		case EditFormationSetMode.MOVE_SHIP:			Exec_MOVE_SHIP();				break;
		case EditFormationSetMode.SHOW_PLACEMENT_LIST:	Exec_SHOW_PLACEMENT_LIST();		break;
		case EditFormationSetMode.INFO:					Exec_INFO();					break;
		case EditFormationSetMode.NEW:					Exec_NEW();						break;
		case EditFormationSetMode.LOAD:					Exec_LOAD();					break;
		case EditFormationSetMode.SAVE:					Exec_SAVE();					break;
		case EditFormationSetMode.BATTLE:				Exec_BATTLE();					break;
		case EditFormationSetMode.DELETE:				Exec_DELETE();					break;
		case EditFormationSetMode.RENAME:				Exec_RENAME();					break;
		}
	}

	/**
	*	船選択時
	*/
	public void SelectShip( EditShipWrapper ship )
	{
		// Marks the ship as selected before the mode change so Init_SELECT_SHIP and the bound
		// handlers see it.
		SelectEditShip( ship );
		ChangeMode( EditFormationSetMode.SELECT_SHIP );
	}

	/**
	*	船削除
	*/
	public void DeleteShip()
	{
		// Works on m_select_ship, so a ship must be selected; afterwards the fleet is realigned
		// and the power display is recomputed from the remaining ships.
		m_ship_list.Remove( m_select_ship );
		GameObject.Destroy( m_select_ship.gameObject );
		AlignShip();
		UpdateFightingPower();
		ChangeMode( EditFormationSetMode.WAIT );
	}

	/**
	*	船情報表示
	*/
	public void ShowShipInfo()
	{
		// Init_INFO reads m_select_ship to fill the panel and place the info camera.
		ChangeMode( EditFormationSetMode.INFO);
	}

	/**
	*	船変更
	*/
	public void ChanageShip()
	{
		// Opens the list with del_select_ship set, so choosing an entry first deletes the selected
		// ship and then adds the new one at the selected ship's position; the WAIT detour switches
		// to SHOW_PLACEMENT_LIST after the frame delay.
		ShowPlacementList( m_select_ship.Position, true );
		m_wait_mode = EditFormationSetMode.SHOW_PLACEMENT_LIST;
		ChangeMode( EditFormationSetMode.WAIT );
	}

	/**
	*	船方向変更
	*/
	public void ChangeDirection( float dir )
	{
		// Takes a 0 to 1 value: 0.25 gives Floor(90) = 90 and 0.999 gives 359; every ship is
		// turned, with m_ad deciding the side.
		m_dir = Mathf.Floor(360 * dir);
		foreach( var ship in m_ship_list )
		{
			ship.SetDirection( m_dir, m_ad );
		}
	}

	/**
	*	デバッグ用フォーメーションデータを一時保存用に編集する
	*/
	public void WriteFormationData()
	{
		// Writes the whole list, not just the current formation, and only after a save or delete
		// has set m_modified.
		if ( m_modified )
		{
			EditSaveFormationData.Save( m_formation_data_list.ToArray() );
		}
	}

	/**
	*	データリロード
	*/
	public void ReloadData()
	{
		// Refreshes placement-based data only; the formation list and the ships on screen are left
		// as they are.
		LoadPlacementData();
		SetCurrentFormationInfo();
		SetupQuestInputField();

		ChangeMode( EditFormationSetMode.NONE );
	}

	//========================================
	// 非公開関数
	//========================================

	/**
	*	演出モード変更
	*/
	private void ChangeMode( EditFormationSetMode set_mode )
	{
		// The outgoing mode's end handler runs while m_set_mode still holds the old mode.
		if( onEndModeEvent != null )
		{
			onEndModeEvent();
		}
		
		m_set_mode = set_mode;
		
		Debug.Log( "set_mode : " + m_set_mode );
		
		// Handlers are rebound before the Init_ method runs, so an Init_ that changes mode again
		// replaces them once more.
		InitEvent( m_set_mode );
		
		// モードごとに初期化
		switch( set_mode )
		{
		case EditFormationSetMode.NONE:						Init_NONE();						break;
		case EditFormationSetMode.WAIT:						Init_WAIT();						break;
		case EditFormationSetMode.SELECT_SHIP:				Init_SELECT_SHIP();					break;
		case EditFormationSetMode.MOVE_SHIP:				Init_MOVE_SHIP();					break;
		case EditFormationSetMode.SHOW_PLACEMENT_LIST:		Init_SHOW_PLACEMENT_LIST();			break;
		case EditFormationSetMode.INFO:						Init_INFO();						break;
		case EditFormationSetMode.NEW:						Init_NEW();							break;
		case EditFormationSetMode.LOAD:						Init_LOAD();						break;
		case EditFormationSetMode.SAVE:						Init_SAVE();						break;
		case EditFormationSetMode.BATTLE:					Init_BATTLE();						break;
		case EditFormationSetMode.DELETE:					Init_DELETE();						break;
		case EditFormationSetMode.RENAME:					Init_RENAME();						break;
		}
	}

	/**
	*	モードごとのイベントデリゲートを登録またはクリア
	*/
	private void InitEvent( EditFormationSetMode mode )
	{
		// Clearing every handler first means a mode that does not bind an input ignores it.
		onTapEvent				= null;
		onDragMoveEvent 		= null;
		onDragEndEvent 			= null;
		onLongPressEvent 		= null;
		onPressEvent 			= null;
		onEndModeEvent			= null;
		
		switch( mode )
		{
		case EditFormationSetMode.NONE:
			onTapEvent				= OnTap_NONE;
			break;
		// MOVE_SHIP gets the SELECT_SHIP tap and press handlers and SELECT_SHIP gets the MOVE_SHIP
		// ones, so in SELECT_SHIP a drag moves the ship and in MOVE_SHIP a press on the selected
		// ship returns to SELECT_SHIP via the bound handler chain.
		case EditFormationSetMode.MOVE_SHIP:
			onTapEvent				= OnTap_SELECT_SHIP;
			onPressEvent			= OnPress_SELECT_SHIP;
			break;
		case EditFormationSetMode.SELECT_SHIP:
			onTapEvent				= OnTap_MOVE_SHIP;
			onPressEvent			= OnPress_MOVE_SHIP;
			onDragMoveEvent			= OnDrag_MOVE_SHIP;
			onDragEndEvent			= OnDragEnd_MOVE_SHIP;
			break;
		case EditFormationSetMode.SHOW_PLACEMENT_LIST:
			onTapEvent				= OnTap_SHOW_PLACEMENT_LIST;
			onEndModeEvent			= OnEndMode_SHOW_PLACEMENT_LIST;
			break;
		case EditFormationSetMode.INFO:
			onTapEvent				= OnTap_INFO;
			break;
		default:
			break;
		}
	}

	/**
	*	配置データ読み込み
	*/
	private void LoadPlacementData()
	{
		// One wrapper per (id, level) key in the placement table; the list is sized to the table
		// count up front.
		int dataCount = DataTableManager.GetDataCount( typeof( BtlShipPlacementData ) );
		m_placement_data_list = new List< PlacementDataWrapper >( dataCount );
		
		foreach( LevelKey id_level in DataTableManager.GetDatas<BtlShipPlacementData>().Keys )
		{
			int id = id_level.id;
			int level = id_level.level;

			BtlShipPlacementData data = DataTableManager.GetLevelData<BtlShipPlacementData>( id, level );
			PlacementDataWrapper wrapper = new PlacementDataWrapper( id, level, data );
			
			m_placement_data_list.Add( wrapper );
		}
	}
	
	/**
	*	フォーメーションデータ読み込み
	*/
	private void LoadFromationData()
	{
		// もしリストが存在しない場合は生成する
		// すでに存在する場合はシーンまたぎで操作したデータを使用する
		if( m_formation_data_list == null )
		{
			// ファイルからデータテーブルクラスを作るためストリーミングアセットからロードする
			Dictionary<IPrimaryKey, object> formation_datas = null;

			// The static switch on EditMain chooses the product table or the debug table; both
			// entries are then cast to BtlShipFormationData.
			if( EditMain.s_use_product_data )
			{
			    formation_datas = DataTableManager.GetDatas<BtlShipFormationData>();
			}
			else
			{
			    formation_datas = DataTableManager.GetDatas<BtlShipFormationDebugData>();
			} 
			
			// Wrapper indices follow the table's key enumeration order, starting at 0.
			m_formation_data_list = new List<FormationDataWrapper>( formation_datas.Count );
	
			int index = 0;
			foreach( IdKey key in formation_datas.Keys )
			{
				BtlShipFormationData form_data = (BtlShipFormationData)formation_datas[ key ];
				
				// クエストIDはplacementからしか取れない
				// お役立ち情報
				string set_name = string.Empty;
				string template_id = string.Empty;
				int fighting_power = -1;
				// A formation with no placements keeps set name and template id "-1" and power -1,
				// which sort ahead of real values in the ascending orders.
				if( form_data.ship_formation_one.Any() )
				{
					List<BtlShipPlacementData> placement_list = new List<BtlShipPlacementData>();
					foreach( BtlShipFormationOneData one_data in form_data.ship_formation_one )
					{
						// 配置IDが-1
						if ( one_data.file_id > -1 && one_data.placement_id > -1 ) {
							// Entries with a negative file or placement id are skipped; a lookup
							// that finds nothing is logged and left out of the set name and
							// template id calculations.
							BtlShipPlacementData placement = DataTableManager.GetLevelData<BtlShipPlacementData>( one_data.file_id, one_data.placement_id );
							if ( placement == null ) {
								Debug.LogError( string.Format("{0}は存在しないShipPlacementDataを参照しています. Area:{1} ID:{2}", form_data.code_name, one_data.file_id, one_data.placement_id ) );
							} else {
								placement_list.Add( placement );
							}
						}
					}

					// placement_listの重複を無くす
					placement_list = placement_list.Distinct().ToList();

					// Distinct above removes repeated placement references before the scans.
					set_name = CalcSetName( placement_list );
					template_id = CalcTemplateID( placement_list );
					fighting_power = CalcFightingPower( form_data );
				}
				
				// Quest id, template id and power are cached in the wrapper for the list view and
				// sorting; later ship edits only refresh the power, and only on save.
				m_formation_data_list.Add( new FormationDataWrapper( index, form_data, set_name, template_id, fighting_power ) );
				index++;
			}
		}
	}
	/**
	*	SetName計算
	*/
	private string CalcSetName( List<BtlShipPlacementData>placement_list )
	{
		// 値がセットされているSetNameの一番上を使う
		// ・import前提.
		// ・complete前提
		string ret = "-1";
		
		// Every placement is scanned and the value is overwritten each time, so the last non-null
		// entry that is not "-1" wins; with none the result is "-1".
		foreach( BtlShipPlacementData placement in placement_list )
		{
			if( placement.set_name != null && placement.set_name != "-1" )
			{
				ret = placement.set_name;
			}
		}
		return ret;
	}

	/**
	*	テンプレートID計算
	*/
	private string CalcTemplateID( List<BtlShipPlacementData>placement_list )
	{
		// 値がセットされているtemplate_idの一番上を使う
		// ・import前提.
		// ・complete前提
		string ret = "-1";
		
		// Same scan as CalcSetName: the last usable template_id in the list wins, "-1" otherwise.
		foreach( BtlShipPlacementData placement in placement_list )
		{
			if( placement.template_id != null && placement.template_id != "-1" )
			{
				ret = placement.template_id;
			}
		}
		return ret;
	}
	/**
	 *	戦力計算
	 */
	private int CalcFightingPower( BtlShipFormationData formation_data )
	{
		// Converts stored formation data into ship records purely to compute power; the position,
		// direction and id outputs are discarded.
		Vector3 init_pos = Vector3.zero;
		float init_dir = 0.0f;
		int[] out_placement_file_id = null;
		int[] out_placement_id = null;
		SvShipAllData[] SvDatas = ConvertShipAllData( ref init_pos, ref init_dir, ref out_placement_file_id, ref out_placement_id, formation_data );
		
		return FightingPower.CalcFightingPowerShipAll( SvDatas );
	}
	/// <summary>
	/// Computes power from the live ship objects instead, so unsaved edits are included.
	/// </summary>
	private int CalcFightingPower()
	{
		return FightingPower.CalcFightingPowerShipAll(
			m_ship_list.Select(n => n.Ship.m_ship_all_data).ToArray() );
	}
	/// <summary>
	/// Updates only the header display; the wrapper's cached fighting_power changes only in
	/// SaveForimation.
	/// </summary>
	private void UpdateFightingPower()
	{
		var power = CalcFightingPower();
		
		EditFormationListPart part = m_main_ui.CurrentFormation;
		part.SetPower( power );
	}

	/**
	*	フォーメーション表示順にソートしたリストを返す
	*/
	private FormationDataWrapper[] SortFormationDataList()
	{
		// Returns a new array and leaves m_formation_data_list unchanged; an unknown id falls back
		// to ordering by index.
		switch( m_sort_id )
		{
		case SortID.ID_ASC:
		default:
			return m_formation_data_list.OrderBy( n => n.index ).ToArray();
		case SortID.ID_DESC:
			return m_formation_data_list.OrderByDescending( n => n.index ).ToArray();
		case SortID.QUEST_ID_ASC:
			// set_name and template_id are strings, so these orders compare text: "10" sorts
			// before "9".
			return m_formation_data_list.OrderBy( n => n.set_name ).ToArray();
		case SortID.QUEST_ID_DESC:
			return m_formation_data_list.OrderByDescending( n => n.set_name ).ToArray();
		case SortID.TEMPLETE_ID_ASC:
			return m_formation_data_list.OrderBy( n => n.template_id ).ToArray();
		case SortID.TEMPLETE_ID_DESC:
			return m_formation_data_list.OrderByDescending( n => n.template_id ).ToArray();
		case SortID.POWER_ASC:
			return m_formation_data_list.OrderBy( n => n.fighting_power ).ToArray();
		case SortID.POWER_DESC:
			return m_formation_data_list.OrderByDescending( n => n.fighting_power ).ToArray();
		}
	}
	
	/**
	*	フォーメーション変更
	*/
	private void ChangeFormation( int id )
	{
		// Every existing ship object is destroyed before SetFleetFormaition builds the new list
		// from the chosen formation.
		m_current_formation_index = id;
		foreach( var ship in m_ship_list )
		{
			// Release clears any selection state on the ship before its object is destroyed.
			ship.Release();
			GameObject.Destroy( ship.gameObject );
		}
		SetCurrentFormationInfo();
		SetFleetFormaition();
		// The anchor may differ per formation, so the marker is recreated at the new position.
		CreateAnchorSphere();

		// 勝利条件が表示されていたら更新
		if ( EditMain.Instance.m_victory_mode_on ) {
			ShowVictoryConditionList();
		}
	}

	/**
	*	フォーメーション情報表示
	*/
	private void SetCurrentFormationInfo()
	{
		// Needs a valid m_current_formation_index; Init resets the header part before filling it.
		EditFormationListPart part = m_main_ui.CurrentFormation;
		part.Init();
		part.m_txt.text = m_formation_data_list[ m_current_formation_index ].data.code_name;
		part.SetQuestID( m_formation_data_list[ m_current_formation_index ].set_name );
		part.SetTemplateID( m_formation_data_list[ m_current_formation_index ].template_id );
		
		// ATK and DEF marks are shown when the current index equals the stored attack or defence
		// index.
		part.SetMartAtk( m_current_formation_index == m_atk_formation_index );
		part.SetMartDef( m_current_formation_index == m_def_formation_index );
		
		part.SetPower( m_formation_data_list[ m_current_formation_index ].fighting_power );
	}
	
	/**
	*	艦隊フォーメーション作成
	*/
	private void SetFleetFormaition()
	{
		// A new list is made here, so callers must destroy the old ship objects first, as
		// ChangeFormation does.
		m_ship_list = new List<EditShipWrapper>();

		BtlShipFormationData formation_data = m_formation_data_list[ m_current_formation_index ].data;

		// ビルド上バグるので一旦配列に格納する
		int[] out_placement_file_id = null;
		int[] out_placement_id = null;
		// The anchor and m_dir are written straight into the fields through ref; the two id arrays
		// line up with the returned ship records by position.
		SvShipAllData[] ship_all_data = ConvertShipAllData( ref m_fleet_setting_anchor, ref m_dir, ref out_placement_file_id, ref out_placement_id, formation_data );
		
		// Only an anchor exactly equal to s_anchor[0] (Vector3.zero) counts as attack; any other
		// anchor is treated as defence.
		m_ad = ( m_fleet_setting_anchor == s_anchor[ 0 ] ) ? AD_TYPE.AD_ATK : AD_TYPE.AD_DEF;

		for( int n = 0; n < ship_all_data.Length; ++n )
		{
			int file_id = out_placement_file_id[ n ];
			int placement_id = out_placement_id[ n ];
		
			// placement_dataを取得できないときは、何もしない
			BtlShipPlacementData placement_data = DataTableManager.GetLevelData<BtlShipPlacementData>( file_id, placement_id );
			// Entries whose placement cannot be found or whose ship_id is 0 or less are skipped,
			// but n still advances, so m_index keeps the record's original position and can have
			// gaps.
			if( placement_data != null )
			{
				SvShipAllData shipAllData = ship_all_data[n];
				if(shipAllData.ship_id <= 0)
					continue;
				
				EditShipWrapper ship = LoadEditShip( shipAllData, placement_data, n );
				
				m_ship_list.Add( ship );
			}
		}

		// Keeps the direction control in step with the direction read from the formation.
		m_main_ui.SetDirection(m_dir);

		AlignShip();

		// 勝利条件を抜き出す
		m_victory_cond_works = new List<BtlVictoryConditionData>( formation_data.victory_conditions.Length );
		foreach( var victory_data in formation_data.victory_conditions ) {
			bool hit = false;
			foreach( var works in m_victory_cond_works ) {
				if ( victory_data.tgt_type == works.tgt_type && victory_data.ship_index == works.ship_index && victory_data.index == works.index ) {
					hit = true;
					break;
				}
			}

			if ( !hit ) {
				m_victory_cond_works.Add( victory_data );
			}
		}
	}

	/**
	*	艦ロード
	*/
	private EditShipWrapper LoadEditShip( SvShipAllData ship_all_data, BtlShipPlacementData placement_data, int index )
	{
		// Each ship gets its own child object under this manager, so destroying the manager's
		// children removes the fleet.
		GameObject game_obj = new GameObject( "ship" );
		game_obj.transform.parent = gameObject.transform;
		EditShipWrapper ship = game_obj.AddComponent<EditShipWrapper>();
		ship.Load( ship_all_data, placement_data, m_fleet_setting_anchor, index );
		ship.SetDirection( m_dir, m_ad );
		
		return ship;
	}

	/**
	*	船整列
	*/
	private void AlignShip(bool is_force=false)
	{
		// A fresh sortie line manager is built at the current anchor on every call; ships are
		// registered into it and repositioned only when auto-align is on or is_force is true.
		m_sortie_line_manager = new EditSortieLineManager( m_fleet_setting_anchor );
		if ( EditMain.s_auto_align_on || is_force ) {
			// Sorting by m_index gives each ship a stable slot order, so ships are always laid out
			// in the order they were loaded or added.
			m_ship_list = m_ship_list.OrderBy( n => n.m_index ).ToList();
			EditShip[] edit_ship_list = m_ship_list.Select( n => n.Ship ).ToArray();
			m_sortie_line_manager.CreateSortieLine( edit_ship_list );

			foreach( var ship in m_ship_list ) {
				// 一旦、出撃時の艦隊位置にワープさせる
				ship.ChangeMaterial( false );
				BTL_SORTIE_LINE_TYPE line_type = ship.Ship.m_cl_ship_data.sortie_line_type;
				Vector3 line_pos = m_sortie_line_manager.GetLinePos( line_type, s_forward[ (int)m_ad ] );
				// Subtracting the head part offset puts the ship's head on the line point: line
				// (20,0,0) with head offset (3,0,0) gives position (17,0,0).
				line_pos -= ship.GetPartOffset( SHIP_PART_TYPE.Head );
				ship.SetPosition( line_pos );
				ship.SetDirection( m_dir, m_ad );
			}

			// 配置失敗してたら警告表示
			if ( m_sortie_line_manager.OverFlow ) {
				// OverFlow is raised by CreateSortieLine when some ship found no slot on its line;
				// Init_SAVE refuses to save in that state.
				ShowWarn("配置できない船が存在します.");
			}
		}
	}

	/**
	*	QUEST_ID入力セット
	*/
	private void SetupQuestInputField()
	{
		// The default work list holds placements whose set_name is "0" until a quest id is
		// submitted.
		UIInput input = m_main_ui.QuestInput;

		m_placement_work_list = m_placement_data_list.Where( item => item.data.set_name == "0" ).Select( item => item ).ToList();

		EventDelegate.Add( input.onSubmit, delegate()
		{
			// Trimmed input must be non-empty and made only of ASCII letters and digits before it
			// is used as a filter.
			string value = input.value.Trim();
			if( value.Length < 1 )
			{
				ShowWarn( "QUEST_IDを入力してください");
				return;
			}

			if( Regex.Match( value, "^[a-zA-Z0-9]+$").Success )
			{
				string quest_id = value;
				// Exact string match on set_name, so "A1" and "a1" are different filters; the warn
				// and info messages report whether anything matched.
				m_placement_work_list = m_placement_data_list.Where( item => item.data.set_name == quest_id ).Select( item => item ).ToList();

				m_main_ui.PlacementList.ClearBarValue();
				if( m_placement_work_list.Count < 1 )
				{
					ShowWarn( string.Format( "QUEST_ID:{0}に該当するplacement_dataはありません", quest_id ) );
				}
				else
				{
					ShowInfo( string.Format( "QUEST_ID:{0}のplacement_dataをロードしました", quest_id ) );
				}
			}
			else
			{
				ShowWarn( "半角数字以外は入力できません" );
			}
		} );
	}

	/** 
	*	ソートポップアップリスト設定
	*/
	private void SetupSortPopuList()
	{
		// Load calls this after Init, so m_sort_id starts as ID_ASC with the popup showing the
		// first label.
		m_sort_id = SortID.ID_ASC;
		UIPopupList s_popup_list = m_main_ui.SortPopupLost;
		s_popup_list.items = SORT_ITEMS;
		s_popup_list.value = SORT_ITEMS[0];
		
		EventDelegate.Add( s_popup_list.onChange, delegate ()
		{
			// The loop finds the position of the chosen label in SORT_ITEMS and casts it to
			// SortID; a label not in the list leaves m_sort_id unchanged.
			for ( int i = 0; i < SORT_ITEMS.Count; ++i )
			{
				if ( SORT_ITEMS[i] == s_popup_list.value )
				{
					m_sort_id = (SortID)i;
				}
			}

			m_main_ui.FormationList.ClearBarValue();
			// Opening LOAD rebuilds the formation list with the new order.
			ChangeMode( EditFormationSetMode.LOAD );
		} );
	}
	
	/**
	*	フォーメーションセットの検索
	*/
	private void SetupSearchInputField()
	{
		EventDelegate.Add( m_main_ui.SearchInput.onSubmit, delegate ()
		{
			m_serach_word = m_main_ui.SearchInput.value.Trim();
			
			// An empty submission is ignored, so the previous search word stays in force; a
			// non-empty one is upper-cased and the list is reopened.
			if( !string.IsNullOrEmpty( m_serach_word ) )
			{
				m_serach_word = m_serach_word.ToUpper();
				m_main_ui.FormationList.ClearBarValue();
				ChangeMode( EditFormationSetMode.LOAD );
			}
		} );
	}

	/**
	*	アンカー作成
	*/
	private void CreateAnchorSphere()
	{
		// Destroys any earlier marker so repeated calls leave only one sphere.
		if( m_anchor_sphere != null )
		{
			GameObject.Destroy( m_anchor_sphere );
		}
		m_anchor_sphere = GameObject.CreatePrimitive( PrimitiveType.Sphere );
		m_anchor_sphere.transform.parent = transform;
		m_anchor_sphere.renderer.material.color = Color.red;
		m_anchor_sphere.transform.position = m_fleet_setting_anchor;
		// Scales the default unit sphere to five times its size so it is visible at fleet scale.
		m_anchor_sphere.transform.localScale *= 5f;

		// Keeps the attack/defence toggle in step with the side worked out from the anchor.
		m_main_ui.CheckedAdToggle( m_ad );
	}

	/**
	*	編集対象船選択
	*/
	private void SelectEditShip( EditShipWrapper ship )
	{
		// Releases the previous selection before selecting the new ship; passing null only clears
		// the selection.
		if( m_select_ship != null )
		{
			m_select_ship.Release();
		}
		if( ship != null )
		{
			ship.Select();
		}
		m_select_ship = ship;
	}

	/**
	*	編集なしモード初期化
	*/
	private void Init_NONE()
	{
		// Returning to NONE always drops the selection and lets the camera move again.
		SelectEditShip( null );

		UnLockCamera();
	}

	/**
	*	編集なしモード更新
	*/
	private void Exec_NONE()
	{
	
	}

	// 何もしないモード時のタップイベント
	private void OnTap_NONE( Vector2 pos )
	{
		// Casts against ship and sea layers only; a miss does nothing.
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		LayerMask layer = 0;
		layer = layer | (1 << LAYER_SHIP);
		layer = layer | (1 << LAYER_SEA);

		if( Physics.Raycast ( ray, out hit, Mathf.Infinity, layer ) )
		{
			int hitLayer = hit.collider.gameObject.layer;

			switch( hitLayer )
			{
				case LAYER_SEA:
				{
					// Sea taps open the add-ship list at the hit point, except while victory mode
					// is on.
					if ( !EditMain.Instance.m_victory_mode_on ) {
						// 艦追加
						ShowPlacementList( hit.point );
						ChangeMode( EditFormationSetMode.SHOW_PLACEMENT_LIST );
					}
					break;
				}
				// Any hit that is not sea lands here; only objects whose EditTapObject type is
				// SHIP are stored and get their own OnTapEvent.
				case LAYER_SHIP:
				default:
				{
					// どんなオブジェクトがタップされていようと、targetを求められればよし
					GameObject obj = hit.collider.gameObject;

					if( obj != null )
					{
						EditTapObject tap_object = obj.GetComponent<EditTapObject>();

						if( tap_object.m_obj_type == TAP_OBJ_TYPE.SHIP )
						{
							m_selected_obj = tap_object;
							tap_object.OnTapEvent();
						}
					}

					break;
				}
			}
		}
	}



	/**
	*	選択変更までのお待ちすモード初期化.
	*	すぐ選択情報を切り替えるとスペースキー選択順が正常に動かない
	*/
	private void Init_WAIT()
	{
		// Restarts the count each time WAIT is entered.
		m_wait_frame_counter = 0;
	}

	/**
	*	待機モード更新
	*/
	private void Exec_WAIT()
	{
		// With WAIT_FRAME_COUNT at 2 the counter reaches 3 on the third call, so the switch to
		// m_wait_mode happens three frames after entering WAIT; WAIT binds no handlers, so input
		// is ignored until then.
		++m_wait_frame_counter;

		if( m_wait_frame_counter > WAIT_FRAME_COUNT )
		{
			ChangeMode( m_wait_mode );
			m_wait_mode = EditFormationSetMode.NONE;
		}
	}

	/**
	*	船選択モード初期化
	*/
	private void Init_SELECT_SHIP()
	{
		// Keeps the camera still while a ship is selected so drags move the ship.
		LockCamera();
	}

	/**
	*	船選択モード更新
	*/
	private void Exec_SELECT_SHIP()
	{
	
	}
	
	/**
	*	船選択モードタップ
	*/
	private void OnTap_SELECT_SHIP( Vector2 tap_pos )
	{
		// Tapping the selected ship again or tapping empty space returns to NONE; tapping a
		// different ship selects it.
		EditShipWrapper ship;
		if( TryGetHitEditShip( tap_pos, out ship ) )
		{
			if( ship == m_select_ship )
			{
				ChangeMode( EditFormationSetMode.NONE );
			}
			else
			{
				SelectEditShip( ship );
				ChangeMode( EditFormationSetMode.SELECT_SHIP );
			}
		}
		else
		{
			ChangeMode( EditFormationSetMode.NONE );
		}
	}

	/**
	*	船選択モードプレス
	*/
	private void OnPress_SELECT_SHIP( int fingerIndex, Vector2 fingerPos )
	{
		// Switches only when the press lands on the currently selected ship, even if other
		// colliders lie in front.
		if( GetHitSelectedShip( fingerPos, m_select_ship ) )
		{
			ChangeMode( EditFormationSetMode.MOVE_SHIP );
		}
	}

	/**
	*	艦移動ホールドモード初期化
	*/
	private void Init_MOVE_SHIP()
	{
		// Same camera lock as selection, so switching between the two does not free the camera.
		LockCamera();
	}
	
	/**
	*	艦移動ホールドモード更新
	*/
	private void Exec_MOVE_SHIP()
	{
	
	}

	/**
	*	艦移動ホールドモードタップ
	*/
	private void OnTap_MOVE_SHIP( Vector2 tap_pos )
	{
		// Any tap while this handler is bound ends editing and returns to NONE.
		ChangeMode( EditFormationSetMode.NONE );
	}

	/**
	*	艦移動ホールドモードプレス
	*/
	private void OnPress_MOVE_SHIP( int fingerIndex, Vector2 fingerPos )
	{
		// Any press while this handler is bound returns to SELECT_SHIP.
		ChangeMode( EditFormationSetMode.SELECT_SHIP );
	}

	/**
	*	艦移動ホールドモードドラッグ
	*/
	private void OnDrag_MOVE_SHIP( Vector2 drag_pos, Vector2 delta )
	{
		// Moves the selected ship by the sea-plane distance covered since the last drag event.
		MoveShipPlace( drag_pos, delta );

		EditShipWrapper hit_ship = null;
		// Passes true while the dragged ship overlaps another ship, false when it is clear.
		m_select_ship.ChangeMaterial( !IntersectsShip( out hit_ship ) );
	}

	/**
	*	艦移動ホールドモードドラッグ終了
	*/
	private void OnDragEnd_MOVE_SHIP( Vector2 end_pos )
	{
		// The whole drop handling runs only with auto-align on; with it off the ship stays where
		// it was dropped and the mode is unchanged.
		if ( EditMain.s_auto_align_on ) {
			EditShipWrapper hit_ship = null;
			// 場所変更
			if( !IntersectsShip( out hit_ship ) )
			{
				// 艦交換時に出撃ラインの制限をみない
				// 交換先の船がみるべき
				if( !EditMain.s_auto_align_on || m_select_ship.CanReplace( hit_ship )	)
				{
					// Dropped onto another ship: within this block auto-align is on, so the swap
					// happens only when CanReplace allows it, and otherwise the ship goes back to
					// PrevPosition.
					m_select_ship.Replace( hit_ship );
					ShowInfo( "船を交換しました." );
				}
				else
				{
					// Reached when CanReplace refuses the swap.
					m_select_ship.Position = m_select_ship.PrevPosition;
					ShowError( "その位置には配置できません." );
				}
			}
			else if( EditMain.s_auto_align_on )
			{
				// 交換先に船がいないとき
				// 出撃ラインの移動制限がかかっている
				m_select_ship.Position = m_select_ship.PrevPosition;
			}
		
			// Dropped with no overlap while auto-aligning: the ship returns to PrevPosition
			// because its line decides where it sits.
			m_select_ship.MoveEnd();
		
			ChangeMode( EditFormationSetMode.SELECT_SHIP );
		}
	}

	/**
	*	艦追加モード初期化(船リスト開く)
	*/
	private void Init_SHOW_PLACEMENT_LIST()
	{
		// The list was filled before this mode was entered, so entering it only locks the camera.
		LockCamera();
	}
	
	/**
	*	艦追加モード更新
	*/
	private void Exec_SHOW_PLACEMENT_LIST()
	{
	
	}

	/**
	*	艦追加モードタップ
	*/
	private void OnTap_SHOW_PLACEMENT_LIST( Vector2 pos )
	{
		// A tap outside the list closes it without adding a ship.
		HidePlacementList();
	}

	/**
	*	艦選択モード終了
	*/
	private void OnEndMode_SHOW_PLACEMENT_LIST()
	{
		// Runs on any change away from this mode, so the list is hidden and the camera freed
		// however the mode is left.
		m_main_ui.PlacementList.Hide();

		UnLockCamera();
	}


	
	/**
	*	placementリストを表示
	*/
	private void ShowPlacementList( Vector3 pos, bool del_select_ship=false )
	{
		// pos is the world point the new ship is offset from; del_select_ship makes each entry
		// delete the selected ship before adding.
		LockCamera();
		
		EditList list = m_main_ui.PlacementList;
		// Clears earlier entries before the work list is added again.
		list.Relase();

		int index = 0;
		foreach( var data in m_placement_work_list )
		{
			GameObject parts = EditPartsPool.GetParts( EditPartsType.PLACEMENT_PARTS );
			if( parts )
			{
				list.AddChild( parts );
				parts.transform.localScale = Vector3.one;

				EditPlacementListPart part = parts.GetComponent<EditPlacementListPart>();
				part.Init();
				// index advances even when the pool returns no object, so m_index always matches
				// the entry's position in m_placement_work_list.
				part.m_index = index;
				part.m_txt.text = data.data.code_name;
				if( del_select_ship )
				{
					part.m_button.onClick += (GameObject go) => { DeleteShip(); };
				}
				// Multicast handlers run in the order added, so with del_select_ship the delete
				// runs before the add.
				part.m_button.onClick += (GameObject go) => { AddEditShip( part.m_index, pos ); HidePlacementList(); };
			}
			index++;
		}

		list.Show();
		list.Repostion();
	}

	// placementリストを非表示にしてモード移行
	private void HidePlacementList()
	{
		// Hides the list directly, then WAIT with m_wait_mode NONE returns to NONE after the frame
		// delay.
		m_main_ui.PlacementList.Hide();
		UnLockCamera();
		ChangeMode( EditFormationSetMode.WAIT );
	}

	// 艦追加
	private void AddEditShip( int index, Vector3 pos )
	{
		// index is a position in m_placement_work_list, which must not have changed since the list
		// was shown.
		PlacementDataWrapper data = m_placement_work_list[ index ];

		int file_id = data.file_id;
		int placement_id = data.placemet_id;
		
		// Offsets are floored to whole units: anchor x 0 and tap x 12.7 give 12, tap z -3.2 gives
		// -4.
		float rawPosX = Mathf.Floor( pos.x - m_fleet_setting_anchor.x );
		float rawPosZ = Mathf.Floor( pos.z - m_fleet_setting_anchor.z );
		
		var data_one = new BtlShipFormationOneData( file_id, placement_id, rawPosX, rawPosZ );
		SvShipAllData sv_ship_all_data = FormationData.ConvertPlacementData( data_one );
		ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>( sv_ship_all_data.ship_id );
		// With auto-align on, a ship whose sortie line is full is refused with a warning that
		// names the line.
		if ( !EditMain.s_auto_align_on || m_sortie_line_manager.CanAddShip( cl_ship_data.sortie_line_type ) ) {
			BtlShipPlacementData placement_data = DataTableManager.GetLevelData<BtlShipPlacementData>( file_id, placement_id );
			// The new ship's index is the current ship count, so it goes after the existing ships
			// in alignment order.
			EditShipWrapper ship = LoadEditShip( sv_ship_all_data, placement_data, m_ship_list.Count );
			m_ship_list.Add( ship );
			AlignShip();
			
			UpdateFightingPower();
		} else {
			ShowWarn( string.Format( "{0}に配置できる上限数を超えてます.", EditSortieLineManager.GetLineName( cl_ship_data.sortie_line_type ) ) );
		}
	}

	/**
	*	艦情報モード初期化
	*/
	private void Init_INFO()
	{
		// Needs a selected ship; the panel is filled before info mode is switched on.
		m_ui.Info.SetShipInfo( m_select_ship );
		
		m_ui.SetInfoMode( true );
		m_select_ship.SetInfoMode( true );
		
		// Only x and z follow the ship, so the info camera keeps its own height.
		Vector3 pos = m_info_camera.transform.position;
		pos.x = m_select_ship.Position.x;
		pos.z = m_select_ship.Position.z;
		m_info_camera.transform.position = pos;
		
		// Exactly one of the two cameras is active; OnEndMode_INFO swaps them back.
		m_main_camera.gameObject.SetActive( false );
		m_info_camera.gameObject.SetActive( true );
	}

	/**
	*	艦情報モード更新
	*/
	private void Exec_INFO()
	{
		// Grid drawing is repeated every frame while info mode lasts.
		m_select_ship.ShowGrid();
	}
	
	/**
	*	艦情報モードタップ
	*/
	private void OnTap_INFO( Vector2 pos )
	{
		// Casts against the ship layer only; a hit on a ship object or crew member selects it for
		// victory conditions.
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		LayerMask layer = 0;
		layer = layer | (1 << LAYER_SHIP);

		if( Physics.Raycast( ray, out hit, Mathf.Infinity, layer ) )
		{
			GameObject obj = hit.collider.gameObject;

			if( obj != null )
			{
				EditTapObject tap_object = obj.GetComponent<EditTapObject>();

				if( tap_object.m_obj_type == TAP_OBJ_TYPE.SHIP_OBJECT || tap_object.m_obj_type == TAP_OBJ_TYPE.CHARA )
				{
					m_selected_obj = tap_object;
					tap_object.OnTapEvent();
				}
			}
		}
		else
		{
			// 艦情報リストを非表示
			m_ui.Info.HideInfoList();
			// A tap that hits nothing closes both the info list and the victory condition panel.
			m_ui.VictoryCond.Hide();
		}
	}

	/**
	*	艦情報モード終了
	*/
	private void OnEndMode_INFO()
	{
		// Reached through OnClick_INFO_CLOSE; it undoes each step of Init_INFO before going back
		// to NONE.
		m_ui.SetInfoMode( false );
		m_select_ship.SetInfoMode( false );
		m_main_camera.gameObject.SetActive( true );
		m_info_camera.gameObject.SetActive( false );

		if ( EditMain.Instance.m_victory_mode_on ) {
			ShowVictoryConditionList();
		}

		// Called last so the NONE initialisation runs after the cameras are swapped back.
		ChangeMode( EditFormationSetMode.NONE );
	}

	/**
	*	新規作成モード初期化
	*/
	private void Init_NEW()
	{
		LockCamera();

		// The new formation starts with an empty name field; a valid name is passed to
		// AddFormation.
		ShowFormationInput( 
			string.Empty,
			(value ) => { AddFormation( value ); }
		);
	}

	/**
	*	新規作成モード更新
	*/
	private void Exec_NEW()
	{
	
	}

	/**
	 *	フォーメーション作成 / リネーム で共通で使用する入力フィールドの表示
	 */
	private void ShowFormationInput( string default_name, Action<string> ok_aciton )
	{
		// Shared by NEW and RENAME; the text field shows over the background, and a background tap
		// cancels.
		m_main_ui.ShowBG();
		m_main_ui.NewFormationInput.value = default_name;
		m_main_ui.NewFormationInput.gameObject.SetActive( true );
		// Clearing old submit handlers stops a previous NEW or RENAME callback from firing as
		// well.
		m_main_ui.NewFormationInput.onSubmit.Clear();
		EventDelegate.Add( m_main_ui.NewFormationInput.onSubmit, delegate ()
		{
			// Rules applied in order: non-empty, only ASCII letters, digits and underscore, first
			// character not a digit or underscore, and no existing formation with exactly this
			// code name.
			string input_value = m_main_ui.NewFormationInput.value.Trim();

			if( input_value.Length < 1 )
			{
				ShowWarn( "文字を入力してください" );
			}
			else if( Regex.Match( input_value, "^[a-zA-Z0-9_]+$").Success )
			{
				// 先頭が数字、アンダーバーだったらエラー
				if( Regex.Match( input_value.Substring( 0, 1 ), "^[0-9_]+$" ).Success )
				{
					ShowWarn( "先頭に数字,アンダーバーは使用できません" );
					return;
				}

				// 重複防止
				var formation_list = m_formation_data_list.Where(item => item.data.code_name == input_value ).ToList();
				if ( formation_list.Count > 0 )
				{
					ShowWarn( "既に同じフォーメーション名が存在します" );
					return;
				}
					
				// The action runs before the field hides, so the new or renamed formation is
				// already in place when WAIT starts.
				ok_aciton( input_value );
					
				m_main_ui.NewFormationInput.gameObject.SetActive( false );
				m_main_ui.HideBG();
				ChangeMode( EditFormationSetMode.WAIT );
			}
			else
			{
				ShowWarn( "半角英数字,アンダーバー以外は入力できません" );
			}
		} );
		
		// Cancelling via the background hides the field without touching the data.
		m_main_ui.RegistBgAction( () =>
		{
			m_main_ui.NewFormationInput.gameObject.SetActive( false );
			ChangeMode( EditFormationSetMode.WAIT );
		} );
	}

	/// <summary>
	/// First needs at least one formation; the new key is one above the largest id, so ids 3 and 7
	/// give 8.
	/// </summary>
	private void AddFormation( string new_formation_name )
	{
		// 一旦n番目で空き番号を探す
		IdKey last_key = m_formation_data_list.
			OrderByDescending( n => n.data.key.id )
			.Select( n => n.data.key )
			.First();
		IdKey max_key = new IdKey( last_key.id + 1 );
		
		// Appending at position Count keeps each wrapper's index equal to its position in the
		// list.
		int new_index = m_formation_data_list.Count();
		
		// Code names are stored upper case, matching the upper-cased search word used in
		// Init_LOAD.
		string filter_name = new_formation_name.ToUpper();
		// 何も配置しないフォーメーションを新規作成.
		var new_formation = new BtlShipFormationData(
				max_key,
				filter_name,
				BtlDef.PvP_ENEMY_INIT_POS.x,
				BtlDef.PvP_ENEMY_INIT_POS.z,
				0.0f,
				new BtlShipFormationOneData[]{},
				new BtlVictoryConditionData[]{}
			);
		
		// No placements yet, so the cached values take the same "-1" and -1 defaults
		// LoadFromationData uses.
		string set_name = "-1";
		string template_id = "-1";
		int fighting_power = -1;
		
		m_formation_data_list.Add(
			new FormationDataWrapper(
				new_index,	// index
				new_formation,
				set_name,
				template_id,
				fighting_power
			)
		);
		
		// Switches straight to the new empty formation, rebuilding ships and the marker.
		ChangeFormation( new_index );
	}

	/**
	*	フォーメーションリスト開くモード初期化
	*/
	private void Init_LOAD()
	{
		// Rebuilds the whole list each time LOAD is entered, using the current sort and search
		// word.
		LockCamera();
		m_main_ui.ShowBG();

		EditList list = m_main_ui.FormationList;
		list.Hide();
		list.Relase();

		int index = 0;
		// Sort first, then filter, so the filtered entries keep the chosen order.
		FormationDataWrapper[] sort_list = SortFormationDataList();

		// 検索
		if( !string.IsNullOrEmpty( m_serach_word ) )
		{
			// Case-sensitive substring test against code names; the search word was upper-cased on
			// entry.
			sort_list = sort_list.Where( item => item.data.code_name.IndexOf( m_serach_word ) > -1 )
				.Select( item => item ).ToArray();
		}

		foreach( var data in sort_list )
		{
			GameObject parts = EditPartsPool.GetParts( EditPartsType.FORMATION_PARTS );
			if( parts )
			{
				list.AddChild( parts );
				parts.transform.localScale = Vector3.one;
				
				EditFormationListPart part = parts.GetComponent<EditFormationListPart>();
				part.Init();
				// Stores the wrapper's index, which equals its list position, so ChangeFormation
				// loads the right formation whatever the sort order.
				part.m_index = data.index;
				part.m_txt.text = data.data.code_name;
				// Assigned, not added, so a reused pooled part calls only the latest handler.
				part.m_button.onClick = (GameObject go) => 
				{
					ChangeFormation( part.m_index );
					list.Hide();
					m_main_ui.HideBG();
					ChangeMode( EditFormationSetMode.WAIT );
				};
				part.SetQuestID( data.set_name );
				part.SetTemplateID( data.template_id );
				part.SetPower( data.fighting_power );
				
				part.SetMartAtk( data.index == m_atk_formation_index );
				part.SetMartDef( data.index == m_def_formation_index );
			}
			index++;
		}
		
		// A background tap closes the list and leaves the current formation unchanged.
		m_main_ui.RegistBgAction( () =>
		{
			list.Hide();
			ChangeMode( EditFormationSetMode.WAIT );
		} );
		
		list.Show();
		list.Repostion();
	}

	/**
	*	フォーメーションリスト開くモード更新
	*/
	private void Exec_LOAD()
	{
	
	}


	/**
	*	セーブモード初期化(いわずとしれたデバッグ関数)
	*/
	private void Init_SAVE()
	{
		// Refuses to save an empty fleet, and with auto-align on also a fleet that overflowed its
		// sortie lines; both refusals return to NONE at once.
		if( m_ship_list.Count > 0 )
		{
			// On success the mode stays SAVE for one frame, and Exec_SAVE then returns to NONE.
			if ( EditMain.s_auto_align_on && m_sortie_line_manager.OverFlow ) {
				ShowWarn( "配置できない船があるためセーブできません." );
				ChangeMode( EditFormationSetMode.NONE );
			} else {
				SaveForimation();
				ShowInfo(string.Format( "{0}をセーブしました", m_formation_data_list[ m_current_formation_index ].data.code_name ) );
			}
		}
		else
		{
			ShowWarn( "船が配置されていないためセーブできません." );
			ChangeMode( EditFormationSetMode.NONE );
		}
	}
	
	/**
	*	セーブモード更新
	*/
	private void Exec_SAVE()
	{
		// 殺されても復活させない
		ChangeMode( EditFormationSetMode.NONE );
	}

	/**
	*	セーブ処理実行
	*/
	private void SaveForimation()
	{
		// Snapshot of the anchor used for every ship offset and for the stored base position.
		var fleet_anchor = m_fleet_setting_anchor;
		// すべてのエディット艦情報を扱いやすく変換する
		m_ship_list = m_ship_list.OrderBy( n => n.m_index ).ToList();
		List<BtlShipFormationOneData> formation_placement_one_list =
			new List<BtlShipFormationOneData>( m_ship_list.Count );
		foreach( var ship in m_ship_list )
		{
			// Ship positions are stored as floored offsets from the anchor, as in AddEditShip, in
			// m_index order.
			BtlShipFormationOneData formation_placement_one_data = new BtlShipFormationOneData(
				ship.FILE_ID,
				ship.PLACEMENT_ID,
				Mathf.Floor(ship.Position.x - fleet_anchor.x),
				Mathf.Floor(ship.Position.z - fleet_anchor.z) );
			
			formation_placement_one_list.Add( formation_placement_one_data );
		}
		
		// Keeps the key and code name of the current formation and replaces its positions,
		// direction and victory conditions.
		BtlShipFormationData formationData = new BtlShipFormationData(
			m_formation_data_list[ m_current_formation_index ].data.key,
			m_formation_data_list[ m_current_formation_index ].data.code_name,
			Mathf.Floor(fleet_anchor.x),
			Mathf.Floor(fleet_anchor.z),
			m_dir,
			formation_placement_one_list.ToArray(),
			m_victory_cond_works.ToArray() );

		// Quest and template ids are not recomputed here; only the data and power are refreshed.
		m_formation_data_list[ m_current_formation_index ].data = formationData;
		m_formation_data_list[ m_current_formation_index ].fighting_power = CalcFightingPower();

		// Each save writes the whole list to the temporary store and marks it modified so
		// WriteFormationData will write it out.
		EditSaveFormationData.SaveToTemp( m_formation_data_list.ToArray() );
		m_modified = true;
	}

	/**
	*	ゲーム開始モード初期化
	*/
	private void Init_BATTLE()
	{
		// Builds a test battle from the marked attack and defence formations, not necessarily the
		// one on screen.
		BtlStartData btl_start_data = new BtlStartData();

		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		
		// Victory conditions come from the defence formation, since the attacker wins by defeating
		// the defender.
		BtlVictoryConditionData[] def_victory_cond = m_formation_data_list[ m_def_formation_index ].data.victory_conditions;
		btl_start_data.quest_battle_response = new GameStartQuestBattleResponse();
		btl_start_data.quest_battle_response.victory_conditions = ConvertSvVictoryCondition( def_victory_cond );

		// プレイヤーデータを作る
		// 勝利条件は攻めリングなら防御側の敵を倒す
		SetPlayerData( out btl_start_data.player_data[0], m_atk_formation_index, Vector3.zero );
		// Player 0 is the attack formation at the origin and player 1 the defence formation at the
		// PvP enemy start, whatever anchors they were saved with.
		SetPlayerData( out btl_start_data.player_data[1], m_def_formation_index, BtlDef.PvP_ENEMY_INIT_POS );
		
		
		// ステージセレクトで仕事側のデータをクリアしないとうまく動かない
		GameWork.s_btl_start_data = null;
		Title.s_btl_start_data = null;

		// The start data is handed over through EditMain's static field, so the data left on
		// GameWork and Title are cleared first.
		EditMain.s_btl_start_data = btl_start_data;

		// 編集中のIndexを記憶
		LAST_SELECT_FORMATION_INDEX = m_current_formation_index;
		// These statics are what Init reads back when the editor loads again after the battle.
		LAST_SELECT_ATK_FORMATION_INDEX = m_atk_formation_index;
		LAST_SELECT_DEF_FORMATION_INDEX = m_def_formation_index;
		LAST_SELECT_SORT_ID = m_sort_id;
		LAST_SELECT_SEARCH_WORD = m_serach_word;
		FORMATION_DATA_LIST = m_formation_data_list;

		// Returns to NONE before starting the battle so the editor leaves no modal state behind.
		ChangeMode( EditFormationSetMode.NONE );
		m_edit_main.StartBattle();
	}

	/**
	*	ゲーム開始モード更新
	*/
	private void Exec_BATTLE()
	{
	
	}

	/**
	* プレイヤーデータをセットする
	*/
	private void SetPlayerData( out BtlStartPlayerData bspd, int index, Vector3 init_pos )
	{
		// Only the converted direction is kept; the position passed in by the caller replaces the
		// stored anchor.
		Vector3 out_init_pos = Vector3.zero;
		float out_dir = 0.0f;
		int[] out_placement_file_id = null;
		int[] out_placement_id = null;
		SvShipAllData[] sv_ship_all_data =
			ConvertShipAllData( ref out_init_pos, ref out_dir, ref out_placement_file_id, ref out_placement_id, m_formation_data_list[ index ].data );

		bspd = new BtlStartPlayerData();
		bspd.init_pos = init_pos;
		bspd.init_dir = out_dir;
		bspd.active_ship_idx = 0;
		// One start entry per converted record, with no filtering by ship_id; the first ship is
		// the active one.
		bspd.ship_data = new BtlStartShipData[sv_ship_all_data.Length];
		for ( int i = 0; i < sv_ship_all_data.Length; ++i ) {
			SvShipAllData a_ship_all_data = sv_ship_all_data[i];
			BtlStartShipData start_ship_data = new BtlStartShipData();
			start_ship_data.btl_ship_id = a_ship_all_data.ship_id;
			start_ship_data.ship_all_data = a_ship_all_data;
			bspd.ship_data[i] = start_ship_data;
		}
	}

	/**
	*	フォーメーション削除モード初期化
	*/
	private void Init_DELETE()
	{
		// 半透明BGとアラートを一緒に作る
		var formation_name = m_formation_data_list[ m_current_formation_index ].data.code_name;
		string msg = string.Format( "{0}を削除しますか？", formation_name );
		// DeleteFormation runs on OK; cancel only passes through WAIT back to NONE.
		m_main_ui.ShowDialog( msg, DeleteFormation, () => { 
			ChangeMode( EditFormationSetMode.WAIT );
		} );
	}
	
	/**
	*	フォーメーション削除モード更新
	*/
	private void Exec_DELETE()
	{
	}

	/**
	*	削除実行
	*/
	private void DeleteFormation()
	{
		// The name is read before removal so the message can still show it.
		string name = m_formation_data_list[ m_current_formation_index ].data.code_name;
		
		m_formation_data_list.RemoveAt( m_current_formation_index );

		// Marks after the removed position shift down by one: deleting 2 with attack at 4 leaves
		// attack at 3; a mark at 2 now points to the formation that moved into that position.
		if( m_atk_formation_index > m_current_formation_index )
			m_atk_formation_index--;
		if( m_def_formation_index > m_current_formation_index )
			m_def_formation_index--;

		// Renumbering keeps each wrapper's index equal to its new position.
		for (int n=0; n < m_formation_data_list.Count;n++)
			m_formation_data_list[n].index = n;

		//現在のフォーメーション番号が変更となるので0に戻す
		ChangeFormation( 0 );

		ShowInfo(string.Format( "{0}を削除しました", name ) );

		// Marks the list so WriteFormationData writes it out; the view has already moved to
		// formation 0.
		m_modified = true;
		ChangeMode( EditFormationSetMode.WAIT );
	}

	/**
	*	リネームモード初期化
	*/
	private void Init_RENAME()
	{
		// Pre-fills the field with the current name; if it is submitted unchanged the duplicate
		// check rejects it.
		LockCamera();

		string current_name = m_formation_data_list[ m_current_formation_index ].data.code_name;
		ShowFormationInput( 
			current_name,
			(value ) => { RenameFormation( value ); } );
	}
	
	/**
	*	リネームモード更新
	*/
	private void Exec_RENAME()
	{
	
	}

	/**
	*	リネーム実行
	*/
	private void RenameFormation( string formation_name )
	{
		// Upper-cased like new names, and the header is refreshed to show it.
		m_formation_data_list[ m_current_formation_index ].data.code_name = formation_name.ToUpper();
		SetCurrentFormationInfo();
	}

	//========================================
	// Unity標準コール入力デバッグ用
	//========================================
	public void OnTap( Vector2 pos )
	{
		// Taps, long presses and presses over UI are dropped before any mode handler sees them;
		// drag move and drag end are not filtered.
		if( IsOnUI( pos ) )
		{
			return;
		}
		
		if( onTapEvent != null )
		{
			onTapEvent( pos );
		}
	}

	/// <summary>
	/// Forwards to the drag handler, which only SELECT_SHIP binds.
	/// </summary>
	public void OnDragMove( Vector2 pos, Vector2 delta )
	{
		if( onDragMoveEvent != null )
		{
			onDragMoveEvent( pos, delta );
		}
	}
	
	public void OnDragEnd( Vector2 end_pos )
	{
		if( onDragEndEvent != null )
		{
			onDragEndEvent( end_pos );
		}
	}
	
	/// <summary>
	/// No mode binds a long-press handler, so this returns without effect apart from the UI check.
	/// </summary>
	public void OnLongPress( Vector2 pos )
	{
		if( IsOnUI( pos ) )
		{
			return;
		}

		if( onLongPressEvent != null )
		{
			onLongPressEvent( pos );
		}
	}
	
	/// <summary>
	/// Used by the selection modes to tell a press on the selected ship from other presses.
	/// </summary>
	public void OnPress( int fingerIndex, Vector2 fingerPos )
	{
		if( IsOnUI( fingerPos ) )
		{
			return;
		}

		if( onPressEvent != null )
		{
			onPressEvent( fingerIndex, fingerPos );
		}
	}

	/// <summary>
	/// True when UIManager reports a UI hit at the screen position.
	/// </summary>
	public bool IsOnUI( Vector2 pos )
	{
		RaycastHit? hit;
		if( UIManager.TryGetHit( ref pos, out hit ) )
		{
			return true;
		}

		return false;
	}

	// UIメニューを開くをタップした時の挙動
	public void OnClick_NEW()
	{
		// Hides the ship menu before the mode change so it does not stay over the name field.
		m_ui.Ship.Hide();
		ChangeMode( EditFormationSetMode.NEW );
	}
	
	// UIメニューを開くをタップした時の挙動
	public void OnClick_LOAD()
	{
		m_ui.Ship.Hide();
		ChangeMode( EditFormationSetMode.LOAD );
	}

	// UIメニューをセーブするをタップした時の挙動
	public void OnClick_SAVE()
	{
		// Save happens in Init_SAVE, which runs during this call.
		ChangeMode( EditFormationSetMode.SAVE );
	}

	// UIメニューを開始するをタップした時の挙動
	public void OnClick_BATTLE()
	{
		// The battle starts inside Init_BATTLE during this call.
		ChangeMode( EditFormationSetMode.BATTLE );
	}

	// UIメニューをATKをタップした時の挙動
	public void OnClick_MARK_ATK()
	{
		// Marks the formation on screen as the attack side for battles and refreshes the header
		// marks.
		m_atk_formation_index = m_current_formation_index;
		SetCurrentFormationInfo();
	}
	
	// UIメニューをDEFをタップした時の挙動
	public void OnClick_MARK_DEF()
	{
		m_def_formation_index = m_current_formation_index;
		SetCurrentFormationInfo();
	}

	// UIメニューを閉じるをタップした時の挙動
	public void OnClick_INFO_CLOSE()
	{
		// Info mode binds no end handler, so the close button is what leaves it.
		OnEndMode_INFO();
	}
	
	// UIメニューを削除をタップした時の挙動
	public void OnClick_DELETE()
	{
		// Hides the ship menu before the confirmation dialog appears.
		m_ui.Ship.Hide();
		ChangeMode( EditFormationSetMode.DELETE );
	}
	
	// UIメニューをリネームをタップした時の挙動
	public void OnClick_RENAME()
	{
		m_ui.Ship.Hide();
		ChangeMode( EditFormationSetMode.RENAME );
	}

	// UIメニュをコピーをタップした時の挙動
	public void OnClick_COPY()
	{
		// Stores a reference, so changes to this formation before pasting are included in what
		// gets pasted.
		m_copy_temp = m_formation_data_list[ m_current_formation_index ];
		
		ShowInfo(string.Format( "{0}をコピーしました", m_copy_temp.data.code_name ) );
	}

	// UIメニュを貼り付けるをタップした時の挙動
	public void OnClick_PASTE()
	{
		// Pasting asks for confirmation; without a prior copy it only warns.
		if( m_copy_temp != null )
		{
			Action ok_aciton = () =>
			{
				// 並び順情報や名前が変更すると文字が不正になるので元に戻す
				FormationDataWrapper current_data = m_formation_data_list[ m_current_formation_index ];

				// Key, name, index and cached quest and template ids of the target are saved so
				// the clone keeps the target's identity and list position.
				IdKey key = new IdKey( current_data.data.key.id );
				string code_name = current_data.data.code_name;
				int index = current_data.index;
				string set_name = current_data.set_name;
				string template_id = current_data.template_id;

				// ディープコピー
				current_data = m_copy_temp.Clone();
				// After the clone, only the fields read above are put back; ships, direction,
				// conditions and power come from the copy.
				current_data.data.key = key;
				current_data.data.code_name = code_name;
				current_data.index = index;
				current_data.set_name = set_name;
				current_data.template_id = template_id;

				// The clone replaces the wrapper in the list, so other references to the old
				// wrapper no longer see the list's contents.
				m_formation_data_list[ m_current_formation_index ] = current_data;
				
				ShowInfo(string.Format( "{0}を貼り付けました", m_copy_temp.data.code_name ) );
				
				ChangeFormation( m_current_formation_index );
			};
			
			// The cancel path, like the other dialogs, returns through WAIT.
			var msg = string.Format( "現在のフォーメーションに{0}を貼り付けて良いですか？", m_copy_temp.data.code_name );
			m_main_ui.ShowDialog( msg, ok_aciton, () => { 
				ChangeMode( EditFormationSetMode.WAIT );
			} );
		}
		else
		{
			ShowWarn( "コピーボタンがまだ押されてないです" );
		}
	}

	// 次必が押された時の挙動
	public void OnClick_NEXT()
	{
		// Wraps around: with 5 formations, index 4 moves to 0.
		int new_index = m_current_formation_index + 1;
		if( new_index >= m_formation_data_list.Count )
		{
			new_index = 0;
		}
		ChangeFormation( new_index );
	}

	// 前へボタンが押された時の挙動
	public void OnClick_PREV()
	{
		// Wraps the other way: index 0 with 5 formations moves to 4.
		int new_index = m_current_formation_index - 1;
		if( new_index < 0 )
		{
			new_index = m_formation_data_list.Count - 1;
		}
		ChangeFormation( new_index );
	}

	/**
	*	艦整列ボタン押下
	*/
	public void OnClick_ALIGN()
	{
		// Forces alignment even when auto-align is off.
		AlignShip( true );
	}

	/**
	 *	アンカー切替
	 */
	public void SwitchAnchor( AD_TYPE ad_type )
	{
		// Moves the anchor and its marker to the chosen side; the ships move only if AlignShip
		// repositions them, which needs auto-align on.
		m_ad = ad_type;
		m_fleet_setting_anchor = s_anchor[ (int)m_ad ];
		m_anchor_sphere.transform.position = m_fleet_setting_anchor;
		AlignShip();
	}

	/**
	*	船編集箇所がタップされたか判定
	*/
	private bool TryGetHitEditShip( Vector2 pos, out EditShipWrapper ship )
	{
		// No layer mask here, so the nearest collider of any kind decides; a SHIP tap object is
		// cast to EditShipWrapper.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		
		ship = null;
		RaycastHit hit;
		// A miss or a non-ship hit leaves ship null and returns false.
		if( Physics.Raycast ( ray, out hit ) )
		{
			EditTapObject tap_obj = hit.collider.gameObject.GetComponent<EditTapObject>();
			if( tap_obj != null && tap_obj.m_obj_type == TAP_OBJ_TYPE.SHIP )
			{
				ship = (EditShipWrapper) tap_obj;
			}
		}
		return ship != null;
	}

	/**
	*	アクティブな船がタッチされたか判定
	*/
	private bool GetHitSelectedShip( Vector2 pos, EditShipWrapper selected_ship )
	{
		// RaycastAll looks at every collider on the ray, so the selected ship is found even behind
		// another object.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		for( int n = 0; n < hits.Length; ++n )
		{
			EditShipWrapper ship = hits[n].collider.gameObject.GetComponent<EditShipWrapper>();
			if( ship != null && ship == selected_ship )
			{
				return true;
			}
		}
		return false;
	}

	/**
	*	船移動
	*/
	private void MoveShipPlace( Vector2 pos, Vector2 delta )
	{
		// Projects both the current and the previous pointer position onto the sea and moves the
		// ship by the difference: sea points (10,0,5) then (12,0,5) give a move of (2,0,0).
		Vector3 dragPoint = Vector3.zero;
		Vector3 beforePoint = Vector3.zero;
		// If either point misses the sea, the ship does not move for this event.
		if( TryGetScreenToOceanPoint( pos, out dragPoint ) && TryGetScreenToOceanPoint( pos - delta, out beforePoint ) )
		{
			Vector3 diff = dragPoint - beforePoint;
			if( m_select_ship != null )
			{
				m_select_ship.Move( diff );
			}
		}
	}

	/**
	*	画面座標から海面の座標を取得
	*/
	private bool TryGetScreenToOceanPoint( Vector2 pos, out Vector3 ocean_point )
	{
		// Only the sea layer counts; a miss returns false with the point set to zero.
		Ray ray = Camera.main.ScreenPointToRay( pos );
		RaycastHit hit;
		LayerMask layer = (1 << LAYER_SEA);
		if( Physics.Raycast( ray, out hit, Mathf.Infinity, layer) )
		{
			ocean_point = hit.point;
			return true;
		}
		ocean_point = Vector3.zero;
		return false;
	}

	/**
	*	現在移動中船と他の船が重なっているか判定
	*/
	private bool IntersectsShip( out EditShipWrapper hit_ship )
	{
		//重なり判定は接触でしまう.
		foreach( var ship in m_ship_list )
		{
			// Returns false and sets hit_ship at the first other ship whose bounds touch the
			// selected ship's; returns true with null when none do.
			if( ship != m_select_ship )
			{
				Bounds ship_bounds = ship.collider.bounds;
				if( ship_bounds.Intersects( m_select_ship.collider.bounds ) )
				{
					hit_ship = ship;
					// Touching bounds count as overlap, as Bounds.Intersects includes contact.
					return false;
				}
			}
		}
		
		hit_ship = null;
		return true;
	}

	/**
	*	カメラ動かないようロック
	*/
	private void LockCamera()
	{
		m_main_camera.Lock();
	}

	/**
	*	カメラ動くように解除
	*/
	private void UnLockCamera()
	{
		m_main_camera.UnLock();
	}

	/**
	*	UI通知
	*/
	private void ShowInfo( string msg )
	{
		m_ui.ShowInfo( msg );
		// All three message kinds share one 2 second timer, so a newer message restarts it.
		m_message_timer = 2f;
	}
	private void ShowWarn( string msg )
	{
		m_ui.ShowWarn( msg );
		m_message_timer = 2f;
	}
	private void ShowError( string msg )
	{
		m_ui.ShowError( msg );
		m_message_timer = 2f;
	}

	/**
	*	勝利条件‐登録
	*/
	public void SetVictoryCondition()
	{
		// The selected object's type picks the condition kind; ships use -1 as their index, and
		// any other object type adds nothing but still refreshes the list.
		if ( m_selected_obj is EditShipWrapper ) {
			SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE.SHIP , m_selected_obj.ship_index, -1, m_selected_obj.transform );
		} else if( m_selected_obj is EditChara ) {
			SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE.CHARA, m_selected_obj.ship_index, m_selected_obj.m_index, m_selected_obj.transform );
		} else if ( m_selected_obj is EditShipObject ) {
			SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT, m_selected_obj.ship_index, m_selected_obj.m_index, m_selected_obj.transform );
		}

		ShowVictoryConditionList();
	}

	/// <summary>
	/// NONE and CHARA_ALL replace every existing condition with a single entry; other kinds are
	/// added on top after a duplicate check.
	/// </summary>
	public void SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index, Transform t=null )
	{
		switch( tgt_type )
		{
		case VICTORY_CONDITION_TGT_TYPE.NONE:
			m_victory_cond_works.Clear();
			m_victory_cond_works.Add( new BtlVictoryConditionData( VICTORY_CONDITION_TGT_TYPE.NONE, -1, -1 ) );
			break;
		case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
			m_victory_cond_works.Clear();
			m_victory_cond_works.Add( new BtlVictoryConditionData( VICTORY_CONDITION_TGT_TYPE.CHARA_ALL, -1, -1 ) );
			break;
		default:
			// 登録済みチェック
			if ( HasVictoryCondition( tgt_type, ship_idx, index ) ) {
				// HasVictoryCondition forces index -1 for SHIP, so a ship target is caught as a
				// duplicate whatever index is passed.
				ShowWarn("既に勝利条件に設定されています.");
			} else {
				// 勝利条件全滅以外の条件が10こまでだったら追加登録
				if ( m_victory_cond_works.Count < 10 ) {
					// 全滅条件は削除
					m_victory_cond_works = m_victory_cond_works.Where( cond => 
								cond.tgt_type != VICTORY_CONDITION_TGT_TYPE.NONE
						&& 		cond.tgt_type != VICTORY_CONDITION_TGT_TYPE.CHARA_ALL )
						.ToList();

					// The limit of 10 is checked against the count that still includes any NONE or
					// CHARA_ALL entry, which is removed just before the new entry is added.
					m_victory_cond_works.Add( new BtlVictoryConditionData( tgt_type, ship_idx, index ) );
					ShowInfo("勝利条件を設定しました.");
				} else {
					ShowWarn( "勝利条件の最大設定数を超えています.");
				}
			}
			break;
		}
	}

	/**
	 *	勝利条件‐削除
	 */
	public void DeleteVictoryCondition()
	{
		// Same type dispatch as SetVictoryCondition, so deletion looks for the same key that
		// setting created.
		if ( m_selected_obj is EditShipWrapper ) {
			DeleteVictoryCondition( VICTORY_CONDITION_TGT_TYPE.SHIP , m_selected_obj.ship_index, -1, m_selected_obj.transform );
		} else if( m_selected_obj is EditChara ) {
			DeleteVictoryCondition( VICTORY_CONDITION_TGT_TYPE.CHARA, m_selected_obj.ship_index, m_selected_obj.m_index, m_selected_obj.transform );
		} else if ( m_selected_obj is EditShipObject ) {
			DeleteVictoryCondition( VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT, m_selected_obj.ship_index, m_selected_obj.m_index, m_selected_obj.transform );
		}

		ShowVictoryConditionList();
	}

	/// <summary>
	/// Removes only the first exact match on type, ship index and index; none found just warns.
	/// </summary>
	public void DeleteVictoryCondition( VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index, Transform t=null )
	{
		// あったら削除して無かったら何もしない.
		var target = m_victory_cond_works.Where( cond => cond.tgt_type == tgt_type && cond.ship_index == ship_idx && cond.index == index ).FirstOrDefault();
		if ( target != null ) {
			m_victory_cond_works.Remove( target );
			ShowInfo("勝利条件を解除しました.");
		} else {
			ShowWarn("勝利条件として設定されていません.");
		}
	}

	/**
	 *	勝利条件リストを表示
	 */
	public void ShowVictoryConditionList()
	{
		// Clears and refills the panel from m_victory_cond_works each call.
		EditList list = m_main_ui.VictoryCondList;
		list.Relase();


		// 重複データを削除する(複数艦に同じ条件を設定させたいため)
		var all_check = new HashSet<string>();
		foreach( var cond in m_victory_cond_works )
		{
			all_check.Add( GetVictoryConditionName( cond.tgt_type, cond.ship_index, cond.index ) );
		}

		foreach( string name in all_check )
		{
			GameObject parts = EditPartsPool.GetParts( EditPartsType.VICTORY_COND_PARTS );
			if( parts )
			{
				list.AddChild( parts );
				parts.transform.localScale = Vector3.one;

				EditVictoryCondListPart part = parts.GetComponent<EditVictoryCondListPart>();
				part.Init();
				part.m_txt.text = name;
			}
		}

		list.Show();
		list.Repostion();

	}

	/**
	 *	勝利条件リストがあるかチェック
	 */
	public bool HasVictoryCondition( VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index )
	{
		// Ship conditions are stored with index -1, so the query uses -1 to match them.
		if ( tgt_type == VICTORY_CONDITION_TGT_TYPE.SHIP ) {
			index =  -1;
		}

		int count =  m_victory_cond_works.Where( n=> { return n.tgt_type == tgt_type && n.ship_index == ship_idx && n.index == index; } ).Count();

		return count > 0;
	}
	
	/**
	 *	勝利条件名前取得
	 */
	private string GetVictoryConditionName( VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_index, int index )
	{
		// Any type not listed returns an empty string.
		string ret = string.Empty;

		switch ( tgt_type ) {
		case VICTORY_CONDITION_TGT_TYPE.NONE:		ret = "船団の全滅"; break;
		case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:	ret = "兵の全滅"; break;
		case VICTORY_CONDITION_TGT_TYPE.SHIP:		ret = string.Format( "船:{0}を倒せ", ship_index ); break;
		case VICTORY_CONDITION_TGT_TYPE.CHARA:		ret = string.Format( "船:{0}の兵:{1}を倒せ", ship_index, index ); break;
		case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:ret = string.Format( "船:{0}の施設:{1}を倒せ", ship_index, index ); break;
		}

		return ret;
	}

	/**
	 *	勝利条件変換
	 */
	public SvVictoryCondition[] ConvertSvVictoryCondition( BtlVictoryConditionData[] btl_victory_cond )
	{
		// One server record per condition, same order, with tgt_type stored as its integer value.
		SvVictoryCondition[] ret = new SvVictoryCondition[ btl_victory_cond.Length ];

		for ( int i = 0; i < ret.Length; ++i )
		{
			ret[i] = new SvVictoryCondition();
	
			ret[i].cond_tgt = (int)btl_victory_cond[i].tgt_type;
			ret[i].ship_index = btl_victory_cond[i].ship_index;
			ret[i].tgt_index = btl_victory_cond[i].index;
		}

		return ret;
	}

	/**
	 *	船データ変換(兵情報付き)
	 */
	private SvShipAllData[] ConvertShipAllData( ref Vector3 init_pos, ref float init_dir, ref int[] out_placement_file_id, ref int[] out_placement_id, BtlShipFormationData formation )
	{
		// Adds soldier data on top of FormationData's conversion; the id arrays line up with the
		// returned records by position.
		SvShipAllData[] ret = FormationData.ConvertShipAllData( ref init_pos, ref init_dir, ref out_placement_file_id, ref out_placement_id, formation );
		for( int n = 0; n < ret.Length; ++n )
		{
			int file_id = out_placement_file_id[ n ];
			int placement_id = out_placement_id[ n ];

			// デバッグで入ってない情報を見ないようにする
			if( file_id < 0 ) {
				// Records with a negative file id or a placement id below 1 keep whatever soldiers
				// the base conversion gave them.
				continue;
			}
			
			if( placement_id < 1 ) {
				continue;
			}
			
			// Soldier team data is fetched from EditMain by the same file and placement ids.
			ret[ n ].soldiers = EditMain.GetSoldierTeamObj( file_id, placement_id );
		}
		return ret;
	}
}
