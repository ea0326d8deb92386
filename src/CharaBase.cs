/*
 * Runs one battle character from spawn to removal: choosing and keeping a target, starting normal
 * attacks, switching motions by priority, moving through a separate move controller, taking damage
 * and dying. The character is loaded once with Load, reset with Init (which leaves it not
 * existing), and put into play with Setup. After that the battle calls Exec every frame, which
 * runs the AI step, moves, then advances the motion. Motion requests are buffered in
 * m_next_motion_id and applied at the start of ExecMotion. Death goes LIVE, then DEAD_WAIT while
 * the death motion plays, then DEAD with the GameObject deactivated.
 */
using UnityEngine;

// ============================================================
// CLASS  : CharaBase
// NOTES  : 戦闘キャラクター（ヒーロー・クルー）の基底クラス
//          モーション、索敵、通常攻撃、被ダメージ、死亡を受け持ち、
//          移動はCharaMoveControllerに任せる。
// ============================================================
public class CharaBase : BtlObject {

	// 索敵の再計算間隔
	public const float TGT_RECALC_TIME = 1.0f;
	// モーションの長さが取れない時の長さ
	const float DEFAULT_MOTION_TIME = 1.0f;

	//---------------------------------------------------------
	public int						m_unit_id;				// ユニットID(ヒーローID/クルーID)
	/// <summary>
	/// Client and server unit-type rows are read once in Load and then drive range, speed,
	/// targeting, sounds and effects throughout.
	/// </summary>
	public ClUnitTypeData			m_cl_unit_type_data;	// ユニットタイプ(クライアント)
	public SvUnitTypeData			m_sv_unit_type_data;	// ユニットタイプ(サーバー)
	/// <summary>
	/// Set per spawn by SetParam; keeps the unit data the current HP and attack were taken from.
	/// </summary>
	public BtlUnitOneData			m_unit_data;			// 出撃時のユニットデータ
	public CharaSoldierParam		m_param;				// パラメータ
	/// <summary>
	/// Null when the unit type has attack_id 0; CheckAttackCondition then never lets a normal
	/// attack start.
	/// </summary>
	public AttackData				m_attack_data;			// 通常攻撃

	public CModelBase				m_model_base;			// モデル
	/// <summary>
	/// Either the fly or the ground controller, chosen in Load from the unit's move type; most
	/// movement and landing state (m_air, m_ocean, m_speed) lives there.
	/// </summary>
	public CharaMoveController		m_move_controller;		// 移動制御
	public CharaShadow				m_shadow;				// 影

	//---------------------------------------------------------
	public BTL_MOTION				m_motion_id;			// 現在のモーション
	/// <summary>
	/// Table row of m_motion_id; null until the first motion is applied, and many checks read its
	/// prio and ang_lock.
	/// </summary>
	public BtlMotionData			m_motion_data;
	public float					m_motion_timer;			// モーション開始からの秒
	/// <summary>
	/// Pending request; cleared by both ApplyNextMotion and SetForceMotion, so at most one request
	/// survives a frame.
	/// </summary>
	protected BTL_MOTION			m_next_motion_id;		// 要求されたモーション
	protected bool					m_next_motion_restart;	// 同じモーションでもやり直すか
	/// <summary>
	/// Passed by ref to ExecPlaySEAttackData so an attack's sounds play once each; reset to 0 on
	/// every motion change.
	/// </summary>
	protected int					m_se_end_frame;			// 攻撃SEの再生済みフレーム

	//---------------------------------------------------------
	public BtlObject				m_tgt_object;			// 攻撃目標
	/// <summary>
	/// Counts down by frame time; at zero or with no target, FindTarget runs again and the timer
	/// resets to TGT_RECALC_TIME.
	/// </summary>
	public float					m_tgt_recalc_timer;		// 索敵再計算までの時間
	/// <summary>
	/// Reload time; keeps counting down even while the AI is stopped, so a released character can
	/// attack at once if reload has passed.
	/// </summary>
	public float					m_attack_timer;			// 次の通常攻撃までの時間
	/// <summary>
	/// -1 when the last attack launched no projectile.
	/// </summary>
	public int						m_first_fly_idx;		// 最後の攻撃で最初に出した飛翔体

	/// <summary>
	/// Written just before the move controller runs, so during the move it holds the previous
	/// frame's position.
	/// </summary>
	public Vector3					m_old_trans_pos;		// 前フレームの位置
	public bool						m_cannoneer_mode;		// 大砲を引いているか
	public int						m_team_idx;				// 船内のチーム番号
	public Team						m_team;
	public bool						m_item_drop;			// 倒されるとアイテムを落とす

	/// <summary>
	/// LIVE, DEAD_WAIT (death motion playing) or DEAD; Exec branches on this first.
	/// </summary>
	public CHARA_STATE				m_state;
	/// <summary>
	/// OFF after Init and after removal; Exec, damage and AI all do nothing while it is OFF.
	/// </summary>
	public CHARA_EXIST				m_exist;
	public float					m_dead_timer;			// 死亡演出の残り時間
	public bool						m_ai_stop;				// 個別のAI停止

	//=========================================================
	// ロード・初期化
	//=========================================================
	public void Load( BtlPlayer my_player, BtlPlayer en_player, int unit_id, int cl_unit_type_id, int sv_unit_type_id, int pl_idx, int ship_idx, int idx )
	{
		// The base load must run first so the player and index fields used below (m_pl_idx for the
		// model name) are set.
		base.Load( my_player, en_player, BTL_OBJ_TYPE.CHARA, pl_idx, ship_idx, idx );

		m_unit_id				= unit_id;
		m_cl_unit_type_data		= DataTableManager.GetData<ClUnitTypeData>( cl_unit_type_id );
		m_sv_unit_type_data		= GetSvUnitTypeData( sv_unit_type_id );
		// An attack_id of 0 means no normal attack, leaving m_attack_data null.
		m_attack_data			= ( m_cl_unit_type_data.attack_id != 0 ) ? DataTableManager.GetData<AttackData>( m_cl_unit_type_data.attack_id ) : null;
		m_param					= new CharaSoldierParam();
		m_param.Init();

		m_radius				= m_cl_unit_type_data.radius;
		m_hp_disp_time			= m_cl_unit_type_data.hp_disp_time;

		// モデル
		m_model_base = new CModelBase();
		// Model path is the chara folder plus the subclass's model name; the base GetMdlName
		// returns an empty name.
		m_model_base.Load( BtlDef.CHARA_MDL_PATH + GetMdlName( pl_idx ) + ".prefab", transform );

		// 移動制御は移動タイプで決まる
		if ( m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY ) {
			m_move_controller = new CharaMoveControllerFly();
		} else {
			m_move_controller = new CharaMoveControllerGround();
		}
		// The controller is given this character so it can read parameters and ship cells back
		// through CharaBase.
		m_move_controller.Load( this );

		// The damage-label callback is only hooked when a battle main and its sprite manager
		// exist.
		if ( BtlMain.GetBtlMain() != null && BtlMain.GetBtlMain().m_sprite_manager != null ) {
			eventDamaged += BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.OnDamaged;
		}
	}

	/// <summary>
	/// Never returns null: test mode and ids missing from the base data both yield a fresh default
	/// SvUnitTypeData.
	/// </summary>
	public static SvUnitTypeData GetSvUnitTypeData( int unit_type_id )
	{
		// テストでは既定値
		if ( TestDefine.TEST_MODE ) {
			return new SvUnitTypeData();
		}
		SvUnitTypeData data;
		BaseDataManager.GetBaseData().unitTypeList.TryGetValue( unit_type_id, out data );
		return data ?? new SvUnitTypeData();
	}

	/// <summary>
	/// Returns the character to a pooled, not-existing state with no target, no motion and timers
	/// at zero; Setup must follow before it acts.
	/// </summary>
	public override void Init()
	{
		base.Init();
		m_move_controller.Init();

		m_state				= CHARA_STATE.LIVE;
		m_exist				= CHARA_EXIST.OFF;
		m_dead_timer		= 0.0f;
		m_ai_stop			= false;
		m_cannoneer_mode	= false;
		m_tgt_object		= null;
		m_tgt_recalc_timer	= 0.0f;
		m_attack_timer		= 0.0f;
		m_first_fly_idx		= -1;
		m_motion_id			= BTL_MOTION.NONE;
		m_motion_data		= null;
		m_motion_timer		= 0.0f;
		m_next_motion_id	= BTL_MOTION.NONE;
		m_obj_mast_data.Init();
	}

	/// <summary>
	/// Puts the pooled character into the battle at the given place with the unit's parameters.
	/// </summary>
	public virtual void Setup( CharaBaseSetupData setup_data )
	{
		// From here the character counts as existing and alive, so Exec and Damage start working.
		m_exist			= CHARA_EXIST.ON;
		m_state			= CHARA_STATE.LIVE;
		m_ship_pl_idx	= setup_data.ship_pl_idx;
		m_ship_idx		= setup_data.ship_idx;
		m_team			= setup_data.team;
		m_team_idx		= setup_data.team_idx;
		m_item_drop		= setup_data.item_drop;

		transform.parent	= setup_data.parent;
		transform.position	= setup_data.pos;
		transform.rotation	= Quaternion.Euler( 0.0f, setup_data.rot_y, 0.0f );
		m_old_trans_pos		= setup_data.pos;

		m_obj_mast_data.Init();
		// Mast data is filled only when both the mast and yard index are given; otherwise it stays
		// as Init left it.
		if ( setup_data.mast_idx != -1 && setup_data.mast_yard_idx != -1 ) {
			m_obj_mast_data.mast_state	= MAST_STATE.WAIT;
			m_obj_mast_data.mast_idx	= setup_data.mast_idx;
			m_obj_mast_data.yard_idx	= setup_data.mast_yard_idx;
			m_obj_mast_data.node_idx	= setup_data.node_idx;
		}

		// Parameters are set before the cannoneer check and movement setup.
		SetParam( setup_data.unit_data, setup_data.remain_hp_rate );

		// Only cannoneer unit types standing on their own player's own ship start in cannoneer
		// mode.
		m_cannoneer_mode = IsCannoneer() && m_ship_pl_idx == m_pl_idx && m_ship_idx == m_my_ship_idx;

		// -1 when not placed on a ship; otherwise the cell under def_pos on that ship's grid.
		int cell_idx = ( m_ship_idx != -1 ) ? GetShipCellIdx( m_ship_pl_idx, m_ship_idx, setup_data.def_pos ) : -1;
		m_move_controller.Init();
		m_move_controller.Setup( cell_idx );
		// 少し上から落として船か海に着地させる
		m_move_controller.m_air = true;

		// Forced so any earlier motion, even a high-priority one, is replaced and restarted.
		SetForceMotion( BTL_MOTION.IDLE, true );
	}

	/// <summary>
	/// HP and attack come from the unit data; units without them (debug data) use the level curve.
	/// </summary>
	public virtual void SetParam( BtlUnitOneData unit_one_data, float remain_hp_rate )
	{
		// Unit data with hp or atk of 0 or less falls back to the level-based debug values.
		m_unit_data = unit_one_data;
		int max_hp = ( unit_one_data.hp > 0 ) ? unit_one_data.hp : GetDebugHpParam( unit_one_data.lv );
		m_param.max_hp			= max_hp;
		// Starting HP is ceil(max_hp * remain_hp_rate), never below 1, before GetHpSpecialStatus
		// adjusts it; for example max 100 at rate 0.333 gives 34, and rate 0 gives 1.
		m_param.hp				= GetHpSpecialStatus( Mathf.Max( 1, Mathf.CeilToInt( max_hp * remain_hp_rate ) ), max_hp );
		m_param.atk				= ( unit_one_data.atk > 0 ) ? unit_one_data.atk : GetDebugAtkParam( unit_one_data.lv );
		m_param.ship_atk_power	= unit_one_data.ship_atk_power;
		m_param.ship_atk_speed	= unit_one_data.ship_atk_speed;
	}

	/// <summary>
	/// Base fallback of 1 HP for units without HP data; virtual so unit kinds can supply a level
	/// curve.
	/// </summary>
	public virtual int GetDebugHpParam( int lv )
	{
		return 1;
	}

	/// <summary>
	/// Base fallback of 0 attack for units without attack data.
	/// </summary>
	public virtual int GetDebugAtkParam( int lv )
	{
		return 0;
	}

	/// <summary>
	/// Scales both current and max HP by the same rate, rounding up: max 100, hp 51 at rate 1.5
	/// become 150 and 77.
	/// </summary>
	public override void ApplyPassiveEffect_HP()
	{
		float rate = m_passive_param.add_hp_rate;
		m_param.max_hp	= Mathf.CeilToInt( m_param.max_hp * rate );
		m_param.hp		= Mathf.CeilToInt( m_param.hp * rate );
	}

	// 飛翔体の先読み
	public virtual void SetLoadFly()
	{
		if ( m_attack_data != null && BtlMain.GetBtlMain() != null ) {
			BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID( m_attack_data, m_pl_idx );
		}
	}

	public virtual string GetMdlName( int pl_idx )
	{
		return string.Empty;
	}

	//=========================================================
	// 実行
	//=========================================================
	public override void Exec()
	{
		// Non-existing characters (pooled or removed) skip the base update too.
		if ( !IsExist() ) {
			return;
		}
		base.Exec();

		// While dying only the motion runs; when m_dead_timer reaches zero the character is
		// removed via SetNotExist.
		if ( m_state == CHARA_STATE.DEAD_WAIT ) {
			ExecMotion();
			m_dead_timer -= GetFrameTime();
			if ( m_dead_timer <= 0.0f ) {
				SetNotExist();
			}
			return;
		}
		if ( m_state == CHARA_STATE.DEAD ) {
			return;
		}

		// Order matters: the AI picks targets and requests motions, the move controller moves,
		// then ExecMotion applies the request and advances timing.
		ExecActionOneCycle();

		m_old_trans_pos = GetPosition();
		m_move_controller.Exec();
		m_move_controller.ExecModelMove();

		ExecMotion();
	}

	/// <summary>
	/// Only the shadow needs a late update, and only while the character exists.
	/// </summary>
	public override void LateExec()
	{
		if ( IsExist() && m_shadow != null ) {
			m_shadow.LateExec();
		}
	}

	/// <summary>
	/// One AI step: keeps a target and starts a normal attack when it is in range and the reload ran out.
	/// </summary>
	public virtual void ExecActionOneCycle()
	{
		// Reload ticks before the AI-stop check so stunned or stopped characters still reload.
		if ( m_attack_timer > 0.0f ) {
			m_attack_timer -= GetFrameTime();
		}
		if ( !IsNotAiStop() ) {
			return;
		}

		// 索敵
		m_tgt_recalc_timer -= GetFrameTime();
		// A target that no longer passes the search check is dropped before deciding whether to
		// search again.
		if ( m_tgt_object != null && !BtlTargetSearch.CheckTargetBtlObject( m_tgt_object ) ) {
			m_tgt_object = null;
		}
		if ( m_tgt_object == null || m_tgt_recalc_timer <= 0.0f ) {
			m_tgt_recalc_timer = TGT_RECALC_TIME;
			BtlObject old = m_tgt_object;
			FindTarget();
			// The move controller is told only about a newly found target, not when the same one
			// is found again.
			if ( m_tgt_object != null && m_tgt_object != old ) {
				m_move_controller.FoundTarget();
			}
		}

		// 攻撃
		if ( m_attack_timer <= 0.0f && CheckAttackCondition() && m_motion_data != null && m_motion_data.prio <= BTL_MOT_PRIO.MOVE
			&& CheckAttackRange( GetPosition(), m_tgt_object.GetPosition(), m_tgt_object.GetRadius() ) ) {
			SetRotY( BtlFunc.CalcTargetAngleXZ( m_tgt_object.GetPosition(), GetPosition() ) );
			SetNormalAttackMotion();
			// Reload is max(attack_time, 1 s) divided by the attack speed rate, which is floored
			// at 0.01: attack_time 2 at rate 1.25 gives 1.6 s, and attack_time 0.5 at rate 1 gives
			// 1 s.
			m_attack_timer = Mathf.Max( m_sv_unit_type_data.attack_time, DEFAULT_MOTION_TIME ) / Mathf.Max( GetAttackSpeedRate(), 0.01f );
		}
	}

	/// <summary>
	/// Picks the target by the unit type's search rules among the opposing (or, for healers, own) side.
	/// </summary>
	public virtual void FindTarget()
	{
		// The target type decides which player's objects are searched, so healing types can search
		// their own side.
		TargetGetData tgt_get_data = GetTargetGetData();
		int pl_idx = BtlFunc.GetFindTargetPlayerIdx( m_pl_idx, tgt_get_data.tgt_type );
		m_tgt_object = BtlTargetSearch.GetDistAngleBtlObject( pl_idx, this, GetPosition(), tgt_get_data );
	}

	/// <summary>
	/// Builds the search filter from the unit-type rows; a forced target type (m_force_tgt_type)
	/// overrides the table's one.
	/// </summary>
	public TargetGetData GetTargetGetData()
	{
		TargetGetData data		= new TargetGetData();
		data.atk_type			= m_cl_unit_type_data.atk_type;
		data.atk_move_type		= m_cl_unit_type_data.move_type;
		data.search_type		= m_cl_unit_type_data.search_type;
		data.tgt_type			= ( m_force_tgt_type != BTL_TGT_TYPE.NONE ) ? m_force_tgt_type : m_cl_unit_type_data.tgt;
		data.tgt_any			= m_cl_unit_type_data.tgt_any;
		data.find_type			= m_cl_unit_type_data.find_type;
		data.find_color_type	= ColorTypeDef.ALL;
		// 0以下は制限なし
		data.search_range_out	= ( m_sv_unit_type_data.search_range > 0.0f ) ? m_sv_unit_type_data.search_range : -1.0f;
		data.search_range_in	= 0.0f;
		// A search height of 0 or less means no upper bound.
		data.search_h_max		= ( m_sv_unit_type_data.search_height > 0.0f ) ? m_sv_unit_type_data.search_height : float.MaxValue;
		// The sign of search_low is ignored and it always limits downward; 0 means no lower bound.
		data.search_h_min		= ( m_sv_unit_type_data.search_low != 0.0f ) ? -Mathf.Abs( m_sv_unit_type_data.search_low ) : -float.MaxValue;
		data.deg				= -1.0f;
		data.my_rot_y			= GetRotY();
		return data;
	}

	// 自分の船が狙っている相手
	public BtlObject GetMyShipTargetObject()
	{
		Ship ship = GetMyShip();
		if ( ship == null || !ship.IsLive() ) {
			return null;
		}
		foreach ( ShipObject obj in ship.GetShipObject() ) {
			if ( obj == null || !obj.IsLive() ) continue;
			BtlObject tgt = obj.FindTarget();
			if ( tgt != null ) return tgt;
		}
		return m_tgt_object;
	}

	//=========================================================
	// モーション
	//=========================================================
	// 同じフレームの要求は優先度の高い方を残す
	public void SetNextMotion( BTL_MOTION motion_id, bool restart = false )
	{
		// A request is only refused if its priority is lower than the pending one; equal priority
		// replaces it, so the later request wins.
		if ( m_next_motion_id != BTL_MOTION.NONE && GetMotionPrio( motion_id ) < GetMotionPrio( m_next_motion_id ) ) {
			return;
		}
		m_next_motion_id		= motion_id;
		m_next_motion_restart	= restart;
	}

	/// <summary>
	/// NONE and motions missing from the table count as MOVE priority.
	/// </summary>
	static BTL_MOT_PRIO GetMotionPrio( BTL_MOTION motion_id )
	{
		BtlMotionData data = ( motion_id == BTL_MOTION.NONE ) ? null : DataTableManager.GetData<BtlMotionData>( (int)motion_id );
		return ( data != null ) ? data.prio : BTL_MOT_PRIO.MOVE;
	}

	/// <summary>
	/// Bypasses all priority checks and drops any pending request, so a force always wins over
	/// SetNextMotion in the same frame.
	/// </summary>
	public void SetForceMotion( BTL_MOTION motion_id, bool restart )
	{
		if ( motion_id == BTL_MOTION.NONE ) {
			return;
		}
		// The same motion is restarted only when restart is true.
		if ( motion_id != m_motion_id || restart ) {
			ChangeMotion( motion_id );
		}
		m_next_motion_id = BTL_MOTION.NONE;
	}

	// 攻撃・被ダメージなどの途中は、それより優先度の高い要求でしか切り替えない
	void ApplyNextMotion()
	{
		// The request is consumed here whether or not it is applied.
		BTL_MOTION next = m_next_motion_id;
		m_next_motion_id = BTL_MOTION.NONE;
		if ( next == BTL_MOTION.NONE || ( next == m_motion_id && !m_next_motion_restart ) ) {
			return;
		}
		// While a motion above MOVE priority plays, only a strictly higher priority request can
		// cut in; at MOVE or below any request is applied.
		if ( m_motion_data != null && m_motion_data.prio > BTL_MOT_PRIO.MOVE && GetMotionPrio( next ) <= m_motion_data.prio ) {
			return;
		}
		ChangeMotion( next );
	}

	void ChangeMotion( BTL_MOTION motion_id )
	{
		// Subclasses may swap the motion id here, and the swapped id is the one stored and played.
		motion_id		= ChangeMotionBefore( motion_id );
		m_motion_id		= motion_id;
		m_motion_data	= DataTableManager.GetData<BtlMotionData>( (int)motion_id );
		m_motion_timer	= 0.0f;
		m_se_end_frame	= 0;

		Animation anim = GetAnimation();
		// The animation only plays if the model has a clip of that name; state and timing still
		// change without one.
		if ( anim != null && m_motion_data != null && anim.GetClip( m_motion_data.name ) != null ) {
			anim.Stop();
			anim.Play( m_motion_data.name );
		}

		ChangeMotionAfter( motion_id );
		// Attack handling runs only for motions whose table row marks an attack type.
		if ( m_motion_data != null && m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE ) {
			ChangeMotionAfterAttack();
		}
	}

	public virtual BTL_MOTION ChangeMotionBefore( BTL_MOTION motion_id )
	{
		return motion_id;
	}

	public virtual void ChangeMotionAfter( BTL_MOTION motion_id )
	{
	}

	// 攻撃モーションに入った時
	public virtual void ChangeMotionAfterAttack()
	{
		// Only plain ATTACK motions use the unit's normal attack; other attack types are left to
		// overrides.
		if ( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			ChangeMotionAfterAttackData( GetNowMotionAttackID(), GetNowMotionAttackData(), m_tgt_object );
		}
	}

	/// <summary>
	/// Starts one attack: a new hit identity, the attack's effects, and its projectiles toward tgt_object.
	/// </summary>
	public void ChangeMotionAfterAttackData( int attack_id, AttackData attack_data, BtlObject tgt_object )
	{
		// Each attack gets a new unique id, even with no attack data, so hits from an earlier
		// attack are told apart from this one.
		m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		m_first_fly_idx = -1;
		if ( attack_data == null ) {
			return;
		}
		// Turning to the target comes first so effects and projectiles below use the new facing.
		SetFlyAttackRotY( tgt_object );

		// Effect entries of 0 are empty slots and are skipped.
		for ( int i = 0; i < attack_data.eff_play.Length; i++ ) {
			if ( attack_data.eff_play[i] != 0 ) {
				SetEffectPlay( attack_data.eff_play[i], GetRotY(), IsNoTimeStop() );
			}
		}

		float rot_y = GetRotY();
		// Subclasses may offset the projectile launch angle; the base leaves it unchanged.
		CalcFlyAttackRotY( ref rot_y );
		// At most ATTACK_FLY_ONE_MAX projectiles are launched, even if the table lists more.
		for ( int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX && i < attack_data.fly.Length; i++ ) {
			if ( attack_data.fly[i] == 0 ) {
				continue;
			}
			int fly_idx = BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(
				m_pl_idx, this, attack_id, attack_data.fly[i], GetPosition(), rot_y, IsNoTimeStop(),
				tgt_object, null, Vector3.zero, Vector3.zero, 0.0f );
			// Keeps the index of the first projectile launched by this attack.
			if ( m_first_fly_idx < 0 ) {
				m_first_fly_idx = fly_idx;
			}
		}
	}

	public virtual void CalcFlyAttackRotY( ref float rot_y )
	{
	}

	// 飛び攻撃の前に目標を向く
	public virtual void SetFlyAttackRotY( BtlObject tgt_object )
	{
		// Motions with an angle lock keep their facing; a null target also leaves it unchanged.
		if ( tgt_object != null && m_motion_data.ang_lock == 0 ) {
			SetRotY( BtlFunc.CalcTargetAngleXZ( tgt_object.GetPosition(), GetPosition() ) );
		}
	}

	public virtual AttackData GetNowMotionAttackData()
	{
		// Attack data and id are only reported during ATTACK-type motions; otherwise null and 0.
		return ( m_motion_data != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) ? m_attack_data : null;
	}

	public virtual int GetNowMotionAttackID()
	{
		return ( m_motion_data != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) ? m_cl_unit_type_data.attack_id : 0;
	}

	// 当たり判定
	public virtual void ExeCalcAttackHit()
	{
		// Runs every frame of an attack motion; the unique id and motion time let the hit
		// calculation decide when and whether to hit.
		CalcAttackHit( m_tgt_object, GetNowMotionAttackData(), m_attack_uniq, m_motion_timer );
	}

	public virtual void SetNormalAttackMotion()
	{
		// Requested with restart so consecutive normal attacks replay from the start.
		SetNextMotion( BTL_MOTION.ATTACK_01, true );
	}

	public virtual float GetMotionTimer()
	{
		// Advances and returns the motion timer; calling it more than once a frame would advance
		// time twice.
		return m_motion_timer += GetFrameTimeMotion();
	}

	/// <summary>
	/// Advances the motion; attack motions hit and play their sounds while running, and a finished
	/// motion goes on to its next motion (looping ones start over).
	/// </summary>
	void ExecMotion()
	{
		// Pending requests are applied before timing so a new motion starts counting this frame.
		ApplyNextMotion();
		if ( m_motion_data == null ) {
			return;
		}

		float timer = GetMotionTimer();
		// Dead characters still play their motion but make no hits or attack sounds.
		if ( m_motion_data.motion_atk_type != MOTION_ATTACK_TYPE.NONE && IsLive() ) {
			ExeCalcAttackHit();
			AttackData attack_data = GetNowMotionAttackData();
			if ( attack_data != null ) {
				// Sound timing is in table frames, so seconds are converted at the table frame
				// rate.
				ExecPlaySEAttackData( ref m_se_end_frame, attack_data, BtlFunc.ChangeSec2Frame( timer, BtlDef.EXCEL_FRAME_RATE ) );
			}
		}

		// The death motion never finishes here; it holds until the DEAD_WAIT timer removes the
		// character.
		if ( timer < GetMotionLength() || m_motion_id == BTL_MOTION.DEATH ) {
			return;
		}

		BTL_MOTION next = m_motion_data.next_motion_id;
		// An attack or damage-range motion without a follow-up returns to idle (swim idle in the
		// ocean); other motions without one restart themselves, which is how loops work.
		if ( next == BTL_MOTION.NONE && m_motion_data.prio >= BTL_MOT_PRIO.ATTACK && m_motion_data.prio < BTL_MOT_PRIO.DEATH ) {
			next = m_move_controller.m_ocean ? BTL_MOTION.IDLE_SWIM : BTL_MOTION.IDLE;
		}
		SetForceMotion( ( next == BTL_MOTION.NONE ) ? m_motion_id : next, true );
	}

	/// <summary>
	/// Clip length when the clip exists and is longer than zero, otherwise DEFAULT_MOTION_TIME.
	/// </summary>
	float GetMotionLength()
	{
		Animation anim = GetAnimation();
		if ( anim != null && anim.GetClip( m_motion_data.name ) != null ) {
			AnimationState state = anim[ m_motion_data.name ];
			if ( state != null && state.length > 0.0f ) {
				return state.length;
			}
		}
		return DEFAULT_MOTION_TIME;
	}

	Animation GetAnimation()
	{
		return ( m_model_base != null && m_model_base.m_mdl != null ) ? m_model_base.m_mdl.animation : null;
	}

	public bool IsMoving()
	{
		return m_motion_id == BTL_MOTION.WALK || m_motion_id == BTL_MOTION.SWIM || m_motion_id == BTL_MOTION.GUNNER_WALK;
	}

	/// <summary>
	/// True only while cannoneer mode is on and no attack or damage motion is playing.
	/// </summary>
	public bool IsCannoneerMotion()
	{
		return IsLive() && IsExist() && m_cannoneer_mode && m_motion_data != null && m_motion_data.prio <= BTL_MOT_PRIO.MOVE;
	}

	public void SetCannoneerMotion()
	{
		SetForceMotion( BTL_MOTION.GUNNER_ORDER, true );
	}

	//=========================================================
	// AI
	//=========================================================
	public bool IsNotAiStop()
	{
		// The AI acts only while alive, existing, not stopped by itself or its player, in battle
		// mode, and not asleep, paralysed or under an AI-stop status.
		return IsLive() && IsExist() && !m_ai_stop && !m_my_player.m_ai_stop
			&& BtlMain.GetBtlMain().m_mode == BATTLE_MODE.BATTLE
			&& m_st_change_time[ (int)STATUS_CHANGE_TYPE.SLEEP ] <= 0.0f
			&& m_st_change_time[ (int)STATUS_CHANGE_TYPE.PARALYSIS ] <= 0.0f
			&& m_st_change_time[ (int)STATUS_CHANGE_TYPE.AI_STOP ] <= 0.0f;
	}

	public void SetAIStop( bool flag )
	{
		m_ai_stop = flag;
	}

	/// <summary>
	/// Releases the individual AI stop and puts the move controller into its fight behaviour.
	/// </summary>
	public void SetFight()
	{
		m_ai_stop = false;
		m_move_controller.SetFight();
	}

	// 船に乗り込ませる
	public void GoShip( bool release_ai_stop )
	{
		// Boarding itself is left to other code; with release_ai_stop the character is only set to
		// fight.
		if ( release_ai_stop ) {
			SetFight();
		}
	}

	// 攻撃してきた相手に反撃するか
	public bool IsCounter( BtlObject atk_object, ATK_TYPE atk_type )
	{
		// A counter needs a unit type that counters and an attacker that allows it, and is taken
		// only when there is no live current target.
		if ( !m_cl_unit_type_data.do_counter || atk_object == null || !atk_object.IsCounterOK() ) {
			return false;
		}
		return m_tgt_object == null || !m_tgt_object.IsLive();
	}

	// 母艦が沈んだ
	public void SetMyShipDeadCondition()
	{
		// Cannoneer mode ends with the ship; a live character is then released to fight.
		m_cannoneer_mode = false;
		if ( IsLive() ) {
			SetFight();
		}
	}

	public virtual void SetGameClear( bool win )
	{
		// The AI stops and the target is cleared for the result screen; only live, existing
		// characters change motion.
		m_ai_stop = true;
		m_tgt_object = null;
		if ( IsLive() && IsExist() ) {
			BTL_MOTION motion = m_move_controller.m_ocean ? BTL_MOTION.IDLE_SWIM : BTL_MOTION.IDLE;
			if ( win ) {
				// A win picks the swim pose in the ocean, else the gunner pose in cannoneer mode,
				// else the normal one.
				motion = m_move_controller.m_ocean ? BTL_MOTION.WIN_SWIM : ( m_cannoneer_mode ? BTL_MOTION.WIN_GUNNER : BTL_MOTION.WIN );
			}
			SetForceMotion( motion, false );
		}
	}

	//=========================================================
	// 攻撃範囲
	//=========================================================
	public bool CheckAttackCondition()
	{
		// Also the null guard for the range check in ExecActionOneCycle.
		return m_tgt_object != null && m_tgt_object.IsLive() && m_tgt_object.IsAttackActionOK() && m_attack_data != null;
	}

	public float GetAttackRange()
	{
		// Base range scaled by GetAttackRangeRate.
		return m_sv_unit_type_data.attack_range * GetAttackRangeRate();
	}

	public ATK_RANGE_TYPE GetAttackRangeType()
	{
		return m_cl_unit_type_data.atk_range_type;
	}

	public bool CheckAttackRange( Vector3 my_pos, Vector3 tgt_pos, float tgt_radius )
	{
		float dy = tgt_pos.y - my_pos.y;
		// Height limits apply only when set: a target 3 above with attack_height 2 is out of
		// range; attack_low's sign is ignored.
		if ( m_sv_unit_type_data.attack_height > 0.0f && dy > m_sv_unit_type_data.attack_height ) return false;
		if ( m_sv_unit_type_data.attack_low != 0.0f && dy < -Mathf.Abs( m_sv_unit_type_data.attack_low ) ) return false;
		return CheckRangeXZ( my_pos, tgt_pos, GetAttackRange() + tgt_radius );
	}

	public bool CheckRangeXZ( Vector3 my_pos, Vector3 tgt_pos, float range )
	{
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		// The reach is floored at ARRIVAL_DISTANCE and then widened by this character's radius;
		// the distance check is squared, on the XZ plane only.
		float r = Mathf.Max( range, BtlDef.ARRIVAL_DISTANCE ) + m_radius;
		return dx * dx + dz * dz <= r * r;
	}

	public float GetTargetRadius()
	{
		return m_move_controller.GetTargetRadius();
	}

	public float GetMoveSpeed( bool ocean )
	{
		// Speed combines the passive bonus and the speed status rate; the ocean adds a swim
		// penalty and swim rate, land the move rate.
		float speed = m_sv_unit_type_data.speed * m_passive_param.add_speed_rate * m_st_change_rate[ (int)STATUS_CHANGE_TYPE.SPD_CHANGE ];
		if ( ocean ) {
			return speed * BtlDef.OCEAN_MOVE_RATE * m_passive_param.swim_speed_rate;
		}
		return speed * m_passive_param.move_speed_rate;
	}

	public float GetSoldierMoveMastSpeed()
	{
		return m_sv_unit_type_data.mast_speed * m_passive_param.add_speed_rate;
	}

	public float GetGravity()
	{
		return m_move_controller.GetGravity();
	}

	public bool IsCannoneer()
	{
		return m_cl_unit_type_data.cannoneer;
	}

	// 自分の船に乗っているか
	public bool IsCheckMyShipBoarding()
	{
		return m_ship_pl_idx == m_pl_idx && m_ship_idx == m_my_ship_idx;
	}

	// 自分の船の基本施設（大砲の戻り先）
	public BtlObject GetMyShipBaseObject()
	{
		Ship ship = GetMyShip();
		if ( ship == null ) {
			return null;
		}
		foreach ( ShipObject obj in ship.GetShipObject() ) {
			if ( obj != null && obj.IsBasicFacility ) return obj;
		}
		return null;
	}

	//=========================================================
	// 船のセル
	//=========================================================
	ShipGrid GetGrid( int ship_pl_idx, int ship_idx )
	{
		// A negative index means not on a ship, so there is no grid.
		if ( ship_pl_idx < 0 || ship_idx < 0 ) {
			return null;
		}
		Ship ship = GetBtlPlayer( ship_pl_idx ).m_ship[ ship_idx ];
		return ( ship != null ) ? ship.Grid : null;
	}

	/// <summary>
	/// Not being on a ship counts as the ship being dead.
	/// </summary>
	public bool CheckShipDead( int ship_pl_idx, int ship_idx )
	{
		if ( ship_pl_idx < 0 || ship_idx < 0 ) {
			return true;
		}
		Ship ship = GetBtlPlayer( ship_pl_idx ).m_ship[ ship_idx ];
		return ship == null || !ship.IsLive();
	}

	public bool CheckShipMove( int ship_pl_idx, int ship_idx )
	{
		if ( ship_pl_idx < 0 || ship_idx < 0 ) {
			return false;
		}
		Ship ship = GetBtlPlayer( ship_pl_idx ).m_ship[ ship_idx ];
		return ship != null && ship.IsMove();
	}

	public bool IsValidIndexRange( int ship_pl_idx, int ship_idx, int cell_idx )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		return grid != null && grid.IsValidIndexRange( cell_idx );
	}

	public int GetShipCellIdx( int ship_pl_idx, int ship_idx, Vector3 pos )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		return ( grid != null ) ? grid.GetCellIndex( pos ) : -1;
	}

	public ShipCell GetShipCell( int ship_pl_idx, int ship_idx, int cell_idx )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		return ( grid != null && grid.IsValidIndexRange( cell_idx ) ) ? grid.ShipCells[ cell_idx ] : null;
	}

	public Vector3 GetShipCellCenterPosition( int ship_pl_idx, int ship_idx, int cell_idx )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		// Invalid grids or cells fall back to the character's own position.
		return ( grid != null && grid.IsValidIndexRange( cell_idx ) ) ? grid.GetCellCenter( cell_idx ) : GetPosition();
	}

	public int GetNearestLandingCellIndex( int ship_pl_idx, int ship_idx, Vector3 pos )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		return ( grid != null ) ? grid.GetNearestLandingCellIndex( pos ) : -1;
	}

	public int GetNearestLandingNeighborCellIndex( int ship_pl_idx, int ship_idx, Vector3 pos, int size_r )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		if ( grid == null ) {
			return -1;
		}
		return grid.GetNearestLandingNeighborCellIndex( pos, grid.GetNearestCellIndex( pos ), size_r );
	}

	// old_posのセルを中心に探す（セル外ならposの最寄り）
	public int GetNearestNeighborCellIndex( int ship_pl_idx, int ship_idx, Vector3 pos, Vector3 old_pos, int size_r )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		if ( grid == null ) {
			return -1;
		}
		int center = grid.GetCellIndex( old_pos );
		if ( center == -1 ) {
			center = grid.GetNearestCellIndex( pos );
		}
		return grid.GetNearestNeighborCellIndex( pos, center, size_r );
	}

	/// <summary>
	/// The cell one step ahead of cell_idx in the direction the character is moving (or facing),
	/// or -1 when that is off the grid or the same cell.
	/// </summary>
	public int CalcNextCell( int ship_pl_idx, int ship_idx, int cell_idx )
	{
		ShipGrid grid = GetGrid( ship_pl_idx, ship_idx );
		if ( grid == null || !grid.IsValidIndexRange( cell_idx ) ) {
			return -1;
		}
		// Uses the horizontal move velocity; below 0.01 length it uses the facing instead.
		Vector3 dir = m_move_controller.m_speed;
		dir.y = 0.0f;
		if ( dir.sqrMagnitude < 0.0001f ) {
			dir = transform.forward;
			dir.y = 0.0f;
		}
		// Steps one cell size from the cell centre; landing in the same cell counts as no next
		// cell.
		int next = grid.GetCellIndex( grid.GetCellCenter( cell_idx ) + dir.normalized * BtlDef.CELL_SIZE );
		return ( next == cell_idx ) ? -1 : next;
	}

	//=========================================================
	// 位置
	//=========================================================
	public void SetForcePosition( Vector3 pos )
	{
		transform.position = pos;
	}

	public void SetRotY( float rot_y )
	{
		// Angle-locked motions ignore all rotation requests, including AI facing.
		if ( m_motion_data != null && m_motion_data.ang_lock != 0 ) {
			return;
		}
		transform.rotation = Quaternion.Euler( 0.0f, rot_y, 0.0f );
	}

	// 海に落ちた
	public virtual void HitOcean()
	{
		// Falling into the sea removes the ship link and cannoneer mode, moves the character under
		// the battle world and snaps it to ocean height.
		m_ship_pl_idx		= -1;
		m_ship_idx			= -1;
		m_cannoneer_mode	= false;
		transform.parent	= BtlMain.GetBtlMain().m_btl_world.transform;
		Vector3 pos = GetPosition();
		pos.y = BtlMain.GetBtlMain().GetOceanHeight();
		transform.position = pos;
		m_move_controller.HitOcean();
		SetForceMotion( BTL_MOTION.IDLE_SWIM, false );
	}

	// 船に着地した
	public void HitShip( int ship_pl_idx, int ship_idx, Transform parent )
	{
		m_ship_pl_idx		= ship_pl_idx;
		m_ship_idx			= ship_idx;
		transform.parent	= parent;
		// 着地済みにしてから高さを合わせる（空中のままだと当たり判定が再び着地を呼ぶ）
		m_move_controller.m_air = false;
		m_move_controller.m_ocean = false;
		m_move_controller.HitShip();
		gameObject.layer	= 0;
		SetForceMotion( BTL_MOTION.IDLE, false );
	}

	public virtual void Jump()
	{
		// Jumping leaves the cannon, so cannoneer mode ends.
		m_cannoneer_mode = false;
	}

	//=========================================================
	// ダメージ・死亡
	//=========================================================
	public override void Damage( BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y )
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		// Damage is ignored unless alive, existing, in battle mode and not in a stop wait.
		if ( !IsLive() || !IsExist() || btl_main.m_mode != BATTLE_MODE.BATTLE || btl_main.m_stop_wait_frame > 0 ) {
			return;
		}

		// A hit sound of "NONE" or empty means silent.
		if ( !string.IsNullOrEmpty( attack_data.hit_se ) && attack_data.hit_se != "NONE" ) {
			SeManager.PlaySE( attack_data.hit_se );
		}

		bool is_critical;
		int damage = BtlFunc.CalcDamagePoint( out is_critical, atk_object, this, hit_data );
		btl_main.m_game_param.AddAttackDamage( atk_object, damage );

		int old_hp = m_param.hp;
		m_param.hp = SetHPDamage( old_hp, m_param.max_hp, damage );
		// The game param gets the HP change, which is negative for damage.
		btl_main.m_game_param.ChangeHP( m_pl_idx, m_param.hp - old_hp );

		if ( eventDamaged != null ) {
			float damage_cut = BtlFunc.CalcDamageCut( atk_object.m_obj_type, m_passive_param );
			eventDamaged( this, damage, GetDamageLabelType( atk_object, this, GetPlayerType(), damage, GetGuardRate(), damage_cut, is_critical ), m_cl_unit_type_data.dmg_y );
		}
		if ( IsHPDisp() ) {
			DamageHPDisp();
		}

		// A killing hit returns here, so no status change, knockback or counter follows it.
		if ( m_param.hp <= 0 ) {
			SetDefeatText( atk_object );
			if ( !string.IsNullOrEmpty( m_cl_unit_type_data.hit_se ) ) {
				SeManager.PlaySE( m_cl_unit_type_data.hit_se );
			}
			SetDead( attack_data.dead_time );
			return;
		}

		if ( hit_data.status_change != 0 ) {
			SetStatusChange( hit_data.status_change, atk_object );
		}
		// Knockback needs real damage, a damage motion on the attack, and no knockback-off
		// passive; it still goes through motion priority.
		if ( damage > 0 && attack_data.damage_motion != BTL_MOTION.NONE && !m_passive_param.knock_back_off ) {
			SetNextMotion( attack_data.damage_motion, true );
		}
		// 反撃
		if ( attack_data.not_awake == 0 && IsCounter( atk_object, atk_type ) ) {
			m_tgt_object = atk_object;
			m_ai_stop = false;
		}
	}

	/// <summary>
	/// Starts the death sequence; the DEAD_WAIT time is at least DEFAULT_MOTION_TIME even if the
	/// attack gives less.
	/// </summary>
	public virtual void SetDead( float dead_timer )
	{
		m_param.hp		= 0;
		m_state			= CHARA_STATE.DEAD_WAIT;
		m_dead_timer	= Mathf.Max( dead_timer, DEFAULT_MOTION_TIME );
		m_tgt_object	= null;
		m_cannoneer_mode = false;

		if ( m_cl_unit_type_data.dead_eff != 0 ) {
			SetEffectPlay( m_cl_unit_type_data.dead_eff, GetRotY(), IsNoTimeStop() );
		}
		// Player-side characters use their own death sound.
		string se = BtlFunc.IsPlayer( m_pl_idx ) ? m_cl_unit_type_data.player_dead_se : m_cl_unit_type_data.dead_se;
		if ( !string.IsNullOrEmpty( se ) && se != "NONE" ) {
			SeManager.PlaySE( se );
		}
		// Forced and restarted so the death motion replaces any attack or damage motion.
		SetForceMotion( BTL_MOTION.DEATH, true );

		StopStatusChangeEffect();
		// Target marks pointing at this character are cleared so the UI stops showing them.
		BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark( gameObject );
		BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark( gameObject );

		if ( eventDead != null ) {
			eventDead();
		}
	}

	// 演出なしで倒れた状態にする
	public void ForceDead()
	{
		// Removes at once, with no death motion, sounds or eventDead.
		m_param.hp	= 0;
		m_state		= CHARA_STATE.DEAD;
		SetNotExist();
	}

	void SetNotExist()
	{
		m_state = CHARA_STATE.DEAD;
		m_exist = CHARA_EXIST.OFF;
		EndEffectPlayAll();
		// Effects end and the GameObject is deactivated; Setup must bring it back.
		gameObject.SetActive( false );
	}

	public virtual void SetDefeatText( BtlObject atk_object )
	{
	}

	public virtual bool IsHPDisp()
	{
		return false;
	}

	public virtual void DamageHPDisp()
	{
		SetDispSprite( BtlFunc.GetHPGaugeType( m_pl_idx, false ) );
	}

	public virtual bool IsHero()
	{
		return false;
	}

	// スキルカメラに映すオブジェクト
	public virtual void SetSkillCameraObject()
	{
		BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( gameObject );
	}

	//=========================================================
	// BtlObject
	//=========================================================
	public bool IsExist()
	{
		return m_exist == CHARA_EXIST.ON;
	}

	/// <summary>
	/// HP above 0 alone is not enough; a character in DEAD_WAIT is never live.
	/// </summary>
	public override bool IsLive()
	{
		return m_state == CHARA_STATE.LIVE && m_param.hp > 0;
	}

	public override bool IsHealTarget()
	{
		// Any missing HP makes the character a heal target.
		return m_param.max_hp - m_param.hp > 0;
	}

	public override Vector3 GetPosition()
	{
		return transform.position;
	}

	public override Quaternion GetRotation()
	{
		return transform.rotation;
	}

	public override float GetRadius()
	{
		return m_radius;
	}

	public override Vector3 GetNodePos( BTL_NODE node )
	{
		// Model nodes are used only when they exist; otherwise the root position or transform.
		if ( m_model_base != null && m_model_base.m_node_trans != null && m_model_base.m_node_trans[ (int)node ] != null ) {
			return m_model_base.GetNodePos( node );
		}
		return GetPosition();
	}

	public override Transform GetNodeTransform( BTL_NODE node )
	{
		if ( m_model_base != null && m_model_base.m_node_trans != null && m_model_base.m_node_trans[ (int)node ] != null ) {
			return m_model_base.GetNodeTransform( node );
		}
		return transform;
	}

	public override int GetEffectPlayStockMax()
	{
		return BtlDef.EFF_STOCK_CHARA_MAX;
	}

	public override void CalcAttackParam()
	{
		// Attack power is base attack times the passive attack rate.
		m_attack_param.power = m_param.atk * m_passive_param.add_atk_rate;
		m_attack_param.bonus = GetAttackBonus();
	}

	/// <summary>
	/// Places the HP gauge hp_pos_y above the character for m_hp_disp_time.
	/// </summary>
	public override void SetDispSpriteBaseData( ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id )
	{
		Vector3 offset = Vector3.zero;
		offset.y += m_cl_unit_type_data.hp_pos_y;
		sprite_stock.offset_pos = offset;
		sprite_stock.disp_timer = m_hp_disp_time;
	}

	public override float GetHP()
	{
		return m_param.hp;
	}

	public override float GetMaxHP()
	{
		return m_param.max_hp;
	}

	public override int GetID()
	{
		return m_unit_id;
	}

	public override Vector3 GetTargetCursorPos()
	{
		return new Vector3( 0.0f, m_cl_unit_type_data.tgt_cursor_pos_y, 0.0f );
	}

	public override ATK_TYPE GetAttackType()
	{
		return m_cl_unit_type_data.atk_type;
	}

	public override bool IsAttackActionOK()
	{
		return IsExist();
	}

	/// <summary>
	/// Checks whether this character is a valid target for search_obj; a flying character cannot be
	/// targeted by an attack with type NONE.
	/// </summary>
	public override bool CheckTgtType( BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type )
	{
		bool fly = ( m_cl_unit_type_data.move_type == BTL_MOVE_TYPE.FLY );
		// 飛んでいる相手は攻撃タイプのない攻撃では狙えない
		if ( fly && atk_type == ATK_TYPE.NONE ) {
			return false;
		}
		switch ( tgt_type ) {
		case BTL_TGT_TYPE.HEAL:
		case BTL_TGT_TYPE.HEAL_UNIT:
			// Healers never pick themselves and only pick damaged characters.
			return search_obj != this && IsHealTarget();
		case BTL_TGT_TYPE.ANY:
		case BTL_TGT_TYPE.UNIT:
			return true;
		case BTL_TGT_TYPE.SOLDIER:
			return !IsHero();
		case BTL_TGT_TYPE.HERO:
			return IsHero();
		case BTL_TGT_TYPE.FLY:
			return fly;
		case BTL_TGT_TYPE.NONE:
			// Target type NONE matches only the searcher itself.
			return search_obj == this;
		}
		return false;
	}
}
