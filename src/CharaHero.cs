// @material : ClHeroData.character_idで定義している

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle character for a hero unit. It loads its model, weapons, texture, motions and materials,
/// and drives skills through m_skill_controller and m_skill_ai. It also switches attack handling
/// between the normal attack, the active skill and passive skills that replace the normal attack.
/// </summary>
public class CharaHero : CharaBase {

	/// <summary>
	/// Final factor in GetScale, applied on top of the hero scale and the per-motion scale.
	/// </summary>
	private const float MODEL_SCALING = 0.75f;
	
	// エフェクト再生
	private const int EFFECT_PLAY_SKILL_ACTIVATE_PL	= 90;
	private const int EFFECT_PLAY_SKILL_ACTIVATE_EN	= 91;
	private const int EFFECT_PLAY_SWIM_RIPPLE		= 92;
	private const int EFFECT_PLAY_UNIT_RARITY_STAR	= 277;

	public const float VOICE_WAIT_TIME = 5.0f;

	/// <summary>
	/// Created in Load and initialised in Init, so Init must run after Load.
	/// </summary>
	public CharaSkillController m_skill_controller;		// スキル制御
	public CharaSkillAI m_skill_ai;						// オートスキル発動用AI
	public ClHeroData m_cl_hero_data;					// 共通のHero情報
	public SvHeroData m_sv_hero_data;					// Hero情報
	public SvUserHeroData m_user_hero_data;				// 個体のHero情報
	/// <summary>
	/// Index 0 holds the right-hand weapon and index 1 the left-hand weapon; a slot stays null when
	/// the data gives "none".
	/// </summary>
	public GameObject[] m_buki_mdl;						// 武器モデル２つ
	public Texture2D m_chara_tex;						// テクスチャ
	public int m_hero_id;								// Hero ID
	public bool m_awaken;								// 覚醒ヒーローか
	public BtlEffect m_skill_effect;					// スキルが発動したときのエフェクト

	/// <summary>
	/// Set from m_psv_attack_id_req in ChangeMotionAfterAttack and reset to 0 in
	/// ChangeMotionBefore; a nonzero value gives the passive attack priority in
	/// GetNowMotionAttackData, GetNowMotionAttackID and ExeCalcAttackHit.
	/// </summary>
	public int m_psv_attack_id_now;						// パッシブスキルが発動した場合、その攻撃データの指定
	/// <summary>
	/// Written by SetNormalAttackMotion when a passive skill replaces the normal attack, then
	/// consumed and cleared in ChangeMotionAfterAttack.
	/// </summary>
	public int m_psv_attack_id_req;						// パッシブスキルが発動した場合、その攻撃データの指定
	/// <summary>
	/// -1 means no request; ChangeMotionAfterAttack always resets it to -1 at its end.
	/// </summary>
	public int m_skill_idx_req;							// 今回要求されてる、スキルデータのインデックス
	/// <summary>
	/// -1 means no skill is running; ChangeMotionBefore resets it before every motion change, so
	/// SetSkillVoice stays silent for plain attacks.
	/// </summary>
	public int m_skill_idx_now;							// 現在行っているスキルのデータのインデックス
	public CharaMaterialSwitcher m_mat_switcher;		// マテリアルを切り替える
	/// <summary>
	/// Counted down by ExecVoiceWait each action cycle while it is above zero.
	/// </summary>
	public float m_voice_wait_timer;					// 連続でボイスを再生しないように、一定時間は次のボイスが再生できないようにする＋再生中の数をカウント

	public long m_user_hero_id;							// ユーザ所有のヒーローIDを記録しておく	*エキスパで必要

	/// <summary>
	/// Filled by SkillAttackRange and used for the active skill in ChangeMotionAfterAttack, which
	/// then clears it.
	/// </summary>
	public BtlObject m_tgt_object_skill;				// スキル攻撃が当たったかどうかを判定するときのターゲットオブジェクト

	public void Load(
		BtlPlayer my_player, BtlPlayer en_player,
		int hero_id, int pl_idx, int ship_idx, int idx, int team_hero_idx,
		long user_hero_id, SvUserHeroData user_hero_data )
	{
		// Every step below depends on the hero data looked up from this id, and base.Load must run
		// before any m_model_base access.
		m_hero_id		= hero_id;									// Hero ID
		m_user_hero_id	= user_hero_id;

		// データ選択
		m_cl_hero_data = DataTableManager.GetData< ClHeroData >( hero_id );
		// Returns null when the id is absent from the base data hero list; the skill controller
		// load further down reads from this result.
		m_sv_hero_data = GetSvHeroData(hero_id);
		m_user_hero_data = user_hero_data;
		// The awakening flag chooses the texture path and is also passed to the material switcher.
		m_awaken = IsAwokenHero(user_hero_data);


		// テクスチャ読み込み
		m_chara_tex = (Texture2D)ResourceLoader.Load(GetTexPath(m_cl_hero_data, m_awaken));
		
		// 親クラス
		base.Load( my_player, en_player, hero_id, m_cl_hero_data.unit_type, m_cl_hero_data.unit_type, pl_idx, ship_idx, idx );
		
		// m_motion_data may not be set yet at load time, in which case GetScale falls back to the
		// hero scale times MODEL_SCALING.
		m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();

		m_buki_mdl = new GameObject[ 2 ];
		// Node slots 2 and 3 are where the weapons are parented; the warning texts name them the
		// right-hand and left-hand nodes.
		if ( m_model_base.m_node_trans[ 2 ] == null ) {
			BtlFunc.DEBUG_WARNING( "武器ノード(右手)がありません。 HERO_ID : " + hero_id );
			BtlFunc.DEBUG_BREAK();
		}
		if ( m_model_base.m_node_trans[ 3 ] == null ) {
			BtlFunc.DEBUG_WARNING( "武器ノード(左手)がありません。 HERO_ID : " + hero_id );
			BtlFunc.DEBUG_BREAK();
		}
		// The literal "none" marks a hero without a right-hand weapon; GetAssetPathAll uses the
		// same test, so the preload list matches what is instantiated here.
		if ( m_cl_hero_data.buki_r_mdl_id != "none" ) {
			string bk_r_path = GetBukiMdlPath( m_cl_hero_data, BUKI_TYPE.RIGHT );
			
			// インスタンス生成
			GameObject prefab = ResourceLoader.Load( bk_r_path) as GameObject;

			m_buki_mdl[ 0 ] = SceneManager.Instantiate(prefab) as GameObject;
			
			// Parenting to the hand node and then zeroing local position and rotation, with unit
			// scale, makes the weapon follow the hand bone exactly at the node's origin.
			m_buki_mdl[ 0 ].transform.parent		= m_model_base.m_node_trans[ 2 ];
			m_buki_mdl[ 0 ].transform.localPosition	= Vector3.zero;
			m_buki_mdl[ 0 ].transform.localScale	= Vector3.one;
			m_buki_mdl[ 0 ].transform.localRotation	= Quaternion.identity;
		}
		if ( m_cl_hero_data.buki_l_mdl_id != "none" ) {
			string bk_l_path = GetBukiMdlPath( m_cl_hero_data, BUKI_TYPE.LEFT );
			
			// インスタンス生成
			GameObject prefab = ResourceLoader.Load( bk_l_path) as GameObject;

			m_buki_mdl[ 1 ] = SceneManager.Instantiate(prefab) as GameObject;
			
			m_buki_mdl[ 1 ].transform.parent		= m_model_base.m_node_trans[ 3 ];
			m_buki_mdl[ 1 ].transform.localPosition	= Vector3.zero;
			m_buki_mdl[ 1 ].transform.localScale	= Vector3.one;
			m_buki_mdl[ 1 ].transform.localRotation	= Quaternion.identity;
		}

		// Must come before SetLoadFly, which reads m_soldier_skill_data from this controller.
		m_skill_controller = new CharaSkillController();
		m_skill_controller.Load( this, m_sv_hero_data.skill_data, m_sv_hero_data.tokusei_data );	// スキルコントローラのロード準備
		
		// Only created here; its type is assigned later by SetParam or SetAutoMode and it is
		// initialised in Init.
		m_skill_ai = new CharaSkillAI();

		// name
		m_name = HeroUtil.GetName( m_sv_hero_data.id );

		// 飛びモーションがあるかどうか
		SetLoadFly();

		// モーションセットは別途ロード
		SetMotionSet( m_cl_unit_type_data, m_model_base.m_mdl );

		// マテリアルをセットする場合にはこのタイミングで
		m_mat_switcher = m_model_base.m_mdl.AddComponent< CharaMaterialSwitcher >();
		// The switcher is added after the model exists and the motion set has been attached, then
		// applied over the whole model transform hierarchy.
		m_mat_switcher.Load( m_cl_hero_data, m_awaken );
		m_mat_switcher.SetMaterial( m_model_base.m_mdl.transform );
	}
	
	/**
	 * ヒーローに紐づくコマンドデータを返す
	 */
	public static SvHeroData GetSvHeroData(int unit_id)
	{
		// Looks the hero up in the shared base data by unit id; a missing key gives null rather
		// than an exception.
		BaseData baseData = BaseDataManager.GetBaseData();
		// BaseDataからグイグイとる
		Dictionary<int, SvHeroData> dic = baseData.heroList;

		if (dic.ContainsKey(unit_id)) {
			return dic[unit_id];
		} else {
			//データがみつからない
			return null;
		}
	}
	
	/// <summary>
	/// Restores per-battle state: both passive ids to 0, both skill indices to -1 (none) and the
	/// voice timer to zero.
	/// </summary>
	public override void Init() {
		// Init処理
		base.Init();
		
		m_skill_controller.Init();

		m_skill_ai.Init( this );

		m_psv_attack_id_now		= 0;
		m_psv_attack_id_req		= 0;
		m_skill_idx_req			= -1;
		m_skill_idx_now			= -1;
		
		m_voice_wait_timer		= 0.0f;
	}




	/**
	 * プレイヤーの戦闘力計算関数
	 */
	public override int GetDebugHpParam( int lv ) {
		return GetDebugHpParam( lv, m_sv_hero_data.init_hp, m_sv_hero_data.max_hp );
	}

	/// <summary>
	/// Linear interpolation over levels 1 to 100: rate = (max_hp - init_hp) / 99. Example: init
	/// 100, max 1090 gives rate 10, so level 50 yields 100 + 10 * 49 = 590. Level 0 or below is
	/// treated as 1 and returns init_hp; levels above 100 are not clamped and keep rising past
	/// max_hp.
	/// </summary>
	public static int GetDebugHpParam( int lv, int init_hp, int max_hp ) {
		int add_hp = init_hp;
		int diff_hp = max_hp - init_hp;
		int lv_max = 100;
		float rate = (float)diff_hp / (float)( lv_max - 1 );
		if ( lv <= 0 ) {
			lv = 1;
		}
		// The increment is truncated toward zero by the int cast, so fractional gains below 1 per
		// level are dropped.
		add_hp += (int)( rate * ( lv - 1 ) );
		return add_hp;
	}
	
	/**
	 * プレイヤーの戦闘力計算関数
	 */
	public override int GetDebugAtkParam( int lv ) {
		return GetDebugAtkParam( lv, m_sv_hero_data.init_atk, m_sv_hero_data.max_atk );
	}

	/// <summary>
	/// Same level interpolation as GetDebugHpParam, applied to attack. Example: init 50, max 248
	/// gives rate 2, so level 10 yields 50 + 2 * 9 = 68.
	/// </summary>
	public static int GetDebugAtkParam( int lv, int init_atk, int max_atk ) {
		int add_atk = init_atk;
		int diff_atk = max_atk - init_atk;
		int lv_max = 100;
		float rate = (float)diff_atk / (float)( lv_max - 1 );
		if ( lv <= 0 ) {
			lv = 1;
		}
		add_atk += (int)( rate * ( lv - 1 ) );
		return add_atk;
	}

	/**
	 * パラメータ設定時にスキルAIの種類も設定する
	 */
	public override void SetParam( BtlUnitOneData unit_one_data, float remain_hp_rate ) {
		base.SetParam( unit_one_data, remain_hp_rate );
		// The unit's ai_type is clamped to 0..3 before the cast, so an out-of-range value maps to
		// the nearest end of that range instead of an undefined enum value.
		SKILL_AI_TYPE ai_type = (SKILL_AI_TYPE)BtlFunc.Clampi( m_unit_data.ai_type, 0, 3 );
		m_skill_ai.SetAIType( ai_type );
	}

	/**
	 * 遠征で保存されているヒーローの状態を返す
	 */
	public SvExpeditionSaveHero GetSvExpeditionSaveHero() {
		SvExpeditionSaveHero save_hero = null;
		BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;
		if ( BtlFunc.IsPlayer( m_pl_idx ) ) {
			if ( start_data.expedition_my_hero != null && start_data.expedition_my_hero.ContainsKey( m_user_hero_id ) ) {
				save_hero = start_data.expedition_my_hero[ m_user_hero_id ];
			}
		}
		else if ( start_data.expedition_enemy_hero != null && start_data.expedition_enemy_hero.ContainsKey( m_user_hero_id ) ) {
			save_hero = start_data.expedition_enemy_hero[ m_user_hero_id ];
		}
		return save_hero;
	}

	/**
	 * 遠征の残りHPとスキルの溜まり具合を反映する
	 */
	public override void ApplyPassiveEffect_HP() {
		base.ApplyPassiveEffect_HP();
		SvExpeditionSaveHero save_hero = GetSvExpeditionSaveHero();
		if ( save_hero != null ) {
			if ( save_hero.hp <= 0 ) {
				ForceDead();
			}
			else {
				// hp and skill are stored per mille. Example: 2000 hp with a saved hp of 500
				// becomes 2000 * 500 / 1000 = 1000, and a saved skill of 250 passes 0.25 to the
				// skill timer. The multiplication happens before the division.
				m_param.hp = m_param.hp * save_hero.hp / 1000;
				m_skill_controller.SetSkillTimer( save_hero.skill / 1000.0f, 0.0f, false );
			}
		}
	}
	
	/**
	 * オートかどうかに関わらず自分のキャラはオートで動くけれども、
	 * SendEndParam用の簿記としてIFがいるのでこちらに用意
	 */
	public void SetAutoMode( bool flag ) {
		// true selects SKILL_AI_TYPE.TYPE_1 and false selects NONE, overriding whatever SetParam
		// chose from the unit data.
		if ( flag ) {
			m_skill_ai.SetAIType( SKILL_AI_TYPE.TYPE_1 );
		} else {
			m_skill_ai.SetAIType( SKILL_AI_TYPE.NONE );
		}

	}

	public override void Setup( CharaBaseSetupData setup_data ) {
		// The rarity star effect is started once here, after the base setup.
		base.Setup( setup_data );
		SetHighRarity();
	}

	/// <summary>
	/// Per-cycle order: base behaviour first, then skill AI and skill execution only while the AI
	/// is not stopped. After that, any motion the skill controller requests is forced, the skill
	/// button state is refreshed, and finally the voice timer is decremented.
	/// </summary>
	public override void ExecActionOneCycle() {
		
		base.ExecActionOneCycle();

		BtlFunc.PROFILE_START( "CHARA SKILL", BtlFunc.PROFILE_LV_CLASS );

		if ( IsNotAiStop() ) {
			// スキルAI実行
			m_skill_ai.Exec();

			// スキル実行
			m_skill_controller.Exec();
		}
		
		// リクエストがあれば
		BTL_MOTION next_motion = BTL_MOTION.NONE;
		// Checked even while the AI is stopped, so a pending skill motion still gets applied.
		if( m_skill_controller.IsRequestMotion(ref next_motion ) ) {
			// モーションリクエスト
			SetForceMotion( next_motion, false );
		}
		
		// スキルボタン表示チェック
		m_skill_controller.CheckAndSetSkillButton();

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_CLASS );

		// ボイスウェイト
		ExecVoiceWait();
	}

	/**
	 * 倒れる
	 */
	public override void SetDead( float dead_timer ) {
		// Besides the base death handling, hides the skill cursor and plays the death voice.
		base.SetDead( dead_timer );
		
		// スキルカーソル無効
		m_skill_controller.DisableSkillCursor();

		// ボイスアクション
		HeroUtil.PlayHeroVoice( m_hero_id, HERO_VOICE_ID.BATTLE_DEAD );

		// A player hero marks its slot on the ship selector UI; an enemy hero is instead recorded
		// as defeated with its level.
		if ( BtlFunc.IsPlayer( m_pl_idx ) ) {
			BtlUI.Instance.shipSelector.SetHeroDead( m_my_ship_idx, m_team_idx );
		}
		else {
			// 倒したヒーローの情報を追加
			BtlMain.GetBtlMain().m_game_param.AddDefeatHero( m_hero_id, m_unit_data.lv );
		}
	}

	/// <summary>
	/// Only adds disabling the skill cursor to the base game-clear handling.
	/// </summary>
	public override void SetGameClear( bool win ) {
		base.SetGameClear( win );
		
		// スキルカーソル無効
		m_skill_controller.DisableSkillCursor();
	}


	/**
	 * 攻撃モーションに入る前に呼ばれる
	 */
	public override BTL_MOTION ChangeMotionBefore( BTL_MOTION motion_id ) {
		// 入る前にチェック
		m_psv_attack_id_now		= 0;
		m_skill_idx_now			= -1;
		
		return base.ChangeMotionBefore( motion_id );
	}


	/**
	 * 行動モーションに入った時に呼ばれる
	 */
	public override void ChangeMotionAfter( BTL_MOTION motion_id ) {
		// After the base motion change, the scale is recomputed because it depends on the new
		// motion's scale.
		base.ChangeMotionAfter( motion_id );

		// スケール計算
		m_model_base.m_mdl.transform.localScale = Vector3.one * GetScale();

		// スキル開始判定
		if( m_skill_controller.IsResetSkill( motion_id ) ) {
			m_skill_controller.ResetSkill();
			
			// スキルを最奥に
			StartSkill();

			// ★スキル準備エフェクトを作る
			m_skill_controller.SetShipSkillAttack();

			// スキルエフェクト
			SetSkillEffect();

			// スキルに対して後ろから取るカメラを行う
			StartSkillCamera();
		}

		// Weapon models are shown only for motions whose weapon_off is 0, and SetActive is called
		// only when the state actually changes.
		bool weapon_disp = ( m_motion_data.weapon_off == 0 );
		for( int i = 0; i < m_buki_mdl.Length; ++i ) {
			if( m_buki_mdl[ i ] != null ) {
				if( m_buki_mdl[ i ].gameObject.activeSelf != weapon_disp ) {
					m_buki_mdl[ i ].gameObject.SetActive( weapon_disp );
				}
			}
		}
	}

	/// <summary>
	/// Shared by every CharaHero instance; it remembers which player hero last started the
	/// player-side activation effect.
	/// </summary>
	private static CharaHero s_skill_eff_chara = null;
	/// <summary>
	/// Player heroes use the player activation effect, and only one of them can show it at a time:
	/// the previous holder's effect is ended over 0.1 before this hero becomes the holder. Enemy
	/// heroes use the enemy effect with no such limit.
	/// </summary>
	private void SetSkillEffect()
	{
		// エフェクト再生
		if ( BtlFunc.IsPlayer( m_pl_idx ) ) {
			// プレイヤー
			// 手前なので、片方のエフェクトが再生されているときは、片方をストップする
			if( s_skill_eff_chara != null ) {
				if( s_skill_eff_chara.IsEffectPlay( EFFECT_PLAY_SKILL_ACTIVATE_PL ) ) {
					s_skill_eff_chara.EndEffectPlayImmediate( EFFECT_PLAY_SKILL_ACTIVATE_PL, 0.1f );
				}
			}
			s_skill_eff_chara = this;
			// 手前なので隠さない
			SetEffectPlay(
				EFFECT_PLAY_SKILL_ACTIVATE_PL,
				GetRotY(),
				true, false, -1.0f );
		}
		else {
			SetEffectPlay(
				EFFECT_PLAY_SKILL_ACTIVATE_EN,
				GetRotY(),
				false, false, -1.0f );
		}
	}

	/// <summary>
	/// Only player-side heroes are passed to the skill manager; enemy heroes return immediately.
	/// </summary>
	private void StartSkill()
	{
		if( BtlFunc.IsEnemy( m_pl_idx ) ) {
			return;
		}
		BtlMain.GetBtlMain().m_skill_manager.PlaySkill( this );
	}

	private void StartSkillCamera()
	{
		if( BtlFunc.IsEnemy( m_pl_idx ) ) {
			// カメラを向けるのは自分のキャラにだけ
			return;
		}
		// String-based StopCoroutine stops only coroutines started by name, which is why the start
		// call also uses the name; a second skill restarts the camera sequence instead of running
		// two at once.
		StopCoroutine( "_StartSkillCamera" );
		StartCoroutine( "_StartSkillCamera" );
	}

	/// <summary>
	/// Works out a follow target and a frame delay for the skill camera from the active skill
	/// (index 0), then hands both to the battle camera. For a ship skill, it follows the first
	/// projectile of a flying weapon attack, or takes the start frame of the first resolvable hit
	/// of a fixed attack. A character skill is resolved the same way from m_first_fly_idx or its
	/// attack data.
	/// </summary>
	private IEnumerator _StartSkillCamera()
	{
		Transform camera_target = null;
		int wait_frame = 0;
		
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];		// ココは固定
		if ( skill_data.ship_skill_attack_idx != -1 ) {
			// 艦砲射撃
			Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
			ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( weapon_skill != null ) {
				if( weapon_skill.m_fly_atk ) {
					// 撃ち始めるまで待つ
					while( weapon_skill.IsAttackReadyOK() ) {
						yield return null;
					}
					int fly_idx = weapon_skill.m_first_fly_idx;
					// A negative index means no projectile was recorded, so the camera gets no
					// target and a delay of 0.
					if( fly_idx >= 0 ) {
						FlyObject fly_obj = BtlMain.GetBtlMain().m_fly_manager.m_fly_obj[ fly_idx ];
						camera_target = fly_obj.transform;
						wait_frame = fly_obj.m_fly_data.wait;
					}
				}
				else {
					// 固定攻撃
					AttackData attack_data = weapon_skill.m_atk_data;
					// Hit slots holding 0 are skipped; the first slot whose hit data exists
					// supplies the delay, and camera_target stays null for fixed attacks.
					for( int j = 0; j < BtlDef.ATTACK_HIT_ONE_MAX; ++j ) {
						if ( attack_data.hit[ j ] == 0 ) {
							continue;
						}
						AttackHitData hit_data = DataTableManager.GetData< AttackHitData >( attack_data.hit[ j ] );
						if ( hit_data != null ) {
							wait_frame = hit_data.start_f;
							break;
						}
					}
				}
			}
		}
		else if( skill_data.attack_id != 0 ) {
			// 通常のスキル判定
			if( m_first_fly_idx >= 0 ) {
				// 飛び攻撃
				FlyObject fly_obj = BtlMain.GetBtlMain().m_fly_manager.m_fly_obj[ m_first_fly_idx ];
				camera_target = fly_obj.transform;
				wait_frame = fly_obj.m_fly_data.wait;
			}
			else {
				// 固定攻撃
				AttackData attack_data = DataTableManager.GetData< AttackData >( skill_data.attack_id );
				for( int j = 0; j < BtlDef.ATTACK_HIT_ONE_MAX; ++j ) {
					if ( attack_data.hit[ j ] == 0 ) {
						continue;
					}
					AttackHitData hit_data = DataTableManager.GetData< AttackHitData >( attack_data.hit[ j ] );
					if ( hit_data != null ) {
						wait_frame = hit_data.start_f;
						break;
					}
				}
			}
		}
		// Called even when neither branch matched, in which case the delay is 0 and the target is
		// null.
		BtlMain.GetBtlMain().m_btl_camera.SetCameraForSkill( skill_data.camera_type, wait_frame, transform, camera_target );
	}

	/**
	 * 攻撃決ダメージを受ける手前に判定される
	 */
	public override void ChangeMotionAfterAttack() {
		// Both the passive attack id and the skill index must have been set by
		// SetNormalAttackMotion; the request id moves into m_psv_attack_id_now and is cleared, so
		// it fires once.
		if ( m_psv_attack_id_req != 0 && m_skill_idx_req != -1 ) {
			m_psv_attack_id_now = m_psv_attack_id_req;
			m_psv_attack_id_req = 0;
			int sub_skill_count = 0;

			m_skill_idx_now = m_skill_idx_req;
						
			bool active = false;
			// スキル側
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ];
			if( skill_data != null ) {

				// ここでスキル名を表示する（パッシブスキルのみ）
				string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
				BtlUI.Instance.defeatInfo.SetPassiveSkillText( m_pl_idx, m_name, skill_name );
				
				// Passive skills aim at the normal target m_tgt_object and use psv_atk_id (active
				// = false).
				ChangeMotionAfterAttackSkill( m_tgt_object, skill_data, sub_skill_count, active );
			}
			
		}
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			// 通常
			AttackData attack_data = GetNowMotionAttackData();
			int attack_id = GetNowMotionAttackID();
			ChangeMotionAfterAttackData( attack_id, attack_data, m_tgt_object );
		}
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// 通常のスキル
			m_skill_idx_req = 0;
			int sub_skill_count = 0;
			// 固定でアクティブスキルを利用する
			bool active = true;
			
			m_skill_idx_now = m_skill_idx_req;
			
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ];
			if( skill_data != null ) {
				ChangeMotionAfterAttackSkill( m_tgt_object_skill, skill_data, sub_skill_count, active );
			}
			m_tgt_object_skill = null;
		}
		
		// In the normal-attack branch the index is still -1 from ChangeMotionBefore, so
		// SetSkillVoice returns without playing anything.
		SetSkillVoice( m_skill_idx_now );

		m_skill_idx_req = -1;
	}

	/// <summary>
	/// Plays the skill's hero voice unless the index is -1, the slot is empty, or the voice id is
	/// NONE.
	/// </summary>
	private void SetSkillVoice( int skill_idx )
	{
		if( skill_idx == -1 ) {
			return;
		}

		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ skill_idx ];
		if( skill_data != null && skill_data.hero_voice_id != HERO_VOICE_ID.NONE ) {
			HeroUtil.PlayHeroVoice( m_hero_id, skill_data.hero_voice_id );
		}
	}

	/// <summary>
	/// Active use reads attack_id and passive use reads psv_atk_id; callers pass the same flag down
	/// a whole sub-skill chain.
	/// </summary>
	private static int GetSkillAttackID( ClHeroSkillData skill_data, bool active )
	{
		if( active ) {
			return skill_data.attack_id;
		}
		else {
			return skill_data.psv_atk_id;
		}
	}

	/// <summary>
	/// Applies the skill's attack data and then follows the sub_skill_id chain recursively. The
	/// chain is followed only while the current link has a nonzero attack id. The counter starts at
	/// 0, so at most the root plus 5 sub skills are applied, and a sixth link only logs a warning.
	/// </summary>
	private void ChangeMotionAfterAttackSkill(
		BtlObject tgt_object, ClHeroSkillData skill_data, int sub_skill_count, bool active )
	{
		int attack_id = GetSkillAttackID( skill_data, active );
		// 攻撃データインデックスを算出、格納
		if ( attack_id != 0 ) {
			AttackData attack_data = DataTableManager.GetData< AttackData >( attack_id );
			ChangeMotionAfterAttackData( attack_id, attack_data, tgt_object );

			// アタック終了
			if( skill_data.sub_skill_id != 0 ) {
				if ( sub_skill_count < 5 ) {
					sub_skill_count += 1;
					ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_data.sub_skill_id );
					ChangeMotionAfterAttackSkill( tgt_object, sub_skill_data, sub_skill_count, active );
				}
				else {
					BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
					return;
				}
			}
		}
	}

	/**
	 * 海面あたり判定処理修正
	 */
	public override void HitOcean() {
		base.HitOcean();

		// ★水切りや、海面の波紋を出した方がいいと思うの。
		if( m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY ) {		// 飛行型ではない
			SetEffectPlay( EFFECT_PLAY_SWIM_RIPPLE, 0.0f,  IsNoTimeStop(), false );
		}
	}

	/**
	 * ジャンプした時の処理
	 */
	public override void Jump() {
		base.Jump();
		
		if( m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY ) {		// 飛行型ではない
			// 海面エフェクト
			EndEffectPlay( EFFECT_PLAY_SWIM_RIPPLE );
		}
	}

	/**
	 * 現状の軸はパッシブスキル＞通常攻撃＞強制敵攻撃
	 */
	public override AttackData GetNowMotionAttackData() {		
		// Priority is passive attack, then normal attack motion, then skill motion; null is
		// returned for any other motion type.
		if ( m_psv_attack_id_now != 0 ) {
			return DataTableManager.GetData< AttackData >( m_psv_attack_id_now );
		}
		// 通常攻撃
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			return m_attack_data;
		}
		// スキル攻撃
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// Skill attacks always take slot 0 of the controller's skill attack data.
			return m_skill_controller.m_skill_attack_data[ 0 ];
		}
		return null;
	}

	/// <summary>
	/// Skill motions let the skill controller adjust the fly rotation; every other motion uses the
	/// base calculation.
	/// </summary>
	public override void CalcFlyAttackRotY( ref float rot_y ) {
		// スキル発動中であればスキルコンポ
		if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			m_skill_controller.CalcFlyAttackRotY( ref rot_y );
		}
		else {
			base.CalcFlyAttackRotY( ref rot_y );
		}
	}

	public override void SetFlyAttackRotY( BtlObject tgt_object ) {
		// With a target during a skill motion, the facing angle toward the target is computed
		// first, passed through the skill controller's adjustment, and applied as a Y-only
		// rotation.
		if ( tgt_object != null && m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// スキル発動中であればスキルコンポ
			float rot_y = BtlFunc.CalcTargetDeg( GetPosition(), tgt_object.GetPosition() );
			m_skill_controller.CalcFlyAttackRotY( ref rot_y );
			transform.rotation = Quaternion.Euler( 0.0f, rot_y, 0.0f );
		}
		else {
			base.SetFlyAttackRotY( tgt_object );
		}
	}

	/**
	 * 現在の攻撃IDを返す
	 */
	public override int GetNowMotionAttackID() {
		// Mirrors the priority of GetNowMotionAttackData, returning ids instead of data and 0 when
		// nothing matches.
		if ( m_psv_attack_id_now != 0 ) {
			return m_psv_attack_id_now;
		}
		// 通常攻撃
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			return m_cl_unit_type_data.attack_id;
		}
		// スキル攻撃
		else if( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			return m_skill_controller.m_soldier_skill_data[ 0 ].attack_id;
		}
		return 0;
	}

	/**
	 * スキルに応じて攻撃の当たり判定処理を上書きする
	 */
	public override void ExeCalcAttackHit() {
		// 主体がパッシブスキルの場合
		if ( m_psv_attack_id_now != 0 ) {
			// 戦闘用
			int sub_sill_count = 0;
			bool active = false;
			SubSkillAttackHit(
				m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ], sub_sill_count, active );
		}

		// スキルが主体の場合
		else if ( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.ATTACK ) {
			base.ExeCalcAttackHit();
		}
		else if ( m_motion_data.motion_atk_type == MOTION_ATTACK_TYPE.SKILL ) {
			// 戦闘用
			int sub_skill_count = 0;
			bool active = true;
			SubSkillAttackHit(
				m_skill_controller.m_soldier_skill_data[ m_skill_idx_now ], sub_skill_count, active );

		}
	}

	/// <summary>
	/// Runs hit calculation for the skill and each linked sub skill. Each level gets its own unique
	/// attack number, m_attack_uniq - sub_skill_count - 1; for example, with m_attack_uniq 10 the
	/// root uses 9, the first sub skill 8 and the second 7. A zero attack id skips the hit but
	/// still follows the chain, and a null link ends it.
	/// </summary>
	private void SubSkillAttackHit( ClHeroSkillData skill_data, int sub_skill_count, bool active )
	{
		if( skill_data == null ) {
			return;
		}
		int attack_id = GetSkillAttackID( skill_data, active );
		// 攻撃データインデックスを算出、格納
		if ( attack_id != 0 ) {
			AttackData attack_data = DataTableManager.GetData< AttackData >( attack_id );
			CalcAttackHit( m_tgt_object, attack_data, m_attack_uniq - sub_skill_count - 1, m_motion_timer );
		}
		if( skill_data.sub_skill_id != 0 ) {
			// The counter caps the chain at 5 sub skills after the root; a further link only logs
			// a warning.
			if ( sub_skill_count < 5 ) {
				ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_data.sub_skill_id );
				sub_skill_count += 1;
				SubSkillAttackHit( sub_skill_data, sub_skill_count, active );
			}
			else {
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	/// <summary>
	/// After the base preload, preloads projectile data for the active skill (slot 0, active) and
	/// then for every skill with a nonzero psv_atk_id (passive). Slot 0 can therefore be visited
	/// twice when it also has a passive attack.
	/// </summary>
	public override void SetLoadFly() {
		base.SetLoadFly();

		// 以下はスキルデータも先読みしておく
		int sub_skill_count = 0;
		bool active = true;
		SetLoadFlySkill( m_skill_controller.m_soldier_skill_data[ 0 ], sub_skill_count, active );
		
		// パッシブスキルを先にロードしておく
		for( int i = 0; i < m_skill_controller.m_soldier_skill_data.Length; ++i ) {
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ i ];
			if ( skill_data == null ) {
				continue;
			}
			if ( skill_data.psv_atk_id == 0 ) {
				continue;
			}
			sub_skill_count = 0;
			active = false;
			SetLoadFlySkill( skill_data, sub_skill_count, active );
		}
	}

	/// <summary>
	/// Registers each attack in the sub-skill chain with the fly manager for this side. It stops at
	/// a null skill, a zero attack id, or after 5 sub skills.
	/// </summary>
	private void SetLoadFlySkill( ClHeroSkillData skill_data, int sub_skill_count, bool active ) {
		if( skill_data == null ) {
			return;
		}
		int attack_id = GetSkillAttackID( skill_data, active );
		if ( attack_id == 0 ) {
			return;
		}
		AttackData attack_data = DataTableManager.GetData< AttackData > ( attack_id );
		BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID( attack_data, m_pl_idx );
		if( skill_data.sub_skill_id != 0 ) {
			if ( sub_skill_count < 5 ) {
				ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_data.sub_skill_id );
				sub_skill_count += 1;
				SetLoadFlySkill( sub_skill_data, sub_skill_count, active );
			}
			else {
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}


	/**
	 * 各キャラクタごとのモデル名を取得する
	 */
	public override string GetMdlName( int pl_idx ) {
		// Resolves the model name through the static overload, using this character's AD type and
		// awakening flag.
		return GetMdlName( m_cl_hero_data, GetMyAD(), pl_idx, m_awaken );
	}

	/**
	 * プレイヤーか敵かで差分がある場合、この関数をいじるように。
	 */
	public static string GetMdlName( ClHeroData cl_hero_data, AD_TYPE ad_type, int pl_idx, bool awaken ) {
		// All four parameters except the hero data are currently ignored; the name comes straight
		// from mdl_name.
		return cl_hero_data.mdl_name;
	}

	/**
	 * HPを表示するかどうか
	 */
	public override bool IsHPDisp() {
		// Heroes always report that their HP gauge is displayed.
		return true;
	}

	/**
	 * HPを表示させる
	 */
	public override void DamageHPDisp() {
		// sprite 種類
		SetDispSprite( BtlFunc.GetHPGaugeType( m_pl_idx, true ) );
	}
	
	/**
	 * ヒーローフラグの判定
	 */
	public override bool IsHero() {
		return true;
	}

	/// <summary>
	/// Name of the active skill in slot 0 from the base data skill list, or an empty string when
	/// that slot is empty.
	/// </summary>
	public string GetSkillName() {
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if ( skill_data == null ) {
			return string.Empty;
		}
		string skill_name = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ].name;
		return skill_name;
	}

	/// <summary>
	/// Same lookup as GetSkillName but for the explanation text.
	/// </summary>
	public string GetSkillExplanation() {
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if ( skill_data == null ) {
			return string.Empty;
		}

		string skill_explanation = BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ].explanation;
		return skill_explanation;
	}

	/// <summary>
	/// Returns a camera position pushed out from the character along the skill direction by the
	/// skill's reach. Line-type ranges measure from the attack range centre to the line end;
	/// gradient line types use a fixed 100; any other range type leaves the distance at 0, so the
	/// character position is returned unchanged.
	/// </summary>
	public Vector3 GetSkillReadyCameraPos() {
		ClHeroSkillData soldier_skill_data = m_skill_controller.GetActiveSkill();
		
		// スキルの攻撃レンジを求めて、カメラの距離を出す
		SKILL_ATTACK_RANGE_TYPE attack_range_type = soldier_skill_data.skill_range_type;
		float dist = 0.0f;
		if( attack_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT ||
			attack_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ ||
			attack_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE ) {
			// LINE系は攻撃位置を求め、端っこまでの距離を求める
			int attack_id = soldier_skill_data.attack_id;
			BtlObject tgt_object = null;
			// Ship skills take their target from the ship weapon's current attack target;
			// character skills use m_tgt_object_skill from SkillAttackRange.
			if( soldier_skill_data.ship_skill_attack_idx != -1 ) {
				Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
				ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( soldier_skill_data.ship_skill_attack_idx );
				if ( weapon_skill != null ) {
					tgt_object = weapon_skill.m_attack_target;
				}
			}
			else if( attack_id != 0 ) {
				tgt_object = m_tgt_object_skill;
			}
			Vector3 chara_pos	= GetPosition();
			float chara_rot_y	= GetRotY();
			AttackData attack_data = DataTableManager.GetData< AttackData > ( attack_id );

			AttackFlyData attack_fly_data;
			// Only the out parameter is used here; it supplies the fly data needed to find the
			// line end.
			BtlObject.IsFlyAttack( out attack_fly_data, attack_data );
			Vector3 attack_range_center = BtlObject.GetSkillAttackRangeCenterPos(
				tgt_object, attack_range_type, attack_data, chara_pos, chara_rot_y );
			
			Vector3 line_end_pos = CalcRangeLineEndPos( tgt_object, attack_fly_data, attack_range_center, chara_rot_y );
			Vector3 temp = line_end_pos - attack_range_center;
			dist = temp.magnitude;
		}
		else if( attack_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ ||
				 attack_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD ) {
			// ちょっと特殊。今は面積当たり前提になっているので、適当に
			dist = 100.0f;
		}
		Vector3 camera_pos = GetPosition();
		// The reach is clamped to 50, so the fixed 100 of gradient types also becomes 50. The
		// comment above names the camera value that must change together with this limit.
		if( dist > 0.0f ) {
			// 最大50[m] : その数値を変える時は、BtlCamera.csのGetSkillReadyLerpDistanceに書いてある数値をスキルカメラ確認後変更
			dist = Mathf.Clamp( dist, 0.0f, 50.0f );

			float dist_offset = dist;
			Vector3 v = BtlFunc.CalcOffsetXZ( GetSkillRotY(), dist_offset );
			camera_pos.x += v.z;
			camera_pos.z += v.x;
		}
		return camera_pos;
	}

	/**
	 * 各キャラクタごとのモデルパスを取得する
	 */
	public static string GetMdlPath( ClHeroData cl_hero_data, int pl_idx, bool awaken ) {
		// The AD type is read from the running battle, so this path helper needs an active BtlMain
		// even though it is static.
		AD_TYPE ad_type = BtlMain.GetBtlMain().GetADType( pl_idx );

		string mdl_name = GetMdlName( cl_hero_data, ad_type, pl_idx, awaken );

		// モデルパス
		string mdl_path = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";
		
		return mdl_path;
	}

	/**
	 * 各キャラクタごとの武器パスを取得する
	 */
	public static string GetBukiMdlPath( ClHeroData cl_hero_data, BUKI_TYPE buki_type ) {
		// Paths are built by concatenating the character model path, the weapon model id and
		// ".prefab"; any type other than RIGHT yields the left-hand path.
		string bk_path = string.Empty;

		// 右手
		if ( buki_type == BUKI_TYPE.RIGHT ) {
			bk_path = BtlDef.CHARA_MDL_PATH + cl_hero_data.buki_r_mdl_id + ".prefab";
		}
		// 左手
		else {
			bk_path = BtlDef.CHARA_MDL_PATH + cl_hero_data.buki_l_mdl_id + ".prefab";
		}
		return bk_path;
	}

	/// <summary>
	/// The awakening flag picks the AWOKEN or NORMAL texture variant, always at the M size.
	/// </summary>
	public static string GetTexPath( ClHeroData cl_hero_data, bool awaken ) {
		HeroAwakeningTypeDef type;

		if ( awaken ) {
			type = HeroAwakeningTypeDef.AWOKEN;
		} else {
			type = HeroAwakeningTypeDef.NORMAL;
		}

		// HeroUtilにならう
		string tex_path = HeroUtil.GetTexturePath(cl_hero_data.character_id, CharacterData.CHARA_TEX_SIZE.M_SIZE, type);

		return tex_path;
	}

	/// <summary>
	/// The motion set name comes from the unit type data and is wrapped in the motion set path and
	/// ".prefab".
	/// </summary>
	public static string GetMotionSetPath( ClUnitTypeData cl_unit_type_data ) {
		// モーションセットの名称が定義されていないと、動きがウニョウニョなので注意
		string set_path = BtlDef.MOTION_SET_PATH + cl_unit_type_data.motion_set + ".prefab";

		return set_path;
	}

	/**
	 * 各キャラクタで必要な読込パスを取得する
	 */
	public static void SetMotionSet(
		ClUnitTypeData cl_unit_type_data,
		GameObject mdl_obj ) {

		// Instantiates the motion set prefab only as a clip source; the clips are copied onto the
		// model's Animation component and the instance is destroyed afterwards.
		string set_path = GetMotionSetPath( cl_unit_type_data );
		GameObject prefab = ResourceLoader.Load(set_path) as GameObject;
		GameObject set_obj = SceneManager.Instantiate(prefab) as GameObject;

		Animation anim = set_obj.GetComponentInChildren< Animation >();
		
		// キャラアニメーションをすべて追加する
		
		for ( int i = 0 ; i < 23 ; ++i ) {
			BtlMotionData motion_data = DataTableManager.GetData< BtlMotionData >( i );
			
			AnimationClip clip = anim.GetClip( motion_data.name );
			
			if ( clip != null ) {
				mdl_obj.animation.AddClip( clip, motion_data.name );
			}
			else {
				BtlFunc.DEBUG_BREAK();
			}
		}
		
		// 破棄
		if ( TestDefine.TEST_MODE ) {
			// runtime内で呼び出す時は必須
			GameObject.DestroyImmediate( set_obj );
		}
		else {
			GameObject.Destroy( set_obj );
		}
	}
	
	/// <summary>
	/// Collects every asset path the hero needs before loading: model, texture, materials, motion
	/// set, normal-attack projectiles, active-skill projectiles with their sub skills, passive
	/// projectiles with their sub skills, and weapons. The list is not deduplicated.
	/// </summary>
	public static List< string > GetAssetPathAll(
		ClHeroData cl_hero_data, ClUnitTypeData cl_unit_type_data, int pl_idx, bool awaken ) {
		
		List< string > path_list = new List< string >();

		path_list.Add( GetMdlPath( cl_hero_data, pl_idx, awaken ) );
		path_list.Add( GetTexPath( cl_hero_data, awaken ) );

		path_list.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( cl_hero_data ) );

		path_list.Add( GetMotionSetPath( cl_unit_type_data ) );
		path_list.AddRange( FlyObject.GetFlyMdlPath( cl_unit_type_data.attack_id ) );
		
		// スキル
		SvHeroData sv_hero_data = BaseDataManager.GetBaseData().heroList[ cl_hero_data.key.id ];
		int skill_id = sv_hero_data.skill_data[ 0 ].skill_id;
		ClHeroSkillData skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_id );
		path_list.AddRange( FlyObject.GetFlyMdlPath( skill_data.attack_id ) );
		if( skill_data.sub_skill_id != 0 ) {
			int sub_skill_count = 0;
			bool active = true;
			ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_data.sub_skill_id );
			path_list.AddRange( GetAssetPathSubSkill( sub_skill_data, sub_skill_count, active ) );
		}
		// パッシブスキル
		for( int i = 0; i < sv_hero_data.skill_data.Length; ++i ) {
			int _skill_id = sv_hero_data.skill_data[ i ].skill_id;
			ClHeroSkillData psv_skill_data = DataTableManager.GetData< ClHeroSkillData >( _skill_id );
			if ( psv_skill_data == null ) {
				continue;
			}
			if ( psv_skill_data.psv_atk_id == 0 ) {
				continue;
			}
			path_list.AddRange( FlyObject.GetFlyMdlPath( psv_skill_data.psv_atk_id ) );
			if( psv_skill_data.sub_skill_id != 0 ) {
				int sub_skill_count = 0;
				bool psv_active = false;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( psv_skill_data.sub_skill_id );
				path_list.AddRange( GetAssetPathSubSkill( sub_skill_data, sub_skill_count, psv_active ) );
			}
		}

		// Uses the same "none" test as Load, so only weapons that will be instantiated are listed.
		if ( cl_hero_data.buki_r_mdl_id != "none" ) {
			path_list.Add( GetBukiMdlPath( cl_hero_data, BUKI_TYPE.RIGHT ) );
		}
		
		if ( cl_hero_data.buki_l_mdl_id != "none" ) {
			path_list.Add( GetBukiMdlPath( cl_hero_data, BUKI_TYPE.LEFT ) );
		}
		
		return path_list;
	}

	/// <summary>
	/// Adds this skill's projectile paths and recurses into its sub skill. The counter stops the
	/// recursion once it reaches 5, after logging a warning.
	/// </summary>
	public static List< string > GetAssetPathSubSkill( ClHeroSkillData skill_data, int sub_skill_count, bool active ) {
		// サブスキルの飛びパスを算出
		List< string > path_list = new List< string >();
		int attack_id = GetSkillAttackID( skill_data, active );
		path_list.AddRange( FlyObject.GetFlyMdlPath( attack_id ) );

		// さらにサブスキルがあるか
		if( skill_data.sub_skill_id != 0 ) {
			if ( sub_skill_count < 5 ) {
				sub_skill_count += 1;
				ClHeroSkillData sub_skill_data = DataTableManager.GetData< ClHeroSkillData >( skill_data.sub_skill_id );
				path_list.AddRange( GetAssetPathSubSkill( sub_skill_data, sub_skill_count, active ) );
			}
			else {
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return path_list;
			}
		}

		return path_list;
	}

	/// <summary>
	/// Shows or computes the active skill's range. Ship skills delegate to the ship weapon.
	/// Character skills search targets within the unit type's attack range and store the result in
	/// m_tgt_object_skill for ChangeMotionAfterAttack. On a fresh calculation (recalc false) the
	/// hero also turns to face that target.
	/// </summary>
	public void SkillAttackRange( bool recalc ) {
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];		// ココは固定
		if( skill_data == null ) {
			return;
		}
		int attack_id = skill_data.attack_id;
		if( skill_data.ship_skill_attack_idx != -1 ) {
			Ship ship = BtlMain.GetBtlMain().GetShip( m_pl_idx, m_my_ship_idx );
			ShipObjectWeaponSkill weapon_skill = ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );
			if( weapon_skill != null ) {
				weapon_skill.ShowSkillAttackRange( skill_data, recalc );
			}
		}
		else if( attack_id != 0 ) {
			TargetGetData tgt_data	= GetTargetGetData();
			tgt_data.search_range_out	= m_sv_unit_type_data.attack_range;
			m_tgt_object_skill = CalcSkillAttackRange( skill_data, attack_id, m_tgt_object, tgt_data, recalc );

			if( !recalc ) {
				if ( m_tgt_object_skill != null ) {
					float rot_y = BtlFunc.CalcTargetAngleXZ( m_tgt_object_skill.GetPosition(), GetPosition() );
					transform.rotation = Quaternion.Euler( 0.0f, rot_y, 0.0f );
				}
			}
		}
		
		// The hero is added as a skill camera object whenever slot 0 has skill data, even if
		// neither branch above ran.
		BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( gameObject );
	}

	public override void SetDefeatText( BtlObject atk_object ) {
		// キャラ
		BtlUI.Instance.defeatInfo.SetDefeatTextChara( atk_object, this );
	}

	/**
	 * 隊員によるキャラクタの強化
	 */
	public void SetHeroParamAddCrewParam() {
		// ３人分けるの面倒なので
		Ship ship = m_my_player.m_ship[ m_my_ship_idx ];
		SvShipAllData ship_all_data = ship.m_ship_all_data;
		SvSoldierTeamObj team_obj = ship_all_data.soldiers[ m_team_idx ];
		
		float rt_hp_rate = 0.0f;
		float rt_atk_rate = 0.0f;
		float rt_cannon_power_rate = 0.0f;
		float rt_cannon_interval_rate = 0.0f;
		
		// Each non-null crew member contributes all three of its skill ids to each of the four
		// rates. Example: two skills of effect 1 with param 10 give rt_hp_rate 0.2.
		for( int i = 0; i < team_obj.crew_list.Length; i++ ) {
			if ( team_obj.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = team_obj.crew_list[ i ];
				// 専門分の効果量を葉加算
				rt_hp_rate += GetCrewSpecialistRate( crew_data.skill1_id, 1 );
				rt_hp_rate += GetCrewSpecialistRate( crew_data.skill2_id, 1 );
				rt_hp_rate += GetCrewSpecialistRate( crew_data.skill3_id, 1 );
				rt_atk_rate += GetCrewSpecialistRate( crew_data.skill1_id, 2 );
				rt_atk_rate += GetCrewSpecialistRate( crew_data.skill2_id, 2 );
				rt_atk_rate += GetCrewSpecialistRate( crew_data.skill3_id, 2 );
				rt_cannon_power_rate += GetCrewSpecialistRate( crew_data.skill1_id, 3 );
				rt_cannon_power_rate += GetCrewSpecialistRate( crew_data.skill2_id, 3 );
				rt_cannon_power_rate += GetCrewSpecialistRate( crew_data.skill3_id, 3 );
				rt_cannon_interval_rate += GetCrewSpecialistRate( crew_data.skill1_id, 4 );
				rt_cannon_interval_rate += GetCrewSpecialistRate( crew_data.skill2_id, 4 );
				rt_cannon_interval_rate += GetCrewSpecialistRate( crew_data.skill3_id, 4 );
			}
		}
		// 一旦再計算前のステータスを反映させて
		int add_rt_hp = (int)( m_param.max_hp * rt_hp_rate );
		int add_rt_atk = (int)( m_param.atk * rt_atk_rate );
		int add_rt_cannon_atk = (int)( m_param.ship_atk_power * rt_cannon_power_rate );
		int add_rt_cannon_interval = (int)( m_param.ship_atk_speed * rt_cannon_interval_rate );
		
		m_param.max_hp += add_rt_hp;
		m_param.hp += add_rt_hp;
		m_param.atk += add_rt_atk;
		m_param.ship_atk_power += add_rt_cannon_atk;
		m_param.ship_atk_speed += add_rt_cannon_interval;
		
		// 専門分
		for( int i = 0; i < team_obj.crew_list.Length; i++ ) {
			if ( team_obj.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = team_obj.crew_list[ i ];
				if ( crew_data.skill1_id != 0 ) {
					SetCrewSpecialist( crew_data.skill1_id );
				}
				if ( crew_data.skill2_id != 0 ) {
					SetCrewSpecialist( crew_data.skill2_id );
				}
				if ( crew_data.skill3_id != 0 ) {
					SetCrewSpecialist( crew_data.skill3_id );
				}
			}
		}
		
		
		// 固定値分
		for( int i = 0; i < team_obj.crew_list.Length; i++ ) {
			if ( team_obj.crew_list[ i ] != null ) {
				SvUserCrewData crew_data = team_obj.crew_list[ i ];
				m_param.max_hp += crew_data.hp;
				m_param.hp += crew_data.hp;
				m_param.atk += crew_data.atk;
				// 艦砲の場合は艦自体をいじる
				m_param.ship_atk_power += crew_data.cannon_skill;
				m_param.ship_atk_speed += crew_data.cannon_interval;
			}
		}
	}

	/**
	 * 隊員による、専門加算
	 */
	private float GetCrewSpecialistRate( int crew_skill_id, int effect_id ) {
		SvCrewSkillData crew_skill_data = BaseDataManager.GetCrewSkillData( crew_skill_id );
		if ( crew_skill_data == null ) {
			// 効果なし
			return 0.0f;
		}
		
		float rate = 0.0f;
		if ( effect_id == crew_skill_data.effect_id ) {
			rate = crew_skill_data.effect_param * 0.01f;
		}
		return rate;
	}


	/// <summary>
	/// Adds effect_param / 100 to one passive parameter chosen by the skill's effect id. Ids 0 to 4
	/// and 15 change nothing here, and any id above 18 raises a warning and a debug break.
	/// </summary>
	private void SetCrewSpecialist( int crew_skill_id ) {
		SvCrewSkillData crew_skill_data = BaseDataManager.GetCrewSkillData( crew_skill_id );
		if ( crew_skill_data == null ) {
			// 効果なし
			return;
		}

		switch ( crew_skill_data.effect_id) {
		case 0:		// dammy
			break;
		case 1:		// dammy
			break;
		case 2:		// dammy
			break;
		case 3:		// dammy
			break;
		case 4:		// dammy
			break;
		case 5:
			m_passive_param.damage_ship_rate		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 6:
			m_passive_param.damage_chara_rate		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 7:
			m_passive_param.damage_monster_rate		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 8:
			m_passive_param.damage_cut_ship			+= crew_skill_data.effect_param * 0.01f;
			break;
		case 9:
			m_passive_param.damage_cut_chara		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 10:
			m_passive_param.damage_cut_monster		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 11:
			m_passive_param.skill_reload_rate		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 12:
			m_passive_param.move_speed_rate			+= crew_skill_data.effect_param * 0.01f;
			break;
		case 13:
			m_passive_param.swim_speed_rate			+= crew_skill_data.effect_param * 0.01f;
			break;
		case 14:
			m_passive_param.critical				+= crew_skill_data.effect_param * 0.01f;
			break;
		case 15:	// dammy
			break;
		case 16:
			m_passive_param.paralysis_resist		+= crew_skill_data.effect_param * 0.01f;
			break;
		case 17:
			m_passive_param.poison_resist			+= crew_skill_data.effect_param * 0.01f;
			break;
		case 18:
			m_passive_param.debuff_resist			+= crew_skill_data.effect_param * 0.01f;
			break;
		default:
			BtlFunc.DEBUG_WARNING( "子分スキルIDの新たな実装がされています。" );
			BtlFunc.DEBUG_BREAK();
			break;
		}
	}

	/// <summary>
	/// Adds the weapon models to the skill camera objects alongside whatever the base class
	/// registers.
	/// </summary>
	public override void SetSkillCameraObject() {
		base.SetSkillCameraObject();
		
		for( int i = 0; i < m_buki_mdl.Length; ++i ) {
			if( m_buki_mdl[ i ] != null ) {
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( m_buki_mdl[ i ].gameObject );
			}
		}
	}

	/// <summary>
	/// Both stop-clear getters read the active skill in slot 0 and return 0 when that slot is
	/// empty.
	/// </summary>
	public int GetActiveSkillStopClearFrame() {
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null ) {
			return skill_data.stop_clear_frame;
		}
		return 0;
	}
	
	public int GetActiveSkillStopClearDamageFrame() {
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null ) {
			return skill_data.stop_clear_damage_frame;
		}
		return 0;
	}

	/**
	 * スキルの前提条件をチェック
	 */
	public bool IsSkillConditionOK() {
		if ( !IsNotAiStop() ) {
			return false;
		}
		if ( m_motion_data.prio >= BTL_MOT_PRIO.DAMAGE ) {
			return false;
		}
		
		ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ 0 ];
		if( skill_data != null && skill_data.ship_skill_attack_idx != -1 ) {
			// 艦砲射撃の場合、前提は「艦に乗っている」場合にのみ発動ＯＫ
			if( m_pl_idx != m_ship_pl_idx || m_my_ship_idx != m_ship_idx ) {
				return false;
			}
			// 艦が倒されていない
			if( CheckShipDead( m_pl_idx, m_my_ship_idx ) ) {
				return false;
			}
		}
		return true;
	}

	/**
	 * 通常攻撃を行う時のモーションを行う
	 */
	public override void SetNormalAttackMotion() {
		// 条件を満たしている場合、通常攻撃をスキル攻撃に差し替える
		m_skill_idx_req = m_skill_controller.CalcPassiveSkillNormalAttackIDIdx();
		if ( m_skill_idx_req != -1 ) {
			ClHeroSkillData skill_data = m_skill_controller.m_soldier_skill_data[ m_skill_idx_req ];
			
			// A passive skill without an attack motion only raises a warning, but its attack id is
			// still requested below.
			if ( skill_data.psv_atk_motion != BTL_MOTION.NONE ) {
				SetNextMotion( skill_data.psv_atk_motion, true );
			}
			else {
				BtlFunc.DEBUG_WARNING( "パッシブスキルに攻撃モーションが設定されていません。SKILL_ID : " + skill_data.key.id );
				BtlFunc.DEBUG_BREAK();
			}
			
			m_psv_attack_id_req = skill_data.psv_atk_id;
		}
		else {
			SetNextMotion( BTL_MOTION.ATTACK_01, true );
		}
	}


	/**
	 * ボイスの現在再生数を減らす
	 */
	public void ExecVoiceWait() {
		// Decrements by the frame time only while positive, so the timer can end slightly below
		// zero but is never reduced further.
		if ( m_voice_wait_timer > 0.0f) {
			m_voice_wait_timer -= BtlFunc.GetFrameTime( false );
		}
	}


	public override float GetScale() {
		if ( m_motion_data != null ) {
			// Product of the hero scale, the current motion scale and MODEL_SCALING. Example: 1.2
			// * 1.0 * 0.75 = 0.9.
			return m_cl_hero_data.scale * m_motion_data.scale * MODEL_SCALING;
		}
		return m_cl_hero_data.scale * MODEL_SCALING;
	}
	
	public static bool IsAwokenHero( SvUserHeroData user_hero_data) {
		// The raw awakening_type is cast to the enum and checked by HeroUtil.
		return HeroUtil.IsAwoken( (HeroAwakeningTypeDef)user_hero_data.awakening_type );
	}
	
	public bool IsHighRarity() {
		return HeroUtil.IsHighRarity( m_unit_data.rarity );
	}

	/// <summary>
	/// Called from Setup; high-rarity heroes start the rarity star effect, with the time-stop flag
	/// from IsNoTimeStop.
	/// </summary>
	public void SetHighRarity() {
		if ( IsHighRarity() ) {
			SetEffectPlay(
				EFFECT_PLAY_UNIT_RARITY_STAR,
				0.0f,
				IsNoTimeStop(), false );
		}
	}
	

	public override ColorTypeDef GetColorType() {
		// The server color value is cast directly to the enum without a range check.
		return (ColorTypeDef)m_sv_hero_data.color;
	}
}
