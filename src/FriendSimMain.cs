/*
 * Runs the friend-visit simulation scene as a statically reachable singleton and steps it through
 * NONE, LOAD_TBL, LOAD, INIT and PLAY. ChangeSeq stores the new state and runs its Init_ method
 * once, and Update runs the current Exec_ method every frame. Loading happens in a coroutine that
 * sets m_load_completed, which Exec_LOAD and IsSceneLoadCompleted both read; after that, each
 * frame advances the fleet and then the effects. Static helpers collect asset-bundle path lists
 * from the ground, building, character and fleet modules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンド訪問時のシミュレーション画面
/// </summary>
public class FriendSimMain : SceneObject
{
	private static FriendSimMain s_friend_sim_main = null;

	/// <summary>
	/// Null until OnSingletonAwake runs and null again after OnSingletonDestroy.
	/// </summary>
	public static FriendSimMain GetFriendSimMain{ get{ return s_friend_sim_main; } }

	// --------------------------------------
	// SerializeField
	[SerializeField] private SimCamera           m_camera;
	[SerializeField] private SimGround           m_ground;
	[SerializeField] private SimBuildingManager  m_building_manager;
	[SerializeField] private SimCharaManager     m_chara_manager;
	[SerializeField] private BtlEffectManager m_effect_manager;
	[SerializeField] private FleetSetManager  m_fleet_set_manager;
	[SerializeField] private FriendSimUI          m_friend_sim_ui;

	// 下画面のカメラに乗せるウィジェット
	[SerializeField] private UIWidget m_widget;

	private bool    m_load_completed;
	private SIM_SEQ m_seq;

	public SimCamera GetCamera{ get{ return m_camera; } }
	public BtlEffectManager GetEffectManager{ get{ return m_effect_manager; } }
	public FleetSetManager GetFleetSetManager{ get{ return m_fleet_set_manager; } }
	public SimBuildingManager GetBuildingManager{ get{ return m_building_manager; } }
	public SimCharaManager GetCharaManager{ get{ return m_chara_manager; } }
	public SimGround GetSimGround{ get{ return m_ground; } }

	protected override void OnSingletonAwake()
	{

		s_friend_sim_main = this;

		m_seq = SIM_SEQ.NONE;
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();

		s_friend_sim_main = null;
		m_effect_manager.Release();
	}

	public override bool IsSceneLoadCompleted()
	{
		return m_load_completed;
	}

	/// <summary>
	/// Frame trace: the first Update moves NONE to LOAD_TBL, and the second moves to LOAD and
	/// starts LoadCoroutine. Later frames wait in Exec_LOAD, and the frame that sees completion
	/// enters INIT and, through Init, PLAY.
	/// </summary>
	public void Update()
	{
		switch( m_seq ){
		case SIM_SEQ.NONE      : Exec_NONE();      break;	// 無処理
		case SIM_SEQ.LOAD_TBL  : Exec_LOAD_TBL();  break;	// テーブルロード要求
		case SIM_SEQ.LOAD      : Exec_LOAD();      break;	// データロード待ち
		case SIM_SEQ.INIT      : Exec_INIT();      break;	// 遅延初期化
		case SIM_SEQ.PLAY      : Exec_PLAY();      break;	// プレイ
		}
	}

	private void ChangeSeq( SIM_SEQ next_seq )
	{
		m_seq = next_seq;

		switch( m_seq ){
		case SIM_SEQ.NONE      : Init_NONE();      break;	// 無処理
		case SIM_SEQ.LOAD_TBL  : Init_LOAD_TBL();  break;	// テーブルロード要求
		case SIM_SEQ.LOAD      : Init_LOAD();      break;	// データロード待ち
		case SIM_SEQ.INIT      : Init_INIT();      break;	// 遅延初期化
		case SIM_SEQ.PLAY      : Init_PLAY();      break;	// プレイ
		}
	}

	private void Init_NONE()
	{
	}

	private void Exec_NONE()
	{
		ChangeSeq( SIM_SEQ.LOAD_TBL );
	}

	private void Init_LOAD_TBL()
	{
	}

	private void Exec_LOAD_TBL()
	{
		ChangeSeq( SIM_SEQ.LOAD );
	}

	private void Init_LOAD()
	{
		StartCoroutine( LoadCoroutine() );
	}

	private void Exec_LOAD()
	{
		if( !m_load_completed )
		{
			return;
		}

		ChangeSeq( SIM_SEQ.INIT );
	}
	private void Init_INIT()
	{
		// Init itself switches to PLAY, so by the next Update the state is already PLAY and
		// Exec_INIT is not reached.
		Init();
	}

	private void Exec_INIT()
	{
	}
	private void Init_PLAY()
	{
	}

	private void Exec_PLAY()
	{
		ExecCommon();
	}

	// ========================================
	// public static

	public static Dictionary<string, object> GetAssetBundleUnloadList()
	{
		// Unlike GetAssetBundleLoadList, this does not call the Make methods first. It gathers the
		// paths each module currently holds, under the same four keys.
		Dictionary<string, object> _list = new Dictionary<string, object>();

		_list["ground"]   = SimGround.GetAssetBundleLoadTargetPaths_Friend();
		_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();
		_list["chara"]    = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();
		_list["ship"]     = FleetSetManager.GetAssetBundleLoadTargetPaths_Friend();

		return _list;
	}

	/// <summary>
	/// アセットバンドルのアンロードリストに格納したアセットの破棄
	/// </summary>
	public static void DisposeAssetBundleList()
	{
		// 一応全部アンロードしておく
		SimGround.DisposeAssetBundleLoadTargetPaths_Friend();
		SimBuildingManager.DisposeAssetBundleLoadTargetPaths_Friend();
		SimCharaManager.DisposeAssetBundleLoadTargetPaths_Friend();
		FleetSetManager.DisposeAssetBundleLoadTargetPaths_Friend();
	}

	public static Dictionary<string,object> GetAssetBundleLoadList()
	{
		Dictionary<string,object> _list = new Dictionary<string,object>();

		// 各モジュールに必要なロード情報を生成
		SimGround.MakeAssetBundleLoadTargetPaths_Friend();
		SimBuildingManager.MakeAssetBundleLoadTargetPaths_Friend();
		SimCharaManager.MakeAssetBundleLoadTargetPaths_Friend();
		FleetSetManager.MakeAssetBundleLoadTargetPaths_Friend();

		// ロードリストに追加
		_list["ground"]   = SimGround.GetAssetBundleLoadTargetPaths_Friend();
		_list["building"] = SimBuildingManager.GetAssetBundleLoadTargetPaths_Friend();
		_list["chara"]    = SimCharaManager.GetAssetBundleLoadTargetPaths_Friend();
		_list["ship"]     = FleetSetManager.GetAssetBundleLoadTargetPaths_Friend();

		return _list;
	}

	// ========================================
	// private

	private IEnumerator LoadCoroutine()
	{
		m_load_completed = false;

		// エフェクト
		m_effect_manager.Load();

		// Polls once per frame until the effect manager reports its load finished, and nothing
		// else loads before that. Later the fleet load is awaited as a nested coroutine before
		// characters load and the flag is set.
		while( m_effect_manager.m_load_end == false ){
			yield return null;
		}

		// UI
		m_friend_sim_ui.Load();

		// 背景
		m_ground.Load();

		// 建造物
		m_building_manager.LoadBuilding();

		// 下画面カメラにUIを表示する
		m_camera.AddWidgets( m_widget );
		m_camera.CalculateWidgets();

		// 艦隊
		yield return StartCoroutine( m_fleet_set_manager.Load() );

		// キャラクター
		m_chara_manager.Load();

		// ロード完了
		m_load_completed = true;

		yield break;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// BGMを切り替える
		BgmManager.StartScene("sim_friend");

		m_ground.Init();

		// エフェクト
		m_effect_manager.Init();

		// シム艦全部に起床エフェクトオン
		foreach(SimShip ship in m_fleet_set_manager.m_ship_list){
			// Every ship in the fleet list plays its wake effect before the state changes to PLAY.
			ship.PlayWakeEffect();
		}

		ChangeSeq( SIM_SEQ.PLAY );
	}

	private void ExecCommon()
	{
		// 艦隊
		m_fleet_set_manager.Exec();

		// エフェクト
		m_effect_manager.Exec();
	}

	private void SendMessageBack()
	{
		// Acts like a tap on the return button by calling the onClick handler that FriendSimMainUI
		// attaches to it, with the button itself as the argument.
		GameObject back_button = m_friend_sim_ui.m_friend_sim_main_ui.AgitoButton;
		UIEventListener.Get(back_button).onClick( back_button );
	}
}
