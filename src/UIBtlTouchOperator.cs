/*
 * Turns taps, presses and drags on the battle camera into cannon shots, character skills and skill
 * aiming, and runs them through replay commands. Input handlers do not act directly: they fill one
 * of four reusable ReplayCommand objects through the replay controller at the current frame. Exec
 * runs every frame: in replay mode it first copies any recorded command for this frame over the
 * live one, then runs each command whose IsSetup is true and resets it with Init. Init must run
 * before input arrives, because it resolves the cameras and UI parts and subscribes the handlers;
 * ReleaseTapEvent removes them. Every raycast writes the shared m_hit.
 */
using UnityEngine;

public class UIBtlTouchOperator : BtlUIComponent
{
	public UILabel msgNotSpawnPoint;
	public UILabel msgHaveNoUnit;
	public UILabel msgHowTo;
	public UILabel msgTapEnemyShip;
	public UILabel msgTapCharaSkill;

	/// <summary>
	/// Written into UICamera's touch and mouse click thresholds while a press is held, so a finger
	/// can move this far and still count as a click; release restores the value read in Start.
	/// </summary>
	[SerializeField]
	private float CLICK_THRESHOLD = 40;	// ドラッグ許可範囲
	/// <summary>
	/// OnClick drops a click that arrives less than this many real-time seconds after its press
	/// started.
	/// </summary>
	[SerializeField]
	private float INVALID_CLICK_SEC = 0.05f;	// uGUI 撃破防止用

	private Camera m_camera;
	private UICamera m_ui_camera;
	private BtlCamera m_btl_camera;
	private UIShipCommand m_ship_command;

	private UIShipSelector m_ship_selector;

	private BtlCannonTargetManager m_cannon_target;
	/// <summary>
	/// Shared by every raycast here; FireCannon reads the hit that OnClick's GetTouchPoint left in
	/// it, so no other raycast may run between those two calls.
	/// </summary>
	private RaycastHit m_hit;

	enum MsgType
	{
		Howto = 0,
		NotSpawnPoint = 1,
		HaveNoUnit,
		TapEnemyShip,
		TapCharaSkill,
	}

	/// <summary>
	/// Default click threshold copied from the UI camera in Start and written back on release; it
	/// stays 0 if no camera on layer 25 is found.
	/// </summary>
	private static float s_def_click_threshold = 0f;

	/// <summary>
	/// One reusable command per action. It is filled by the replay controller or SetRequestCommand,
	/// run in ExecCommand once IsSetup reports true, then cleared with Init.
	/// </summary>
	private ReplayCommand m_command_ship_spawn;
	private ReplayCommand m_command_ship_cannon;
	private ReplayCommand m_command_chara_skill;
	private ReplayCommand m_command_ship_all_attack;

	/// <summary>
	/// Seconds left, counted down by frame time, during which the tap-enemy-ship hint follows the
	/// selection state; Init sets it to 5.
	/// </summary>
	private float m_tap_enemy_ship_draw_timer;

	/// <summary>
	/// Creates the command objects here so that Init and the per-frame code can reset and test them
	/// without null checks.
	/// </summary>
	void Awake()
	{
		ShowMsg(MsgType.HaveNoUnit, false);
		ShowMsg(MsgType.NotSpawnPoint, false);
		ShowMsg(MsgType.TapEnemyShip, false);
		ShowMsg(MsgType.Howto, false);
		ShowMsg(MsgType.TapCharaSkill, false);

		m_hit = new RaycastHit();
		m_command_ship_spawn = new ReplayCommand();
		m_command_ship_cannon = new ReplayCommand();
		m_command_chara_skill = new ReplayCommand();
		m_command_ship_all_attack = new ReplayCommand();
	}

	/// <summary>
	/// Keeps the UICamera of the first camera found on layer 25. OnPress writes its thresholds, so
	/// it needs this search to have found one.
	/// </summary>
	void Start()
	{
		Camera[] cameras = Camera.allCameras;
		for( int i = 0; i < cameras.Length; ++i ){
			if (cameras[i].gameObject.layer == 25) {
				m_ui_camera = cameras[i].GetComponent<UICamera>();
				s_def_click_threshold = m_ui_camera.touchClickThreshold;
				break;
			}
		}
	}

	/// <summary>
	/// Each call subscribes the handlers again, so every call must be paired with a later
	/// ReleaseTapEvent.
	/// </summary>
	public override void Init()
	{
		m_camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		m_ship_command = BtlUI.Instance.shipCommand;
		m_ship_selector = BtlUI.Instance.shipSelector;
		m_cannon_target = BtlUI.Instance.cannonTargetMng;
		m_btl_camera = m_camera.GetComponent<BtlCamera>();

		m_btl_camera.eventClick += OnClick;
		m_btl_camera.eventPress += OnPress;
		FingerGestures.OnDragMove += OnDragMove;

		m_command_ship_spawn.Init();
		m_command_ship_cannon.Init();
		m_command_chara_skill.Init();
		m_command_ship_all_attack.Init();

		m_tap_enemy_ship_draw_timer = 5f;
		// Resetting to 0 lets the first click pass the INVALID_CLICK_SEC check.
		press_start_time = 0f;
	}

	public void ReleaseTapEvent()
	{
		m_btl_camera.eventClick -= OnClick;
		m_btl_camera.eventPress -= OnPress;
		FingerGestures.OnDragMove -= OnDragMove;
	}

	void OnDestroy()
	{
		ReleaseTapEvent();
	}

	/// <summary>
	/// The hint labels are updated first. Recorded commands are then pulled in before pending ones
	/// run, so a replayed command is executed in the same frame it is found.
	/// </summary>
	public override void Exec()
	{
		// The how-to hint is only turned on here; FireCannon and CalcShipAllAttack turn it off.
		if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.BATTLE &&
			!BtlMain.GetBtlMain().IsTimerStarted()) {
			ShowMsg(MsgType.Howto, true);
		}

		if ((m_ship_command != null)) {
			// While the timer runs, the hint mirrors IsSelected; once the timer reaches zero the
			// hint stays hidden.
			if (m_tap_enemy_ship_draw_timer > 0f) {
				m_tap_enemy_ship_draw_timer -= BtlFunc.GetFrameTime(false);
				ShowMsg(MsgType.TapEnemyShip, m_ship_command.IsSelected);
			} else {
				ShowMsg(MsgType.TapEnemyShip, false);
			}
		}

		ExecCreateCommand();
		ExecCommand();
	}

	/// <summary>
	/// Records an all-attack command for the current frame and also passes it to SetCommand. The UI
	/// effect comes later, in CalcShipAllAttack.
	/// </summary>
	public void SetAllAttack()
	{
		if( BtlMain.GetBtlMain() == null ){
			return;
		}
		BtlMain.GetBtlMain().m_replay_controller.SetCommandShipAllAttack( ref m_command_ship_all_attack, BtlMain.GetBtlMain().m_game_param.GetFrame() );
		BtlMain.GetBtlMain().m_replay_controller.SetCommand(m_command_ship_all_attack);
	}

	private void OnPress(bool sw){
		if( sw ){
			// setting press. action check
			m_ui_camera.touchClickThreshold = CLICK_THRESHOLD;
			m_ui_camera.mouseClickThreshold = CLICK_THRESHOLD;
			// OnClick compares against this start time for its INVALID_CLICK_SEC check.
			press_start_time = Time.realtimeSinceStartup;
		}else{
			// eventClick is check after press callback.
			m_ui_camera.touchClickThreshold = s_def_click_threshold;
			m_ui_camera.mouseClickThreshold = s_def_click_threshold;
			// after click, release
			m_ui_camera.allowMultiTouch = false;
		}
		// The same press also starts or ends an arrow or circle skill drag.
		PressSkillYajirusi(sw);
	}

	/// <summary>
	/// クリック：キャラクタースキル発動 or 大砲発射
	/// </summary>
	private float press_start_time  = 0f;
	public void OnClick()
	{
		// uGUI 操作とバトル操作がタッチ撃破する対策
		if (Time.realtimeSinceStartup - press_start_time < INVALID_CLICK_SEC) {
			return;
		}

		// This is the sum of the single-bit masks for layers 9, 12, 8 and 11. Only layers 9 and 12
		// reach the cannon case below; every hit goes on to the skill-cursor lookup.
		int layerMask =	512;
		layerMask += 4096;
		layerMask += 256;
		layerMask += 2048;

		if (!GetTouchPoint(ref m_hit, layerMask)) {
			return;
		}

		int layer = m_hit.collider.gameObject.layer;
		switch (layer) {
		case 9:
		case 12:
			// Firing needs stop mode to be off and the battle timer to be started. The
			// out-of-bullets and reloading messages are checked before firing, so a selected
			// cannon cannot fire in either state.
			if (BtlMain.GetBtlMain().m_stop_mode == false
				&& BtlMain.GetBtlMain().IsTimerStarted()) {

				// 弾数なし
				if (m_ship_command.IsBulletZero) {
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_MSG_TAP_NO_BULLET"));

				// 弾数再装填中
				} else if (m_ship_command.IsBulletReloading) {
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_MSG_TAP_BULLET_RELOADING"));

				} else if (m_ship_command.IsSelected) {
					 FireCannon();
				}
			}
			break;
		default:
			break;
		}


		BtlSkillCursor skill = m_hit.collider.gameObject.GetComponent<BtlSkillCursor>();
		// hero stays null when the hit object has no BtlSkillCursor. TapChara still runs, and in
		// stop mode that can cancel the current skill.
		CharaHero hero = null;
		if (skill != null) {
			hero = skill.m_owner;
		}

		// かざした時
		bool one_tap = true;
		TapChara(hero, one_tap);

	}

	void OnDragMove(Vector2 pos, Vector2 delta)
	{
		DragSkillYajirusi(pos, delta);
	}

	/// <summary>
	/// ドラッグする際のスキル方向算出
	/// </summary>
	private Vector3 CalcDragMoveVector(Vector2 pos, Vector2 delta)
	{
		// Gives the ground-plane movement from the previous point (pos - delta) to pos, or zero if
		// either ray misses. For example, hits at (3,0,5) and (1,0,5) give (2,0,0).
		Vector3 vector_a;
		Vector3 vector_b;
		if( TryGetScreenToTapArea(pos, out vector_a) == false ){
			return Vector3.zero;
		}
		if( TryGetScreenToTapArea(pos-delta, out vector_b) == false ){
			return Vector3.zero;
		}
		return vector_a - vector_b;
	}

	/// <summary>
	/// Casts from Camera.main, not the battle camera, against only the layer-13 mask (8192), then
	/// flattens the hit to y = 0.
	/// </summary>
	private bool TryGetScreenToTapArea(Vector2 pos, out Vector3 tap_area_point)
	{
		const int layerMask = 8192;
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(pos);
		if( Physics.Raycast(ray, out m_hit, float.PositiveInfinity, layerMask) ){
			tap_area_point = m_hit.point;
			tap_area_point.y = 0f;
			return true;
		}
		tap_area_point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// Casts from UICamera.lastTouchPosition through the battle camera, out to 1000 units. It
	/// returns false if Init has not set the camera yet or if nothing on the mask is hit; the
	/// default mask covers layers 12 and 9.
	/// </summary>
	private bool GetTouchPoint(ref RaycastHit hit, int layerMask = 4096 + 512)
	{
		if (m_camera == null) {
			return false;
		}
		Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
		float dist = 1000f;
		if (!Physics.Raycast(ray, out hit, dist, layerMask)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Targets the point of OnClick's hit. If the hit object has a TapCollider, its ship indices
	/// are passed; otherwise -1, -1 means no target ship. Tapping the player's own mother ship
	/// returns before the cannon is used.
	/// </summary>
	private void FireCannon()
	{
		int pl_idx = -1;
		int ship_idx = -1;
		Vector3 fire_pos = m_hit.point;
		TapCollider tap = m_hit.collider.gameObject.GetComponent<TapCollider>();
		if (tap != null) {
			// 母艦はターゲットにしない
			if (BtlFunc.IsPlayer(tap.Owner.m_pl_idx)) {
				if (BtlMain.GetBtlMain().IsMotherShip(tap.PlIndex, tap.ShipIndex)) {
					return;
				}
			}
			pl_idx = tap.PlIndex;
			ship_idx = tap.ShipIndex;
		}

		ShowMsg(MsgType.Howto, false);

		TapFireCannon(pl_idx, ship_idx, fire_pos);
	}

	/// <summary>
	/// Cannon → fire
	/// for stand alone
	/// </summary>
	/// <param name="ship_pl_idx">Ship_pl_index.</param>
	/// <param name="ship_idx">Ship_index.</param>
	/// <param name="fire_pos">Fire position.</param>
	public void TapFireCannon(int ship_pl_idx, int ship_idx, Vector3 fire_pos)
	{
		// Writes the shot into m_command_ship_cannon along with the selected cannon's index; the
		// shot itself happens in CalcCannonShip. The selected cannon is consumed right away with
		// UseSelected.
		BtlMain.GetBtlMain().m_replay_controller.SetCommandShipCannon(
			ref m_command_ship_cannon,
			BtlMain.GetBtlMain().m_game_param.GetFrame(),
			m_ship_command.SelectedIndex,
			ship_pl_idx, ship_idx, fire_pos);

		m_ship_command.UseSelected();
	}


	/// <summary>
	/// キャラクタータップ
	/// </summary>
	public bool TapChara(CharaHero hero, bool one_tap)
	{
		// Returns true only when a skill command was recorded.
		bool res = false;
		if (BtlMain.GetBtlMain().m_stop_mode) {	// 停止モード
			res = TapCharaStopMode(hero);
		} else {							// 通常モード
			res = TapCharaPlayMode(hero, one_tap);
		}
		return res;
	}

	/// <summary>
	/// A hero that passes CheckStopSkillCharacter gets its skill recorded if CheckSkillTargetOK
	/// agrees. Any other hero, if IsStopAndForcus allows, ends the current stop skill and takes the
	/// focus. Tapping no hero cancels the skill unless one is playing.
	/// </summary>
	private bool TapCharaStopMode(CharaHero hero)
	{
		bool res = false;
		SkillManager skill_manager = BtlMain.GetBtlMain().m_skill_manager;
		if (hero != null) {
			if (skill_manager.CheckStopSkillCharacter(hero)) {
				if (skill_manager.CheckSkillTargetOK()) {
					BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill( ref m_command_chara_skill, BtlMain.GetBtlMain().m_game_param.GetFrame(), hero.m_pl_idx, hero.m_index );
					skill_manager.ClearCharaSkillInfo();
					res = true;
				} else {
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_TARGET"));
				}
			} else {
				bool focus = skill_manager.IsStopAndForcus(hero);
				if (focus) {
					skill_manager.RemoveSkillPlayer(skill_manager.m_stop_skill_hero);
					skill_manager.EndSkill(hero);
					skill_manager.StopAndForcus(hero);
				}
			}
		} else {
			if (skill_manager.IsSkillPlaying() == false) {
				skill_manager.CancelSkill();
				skill_manager.ClearCharaSkillInfo();
				BtlMain.GetBtlMain().m_btl_camera.CancelSkill();
			}
		}
		return res;
	}

	/// <summary>
	/// A one-tap records the skill command and then enters stop-and-focus for that hero. Otherwise
	/// the hero is only refocused when IsStopAndForcus allows. A null hero does nothing.
	/// </summary>
	private bool TapCharaPlayMode(CharaHero hero, bool one_tap)
	{
		bool res = false;
		SkillManager skill_manager = BtlMain.GetBtlMain().m_skill_manager;
		if (hero != null) {
			if (one_tap) {
				BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill( ref m_command_chara_skill, BtlMain.GetBtlMain().m_game_param.GetFrame(), hero.m_pl_idx, hero.m_index );
				res = true;
				skill_manager.StopAndForcus(hero);
				skill_manager.ClearCharaSkillInfo();
			} else {
				bool focus = skill_manager.IsStopAndForcus(hero);
				if (focus) {
					skill_manager.StopAndForcus(hero);
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Null labels are skipped; NotSpawnPoint and HaveNoUnit also play the message tween when
	/// shown.
	/// </summary>
	private void ShowMsg(MsgType msg, bool show)
	{
		if (msg == MsgType.NotSpawnPoint) {
			if (msgNotSpawnPoint != null) {
				msgNotSpawnPoint.gameObject.SetActive(show);
				if (show) BtlUI.PlayMsgTween(msgNotSpawnPoint.gameObject);
			}
		} else if (msg == MsgType.HaveNoUnit) {
			if (msgHaveNoUnit != null) {
				msgHaveNoUnit.gameObject.SetActive(show);
				if (show) BtlUI.PlayMsgTween(msgHaveNoUnit.gameObject);
			}
		} else if (msg == MsgType.Howto) {
			if (msgHowTo != null) {
				msgHowTo.gameObject.SetActive(show);
			}
		} else if (msg == MsgType.TapEnemyShip) {
			if (msgTapEnemyShip != null) {
				msgTapEnemyShip.gameObject.SetActive(show);
			}
		} else if (msg == MsgType.TapCharaSkill) {
			if (msgTapCharaSkill != null) {
				msgTapCharaSkill.gameObject.SetActive(show);
			}
		}
	}

	/// <summary>
	/// リプレイ実行コマンド
	/// </summary>
	private void ExecCreateCommand()
	{
		// Only in REPLAY mode: for each command type, a record that SearchCommand finds for this
		// frame is copied over the live command. Types with no record keep their current state.
		if (BtlMain.GetBtlMain().m_replay_controller.GetReplayMode() == REPLAY_MODE.REPLAY) {
			int frame = BtlMain.GetBtlMain().m_game_param.GetFrame();
			SetRequestCommand( ref m_command_ship_spawn, frame, REPLAY_CMD_TYPE.SHIP_SPAWN );
			SetRequestCommand( ref m_command_ship_cannon, frame, REPLAY_CMD_TYPE.SHIP_CANNON );
			SetRequestCommand( ref m_command_chara_skill, frame, REPLAY_CMD_TYPE.CHARA_SKILL );
			SetRequestCommand( ref m_command_ship_all_attack, frame, REPLAY_CMD_TYPE.SHIP_ALL_ATTACK );
		}
	}

	private void SetRequestCommand( ref ReplayCommand command, int frame, REPLAY_CMD_TYPE cmd_type )
	{
		ReplayCommand replay_command = BtlMain.GetBtlMain().m_replay_controller.SearchCommand( frame, cmd_type );
		if( replay_command != null ){
			command.Copy( replay_command );
		}
	}

	private void ExecCommand()
	{
		CalcCannonShip();
		CalcCharaSkill();
		CalcShipAllAttack();
	}

	/// <summary>
	/// tmp_idx holds the target player, the target ship and the index passed to FireCannons;
	/// tmp_pos holds the aim point. A -1 in either target index means no target ship. The command
	/// is cleared after firing so it runs once.
	/// </summary>
	private void CalcCannonShip()
	{
		if( m_command_ship_cannon.IsSetup() ){
			int ship_pl_idx = m_command_ship_cannon.tmp_idx[0];
			int ship_idx = m_command_ship_cannon.tmp_idx[1];
			int command_ship_idx = m_command_ship_cannon.tmp_idx[2];
			Vector3 fire_pos = m_command_ship_cannon.tmp_pos;
			Ship target_ship = null;
			if( ship_pl_idx > -1 && ship_idx > -1 ){
				target_ship = BtlMain.GetBtlMain().GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
			}
			m_cannon_target.ShowCannonTarget(fire_pos, ship_pl_idx, ship_idx);
			BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().FireCannons(command_ship_idx, fire_pos, target_ship );

			m_command_ship_cannon.Init();
		}
	}

	private void CalcCharaSkill()
	{
		// tmp_idx holds the player and soldier indices, and that soldier must carry a CharaHero.
		// The skill is requested and that hero's skill button is turned off before the command is
		// cleared.
		if( m_command_chara_skill.IsSetup() ){
			int pl_idx = m_command_chara_skill.tmp_idx[0];
			int chara_idx = m_command_chara_skill.tmp_idx[1];
			BtlPlayer player = BtlMain.GetBtlMain().m_player[pl_idx];
			CharaBase chara = player.m_soldier[chara_idx];
			CharaHero hero = chara.GetComponent<CharaHero>();
			BtlMain.GetBtlMain().m_skill_manager.TapCharaSkillRequest(hero);
			m_ship_selector.SetSkillButton(hero.m_my_ship_idx, hero.m_team_idx, false);

			m_command_chara_skill.Init();
		}
	}

	private void CalcShipAllAttack()
	{
		// Runs the selector's all-attack handling, hides the spawn and how-to hints, clears the
		// command, then hides the start button.
		if( m_command_ship_all_attack.IsSetup() ){
			m_ship_selector.OnClickAllAttack();
			ShowMsg(MsgType.NotSpawnPoint, false);
			ShowMsg(MsgType.Howto, false);
			m_command_ship_all_attack.Init();

			BtlUI.Instance.m_start_btn.gameObject.SetActive( false );	// replay時は同期が無ければバトル開始させないため小細工
		}
	}

	//　矢印スキルのマウスダウン
	SkillAttackRangeStraight m_skill_yajirusi;
	/// <summary>
	/// Range objects grabbed on press. While either is set, drags steer the skill and camera drag
	/// stays off until release.
	/// </summary>
	SkillAttackRangeCircle m_skill_circle;
	/// <summary>
	/// On press, and only in skill stop mode with IsRotSkillOK, this raycasts the layer-16 mask
	/// (65536). A hit stores whichever range components the object has and turns camera drag off.
	/// On release, camera drag is restored if a range was held, and both ranges are cleared.
	/// </summary>
	private void PressSkillYajirusi(bool sw){
		if( !sw ){
			// off戻す
			if( m_skill_yajirusi || m_skill_circle ){
				m_btl_camera.DragMovable = true;
			}			
			if( m_skill_yajirusi ){
				m_skill_yajirusi = null;
			}
			if( m_skill_circle ){
				m_skill_circle = null;
			}
		}else{
			// スキル可能かチェック
			SkillManager skill_manager = BtlMain.GetBtlMain().m_skill_manager;
			if ( !skill_manager.IsSkillStopMode() ){
				return;
			}
			if( !skill_manager.IsRotSkillOK() ){
				return;
			}
			// マウス押し始め
			Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
			int layerMask = 65536;
			if (Physics.Raycast(ray, out m_hit, 1000f, layerMask)) {
				m_skill_yajirusi = m_hit.collider.gameObject.GetComponent<SkillAttackRangeStraight>();
				m_skill_circle = m_hit.collider.gameObject.GetComponent<SkillAttackRangeCircle>();
				m_btl_camera.DragMovable = false;
			}

		}
	}

	//　矢印スキルのマウスドラッグ
	private void DragSkillYajirusi(Vector2 pos, Vector2 delta){
		// ドラッグ対象がない
		if( m_skill_yajirusi == null && m_skill_circle == null ){
			return;
		}
		// マウス移動先
		Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
		// Projects the current touch onto the layer-19 mask (524288). The straight range follows
		// the point, and the skill rotation is aimed at it whichever range is held.
		int layerMask = 524288;
		if (Physics.Raycast(ray, out m_hit, 1000f, layerMask)) {
			Vector3 pos_vec = m_hit.point;
			if( m_skill_yajirusi ){
				m_skill_yajirusi.SetDrag( pos_vec );
			}
			// スキル方向向くように
			SkillManager skill_manager = BtlMain.GetBtlMain().m_skill_manager;
			skill_manager.SetSkillRotY( pos_vec );
		}
	}
}
