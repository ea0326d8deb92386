/*
 * Runs the battle scene as a state machine over BATTLE_MODE. Start picks the start data and Update
 * moves m_mode one step per frame: table load, Load, InitBattle, waiting for the start, the
 * battle, the end production with the server's end request, the result, an optional friend
 * request, and leaving the scene. ChangeMode stores the new mode and does the entry work for some
 * modes. Loading and per-frame work happen in a fixed order: GameParam, both BtlPlayers, the
 * projectile, skill, sprite and effect managers, the camera and the UI. FixedUpdate and LateUpdate
 * drive the players only while m_mode lies between QUEST_BATTLE_INTRO and PRODUCT in enum order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ============================================================
// CLASS  : BtlMain
// NOTES  : "battle"シーンの本体。開始データから両プレイヤーと各マネージャーを作り、
//          m_modeの段階ごとに毎フレーム実行し、終了通信・リザルトの後に元の画面へ戻す。
// ============================================================
public class BtlMain : MonoBehaviour
{
	// 外から見る段階（BATTLE_MODEの区切り）
	public static class PHASE
	{
		/// <summary>
		/// Other code reads these aliases of BATTLE_MODE values to learn how far the battle has
		/// gone; they add no modes of their own.
		/// </summary>
		public const BATTLE_MODE BATTLE_START	= BATTLE_MODE.QUEST_BATTLE_INTRO;	// 船が揃い開始を待てる
		public const BATTLE_MODE BATTLE_END		= BATTLE_MODE.PRODUCT;				// 決着した
	}

	/// <summary>
	/// Further aliases of BATTLE_MODE values, named for the points other code waits on.
	/// </summary>
	public static class eBtlMainMode
	{
		public const BATTLE_MODE WAITING	= BATTLE_MODE.LOAD;					// 開始データを読んだ
		public const BATTLE_MODE PLAY_START	= BATTLE_MODE.QUEST_BATTLE_WAIT;	// 開始ボタンを押せる
		public const BATTLE_MODE BTL_END	= BATTLE_MODE.RESULT;				// リザルト表示中
	}

	/// <summary>
	/// Set in Awake. OnDestroy clears it only while it still points at the instance being
	/// destroyed, so an older BtlMain going away never clears a newer one.
	/// </summary>
	static BtlMain s_battle_main = null;

	/// <summary>
	/// Returns null when no battle scene is alive.
	/// </summary>
	public static BtlMain GetBtlMain()
	{
		return s_battle_main;
	}

	//---------------------------------------------------------
	// シーンプレハブで設定
	public BtlCamera			m_btl_camera;
	/// <summary>
	/// The prefab may leave any of these empty; Awake then fills it from this object's children.
	/// </summary>
	public BtlSpriteManager		m_sprite_manager;
	public FlyManager			m_fly_manager;
	public BtlEffectManager		m_effect_manager;
	public ReplayController		m_replay_controller;
	public PathFindManager		m_path_find_manager;
	public AnimationTimeScale	m_ui_anim_time_scale;

	//---------------------------------------------------------
	public SkillManager			m_skill_manager;
	/// <summary>
	/// Chosen in Start. Comparing it by reference with GameWork.s_btl_start_data tells a battle
	/// from the map apart from test and edit battles.
	/// </summary>
	public BtlStartData			m_start_data;
	/// <summary>
	/// BtlDef.PLAYER_MAX entries, built in Load. Index 0 is the player's side, and much of this
	/// class reads [0] and [1] directly.
	/// </summary>
	public BtlPlayer[]			m_player;
	public GameParam			m_game_param;
	public GameObject			m_btl_world;			// キャラ・飛翔体を置く親
	/// <summary>
	/// The order of the enum values matters: LateUpdate, FixedUpdate and BattleStart compare modes
	/// with &lt; and &gt;=.
	/// </summary>
	public BATTLE_MODE			m_mode = BATTLE_MODE.NONE;
	public AUTO_MODE			m_auto_mode = AUTO_MODE.OFF;
	public bool					m_stop_mode;			// 時間停止中
	/// <summary>
	/// ExecBattle counts this down by one a frame until it reaches zero.
	/// </summary>
	public int					m_stop_wait_frame;		// 攻撃を受け付けない残りフレーム
	public bool					m_is_fort_battle;
	public UIResult				m_ui_result;
	public UIResultFriend		m_ui_result_friend;

	Ocean						m_ocean;
	ConnectBase					m_connector = new ConnectBase();
	bool						m_load_completed;		// シーンのテーブル読み込みが終わった
	bool						m_pvp_start_requested;	// PvPの開始通信を出した
	bool						m_end_requested;		// 終了通信を出した
	/// <summary>
	/// True once the server has answered the end request, or at once for a battle with nothing to
	/// report. The PRODUCT step waits on it, and ChangeMode(RESULT) uses it to spot an exit from
	/// the battle menu.
	/// </summary>
	bool						m_end_responded;
	SvLevelupData				m_levelup_data;
	SvPvPResultData				m_pvp_result_data;
	bool						m_next_scene_done;
	bool						m_first_clear;			// 初めてクリアした（スキップ設定でも終了ドラマを見せる）
	bool						m_no_result_data;		// 終了通信をしない戦闘（報酬のページがない）
	bool						m_result_tutorial_requested;	// 獲得ページのチュートリアルを求めた

	//=========================================================
	// Unity
	//=========================================================
	void Awake()
	{
		s_battle_main = this;
		// Each reference is looked up only when it is still empty. m_skill_manager is always
		// looked up, and Load tries the camera's children if it is still null.
		if ( m_btl_camera == null )			m_btl_camera		= GetComponentInChildren<BtlCamera>();
		if ( m_sprite_manager == null )		m_sprite_manager	= GetComponentInChildren<BtlSpriteManager>();
		if ( m_fly_manager == null )		m_fly_manager		= GetComponentInChildren<FlyManager>();
		if ( m_effect_manager == null )		m_effect_manager	= GetComponentInChildren<BtlEffectManager>();
		if ( m_replay_controller == null )	m_replay_controller	= GetComponentInChildren<ReplayController>();
		if ( m_path_find_manager == null )	m_path_find_manager	= GetComponentInChildren<PathFindManager>();
		if ( m_ui_anim_time_scale == null )	m_ui_anim_time_scale = GetComponentInChildren<AnimationTimeScale>();
		m_skill_manager = GetComponentInChildren<SkillManager>();
	}

	void OnDestroy()
	{
		if ( s_battle_main == this ) {
			s_battle_main = null;
		}
		// Time speed goes back to 1 when the scene ends, as it does in Load and ResetStop.
		BtlFunc.SetTimeSpeed( 1 );
	}

	// SceneManagerがテーブル・アセット読み込みの完了を知らせる
	void SendCompleteWait()
	{
		// Only sets the flag that the LOAD_TBL step polls.
		m_load_completed = true;
	}

	void Start()
	{
		// 戦闘テスト画面・編集画面・通常の順で開始データを取る
		m_start_data = Title.s_btl_start_data ?? EditMain.s_btl_start_data ?? GameWork.s_btl_start_data;
		// From here Update takes over, one step a frame.
		ChangeMode( BATTLE_MODE.LOAD_TBL );
	}

	void Update()
	{
		// Setting up takes at least four frames: one or more in LOAD_TBL, then one each in
		// LOAD_ASSET_BUNDLE, LOAD and INIT, because each case changes the mode and stops.
		switch ( m_mode ) {
		case BATTLE_MODE.LOAD_TBL:
			// SceneManagerなしで置かれた時（編集画面・テスト）は待たない
			if ( m_load_completed || SceneManager.Instance == null ) {
				ChangeMode( BATTLE_MODE.LOAD_ASSET_BUNDLE );
			}
			break;
		case BATTLE_MODE.LOAD_ASSET_BUNDLE:
			ChangeMode( BATTLE_MODE.LOAD );
			break;
		case BATTLE_MODE.LOAD:
			Load();
			ChangeMode( BATTLE_MODE.INIT );
			break;
		case BATTLE_MODE.INIT:
			// BtlUIはStartで部品を集めてから初期化する
			InitBattle();
			// A PvP battle skips the intro and goes straight to waiting for its start button.
			ChangeMode( IsPvPBattle() ? BATTLE_MODE.PVP_BATTLE_WAIT : BATTLE_MODE.QUEST_BATTLE_INTRO );
			break;
		case BATTLE_MODE.QUEST_BATTLE_INTRO:
			ExecWait();
			// Both sides' intros have to be over before the start can be awaited.
			if ( !m_player[0].IsPlayingIntro() && !m_player[1].IsPlayingIntro() ) {
				ChangeMode( BATTLE_MODE.QUEST_BATTLE_WAIT );
			}
			break;
		case BATTLE_MODE.QUEST_BATTLE_WAIT:
			ExecWait();
			// Once GameParam reports the wait as over, the battle starts without a press.
			if ( m_game_param.m_is_wait_end ) {
				BattleStart();
			}
			break;
		case BATTLE_MODE.PVP_BATTLE_WAIT:
			ExecWait();
			if ( m_game_param.m_is_wait_end ) {
				// PushBattleStartButton sends the PvP start request only once; on later frames of
				// the wait it does nothing until the server's answer changes the mode.
				PushBattleStartButton();
			}
			break;
		case BATTLE_MODE.BATTLE:
			ExecBattle();
			if ( m_game_param.m_is_end ) {
				ChangeMode( BATTLE_MODE.PRODUCT );
			}
			break;
		case BATTLE_MODE.PRODUCT:
			ExecBattle();
			// ExecBattle keeps running so the ending plays out; a tutorial does not wait for it.
			// RequestEndBattle sends only on its first call, so calling it every frame is
			// harmless, and the mode moves to RESULT on the first frame the answer is in.
			if ( m_game_param.m_is_battle_wait_end || TutorialManager.IsTutorial ) {
				RequestEndBattle();
				if ( m_end_responded ) {
					ChangeMode( BATTLE_MODE.RESULT );
				}
			}
			break;
		case BATTLE_MODE.RESULT:
			// リザルト画面は最後のページで自分を消す
			if ( m_ui_result == null ) {
				// The friend request follows only for a map battle fought with a helper.
				ChangeMode( HasHelper() ? BATTLE_MODE.FRIEND_REQUEST : BATTLE_MODE.NEXT_SCENE );
			}
			else if ( !m_result_tutorial_requested && m_ui_result.m_contents02 != null && m_ui_result.m_contents02.gameObject.activeSelf ) {
				m_result_tutorial_requested = true;
				TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.RTS_CrewDrop, TutorialIngameDef.RTS_WantedPoster, TutorialIngameDef.RTS_ShipDesignDrawing );	// 獲得ページ：仲間・手配書・設計図の初回説明
			}
			break;
		case BATTLE_MODE.FRIEND_REQUEST:
			if ( m_ui_result_friend == null ) {
				ChangeMode( BATTLE_MODE.NEXT_SCENE );
			}
			break;
		case BATTLE_MODE.NEXT_SCENE:
			NextScene();
			break;
		}
	}

	void LateUpdate()
	{
		// Before the intro m_player is not built, and after PRODUCT the players no longer run.
		if ( m_player == null || m_mode < BATTLE_MODE.QUEST_BATTLE_INTRO || m_mode > BATTLE_MODE.PRODUCT ) {
			return;
		}
		foreach ( BtlPlayer player in m_player ) {
			player.LateExec();
		}
		m_sprite_manager.LateExec();
	}

	void FixedUpdate()
	{
		if ( m_player == null || m_mode < BATTLE_MODE.QUEST_BATTLE_INTRO || m_mode > BATTLE_MODE.PRODUCT ) {
			return;
		}
		foreach ( BtlPlayer player in m_player ) {
			player.FixedExec();
		}
	}

	//=========================================================
	// 段階
	//=========================================================
	public void ChangeMode( BATTLE_MODE mode )
	{
		// m_mode is set before the entry work, so code called from the cases below already sees
		// the new mode; the RESULT case may set it back.
		m_mode = mode;
		switch ( mode ) {
		case BATTLE_MODE.QUEST_BATTLE_WAIT:
			BtlUI.Instance.SetWaitBtlButton();
			if ( m_start_data == GameWork.s_btl_start_data ) {	// マップからの戦闘（テスト・編集画面の戦闘でなく）
				TutorialManager.RequestIngameTutorial_RTS();	// 砦・モンスター・宝船・ボスの海域・色の初回説明
			}
			break;
		case BATTLE_MODE.BATTLE:
			// Every player gets BattleStart before any player gets AllAttack, and only player 0
			// gets BattleStartMode.
			foreach ( BtlPlayer player in m_player ) {
				player.BattleStart();
			}
			// 全軍突撃：攻撃側の船が敵の前線へ向かう
			foreach ( BtlPlayer player in m_player ) {
				player.AllAttack();
			}
			m_player[0].BattleStartMode();
			if ( m_start_data == GameWork.s_btl_start_data ) {	// マップからの戦闘：全軍突撃の後、ヒーローのボタンはスキル発動に
				BtlUI.Instance.shipSelector.OnClickAllAttack();
			}
			BtlUI.Instance.timeKeeper.SetBattleMode();
			break;
		case BATTLE_MODE.PRODUCT:
			SetGameEnd();
			break;
		case BATTLE_MODE.RESULT:
			if ( !m_end_responded ) {	// 戦闘メニューからの終了：演出を待たず、終了通信の後でリザルト
				SetGameEnd();
				m_game_param.m_is_battle_wait_end = true;
				// Worked case: the menu ends the battle in BATTLE. SetGameEnd runs, the wait is
				// marked over, and m_mode is set to PRODUCT directly (not through ChangeMode, so
				// SetGameEnd does not run twice). The PRODUCT step then sends the end request, and
				// once it is answered ChangeMode(RESULT) opens the result.
				m_mode = BATTLE_MODE.PRODUCT;
				break;
			}
			OpenResult();
			break;
		case BATTLE_MODE.FRIEND_REQUEST:
			// The RESULT step... rather, the FRIEND_REQUEST step waits for this window to be
			// destroyed before leaving the scene.
			m_ui_result_friend = UIManager.Create( CUIPrefabName.RESULT_FRIEND, PANEL_TYPE.UI_MAIN ).GetComponent<UIResultFriend>();
			break;
		}
	}

	/// <summary>
	/// Builds the battlefield: ocean, managers, both players (the first attacks unless the quest says
	/// the enemy does), and the battle UI.
	/// </summary>
	void Load()
	{
		// The order matters: GameParam and the player array exist before the pools and managers
		// load, players load after the managers, and the battle UI root is created last.
		// InitBattle uses it one frame later.
		BtlFunc.Init();
		BtlFunc.SetTimeSpeed( 1 );

		if ( m_btl_world == null ) {
			m_btl_world = new GameObject( "btl_world" );
			m_btl_world.transform.parent = transform;
		}
		m_ocean = BtlFunc.CreateOcean( m_start_data.bg_model );
		m_game_param = new GameParam();
		m_game_param.Init();

		// Player 0 attacks when is_player_atk is set and player 1 takes the opposite side. For
		// example, is_player_atk false gives player 0 DEFENSE and player 1 ATTACK, so only player
		// 1's ship_atk is true.
		AD_TYPE pl_ad = m_start_data.is_player_atk ? AD_TYPE.ATTACK : AD_TYPE.DEFENSE;
		m_player = new BtlPlayer[ BtlDef.PLAYER_MAX ];
		for ( int i = 0; i < m_player.Length; i++ ) {
			m_player[i] = new BtlPlayer( i );
			BtlStartPlayerData data = m_start_data.player_data[i];
			data.hero_ad_type	= ( i == 0 ) ? pl_ad : BtlFunc.GetOppositeAD( pl_ad );
			data.ship_atk		= ( data.hero_ad_type == AD_TYPE.ATTACK );
			m_player[i].m_ad	= data.hero_ad_type;
		}
		// Worked out from the enemy's start data before anything loads; InitBattle uses it for the
		// ocean and the camera.
		m_is_fort_battle = HasEnemyShipType( BTL_SHIP_TYPE.FORT );

		// Path finding is loaded only when the scene has a PathFindManager.
		if ( m_path_find_manager != null ) {
			m_path_find_manager.Load();
			PathAgentPool.Load();
		}
		AttackRangePool.Load();
		SkillAttackRangePool.Load();
		m_fly_manager.Load();
		m_sprite_manager.Load();
		m_effect_manager.Load();
		m_btl_camera.Load();
		if ( m_skill_manager == null ) {
			m_skill_manager = m_btl_camera.GetComponentInChildren<SkillManager>();
		}
		m_skill_manager.Load();
		if ( m_replay_controller != null ) {
			m_replay_controller.Load();
		}

		foreach ( BtlPlayer player in m_player ) {
			player.Load( m_start_data.player_data[ player.m_index ] );
		}

		UIManager.Create( CUIPrefabName.BATTLEUIROOT, PANEL_TYPE.UI_MAIN );
		BgmManager.StartBGM( m_start_data.bgm_name );
	}

	void InitBattle()
	{
		// Each player's object count is read after its Init, so the shared target list is sized
		// for both sides before hero parameters and passive skills are applied.
		int obj_count = 0;
		foreach ( BtlPlayer player in m_player ) {
			player.Init();
			obj_count += player.GetTotalBtlObjectCount();
		}
		BtlTargetSearch.CreateBtlObjectAllList( obj_count );

		foreach ( BtlPlayer player in m_player ) {
			player.SetHeroParam();
			player.SetPassiveSkill();
			player.ApplyPassiveEffect_HP();
			player.ApplyExpeditionData();
		}

		// GameParam is set up from player 0's start data only.
		m_game_param.Set( m_start_data.battle_id, m_start_data.time_limit, m_start_data.player_data[0], m_start_data.continue_data );
		m_ocean.Init( m_is_fort_battle );
		m_fly_manager.Init();
		m_sprite_manager.Init();
		m_effect_manager.Init();
		m_skill_manager.Init();
		if ( m_replay_controller != null ) {
			m_replay_controller.Init();
		}
		m_btl_camera.Init();
		// The camera is chosen in this order: PvP first, then fort, then quest.
		m_btl_camera.SetCamera( IsPvPBattle() ? BTL_CAMERA.BATTLE_INIT_PVP : ( m_is_fort_battle ? BTL_CAMERA.BATTLE_INIT_FORT : BTL_CAMERA.BATTLE_INIT_QUEST ) );

		BtlUI.Instance.Init();
		if ( !TutorialManager.IsIntroDone ) {
			BtlUI.Instance.SetIntroBtlButton();
		}
		m_game_param.SetConditionMark();
	}

	// 開始待ち：待ちタイマーだけ進める
	void ExecWait()
	{
		// During the wait the players' Exec and the crew collisions do not run; only the timer and
		// the managers do.
		m_game_param.Exec();
		ExecManagers();
	}

	/// <summary>
	/// One battle frame: rules and timer, both players, then projectiles, skills, effects, camera and UI.
	/// </summary>
	void ExecBattle()
	{
		m_game_param.Exec();
		if ( m_stop_wait_frame > 0 ) {
			m_stop_wait_frame--;
		}
		foreach ( BtlPlayer player in m_player ) {
			player.Exec();
		}
		ExecCharaCollision();
		ExecManagers();
	}

	void ExecManagers()
	{
		m_fly_manager.Exec();
		m_skill_manager.Exec();
		m_sprite_manager.Exec();
		m_effect_manager.Exec();
		m_btl_camera.Exec();
		BtlUI.Instance.Exec();
	}

	// 同じ船にいるキャラ同士を押し出す
	void ExecCharaCollision()
	{
		// Only crew that are alive and aboard a ship (m_ship_idx not -1) take part. Each pair is
		// checked once (j > i) and pushed apart only if both stand on the same ship of the same
		// owner; three crew on one ship make three pairs.
		List<CharaBase> list = new List<CharaBase>();
		foreach ( BtlPlayer player in m_player ) {
			foreach ( CharaBase chara in player.m_soldier_exist ) {
				if ( chara.IsLive() && chara.m_ship_idx != -1 ) list.Add( chara );
			}
		}
		for ( int i = 0; i < list.Count; i++ ) {
			for ( int j = i + 1; j < list.Count; j++ ) {
				if ( list[i].m_ship_pl_idx == list[j].m_ship_pl_idx && list[i].m_ship_idx == list[j].m_ship_idx ) {
					BtlFunc.CalcCharaCollision( list[i], list[j], 0.5f, 0.5f );
				}
			}
		}
	}

	//---------------------------------------------------------
	// 開始
	//---------------------------------------------------------
	// 全軍突撃（開始待ちならここで戦闘開始）
	public void BattleStart()
	{
		// From the intro both intros are ended first. Any mode from QUEST_BATTLE_INTRO up to just
		// before BATTLE then jumps to BATTLE, and from BATTLE on the call does nothing.
		if ( m_mode == BATTLE_MODE.QUEST_BATTLE_INTRO ) {
			m_player[0].EndIntro();
			m_player[1].EndIntro();
		}
		if ( m_mode >= BATTLE_MODE.QUEST_BATTLE_INTRO && m_mode < BATTLE_MODE.BATTLE ) {
			ChangeMode( BATTLE_MODE.BATTLE );
		}
	}

	// PvPの開始ボタン（PvPはサーバーが戦闘を開いてから：その戦闘IDを終了通信で送る）
	public void PushBattleStartButton()
	{
		// The callback changes the mode only when the server answers; the flag keeps a second
		// press from sending again.
		if ( m_mode == BATTLE_MODE.PVP_BATTLE_WAIT && !m_pvp_start_requested ) {
			m_pvp_start_requested = true;
			BtlStart.StartPvPBattle( 0, () => ChangeMode( BATTLE_MODE.BATTLE ) );
		}
		else if ( m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT ) {
			ChangeMode( BATTLE_MODE.BATTLE );
		}
	}

	public void StartTimer()
	{
		m_game_param.m_is_timer_start = true;
	}

	public bool IsTimerStarted()
	{
		return m_game_param.m_is_timer_start;
	}

	// 別の対戦相手で戦い直す（新しい相手は開始データに入っている）
	public void NextEnemy()
	{
		SceneManager.ChangeScene( "next_enemy" );
	}

	public void SetStop()
	{
		// Paired with ResetStop, which clears the flag and puts time speed back to 1.
		m_stop_mode = true;
		BtlFunc.SetGameStop();
	}

	public void ResetStop()
	{
		m_stop_mode = false;
		BtlFunc.SetTimeSpeed( 1 );
	}

	//---------------------------------------------------------
	// 終了
	//---------------------------------------------------------
	void SetGameEnd()
	{
		// The player's win is stored in the map start data so the map can see it after the battle.
		bool win = m_game_param.IsWin();
		m_game_param.m_is_battle_wait_timer_start = true;
		GameWork.s_map_start_data.m_is_battle_cleared = win;
		foreach ( BtlPlayer player in m_player ) {
			// The side BtlFunc.IsPlayer accepts gets the win as it stands and the other side gets
			// its opposite; empty soldier slots are skipped.
			bool player_win = BtlFunc.IsPlayer( player.m_index ) ? win : !win;
			foreach ( CharaBase chara in player.m_soldier ) {
				if ( chara != null ) chara.SetGameClear( player_win );
			}
		}
		// The win banner is not shown when the enemy gave up.
		if ( win && !m_game_param.m_give_up_enemy ) {
			BtlUI.Instance.SetWinComplete();
		}
		if ( !win && m_start_data == GameWork.s_btl_start_data ) {
			TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.RTS_Lose );	// 初めて負けた
		}
	}

	/// <summary>
	/// Reports the outcome to the server for quest and PvP battles; test battles have nothing to report.
	/// </summary>
	void RequestEndBattle()
	{
		// Called every frame in PRODUCT, so this flag is what makes the request go out only once.
		if ( m_end_requested ) {
			return;
		}
		m_end_requested = true;

		// Test battles and battles begun from the title or edit screen report nothing. Both flags
		// are set, so PRODUCT moves on the same frame and OpenResult drops the rewards page.
		if ( m_start_data.battle_id == BATTLE_ID.TEST || Title.s_btl_start_data != null || EditMain.s_btl_start_data != null ) {
			m_no_result_data = true;
			m_end_responded = true;
			return;
		}

		UIResult.s_old_user_param = UserDataManager.Param;	// 終了通信で差し替わる前の値（リザルトのレベルアップ表示）
		GameParam gp			= m_game_param;
		GameResultData result	= gp.GetResult();
		long battle_id			= GameWork.s_map_start_data.m_quest_battle_id;
		int is_success			= gp.IsWin() ? 1 : 0;
		int point				= result.m_got_star_count;
		int gold				= result.m_got_resouce[ (int)RESOURCE_TYPE.GOLD ];
		int food				= result.m_got_resouce[ (int)RESOURCE_TYPE.FOOD ];
		// The time limit minus m_timer, cast to int and so cut toward zero: a limit of 180 and a
		// timer of 42.5 give 137.
		int battle_time			= (int)( gp.m_time_limit - gp.m_timer );
		string ship_id			= m_connector.GetUnderScoreString( gp.m_defeat_ship_id.ToArray() );
		string ship_level		= m_connector.GetUnderScoreString( gp.m_defeat_ship_lv.ToArray() );
		string hero_id			= m_connector.GetUnderScoreString( gp.m_defeat_hero_id.ToArray() );
		string hero_level		= m_connector.GetUnderScoreString( gp.m_defeat_hero_lv.ToArray() );
		// Damage is sent for index 0 of m_ship_attack_damage only.
		string damage			= m_connector.GetUnderScoreString( gp.m_ship_attack_damage[0] );
		string fighting_power	= m_player[0].GetFightingPower().ToString();

		// Three requests share CallbackEndBattle: PvP, an expedition when the last base quest is
		// one, and an ordinary quest otherwise.
		if ( IsPvPBattle() ) {
			m_connector.Request( GameEndPvPBattleRequest.Create( battle_id, is_success, point, gold, food, battle_time,
				ship_id, ship_level, hero_id, hero_level, string.Empty, damage, fighting_power ), CallbackEndBattle, false );
		}
		else if ( QuestUtil.GetLastBaseQuest() != null && QuestUtil.GetLastBaseQuest().type == (int)QUEST_TYPE.EXPEDITION ) {
			BtlStartData sd = m_start_data;
			// Both sides' ships and heroes are saved into the start data's expedition fields
			// before the request is sent.
			UIResult.SaveSvExpeditionSaveShip( sd.expedition_my_ship, m_player[0].m_ship, true );
			UIResult.SaveSvExpeditionSaveHero( sd.expedition_my_hero, m_player[0].m_hero );
			UIResult.SaveSvExpeditionSaveShip( sd.expedition_enemy_ship, m_player[1].m_ship, true );
			UIResult.SaveSvExpeditionSaveHero( sd.expedition_enemy_hero, m_player[1].m_hero );
			m_connector.Request( GameEndExpeditionBattleRequest.Create( battle_id, is_success, point,
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty ), CallbackEndBattle, false );
		}
		else {
			m_connector.Request( GameEndQuestBattleRequest.Create( battle_id, is_success, point, gold, food,
				m_connector.GetUnderScoreString( result.m_user_ship_id ), m_connector.GetUnderScoreString( result.m_atk_pos_x ), m_connector.GetUnderScoreString( result.m_atk_pos_y ),
				ship_id, ship_level, hero_id, hero_level, result.m_got_item_count, result.m_sp_item_count, battle_time,
				string.Empty, damage, fighting_power ), CallbackEndBattle, false );
		}
	}

	void CallbackEndBattle( bool success, ServerWebResponse response )
	{
		// At most one of these casts is non-null, and it decides which result and level-up data
		// are kept.
		GameEndQuestBattleResponse quest = response as GameEndQuestBattleResponse;
		GameEndPvPBattleResponse pvp = response as GameEndPvPBattleResponse;
		GameEndExpeditionBattleResponse expedition = response as GameEndExpeditionBattleResponse;
		if ( quest != null ) {
			m_levelup_data = quest.levelup;
			GameWork.s_btl_result_data.result_data = quest.result;
		}
		if ( expedition != null ) {
			GameWork.s_btl_result_data.result_data = expedition.result;	// 遠征の答えはレベルアップを持たない
		}
		if ( pvp != null ) {
			m_levelup_data = pvp.levelup;
			m_pvp_result_data = pvp.result;
		}
		if ( success && m_game_param.IsWin() ) {
			// This is read before SetLastQuestFinished marks the quest, so it is true only for a
			// quest that was not yet cleared.
			m_first_clear = QuestUtil.GetLastUserQuest() != null && QuestUtil.GetLastUserQuest().is_cleared != 1;
			QuestUtil.SetLastQuestFinished();
		}
		// Set even when the request failed, so the battle still reaches the result.
		m_end_responded = true;
	}

	void OpenResult()
	{
		GameObject obj = UIManager.Create( CUIPrefabName.RESULT_WINDOW, PANEL_TYPE.UI_MAIN );
		m_ui_result = ( obj != null ) ? obj.GetComponent<UIResult>() : null;
		// Without a result window m_ui_result stays null, and the RESULT step moves on the next
		// frame.
		if ( m_ui_result == null ) {
			return;
		}
		m_ui_result.m_sv_levelup_data = m_levelup_data;
		if ( m_no_result_data ) {
			// With the second page gone, the RESULT step's tutorial check never fires.
			m_ui_result.m_contents02 = null;	// 報酬はサーバーの答えにしかない
		}
		if ( IsPvPBattle() ) {
			// PvPはレベル・報酬のページを使わず、PvPの部分だけを見せる
			if ( m_ui_result.m_contents01 != null ) { m_ui_result.m_contents01.gameObject.SetActive( false ); }
			if ( m_ui_result.m_contents02 != null ) { m_ui_result.m_contents02.gameObject.SetActive( false ); }
			m_ui_result.m_contents01 = null;
			m_ui_result.m_contents02 = null;
		}
		// true includes inactive children.
		UIResultPvP[] pvps = obj.GetComponentsInChildren<UIResultPvP>( true );	// PvPの部分は閉じてある
		UIResultPvP pvp = ( pvps.Length > 0 ) ? pvps[0] : null;
		if ( IsPvPBattle() && pvp != null ) {
			pvp.gameObject.SetActive( true );
			pvp.Open( m_ui_result, m_connector, m_pvp_result_data, m_start_data.pvp_oponent_param );
		}
	}

	bool HasHelper()
	{
		// True only for a map battle, not PvP, whose player 0 start data has helper data.
		return !IsPvPBattle() && m_start_data == GameWork.s_btl_start_data
			&& m_start_data.player_data[0] != null && m_start_data.player_data[0].helper_data != null;
	}

	/// <summary>
	/// Leaves the battle for the screen that started it; tutorials move on by themselves.
	/// </summary>
	void NextScene()
	{
		// In a tutorial the flag stays unset, so this check runs again every frame the mode stays
		// NEXT_SCENE.
		if ( m_next_scene_done || TutorialManager.IsTutorial ) {
			return;
		}
		m_next_scene_done = true;

		if ( EditMain.s_btl_start_data != null ) {
			EditMain.Instance.EndBattle();	// 編成ツールのシーンは消えていても、戻り先はそのシーン
		}
		else if ( Title.s_btl_start_data != null ) {
			SceneManager.ChangeScene( "title" );
		}
		else if ( m_start_data.battle_id == BATTLE_ID.QUEST && m_start_data.quest_battle_response != null ) {
			// クエストはシーンを積まずに来ている。勝てば終了ドラマを見てから、クエストのマップへ
			// (旅の海は旅のマップ、週替わりは MapEvent の出すイベントマップ、ほかはクエスト種別のマップ)
			SvQuestData quest = QuestUtil.GetLastBaseQuest();
			// No quest gives "map", a travel event area gives "travel_map", a weekly quest gives
			// "event_map", and any other quest gives the scene QuestUtil.MapSceneOf names.
			string map = quest == null ? "map" : QuestUtil.IsTravelEventArea( quest.area_id ) ? "travel_map" : quest.type == GameDef.QUEST_WEEKLY ? "event_map" : QuestUtil.MapSceneOf( quest ).ToString();
			// The end drama plays only after a win, for a quest whose drama name is neither empty
			// nor "NONE", and only on a first clear or when drama skipping is off.
			if ( m_game_param.IsWin() && quest != null && !string.IsNullOrEmpty( quest.end_drama_name ) && quest.end_drama_name != "NONE" && ( m_first_clear || !GameFunction.IsSkipDrama() ) ) {
				SingletonBase<DramaDataManager>.Instance.RequestChangeScene( new ChangeSceneParam( map, SceneManager.Type.Object, true, false, true, true, true, true ), quest.end_drama_name );
			}
			else {
				SceneManager.ChangeScene( map, SceneManager.Type.Object, true );
			}
		}
		else {
			SceneManager.BackScene();
			// 戻る先がない（起動直後の母港は履歴に積まれない）なら母港へ。戻り中なら無視される
			SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.sim ) );
		}
	}

	//=========================================================
	// 取得
	//=========================================================
	public BtlPlayer GetBtlPlayer( int idx )
	{
		return m_player[ idx ];
	}

	public BtlPlayer GetBtlPlayer( PLAYER_TYPE pl_type )
	{
		return m_player[ (int)pl_type ];
	}

	public BtlPlayer GetOppositeBtlPlayer( int idx )
	{
		return m_player[ BtlFunc.GetOppositePlIdx( idx ) ];
	}

	public BtlPlayer GetBtlPlayerAD( AD_TYPE ad )
	{
		// Returns player 1 whenever player 0 does not match, even if neither side has that type.
		return ( m_player[0].m_ad == ad ) ? m_player[0] : m_player[1];
	}

	public AD_TYPE GetPlayerAD( int pl_idx )
	{
		return m_player[ pl_idx ].m_ad;
	}

	public AD_TYPE GetADType( int pl_idx )
	{
		return GetPlayerAD( pl_idx );
	}

	public Ship GetShip( int pl_idx, int ship_idx )
	{
		return m_player[ pl_idx ].m_ship[ ship_idx ];
	}

	public Ship GetMotherShip( int pl_idx )
	{
		BtlPlayer player = m_player[ pl_idx ];
		// Each player's m_mother_ship_index picks its mother ship out of its m_ship array.
		return player.m_ship[ player.m_mother_ship_index ];
	}

	public Ship GetMotherShip( PLAYER_TYPE pl_type )
	{
		return GetMotherShip( (int)pl_type );
	}

	public Ship GetMotherShip( AD_TYPE ad )
	{
		return GetMotherShip( GetBtlPlayerAD( ad ).m_index );
	}

	public bool IsMotherShip( int pl_idx, int ship_idx )
	{
		return m_player[ pl_idx ].m_mother_ship_index == ship_idx;
	}

	public bool IsPvPBattle()
	{
		// False until Start has set the start data.
		return m_start_data != null && m_start_data.battle_id == BATTLE_ID.PVP;
	}

	public bool IsRevengeBattle()
	{
		return IsPvPBattle() && GameWork.s_map_start_data.m_is_revenge_battle;
	}

	public bool IsFortBattle()
	{
		return m_is_fort_battle;
	}

	public bool IsMonsterBattle()
	{
		return HasEnemyShipType( BTL_SHIP_TYPE.MONSTER );
	}

	// 砦でもモンスターでもない船同士の戦い
	public bool IsShipBattle()
	{
		return !IsFortBattle() && !IsMonsterBattle();
	}

	bool HasEnemyShipType( BTL_SHIP_TYPE type )
	{
		// Only the enemy's ship entries are scanned, and entries without ship data are skipped.
		BtlStartPlayerData enemy = m_start_data.player_data[ (int)PLAYER_TYPE.ENEMY ];
		foreach ( BtlStartShipData ship in enemy.ship_data ) {
			if ( ship.ship_all_data != null && ShipUtil.GetShipType( ship.ship_all_data.ship_id ) == type ) {
				return true;
			}
		}
		return false;
	}

	// 守る側に追加される超弩級宝船の数
	public int GetSPTreasureShipCount()
	{
		// The test switch forces one ship whatever the server sent.
		if ( BtlDef.TEST_FORCE_SPSHIP ) {
			return 1;
		}
		GameStartQuestBattleResponse response = m_start_data.quest_battle_response;
		// Zero when there is no quest start response, as in PvP or test battles.
		return ( response != null ) ? response.sp_ship_num : 0;
	}

	public float GetOceanHeight()
	{
		// Zero before Load has made the ocean.
		return ( m_ocean != null ) ? m_ocean.transform.position.y : 0.0f;
	}
}
