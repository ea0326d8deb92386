/*
 * Runs the simulation scene as a per-frame state machine that loads, initialises and then drives
 * the scene's managers. Update calls the Exec method for the current SIM_SEQ value, and ChangeSeq
 * switches the value and runs the matching Init method once. The states run NONE, LOAD_TBL, LOAD,
 * INIT, PLAY: the scene waits for data tables, runs LoadCoroutine, then walks a chain of startup
 * checks held in m_init_proc before reaching PLAY. Other code reaches the scene and its managers
 * through the static instance set on singleton awake. Scene changes started here first park the
 * user's ships and collect resources, then switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimMain : SceneObject
{
	//! シングルトン変数
	static SimMain s_sim_main = null;

	[SerializeField] private SimCamera m_camera = null;						//!< 画面
	[SerializeField] private SimGround m_ground = null;						//!< 地面
	[SerializeField] private SimBuildingManager m_building_manager = null;	//!< 建物管理
	[SerializeField] private SimCharaManager m_chara_manager = null;		//!< キャラ管理
	[SerializeField] private UIPanel m_sprite_panel = null;					//!< Spriteを利用する場合このPanelをSetParentする
	[SerializeField] private SimUI m_sim_ui = null;							//!< Sim Ui
	[SerializeField] private SimIconManager m_icon_manager = null;			//!< Icon管理クラス.
	[SerializeField] private BtlEffectManager m_effect_manager = null;		//!< エフェクト管理クラス.
	[SerializeField] private FleetSetManager m_fleet_set_manager = null;	//!< 艦隊配置管理.
	[SerializeField] private SimPerformanceCheck m_sim_performance_check = null;	//!< 描画負荷チェッククラス.
	[SerializeField] private UIWidget m_widget = null;						//!< Widget

	/// <summary>
	/// Set to false at the start of LoadCoroutine and to true as its last step; Exec_LOAD and
	/// IsSceneLoadCompleted both read it.
	/// </summary>
	bool m_load_completed = false;

	/*============================================================================*/
	// メンバ変数

	SIM_SEQ		m_seq		= SIM_SEQ.NONE;		//!< シーケンス
	/// <summary>
	/// Holds the current startup check: Init sets Func to CheckBootFade, each check replaces it
	/// with the next, and InitProc calls Execute every frame during INIT.
	/// </summary>
	Procedure	m_init_proc	= new Procedure();	//!< 初期化処理

	/// <summary>
	/// Assigned from this GameObject inside LoadCoroutine, so Change and SaveUnitCommunicateDone
	/// need loading to have reached that step.
	/// </summary>
	public SimCommunication m_sim_com;
	public SIM_SEQ CrntSequence { get { return m_seq; } }
	public SimCamera GetCamera { get { return m_camera; } }
	public UIPanel GetSpritePanel { get { return m_sprite_panel; } }
	public SimIconManager GetIconManager { get { return m_icon_manager; } }
	public SimUI GetSimUI { get { return m_sim_ui; } }
	public BtlEffectManager GetEffectManager { get { return m_effect_manager; } }
	public FleetSetManager GetFleetSetManager { get { return m_fleet_set_manager; } }
	public SimBuildingManager GetBuildingManager { get { return m_building_manager; } }
	public SimCharaManager GetCharaManager { get { return m_chara_manager; } }

	/****************************************************************************/
	// シングルトン.

	protected override void OnSingletonAwake() {
		// GetSimMain and GetSimGround return this static reference, and OnSingletonDestroy clears
		// it to null.
		s_sim_main = this;

		// シーケンス変更.
		m_seq = SIM_SEQ.NONE;
	}

	/*
	 * SIM取得.
	 */
	public static SimMain GetSimMain() {
		return( s_sim_main );
	}


	/*
	 * SIM操作.
	 */
	public static SimGround GetSimGround()
	{
		// Reads s_sim_main without a null check, so it needs a live SimMain; ChangeSceneFromSim
		// checks for one first.
		return( s_sim_main.m_ground );
	}

	/*
	 * シーン遷移.
	 */
	public static void ChangeSceneFromSim(string scene, SceneManager.Type type, bool user_data, bool stack
		, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string,object>[] args)
	{
		// With a live scene the change goes through the coroutine that first moves ships and
		// collects resources; with none it switches at once.
		if ( GetSimMain() != null ){
			GetSimMain().ChangeScene( scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args );
		}else{
			SceneManager.ChangeScene( scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args );
		}
	}

	public void ChangeScene(string scene, SceneManager.Type type, bool user_data, bool stack
		, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string,object>[] args)
	{
		StartCoroutine(Change(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args));
	}
	
	IEnumerator Change(string scene, SceneManager.Type type, bool user_data, bool stack
		, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string,object>[] args)
	{
		// 艦隊を待機状態にさせておく
		yield return StartCoroutine(m_sim_com.MoveAllUserShip());
		// 資源を収穫してからシーン遷移させる.
		yield return StartCoroutine(m_sim_com.CollectResourcesNow());

		// Runs only after both coroutines above have completed.
		SceneManager.ChangeScene(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args);
		yield break;
	}
	
	public override bool IsSceneLoadCompleted()
	{
		return m_load_completed;
	}

	/****************************************************************************/
	// MonoBehaviour.

	// 更新.
	public void Update()
	{
		// Transitions happen inside the Exec methods through ChangeSeq, so a new state's Exec runs
		// on the next frame.
		switch( m_seq ) {
			case SIM_SEQ.NONE:		Exec_NONE();		break;	// なにもしない
			case SIM_SEQ.LOAD_TBL:	Exec_LOAD_TBL();	break;	// データテーブルのロード
			case SIM_SEQ.LOAD:		Exec_LOAD();		break;	// アセットバンドル等のロード
			case SIM_SEQ.INIT:		Exec_INIT();		break;	// 初期化
			case SIM_SEQ.PLAY:		Exec_PLAY();		break;	// 再生
		}
	}

	// シーケンス変更.
	void ChangeSeq( SIM_SEQ next_seq ) {
		// 変更.
		m_seq = next_seq;

		// The Init method of the new state runs right away, in the same frame as the change.
		switch( m_seq ) {
			case SIM_SEQ.NONE:		Init_NONE();		break;	// なにもしない
			case SIM_SEQ.LOAD_TBL:	Init_LOAD_TBL();	break;	// データテーブルのロード
			case SIM_SEQ.LOAD:		Init_LOAD();		break;	// アセットバンドル等のロード
			case SIM_SEQ.INIT:		Init_INIT();		break;	// 初期化
			case SIM_SEQ.PLAY:		Init_PLAY();		break;	// 再生
		}
	}

	// なにもしない.
	void Init_NONE() {}
	/// <summary>
	/// NONE lasts a single frame; the first Update moves on to table loading.
	/// </summary>
	void Exec_NONE() {
		// データテーブルのロード.
		ChangeSeq( SIM_SEQ.LOAD_TBL );
	}

	// データテーブルのロード.
	void Init_LOAD_TBL() {}
	/// <summary>
	/// Stays here until no connection is in progress and the data tables have finished loading.
	/// </summary>
	void Exec_LOAD_TBL() {
		// 通信中なら何もしない.
		if ( SceneManager.IsConnecting ) { return; }
	
		// データテーブルのロード待ち.
		if ( DataTableManager.IsLoading() ) { return; }

		// アセットバンドル等のロード.
		ChangeSeq( SIM_SEQ.LOAD );
	}

	// アセットバンドルのロード要求.
	void Init_LOAD() {
		//! ロック開始.
		UIManager.LockTouch();
		// マップのロード.
		StartCoroutine( LoadCoroutine() );
	}
	/// <summary>
	/// Polls the flag set at the end of LoadCoroutine.
	/// </summary>
	void Exec_LOAD() {
		if ( !m_load_completed ) return;

		// ロード終了.
		ChangeSeq( SIM_SEQ.INIT );
	}

	// 初期化
	void Init_INIT() {
		// Object紐づけ.
		Init();
	}
	/// <summary>
	/// Each frame runs the current startup check and also ExecCommon, so the scene keeps updating
	/// while startup dialogs are shown.
	/// </summary>
	void Exec_INIT() {
		InitProc();
	}

	// 通常処理
	void Init_PLAY()
	{
	}
	void Exec_PLAY() {
		ExecCommon();
	}

	// 破棄.
	protected override void OnSingletonDestroy() {
		// The static reference is cleared before the effect data is released.
		base.OnSingletonDestroy();
		s_sim_main = null;

		// エフェクト情報の破棄.
		m_effect_manager.Release();
	}

	/****************************************************************************/
	/// アセットバンドル番号割り振り

	public static Dictionary<string,object> GetAssetBundleUnloadList()
	{
		// Ground and building paths are left out when the next scene is "gacha"; chara, ship and
		// effect paths are always included.
		Dictionary<string,object> return_val = new Dictionary<string, object>();

		if ( SceneManager.NextScene.name != "gacha" )
		{
			return_val["ground"]	= SimGround.GetAssetBundleLoadTargetPaths();
			return_val["building"]	= SimBuildingManager.GetAssetBundleLoadTargetPaths();
		}

		return_val["chara"]		= SimCharaManager.GetAssetBundleLoadTargetPaths();
		return_val["ship"]		= FleetSetManager.GetAssetBundleLoadTargetPaths();

		return_val["effect"]	= BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);

		return return_val;
	}

	public static void DisposeAssetBundleList()
	{
		// Uses the same "gacha" test on NextScene as GetAssetBundleUnloadList, so the two lists
		// dispose matching groups.
		if ( SceneManager.NextScene.name != "gacha" )
		{
			SimGround.DisposeAssetBundleLoadTargetPaths();
			SimBuildingManager.DisposeAssetBundleLoadTargetPaths();
		}

		SimCharaManager.DisposeAssetBundleLoadTargetPaths();
		FleetSetManager.DisposeAssetBundleLoadTargetPaths();
	}

	public static Dictionary<string,object> GetAssetBundleLoadList()
	{
		Dictionary<string,object> return_val = new Dictionary<string, object>();

		// Unlike the unload side, this tests CurrentScene. Each manager's Make call runs before
		// its Get call; effects only have a Get call here.
		if(SceneManager.CurrentScene.name != "gacha")
		{
			SimGround.MakeAssetBundleLoadTargetPaths();
			SimBuildingManager.MakeAssetBundleLoadTargetPaths();

			return_val["ground"]	= SimGround.GetAssetBundleLoadTargetPaths();
			return_val["building"]	= SimBuildingManager.GetAssetBundleLoadTargetPaths();
		}

		SimCharaManager.MakeAssetBundleLoadTargetPaths();
		FleetSetManager.MakeAssetBundleLoadTargetPaths();

		return_val["chara"]		= SimCharaManager.GetAssetBundleLoadTargetPaths();
		return_val["ship"]		= FleetSetManager.GetAssetBundleLoadTargetPaths();

		return_val["effect"]	= BtlEffectManager.GetAssetBundleLoadTargetPaths(BtlEffectManager.EFF_LOAD_TYPE.SIM);

		return return_val;
	}

	IEnumerator LoadCoroutine()
	{
		// Cleared first so Exec_LOAD cannot move on while this run is in progress.
		m_load_completed = false;

		// エフェクトデータの初期化.
		m_effect_manager.Load();

		// ロード待ち
		while(!m_effect_manager.m_load_end)
		{
			// Polls once per frame; nothing else is loaded until the effect manager sets
			// m_load_end.
			yield return null;
		}

		m_sim_ui.Load();
		m_icon_manager.Load();
		m_ground.Load();
		m_building_manager.LoadBuilding();
		m_camera.AddWidgets(m_widget);
		m_camera.CalculateWidgets();
		// The communication component comes from this GameObject. The fleet coroutine that follows
		// must finish before characters and chat load.
		m_sim_com = GetComponent<SimCommunication>();

		//艦隊の生成（生成待ち処理込み）.
		yield return StartCoroutine(m_fleet_set_manager.Load());

		m_chara_manager.Load();

		ChatViewController.Instance.Load();

		// Set last, so the move to INIT waits for every load step above.
		m_load_completed = true;
	}

	public void RequestDrama( UnitCommunicate commu ) {
		SvUserHeroData heroData = UserDataManager.Heroes[ commu.user_hero_id ];

		DramaDataManager.Instance.SetReplaceChara( heroData.hero_id );
		DramaDataManager.Instance.Load( commu.drama_name, true );

		// 再生終了待ち.
	    StartCoroutine(this.DramaPlayCoroutine(commu));
	}

	// ドラマ再生終了待ち.
	IEnumerator DramaPlayCoroutine(UnitCommunicate commu) {

		// Polled once per frame; when the drama finishes, the sim BGM is started again.
		while (!DramaDataManager.IsFinished) {
			yield return null;
		}
		// BGM再生.
		BgmManager.StartScene( "sim" );
	}

	/*
	 * Unitコミュニケーションデータの処理完了時
	 */
	public void SaveUnitCommunicateDone(UnitCommunicate commu) {
		// Types not listed here are ignored. AWAKENING opens the quest only when quest_id has a
		// value that is not yet in Quests, and logs a warning when it is already there.
		switch(commu.type){
			case UNIT_COMMU_TYPE.AWAKENING:
				// 覚醒クエストがオープンしていない場合、オープンさせる.
				if (commu.quest_id.HasValue) {
					if (!UserDataManager.Quests.ContainsKey(commu.quest_id.Value)) {
						m_sim_com.OpenAwakeningQuest(commu.hero_id);
					}
					else {
						Debug.LogWarning("複数キャラに対して同一覚醒クエストを設定しているようだ\nquest_id:" + commu.quest_id.Value);
					}
				}
				break;
			case UNIT_COMMU_TYPE.ENCOUNTER:
				// 遭遇クエストのオープン.
				m_sim_com.OpenDramaEncount(commu.hero_id);
				break;
			case UNIT_COMMU_TYPE.HERO_LEVEL:
				// 英雄レベルの場合.
				{
					// HERO_LEVEL, CREW_TOTAL_LEVEL, HERO_ATK and HERO_HP all make this same call
					// with the hero and serif ids.
					m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
					break;
				}
			case UNIT_COMMU_TYPE.CREW_TOTAL_LEVEL:
				// 艦隊合計レベルの場合.
				{
					m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
					break;
				}
			case UNIT_COMMU_TYPE.HERO_ATK:
				// 英雄攻撃力の場合.
				{
					m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
					break;
				}
			case UNIT_COMMU_TYPE.HERO_HP:
				// 英雄HPの場合.
				{
					m_sim_com.OpenUnitCommunication(commu.user_hero_id, commu.serif.id);
					break;
				}
			case UNIT_COMMU_TYPE.AGITO_LEVEL:
			case UNIT_COMMU_TYPE.PLAYER_LEVEL:
				// アジトレベル、プレイヤーレベルの場合.
				{
					string player_prefs_key = SimUnitCommunicationManager.GetPlayerPrefsKey(commu.type);

					// Saves progress under a key made from the type; for example, PLAYER_LEVEL
					// with crnt_progress 12 stores 12 under that type's key.
					PlayerPrefs.SetInt(player_prefs_key, commu.crnt_progress);
					break;
				}
			case UNIT_COMMU_TYPE.RTS_RANDOM:
				{
					// Sets the entry for this hero to null.
					SimUnitCommunicationManager.m_rts_random[commu.user_hero_id] = null;
					break;
				}
		}
	}

	/****************************************************************************/
	//! 初期化.
	void Init()
	{
		// Mainシーンと共通のBGM使用.
		BgmManager.StartScene( "sim" );

		// Ground, UI and effects are initialised, and then each ship in the fleet list plays its
		// wake effect.
		m_ground.Init();
		m_sim_ui.Init();
		m_effect_manager.Init();

		List<SimShip> ships = m_fleet_set_manager.m_ship_list;

		foreach( SimShip sship in ships ){
			sship.PlayWakeEffect();
		}

		// Starts the startup chain; from here InitProc runs CheckBootFade every frame.
		m_init_proc.Func = CheckBootFade;

		ChatViewController.Instance.Init();
	}

	/*
	 * ブートフェード終了チェック.
	 */
	void CheckBootFade()
	{
		// ブート画面が終了してからチュートリアルを始める.
		if ( BootUI.Instance == null ) {
			// Releases the touch lock taken in Init_LOAD once the boot UI is gone.
			UIManager.UnlockTouch();
			TutorialManager.RequestIngameTutorial_SIM();
			// During a tutorial the login bonus, helped and today checks are skipped and the scene
			// goes straight to PLAY.
			if ( !TutorialManager.IsTutorial ) {
				LoginBonus.Check();
				m_init_proc.Func = CheckLoginBonus;
			}
			else {
				ChangeSeq( SIM_SEQ.PLAY );
			}
		}
	}

	/*
	 * ログインボーナスチェック.
	 */
	void CheckLoginBonus()
	{
		// Each check waits for its dialog to report done, then starts the next check and hands
		// m_init_proc to it.
		if ( LoginBonus.IsDone() ) {
			HelpedInfo.Check();
			m_init_proc.Func = CheckHelpedInfo;
		}
	}

	/*
	 * ヘルプ情報のチェック.
	 */
	void CheckHelpedInfo() 
	{
		if ( HelpedInfo.IsDone() ) {
			TodayInfo.Check();
			m_init_proc.Func = CheckTodayInfo;
		}
	}

	/*
	 * 今日の情報のチェック.
	 */
	void CheckTodayInfo()
	{
		if ( TodayInfo.IsDone() ) {
			// The chain ends, and PLAY then calls ExecCommon without InitProc.
			m_init_proc.Func = null;	// 初期化処理も空にしておく.
			ChangeSeq( SIM_SEQ.PLAY );
		}
	}

	/*
	 * 初期化処理.
	 */
	void InitProc()
	{
		m_init_proc.Execute();
		ExecCommon();
	}

	/*
	 * 共通処理.
	 */
	void ExecCommon()
	{
		// Managers update in a fixed order each frame: characters, fleet, buildings, ground,
		// icons, effects.
		m_chara_manager.Exec();

		// 船配置を更新.
		m_fleet_set_manager.Exec();

		// 陣地を更新.
		m_building_manager.Exec();

		// 地面処理.
		m_ground.Exec();

		// アイコン.
		m_icon_manager.Exec();

		// エフェクト.
		m_effect_manager.Exec();
	}
	
	void SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}
}
