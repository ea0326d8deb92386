/*
 * Builds and runs one facility mounted on a battle ship, and lists the assets that facilities need
 * before a battle loads. Load reads the facility's client and server table rows, creates a normal
 * and a broken model, and attaches one ShipObjectComponent per weapon, trap, ram, resource or
 * skill entry; Init then shows the normal model and prepares the per-frame state. Exec, Damage and
 * Dead pass each frame, each hit and the destruction on to every component in m_components. Hit
 * points feed the owning ship's HP through DamageOnShip, and the last hit records the killer on
 * the owner. The static GetAssetPath methods walk the same tables to gather prefab and fly-model
 * paths for preloading.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipObject : BtlObject {
	/// <summary>
	/// Model name passed to GetMdlPath for the broken state; it is loaded for every facility that
	/// has a normal model and is appended to both asset path lists.
	/// </summary>
	const string BROKEN_MDL	 = "_shipobj_broken_base_01_";

	/// <summary>
	/// Clip name that SetDamageEffect plays on each hit that deals more than zero damage;
	/// SetAnimation ignores it when the model has no such clip.
	/// </summary>
	const string OBJECT_DAMAGE_ANIM = "object_damage";

	/// <summary>
	/// Asset path that GetAssetPath adds first, so the shared damage animation is preloaded
	/// alongside every ship.
	/// </summary>
	const string COMMON_DAMGE_ANIM = "Assets/Download/Models/Animations/object_damage.anim";	// 船施設共通ダメージアニメ

	//---------------------------------------------------------
	public Ship							m_owner;				// 所属の戦艦　データを保存していない
	/// <summary>
	/// Filled by Load from the object table; most later methods read it without a null check, so
	/// Load must run first.
	/// </summary>
	public ClShipObjectData				m_cl_ship_obj_data;     // 見た目(施設仕様)用データ
	/// <summary>
	/// Level row picked by m_level; LoadModel reads its mdl name and the grid range getters read
	/// its footprint size.
	/// </summary>
	public ClShipObjectLevelData		m_cl_level_data;		// 見た目(施設仕様)レベル用データ
	/// <summary>
	/// Server level row giving hp, atk, add_ammo and the passive and support coefficients; it can
	/// be null when the lookup fails, which Load and Init tolerate.
	/// </summary>
	public SvShipObjectLevelData		m_sv_level_data;		// ゲームデータ（施設仕様）レベル用データ
	/// <summary>
	/// Never 0 after Load, because Load turns a level of 0 into 1.
	/// </summary>
	public int							m_level;				// 施設レベル

	//---------------------------------------------------------
	public CModelBase					m_model_base;			// ride sim : normal
	/// <summary>
	/// Created together with m_model_base; SwitchModelActive always gives it the opposite
	/// visibility.
	/// </summary>
	public CModelBase					m_model_base_b;			// ride sim : broken
	public int							m_ship_obj_id;			// 船施設ID
	public ShipObjectParam				m_param;				// パラメータ

	// 自動照準が効いている場合のモデルの回転角度
	public float						m_base_rot_y;

	// モデル直下の子供
	public GameObject					m_model_base_head;

	//---------------------------------------------------------
	public bool							m_has_weapon;			// 武装帆を持っているか

	//プレイヤー変更による船の再生成対応
	public AttackData					m_broken_attack_data	= null;

	// ObjectComponent
	public ShipObjectComponent[]		m_components;			// コンポーネントの一覧

	//---------------------------------------------------------
	protected Vector3[]					m_part_pos_offset;

	/// <summary>
	/// Read from define data in Init; until Init runs it stays 0, so the hero multiplier in
	/// CalcAttackParam works out to exactly 1.
	/// </summary>
	private float hero_cannon_atk_coefficient;

	//=========================================================
	// システム部分
	//=========================================================
	public ShipObject()
	{

	}

	// n基本施設かどうか
	public virtual bool IsBasicFacility
	{
		// Base facilities return false; subclasses can override this to mark themselves as basic
		// facilities.
		get { return false; }
	}

	//------------------------------------------------
	// ロード処理
	//------------------------------------------------
	public virtual void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
	{
		// A null owner is allowed here: players become null and the ship index becomes -1 before
		// everything is passed to the base Load.
		BtlPlayer my_player = owner == null ? null : owner.m_my_player;
		BtlPlayer en_player = owner == null ? null : owner.m_en_player;
		int ship_index = owner == null ? -1 : owner.m_index;

		BTL_OBJ_TYPE obj_type = BTL_OBJ_TYPE.SHIP_OBJ;

		// Facilities on a monster ship register as MONSTER objects rather than SHIP_OBJ.
		if ((owner != null) && (owner.IsMonster())) {
			obj_type = BTL_OBJ_TYPE.MONSTER;
		}

		base.Load (my_player, en_player, obj_type, pl_idx, ship_index, idx);

		m_owner				= owner;
		m_ship_obj_id		= ship_obj_id;

		/*
		--------------------------------
		データをテーブルからロード

		注意：ここでは自プレイヤーの場合はFriendを
			　敵プレイヤーの場合はEnemyからロードしている
			　（ロードするデータが違う）

		--------------------------------
		*/
		if (level == 0) {
			// A level of 0 is logged and replaced with 1 so that the level table lookups below
			// still get a valid key.
			BtlFunc.DEBUG_WARNING (string.Format (
				"施設のレベルが不正です.pl_idx:{0} ship_idx:{1} ship_object_id:{2}",
				pl_idx,
				((m_owner != null) ? m_owner.m_index : -1),
				ship_obj_id)
			);

			m_level = 1;
		} else {
			m_level				= level;
		}

		m_cl_ship_obj_data		= DataTableManager.GetData<ClShipObjectData>(m_ship_obj_id);

		m_cl_level_data			= DataTableManager.GetLevelData<ClShipObjectLevelData>(m_ship_obj_id, m_level);

		m_sv_level_data			= BaseDataManager.GetSvShipObjectLevelData(m_ship_obj_id, m_level);

		// m_param starts from Init's defaults; if the server level row is missing, those defaults
		// stay and only a warning is logged.
		m_param				= new ShipObjectParam ();
		m_param.Init();

		if (m_sv_level_data != null) {
			// データロード
			m_param.hp = m_sv_level_data.hp;

			// Max HP is taken from the starting HP, so a freshly loaded facility is always at full
			// health.
			m_param.max_hp	= m_param.hp;

			m_param.atk	= m_sv_level_data.atk;
		}
		else {
			// レベルデータロードに失敗
			BtlFunc.DEBUG_WARNING (string.Format (
				"施設のレベルデータが取得できませんでした.pl_idx:{0} ship_idx:{1} ship_object_id:{2}",
				pl_idx,
				((m_owner != null) ? m_owner.m_index : -1),
				ship_obj_id)
			);
		}

		/*
		--------------------------------
		モデルのロード
		--------------------------------
		*/
		// モデルロード
		LoadModel ();

		// ノードロード
		LoadNode ();

		// Order matters: LoadNode needs m_model_base from LoadModel, and the component setup must
		// come before Init, which walks m_components.
		LoadShipObjectComponent();

		/*
		--------------------------------
		MAST_OBJECTのみ備品データは入っている
		--------------------------------
		*/
		if ((mast_idx != -1) && (mast_yard_idx != -1)) {
			// Mast data is only set up when both mast and yard indices are given; passing -1 for
			// either leaves it untouched.
			m_obj_mast_data.Init();
			m_obj_mast_data.mast_state	= MAST_STATE.WAIT;
			m_obj_mast_data.mast_idx	= mast_idx;
			m_obj_mast_data.yard_idx	= mast_yard_idx;
		}

		//プレイヤー変更による船の再生成対応
		m_broken_attack_data = null;
		// The broken attack is registered with the fly manager during load, so its fly objects are
		// ready when Dead fires SetBrokenFly; outside a battle m_broken_attack_data stays null and
		// no fly is spawned.
		if(BtlMain.GetBtlMain() != null && m_cl_ship_obj_data.broken_atk != 0)
		{
			m_broken_attack_data = DataTableManager.GetData<AttackData>(m_cl_ship_obj_data.broken_atk);
			BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_broken_attack_data,m_pl_idx);
		}
		
		if(BtlMain.GetBtlMain() != null && BtlMain.GetBtlMain().m_sprite_manager != null)
		{
			// Subscribes the sprite manager's damage handler so Damage can raise damage labels
			// through eventDamaged.
			eventDamaged += BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.OnDamaged;
		}
	}

	// モデルのロード
	//---------------------------------------------
	protected virtual void LoadModel()
	{
		// No model name means neither the normal nor the broken model is created.
		if (string.IsNullOrEmpty (m_cl_level_data.mdl)) {
			return;
		}

		m_model_base	= new CModelBase ();
		m_model_base.Load (GetMdlPath (m_cl_level_data.mdl), transform);

		m_model_base_b	= new CModelBase ();
		m_model_base_b.Load (GetMdlPath (BROKEN_MDL), transform);
		// Both models start hidden; Init shows the normal one and Dead swaps to the broken one.
		SetActive (false);
	}

	// ノードのロード
	//----------------------------------------------
	protected virtual void LoadNode()
	{
		if (m_model_base != null &&
			m_model_base.m_mdl.transform.childCount > 0) {
			// The first child of the model root becomes the head that turns when the turn type is
			// HEAD.
			m_model_base_head 	= m_model_base.m_mdl.transform.GetChild (0).gameObject;
		}
	}

	/*-------------------------------------------
		データテーブルからの攻撃データのロード
	---------------------------------------------*/
	protected virtual void LoadShipObjectComponentWeapon()
	{
		// Weapon ids of 0 or below mean the facility has no main weapon.
		if (0 < m_cl_ship_obj_data.weapon_id) {
			ShipObjectWeapon comp = gameObject.AddComponent<ShipObjectWeapon> ();
			comp.SetWeaponID (m_cl_ship_obj_data.weapon_id);
		}
	}

	/*-------------------------------------------
		モデルの各キーノードに対してTransformを返す。
	-------------------------------------------*/
	public override Transform GetNodeTransform (BTL_NODE node)
	{
		// PRESET and model-less facilities use the base node lookup; every other node is resolved
		// on the loaded model.
		if (node == BTL_NODE.PRESET) {
			return base.GetNodeTransform (node);
		}
		else if (m_model_base == null) {
			return base.GetNodeTransform (node);
		}
		return m_model_base.GetNodeTransform (node);
	}

	// ShipObjectComponentの初期化
	//----------------------------------------------
	protected virtual void LoadShipObjectComponent()
	{
		// 武装
		LoadShipObjectComponentWeapon();

		// 資源施設
		if (-1 < (int)m_cl_ship_obj_data.resource_id) {
			// Resource, trap and ram ids are cast to int and treated as present when above -1, so
			// -1 is the "none" value.
			gameObject.AddComponent<ShipObjectResource> ();
		}

		// 罠
		if (-1 < (int)m_cl_ship_obj_data.trap_id) {
			gameObject.AddComponent<ShipObjectTrap> ();
		}

		// 船当たり
		if (-1 < (int)m_cl_ship_obj_data.ram_id) {
			gameObject.AddComponent<ShipObjectRam> ();
		}

		// 個別攻撃（スキル）
		for (int i = 0; i < m_cl_ship_obj_data.skill_weapon_id.Length; i++) {
			// Each positive entry in the skill id array gets its own component, so one facility
			// can carry several skill weapons.
			if (0 < m_cl_ship_obj_data.skill_weapon_id[i]) {
				ShipObjectWeaponSkill comp = gameObject.AddComponent<ShipObjectWeaponSkill> ();
				comp.SetWeaponID (m_cl_ship_obj_data.skill_weapon_id [i]);
			}
		}

		// 個別攻撃（パッシブ）
		for (int i = 0; i < m_cl_ship_obj_data.psv_skill_weapon_id.Length; i++) {
			if (0 < m_cl_ship_obj_data.psv_skill_weapon_id[i]) {
				ShipObjectWeaponSkillPsv comp = gameObject.AddComponent<ShipObjectWeaponSkillPsv> ();
				comp.SetWeaponID (m_cl_ship_obj_data.psv_skill_weapon_id [i]);
			}
		}

		// 攻撃からの終了イベント待ち
		m_components = GetComponents<ShipObjectComponent> ();
		foreach (ShipObjectComponent comp in m_components) {
			comp.Load ();
		}

		// パッシブ武器にコールバック追加
		SetPassiveSkillCallback();
	}

	// パッシブのコールバックを登録
	private void SetPassiveSkillCallback()
	{
		// Every weapon component receives the AttackShot of every passive component; with 2
		// weapons and 3 passives that makes 6 AddPassiveShot calls.
		foreach (ShipObjectComponent weapon in m_components) {
			if (weapon is ShipObjectWeapon) {
				ShipObjectWeapon weapon_obj = weapon as ShipObjectWeapon;
				if (weapon_obj != null) {
					foreach (ShipObjectComponent passive in m_components) {
						if (passive is ShipObjectWeaponSkillPsv) {
							ShipObjectWeaponSkillPsv passive_obj = passive as ShipObjectWeaponSkillPsv;
							if (passive_obj != null) {
								weapon_obj.AddPassiveShot( passive_obj.AttackShot );
							}
						}
					}
				}
			}
		}
	}

	// アクティブにする
	public virtual void Init(int ship_idx)
	{
		// Must follow Load, since it reads the table data and the components created there.
		base.Init ();

		// Shows the normal model and hides the broken one.
		SwitchModelActive(true);

		// どの戦艦に属しているのかのIDをセット
		m_ship_idx				= ship_idx;

		// 半径を設定
		m_radius				= m_cl_ship_obj_data.radius;

		// How long the HP gauge stays visible; SetDispSpriteBaseData copies it into each sprite
		// stock.
		m_hp_disp_time			= m_cl_ship_obj_data.hp_disp_time;

		// 自動照準適用のモデル回転度

		//モデルの回転が固定の場合があるので、
		//船施設の上下照準を利用する為にコンストラクト時にはその基準値を設定しない。

		m_base_rot_y			= GetRotY ();

		// Componentの初期化
		foreach (ShipObjectComponent comp in m_components) {
			// Components are initialized in the order GetComponents returned them.
			comp.Init (ship_idx);
		}

		//施設のY座標の算出
		m_part_pos_offset = new Vector3[(int)OBJ_PART_TYPE.MAX];
		// The part offset array is rebuilt on every Init; without a MeshRenderer its entries keep
		// their zero defaults, so every part then resolves to GetPosition.
		hero_cannon_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.HERO_CANNON_ATK_COEFFICIENT);
		
		if(m_model_base != null && m_model_base.m_mdl != null) {
			MeshRenderer mr = m_model_base.m_mdl.GetComponent<MeshRenderer>();
			if(mr != null) {
				m_part_pos_offset[(int)OBJ_PART_TYPE.BODY]		= Vector3.zero;
				// CENTER is the mesh bounds centre relative to the model position; HEAD is that
				// centre raised by the half height, so a centre at y 2 with extents.y 1.5 puts
				// HEAD at y 3.5.
				m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER]	= mr.bounds.center - GetPosition();
				m_part_pos_offset[(int)OBJ_PART_TYPE.HEAD]			= m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER];
				m_part_pos_offset[(int)OBJ_PART_TYPE.HEAD].y	+= mr.bounds.extents.y;
			}
		}

		// 武装を持っているかどうか
		m_has_weapon			= HasWeapon ();
		// Each initialized facility adds its level's add_ammo to the owner's cannon manager.
		if (m_sv_level_data != null) {
			AddCannonShot(m_sv_level_data.add_ammo);
		}


	}

	public override int GetEffectPlayStockMax()
	{
		// Caps effect stock at the ship-object limit instead of the base value.
		return BtlDef.EFF_STOCK_SHIP_OBJ_MAX;
	}

	/// <summary>
	/// Power is atk times the conversion rate; if the hero in assign slot 0 is alive, it is then
	/// multiplied by 1 plus the product of that hero's ship attack power, passive rate, conversion
	/// rate and the cannon coefficient, so a product of 0.2 raises power by 20%.
	/// </summary>
	public override void CalcAttackParam()
	{
		// 施設パワー
		m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;

		// 施設ボーナス
		m_attack_param.bonus = GetAttackBonus();

		//施設用戦艦強化
		if(m_owner != null && m_owner.AssignHeroes != null && m_owner.AssignHeroes.ContainsKey (0)) {
			CharaHero push_hero = m_owner.AssignHeroes[0];
			if(push_hero.IsLive()) {
				var power = 1.0f + (push_hero.m_param.ship_atk_power * push_hero.m_passive_param.add_ship_atk_rate) * BtlDef.SIM_PARAM_CHANGE_RATE * hero_cannon_atk_coefficient;
				m_attack_param.power *= power;
			}
		}
	}

	// アクティブの状態設定
	public void SetActive(bool flag)
	{
		// Sets both models to the same visibility, unlike SwitchModelActive, which makes them
		// opposite.
		if(m_model_base != null)
		{
			m_model_base.SetActive( flag );
		}

		if(m_model_base_b != null)
		{
			m_model_base_b.SetActive( flag );
		}
	}

	//表示サイズのモデルを切り替え
	public void SwitchModelActive(bool is_active)
	{
		SetNormalModelActive(is_active);
		SetBrokenModelActive(!is_active);
	}

	public virtual void SetNormalModelActive(bool is_active)
	{
		if (m_model_base != null) {
			m_model_base.SetActive (is_active);
		}
	}

	public virtual void SetBrokenModelActive(bool is_active)
	{
		if (m_model_base_b != null) {
			m_model_base_b.SetActive (is_active);
		}
	}

	// 生存判定
	public override bool IsLive()
	{
		// Alive means HP above 0; Damage clamps HP so it never stays negative.
		if (m_param.hp > 0) {
			return true;
		}
		return false;
	}

	//時限防御施設に対応するためにオーバーライド
	public override Vector3 GetPosition()
	{
		// Position and rotation follow the loaded model when there is one, because the model can
		// move apart from this object's transform.
		if (m_model_base != null && m_model_base.m_mdl != null) {
			return m_model_base.m_mdl.transform.position;
		} else {
			return base.transform.position;
		}
	}

	//時限防御施設に対応するためにオーバーライド
	public override Quaternion GetRotation()
	{
		if( m_model_base != null && m_model_base.m_mdl != null )
		{
			return m_model_base.m_mdl.transform.rotation;
		}
		else
		{
			return base.transform.rotation;
		}
	}

	public override float GetRadius()
	{
		return m_radius;
	}

	/// <summary>
	/// Relies on m_part_pos_offset from Init; calling it before Init hits a null array.
	/// </summary>
	public override Vector3 GetPartPos(OBJ_PART_TYPE OBJ_PART_TYPE)
	{
		return GetPosition() + m_part_pos_offset[(int)OBJ_PART_TYPE];
	}

	/// <summary>
	/// Lets callers run only the BtlObject frame logic, skipping the components.
	/// </summary>
	public void ExecBase()
	{
		base.Exec();
	}

	public override void Exec()
	{
		//-----------------------
		// 基本部分
		//-----------------------
		BtlFunc.PROFILE_START("SHIP OBJECT BASE", BtlFunc.PROFILE_LV_CLASS);
		// The base update runs every frame even for a destroyed facility; the component step below
		// runs only while the facility is alive and the battle is in BATTLE mode.
		ExecBase();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

		if (!IsLive ()) {
			return;
		}

		// プロダクトデモ実行中なら動作停止
		if (BtlMain.GetBtlMain ().m_mode == BATTLE_MODE.PRODUCT) {
			return;
		}

		// バトルモードでなければ動作停止
		if (BtlMain.GetBtlMain ().m_mode != BATTLE_MODE.BATTLE) {
			return;
		}

		//-----------------------
		// アタッチ部分
		//-----------------------
		BtlFunc.PROFILE_START("SHIP OBJECT ADD", BtlFunc.PROFILE_LV_CLASS);
		foreach (ShipObjectComponent comp in m_components) {
			comp.Exec ();
		}
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
	}

	// 攻撃を受けた
	//----------------------------------------------
	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y)
	{
		// Dead facilities, non-BATTLE modes and a pending stop-wait frame all ignore the hit
		// completely, with no sound or effect.
		if (!IsLive ()) {
			return;
		}

		// 通常モード以外はダメージなし
		if (BtlMain.GetBtlMain ().m_mode != BATTLE_MODE.BATTLE) {
			return;
		}

		// 攻撃の停止時間ならダメージなし
		if (BtlMain.GetBtlMain().m_stop_wait_frame > 0) {
			return;
		}

		// 攻撃を受けるSE
		if (attack_data.hit_se != "NONE") {
			SeManager.PlaySE (attack_data.hit_se);
		}

		// NO_HPじゃなければダメージを受ける
		if (m_cl_ship_obj_data.no_hp == 0) {

			int old_hp	= m_param.hp;
			// HP rate before the hit, in percent, used to detect the crossing of 50%.
			float old_hp_rate = (float)old_hp / GetMaxHP() * 100.0f;

			bool is_critical;

			// ダメージ量計算 クリティカルなら2倍のダメージ
			int damage	= BtlFunc.CalcDamagePoint (out is_critical, atk_object, this, hit_data);
			BtlMain.GetBtlMain().m_game_param.AddAttackDamage( atk_object, damage );

			// ダメージ値でHPを減算
			m_param.hp = SetHPDamage(old_hp, m_param.max_hp, damage);

			float hp_rate = ((float)m_param.hp / GetMaxHP() ) * 100.0f;
			// The half-broken effect fires only on the hit that crosses from above 50% to 50% or
			// less: with max 200, a hit of 30 from 120 (60%) to 90 (45%) triggers it, and later
			// hits from 90 do not.
			if( old_hp_rate > 50.0f && hp_rate <= 50.0f ) {
				if( m_cl_ship_obj_data.half_broken_eff != 0 ) {
					this.SetEffectPlay( m_cl_ship_obj_data.half_broken_eff, this.GetRotY(), atk_object.IsNoTimeStop(), false );
				}
			}

			// Negative HP is clamped to 0 before DamageOnShip, so the owner ship only loses what
			// the facility actually had left.
			if ( m_param.hp < 0 ) {
				m_param.hp = 0;
			}

			DamageOnShip(old_hp, m_param.hp, damage);

			if (m_param.hp <= 0) {

				// 死亡判定
				Dead (atk_object);

				// 船施設を攻撃した最後にトドメを刺したユニットを保存しておく(船を倒した賞金首の表情を反映)
				m_owner.m_last_atk_object	= atk_object;
			}

			// 攻撃を受けたときのエフェクトなど
			SetDamageEffect (atk_object, hit_data, damage, is_critical, huki_rot_y);

			// 攻撃を受けたときのSE
			SeManager.PlaySE (m_cl_ship_obj_data.hit_se);

			// HPゲージ
			if (BtlFunc.IsEnemy (m_pl_idx)) {
				// HP gauges are only shown for enemy-side facilities.
				SetDispSprite (BtlFunc.GetHPGaugeType (m_pl_idx, false));
			}

			foreach (ShipObjectComponent comp in m_components) {
				comp.Damage(atk_object, atk_type, attack_data, hit_data, attack_param, huki_rot_y);
			}

			//Damageイベントのハンドラが登録されていれば実行
			if(eventDamaged != null)
			{
				// The damage label type depends on the attacker's damage cut, the player type, the
				// damage and the critical flag; dmg_y from the table sets the label height.
				float damageCut = BtlFunc.CalcDamageCut(atk_object.m_obj_type, m_passive_param);

				DAMAGE_LABEL_TYPE labelType = GetDamageLabelType(atk_object, this, GetPlayerType(), damage, 1f, damageCut, is_critical);
				eventDamaged(this, damage, labelType, m_cl_ship_obj_data.dmg_y);
			}
		}

		// Status changes apply only if the facility survived this hit.
		if (IsLive()) {
			if (hit_data.status_change != 0) {
				SetStatusChange( hit_data.status_change, atk_object );
			}
		}

		//攻撃対象がクリティカルの時、ボスバトルゲージをクリティカル演出にする
		if(atk_object.IsNoTimeStop()) {
			BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
		}

		if (hit_data.yure > 0.0f) {
			// Shake and push go to the owner ship, scaled by the hit's yure and osi values; zero
			// or less skips them.
			m_owner.SetVeloShakePosPow (GetPosition (), hit_data.yure);
		}

		if (hit_data.osi > 0.0f) {
			m_owner.SetOsiPow (huki_rot_y, hit_data.osi);
		}

		// Unless the attack is flagged not_awake, the owner stops its boarding AI pause and starts
		// its defense counter against the attacker.
		if (attack_data.not_awake == 0) {
			// ビックリマーク
			m_owner.SetBoardingAIStopOff();
			// 防衛本能
			m_owner.SetDefenseCounter (atk_object, atk_type);
		}
	}

	// ダメージを受けたときのエフェクトを疎通
	private void SetDamageEffect(BtlObject atk_object, AttackHitData hit_data, int damage, bool is_critical, float huki_rot_y)
	{
		// The table damage effect and damage animation need damage above 0, while the critical and
		// per-hit effects below play even on 0 damage.
		if (damage > 0) {
			if (m_cl_ship_obj_data.damage_eff != 0) {
				SetEffectPlay( m_cl_ship_obj_data.damage_eff, GetRotY(), atk_object.IsNoTimeStop(), false );
			}

			// ダメージアニメーション
			SetAnimation(OBJECT_DAMAGE_ANIM);
		}

		if (is_critical) {
			if (m_cl_ship_obj_data.critical_eff != 0) {
				SetEffectPlay( m_cl_ship_obj_data.critical_eff, GetRotY(), atk_object.IsNoTimeStop(), false );
			}
		}
		else {
			// Non-critical hits play every non-zero entry of the hit's own effect list, turned to
			// huki_rot_y rather than the facility's rotation.
			for (int i = 0; i < hit_data.damage_eff_obj.Length; i++) {
				if (hit_data.damage_eff_obj [i] != 0) {
					SetEffectPlay( hit_data.damage_eff_obj [i], huki_rot_y, atk_object.IsNoTimeStop(), false );
				}
			}
		}
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="animation_name">Animation_name.</param>
	public virtual void SetAnimation(string animation_name)
	{
		// "none" means no animation.
		if (animation_name == "none") {
			return;
		}
		if (m_model_base != null && 
			m_model_base.m_mdl != null &&
			m_model_base.m_mdl.animation != null &&
			m_model_base.m_mdl.animation.GetClip(animation_name) != null) {
			// Rewinding to 0 before Play restarts the clip when a new hit lands while it is still
			// playing.
			m_model_base.m_mdl.animation[animation_name].time = 0f;
			m_model_base.m_mdl.animation.Play (animation_name);
		}
	}

	// 死んだとき
	//----------------------------------------------
	public virtual void Dead(BtlObject atk_object)
	{
		//モデルの無効化
		SwitchModelActive(false);

		// Swaps to the broken model first, then updates the owning ship's path grid at this
		// facility's position.
		UpdatePathGrid();

		// 半壊エフェクトの終了
		if( m_cl_ship_obj_data.half_broken_eff != 0 ) {
			this.EndEffectPlay(m_cl_ship_obj_data.half_broken_eff);
		}
		// 施設破壊エフェクト
		if (m_cl_ship_obj_data.broken_eff != 0) {
			this.SetEffectPlay( m_cl_ship_obj_data.broken_eff, GetRotY(), IsNoTimeStop(), false );
		}

		//破壊時SE
		SeManager.PlaySE(m_cl_ship_obj_data.dead_se);

		// ステータス変化情報があれば
		if (m_cl_ship_obj_data.status_change != 0) {
			// The status change from a destroyed facility is applied globally through player 0.
			BtlMain.GetBtlMain().m_player[0].SetGlobalStatusChange( m_cl_ship_obj_data.status_change, atk_object );
		}

		// 破壊による回復
		if(m_cl_ship_obj_data.recover_data != RECOVER_DATA.NONE && BtlFunc.IsEnemy(m_owner.m_pl_idx)) {

			// Recovery only happens when an enemy-side facility is destroyed; AMMO refills the
			// player's mothership cannons by val, while HP does nothing here.
			RecoverData fac_recover_data = DataTableManager.GetData<RecoverData>((int)m_cl_ship_obj_data.recover_data);
			
			switch(fac_recover_data.rc_type) {
			case RECOVER_TYPE.AMMO:
				BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().RecoverCannon((int)fac_recover_data.val);
				break;
			case RECOVER_TYPE.HP:
				break;
			}

			// 施設破壊バナー
			BtlUI.Instance.OnShipObjBroken(this);
		}

		// Spawns the broken attack's fly objects from this position and rotation.
		SetBrokenFly( m_cl_ship_obj_data.broken_atk, m_broken_attack_data, this.GetPosition(), this.GetRotY() );

		// コンポーネント内に処理がある場合には破棄を呼ぶ
		foreach (ShipObjectComponent comp in m_components) {
			// Each component gets ObjectDestroy so it can stop its own work.
			comp.ObjectDestroy();
		}
		//カーソルの解除
		BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark( this.gameObject );
		
		//状態異常マーカーの終了
		StopStatusChangeEffect();
		BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark( this.gameObject );
	}

	//NatsuPath
	public Ship getShipObject()
	{
		// Test mode returns null instead of reading the battle player tables.
		if(TestDefine.TEST_MODE)
		{
			return null;
		}
		return BtlMain.GetBtlMain().m_player[m_pl_idx].m_ship[m_ship_idx];
	}

	//NatsuPath
	public void UpdatePathGrid()
	{
		Ship ship = getShipObject();
		int w = GetGridRangeWidth();
		int h = GetGridRangeHeight();

		// Passes the facility's grid width and height around its position to the ship, with false
		// as the solidity flag.
		ship.UpdatePathGridSolidity(GetPosition(),w,h,false);
	}

	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id)
	{
		//座標
		Vector3 offset = Vector3.zero;
		// The HP gauge is raised by the table's hp_pos_y above the facility.
		offset.y += m_cl_ship_obj_data.hp_pos_y;
		sprite_stock.offset_pos	= offset;

		//表示時間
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

	public float GetRemainHPRate()
	{
		// Both values are floats, so a max HP of 0 yields NaN or infinity rather than an
		// exception.
		return GetHP () / GetMaxHP ();
	}

	// ID
	public override int GetID()
	{
		// Every facility reports ID 0.
		return 0;
	}

	public override Vector3 GetTargetCursorPos()
	{
		Vector3 offset = Vector3.zero;

		// Only the height is offset; x and z stay 0.
		offset.y += m_cl_ship_obj_data.tgt_cursor_pos_y;

		return offset;
	}

	public void Upgrade()
	{
		// Facilities without a model are not upgraded at all, and their level stays the same.
		if (m_model_base == null) {
			return;
		}

		// モデルの破棄
		if (m_model_base.m_mdl != null) {
			Destroy (m_model_base.m_mdl.gameObject);

			// The model is reloaded from a fixed prefab name under the facility model path, not
			// from the new level's data.
			m_model_base.Load (BtlDef.SHIPOBJ_MDL_PATH + "barrel00_test.prefab", transform);

			m_model_base.m_mdl.transform.localPosition	= Vector3.zero;
		}

		// レベル更新
		m_level++;

		// Only the client level row is re-read; m_sv_level_data and m_param keep their values.
		m_cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData> (m_ship_obj_id, m_level);
	}

	public void ShowAttackRange()
	{
		foreach (ShipObjectComponent comp in m_components) {
			if (comp is ShipObjectWeapon) { 
				ShipObjectWeapon weapon = comp as ShipObjectWeapon;

				// 入ってるとバグるので排除
				if ((weapon is ShipObjectWeaponSkill) || (weapon is ShipObjectWeaponSkillPsv)) {
					continue;
				}

				weapon.ShowAttackRange ();
			}
		}
	}

	// UI周り
	public ShipObjectWeapon GetMaxAttackRangeWeapon()
	{
		ShipObjectWeapon max_weapon = null;
		// Starting at float.MinValue means the first weapon always becomes the pick; the method
		// returns null when there is no weapon component.
		float max_range = float.MinValue;

		foreach (ShipObjectComponent comp in m_components) {
			if (comp is ShipObjectWeapon) { 
				ShipObjectWeapon weapon = comp as ShipObjectWeapon;

				float attack_range = weapon.GetAttackRange ();

				if (attack_range > max_range) {
					
					max_range = attack_range;

					max_weapon = weapon;
				}
				else if (attack_range == max_range) {
					// 当たり判定が同じだったので、敵プレイヤー拠点により近いものを採用する
					PLAYER_TYPE opposite = BtlFunc.GetOppositePlayerType (m_pl_idx);
					Vector3 pos = BtlMain.GetBtlMain ().GetBtlPlayer (opposite).InitPos ();
					float cur_dst		= (pos - max_weapon.transform.position).sqrMagnitude;
					float matched_dst	= (pos - weapon.transform.position).sqrMagnitude;

					if (cur_dst < matched_dst) {
						max_weapon	= weapon;
					}
				}
			}
		}

		return max_weapon;
	}

	// 攻撃できるターゲットが居るかどうか
	public bool ExistTarget()
	{
		// True as soon as any component reports a target, checked in component order.
		foreach (ShipObjectComponent comp in m_components) {
			if (comp.ExistTarget ()) {
				return true;
			}
		}
		return false;
	}

	public BtlObject FindTarget() {
		foreach (ShipObjectComponent comp in m_components) {
			// Returns the first non-null target in component order, so earlier components win.
			BtlObject bo = comp.FindTarget();
			if( bo != null ) {
				return bo;
			}
		}
		return null;
	}
	public BtlObject FindTargetSkill(){
		foreach (ShipObjectComponent comp in m_components) {
			if( comp == null ){
				continue;
			}
			// Only skill weapon components are asked; everything else is skipped.
			ShipObjectWeaponSkill skill = comp as ShipObjectWeaponSkill;
			if( skill == null ){
				continue;
			}
			BtlObject bo = skill.FindTarget();
			if( bo != null ){
				return bo;
			}
		}
		return null;
	}

	// 攻撃にヒットしたか
	//----------------------------------------------
	public override bool CheckAndSetDamageData(AttackData attack_data, AttackHitData hit_data, int attack_uniq)
	{
		// ダメージの無い対象
		if (m_cl_ship_obj_data.no_damage != 0) {
			// Facilities flagged no_damage never register a hit.
			return false;
		}

		// 親クラスの処理を呼びだす
		return base.CheckAndSetDamageData (attack_data, hit_data, attack_uniq);
	}

	/*-------------------------------------------
		攻撃の対象になるか
	---------------------------------------------*/
	public override bool IsAttackActionOK()
	{
		return true;
	}
	public override bool IsCounterOK()
	{
		// A no_tgt value of exactly 1 blocks counterattacks; other values allow them.
		if (m_cl_ship_obj_data.no_tgt == 1
		) {
			return false;
		}
		return true;
	}

	public bool HasWeapon()
	{
		foreach (ShipObjectComponent comp in m_components) {
			// A ram component also counts as a weapon here, so ram-only facilities report true.
			if (comp is ShipObjectWeapon) {
				return true;
			}
			
			if (comp is ShipObjectRam) {
				return true;
			}
		}
		return false;
	}

	public override bool IsHealTarget()
	{
		// Any missing HP makes the facility a heal target.
		int lost_hp = m_param.max_hp - m_param.hp;
		if (lost_hp > 0) {
			return true;
		}
		return false;
	}

	// 壊れモジュールのFly生成
	//----------------------------------------------
	private void SetBrokenFly(int attack_id, AttackData attack_data, Vector3 pos, float rot_y)
	{
		if (attack_data == null) {
			return;
		}

		// An attack with no fly array stops in the debugger and spawns nothing.
		if (attack_data.fly == null) {
			BtlFunc.DEBUG_BREAK();
			return;
		}

		//プレイヤー変更による船の再生成対応
		for(int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++) {
			// Checks ATTACK_FLY_ONE_MAX slots and skips zero entries, so the fly array must have
			// at least that many entries.
			if( attack_data.fly[i] != 0 ){
				BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(
					m_pl_idx,
					this,
					attack_id,
					attack_data.fly[i],
					pos,
					rot_y,
					false,
					null,
					null,
					Vector3.zero,
					Vector3.zero,
					0.0f
				);
			}
		}
	}

	// 船施設のモデルのプレハブパスを返す
	public static string GetMdlPath(string mdl_name)
	{
		// For a model name "abc" this returns SHIPOBJ_MDL_PATH followed by "abc.prefab".
		return string.Format ("{0}{1}.prefab", BtlDef.SHIPOBJ_MDL_PATH, mdl_name);
	}

	public static List<string> GetAssetPath(SvShipAllData ship_all_data, bool load_fly_mdl = true)
	{
		var prefabPath				= new List<string> ();
		
		//現在のレベルを取得
		var curLevel = (ship_all_data.level == 0) ? 1 : ship_all_data.level;

		//プレハブの生成
		prefabPath.Add(COMMON_DAMGE_ANIM);
		prefabPath.Add(BtlDef.SHIPOBJ_COMMON_MAT);

		// Base facilities are listed at the ship's level, while the per-facility entries below use
		// each facility's own level.
		ClShipLevelData cl_ship_level_data	= DataTableManager.GetLevelData<ClShipLevelData> (ship_all_data.ship_id, curLevel);

		//戦艦基本施設
		foreach (int i in cl_ship_level_data.base_obj) {
			if (i > 0) {
				prefabPath = GetShipObjectMdlPath(prefabPath, i, curLevel, load_fly_mdl);
			}
		}

		// 戦艦個別データ
		if (ship_all_data.objdata != null) {
			foreach (SvShipObjectOne one in ship_all_data.objdata) {
				var obj_id = one.obj_id;
				if (obj_id > 0) {
					var lvl			= one.level;
					prefabPath	= GetShipObjectMdlPath(prefabPath, obj_id, lvl, load_fly_mdl);
				}
			}
		}
		
		// 弾データ
		if (load_fly_mdl) {
			foreach (int id in cl_ship_level_data.cannon) {
				if (id > 0) {
					ClShipCannonData data = DataTableManager.GetData<ClShipCannonData> (id);
					prefabPath.AddRange (FlyObject.GetFlyMdlPath (data.attack_id));
				}
			}
		}

		//共通部分
		prefabPath.Add(GetMdlPath(BROKEN_MDL));
		
		// The list is not deduplicated, so a model shared by several facilities appears more than
		// once.
		return prefabPath;
	}

	public static List<string> GetAssetPathAllLevel(SvShipAllData ship_all_data, bool load_fly_mdl)
	{
		var prefabPath				= new List<string> ();
		
		//現在のレベルを取得
		var curLevel = (ship_all_data.level == 0) ? 1 : ship_all_data.level;

		// Walks every ship level from the current one up to SHIP_LEVEL_MAX and stops early at the
		// first level with no table row.
		for(int i = curLevel; i <= SimDef.SHIP_LEVEL_MAX; ++i) {

			//戦艦の呼びだし
			var cl_ship_level_data	= DataTableManager.GetLevelData<ClShipLevelData> (ship_all_data.ship_id, i);

			//Nullであった場合
			if (cl_ship_level_data == null) {
				break;
			}
		
			//戦艦基本施設
			foreach (int ship_obj_id in cl_ship_level_data.base_obj) {
				if (ship_obj_id > 0) {
					prefabPath = GetShipObjectMdlPath(prefabPath, ship_obj_id, i, load_fly_mdl);
				}
			}
			
			// 戦艦個別データ
			if (ship_all_data.objdata != null) {
				foreach (SvShipObjectOne one in ship_all_data.objdata) {
					var ship_obj_id = one.obj_id;
					if (ship_obj_id > 0) {
						
						// The number of server levels for this facility bounds the inner loop.
						var maxLevel		= BaseDataManager.GetSvShipObjectData(ship_obj_id).level.Length;
						
						// j runs from the stored level up to the level count minus one: with 5
						// levels and a stored level of 2 it lists levels 2, 3 and 4, and this
						// repeats for every ship level in the outer loop.
						for (int j = one.level; j < maxLevel; ++j) {

							//ShipObjectMdlPathの取得
							prefabPath	= GetShipObjectMdlPath(prefabPath, ship_obj_id, j, load_fly_mdl);
						}
					}
				}
			}
			
			// 弾データ
			if (load_fly_mdl) {
				foreach (int id in cl_ship_level_data.cannon) {
					if (id > 0) {
						ClShipCannonData data = DataTableManager.GetData<ClShipCannonData> (id);
						prefabPath.AddRange (FlyObject.GetFlyMdlPath (data.attack_id));
					}
				}
			}
		}

		//共通部分
		prefabPath.Add(GetMdlPath(BROKEN_MDL));
		
		return prefabPath;
	}

	// プレハブを返す
	public static List<string> GetShipObjectMdlPath( List<string> path_list, int obj_id, int level, bool load_fly_mdl )
	{
		// Adds to the list it is given and returns that same list, so callers can chain the calls.
		ClShipObjectLevelData data	= DataTableManager.GetLevelData<ClShipObjectLevelData> (obj_id, level);
		if (data != null) {
			string mdl	= data.mdl;
			if (!string.IsNullOrEmpty (mdl)) {
				path_list.Add (GetMdlPath (mdl));
			}
		}

		// 武装帆の弾モデル
		ClShipObjectData obj_data	= DataTableManager.GetData<ClShipObjectData> (obj_id);
		// Fly models for the weapon, trap, ram, skills, passives and the broken attack are only
		// added when load_fly_mdl is true.
		if (obj_data != null && load_fly_mdl) {

			/*-------------------------------------------
				武装
			---------------------------------------------*/
			if (0 < obj_data.weapon_id) {
				ShipObjectWeaponData weapon_data = DataTableManager.GetData<ShipObjectWeaponData> (obj_data.weapon_id);
				if (weapon_data.attack != 0) {
					path_list.AddRange(FlyObject.GetFlyMdlPath (weapon_data.attack));
				}
			}
			/*-------------------------------------------
				罠
			---------------------------------------------*/
			if (obj_data.trap_id != SHIP_OBJ_TRAP_ID.NONE) {
				ShipObjectTrapData trap_data = DataTableManager.GetData<ShipObjectTrapData> ((int)(obj_data.trap_id));
				if (trap_data.attack_id != 0) {
					path_list.AddRange (FlyObject.GetFlyMdlPath (trap_data.attack_id));
				}
			}
			/*-------------------------------------------
				当たり
			---------------------------------------------*/
			if (obj_data.ram_id != SHIP_OBJ_RAM_ID.NONE) {
				ShipObjectRamData ram_data	= DataTableManager.GetData<ShipObjectRamData> ((int)(obj_data.ram_id));
				if (ram_data.attack != 0) {
					path_list.AddRange (FlyObject.GetFlyMdlPath (ram_data.attack));
				}
			}
			/*-------------------------------------------
				アクティブ
			---------------------------------------------*/
			for (int i = 0; i < obj_data.skill_weapon_id.Length; i++) {
				if (obj_data.skill_weapon_id [i] > 0) {
					ShipObjectWeaponData data2 = DataTableManager.GetData<ShipObjectWeaponData> (obj_data.skill_weapon_id [i]);
					if (data2.attack != 0) {
						path_list.AddRange(FlyObject.GetFlyMdlPath (data2.attack));
					}
				}
			}
			/*-------------------------------------------
				パッシブ
			---------------------------------------------*/
			for (int i = 0; i < obj_data.psv_skill_weapon_id.Length; i++) {
				if (obj_data.psv_skill_weapon_id [i] > 0) {
					ShipObjectWeaponData data2	= DataTableManager.GetData<ShipObjectWeaponData> (obj_data.psv_skill_weapon_id [i]);
					if (data2.attack != 0) {
						path_list.AddRange(FlyObject.GetFlyMdlPath (data2.attack));
					}
				}
			}

			path_list.AddRange(FlyObject.GetFlyMdlPath(obj_data.broken_atk));
		}

		return path_list;
	}

	// 船施設のテクスチャファイルパス
	public static string GetShipObjctTexturePath(int obj_id, int obj_level)
	{
		// レベル調整(ロードに失敗したときに、文字列が生成される前に、クラッシュするバグを回避)
		int max_level = BaseDataManager.GetSvShipObjectData(obj_id).level.Length;
		// Clamping to 1 through the level count keeps the lookup in range: 0 becomes 1, and 9
		// becomes 5 when there are 5 levels.
		int clamped_level = Mathf.Clamp(obj_level, 1, max_level);

		ClShipObjectLevelData load_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id, clamped_level);
		string path	= BtlDef.SHIP_OBJECT_TEX_PATH + load_data.texture_name + ".png";
		return path;
	}

	// 船当たり施設かどうか
	public static bool IsRam(int obj_id)
	{
		ClShipObjectData data	= DataTableManager.GetData<ClShipObjectData>(obj_id);
		if (data != null)
		{
			// Ram ids above -1 count as a ram; a missing table row means false.
			return (int)data.ram_id > -1;
		}
		return false;
	}

	// ターゲットタイプ
	public override BTL_TGT_TYPE GetBtlTgtType()
	{
		// A forced target type overrides the default of ANY.
		if (m_force_tgt_type != BTL_TGT_TYPE.NONE) {
			return m_force_tgt_type;
		}
		return BTL_TGT_TYPE.ANY;
	}
	
	// AI 停止中
	public bool IsNotAiStop()
	{
		// True only when the player's AI is running and m_st_change_time[10] is 0 or below.
		if( m_my_player.m_ai_stop == false ) {
			if( m_st_change_time[10] <= 0.0f ) {
				return true;
			}
		}
		
		return false;
	}
	
	// スキル攻撃
	public void SetSkillAttack(int ship_skill_attack_idx, bool is_no_time_stop)
	{
		// An index of -1 means no skill attack and is ignored.
		if (ship_skill_attack_idx == -1) {
			return;
		}

		int weapon_id			= m_cl_ship_obj_data.skill_weapon_id [ship_skill_attack_idx];
		if (weapon_id > 0) {

			// 注意：コレが命令されたから止まっている対象にしたい
			if (is_no_time_stop)
			{
				// スキルの関係で一時的に時間を止めた
				// 年の為、先に設定しておかないと時間停止対象リストに登録されてないものとして、処理される場合があったので
				BtlMain.GetBtlMain().m_skill_manager.AddNoStopTimeObject(
					this,
					NO_TIME_STOP_TYPE.ALL
				);
			}

			// Every skill component whose weapon id matches gets the one-shot flag, not only the
			// first one found.
			foreach (ShipObjectComponent comp in m_components) {
				ShipObjectWeaponSkill weapon = comp as ShipObjectWeaponSkill;
				if (weapon != null) {
					if (weapon.m_weapon_id == weapon_id) {
						weapon.SetSkillAttackOneshot( true );
					}
				}
			}

		} else {
			BtlFunc.DEBUG_WARNING("船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。");
			BtlFunc.DEBUG_BREAK();
		}
	}
	
	// スキル効果を反映
	public void SetPassiveEffect()
	{
		// 施設のパッシブを適用
		foreach (SkillPassiveOneData pasive_one_data in m_cl_ship_obj_data.passive_data) {

			// ON・OFFなどの値の場合は、パワーは0
			if ((pasive_one_data.passive_type == PASSIVE_TYPE.NONE) &&
				(pasive_one_data.passive_status_change == 0)) {
				continue;
			}

			// レベル補正
			float value = pasive_one_data.passive_value * m_sv_level_data.passiveCoefficient;


			// 対象取得
			BtlObject[] targets	= BtlTargetSearch.SearchPassiveSkillBtlObject(pasive_one_data.passive_tgt, this);
			for (int j = 0; j < targets.Length; j++) {

				// The search may return null slots; these are skipped.
				if (targets[j] == null) {
					continue;
				}
				
				// パッシブのスキル効果設定
				if (pasive_one_data.passive_type != 0) {

					// 効果を適用
					targets[j].SetPassiveEffect(pasive_one_data.passive_type, value);

					// 効果アイコン追加
					BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(targets[j], pasive_one_data.passive_type, value);

					// ステータス変化バナー登録
					BtlUI.Instance.defeatInfo.RequestStatusChangeText(targets[j], pasive_one_data.passive_type, value, 1f);
				}

				// パッシブのステータス変化設定
				if (pasive_one_data.passive_status_change != 0) {
					targets[j].SetStatusChange( pasive_one_data.passive_status_change, this );
				}
			}
		}
	}
	
	// HP減少
	public override void ApplyPassiveEffect_HP()
	{
		float rate	= m_passive_param.add_hp_rate;	// 倍率
		float hp	= m_param.hp;
		
		// HP is scaled by the passive rate and rounded up, then max HP is set to that result: 101
		// HP at rate 1.2 gives 121.2, stored as 122, and a damaged facility's max HP becomes its
		// scaled current HP.
		hp	= hp * rate;						// 倍率分を設定
		
		m_param.hp	= Mathf.CeilToInt(hp);
		m_param.max_hp	= m_param.hp;
	}
	
	public int GetGridRangeWidth()
	{
		// Facilities on a FORT ship use a fixed grid size; all others use their level row's
		// footprint.
		if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT) {
			return BtlDef.FORT_OBJ_GRID_WIDTH;
		}
		return m_cl_level_data.grid_range_w;
	}
	public int GetGridRangeHeight()
	{
		if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT) {
			return BtlDef.FORT_OBJ_GRID_HEIGHT;
		}
		return m_cl_level_data.grid_range_h;
	}

	private void AddCannonShot(int add_ammo)
	{
		// Skips quietly when there is no owner or cannon manager.
		if (m_owner != null) {
			ShipCannonManager cannon_manager = m_owner.GetShipCannonManager();
			if(cannon_manager != null) {
				cannon_manager.RecoverCannon(add_ammo);
			}
		}
	}

	// スキル武器を持っているか
	public bool CheckWeaponSkill(int ship_skill_attack_idx)
	{
		// The index is used directly, so it must lie inside the skill id array; -1 is not guarded
		// here.
		int weapon_id			= m_cl_ship_obj_data.skill_weapon_id [ship_skill_attack_idx];
		if (weapon_id > 0) {
			return true;
		}
		return false;
	}

	// スキル武器のゲット
	public ShipObjectWeaponSkill GetShipObjectWeaponSkill(int ship_skill_attack_idx)
	{
		// Returns the first skill component with the matching weapon id, or null when none matches
		// or the id is not positive.
		int weapon_id			= m_cl_ship_obj_data.skill_weapon_id [ship_skill_attack_idx];
		if (weapon_id > 0) {
			foreach (ShipObjectComponent comp in m_components) {
				ShipObjectWeaponSkill weapon = comp as ShipObjectWeaponSkill;
				if (weapon != null) {
					if (weapon.m_weapon_id == weapon_id) {
						return weapon;
					}
				}
			}
		} else {
			BtlFunc.DEBUG_WARNING("船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。");
			BtlFunc.DEBUG_BREAK();
		}
		return null;
	}

	public BtlObject GetTargetObject()
	{
		BtlObject ret_val	= null;

		// Takes the first weapon component's current target, which can itself be null; later
		// weapons are not checked.
		foreach (ShipObjectComponent comp in m_components) {
			if (comp is ShipObjectWeapon) {
				ShipObjectWeapon com	= comp as ShipObjectWeapon;
				if (com != null) {
					ret_val	= com.m_attack_target;
					break;
				}
			}
		}

		return ret_val;
	}

	//----------------------------------
	// ターゲット選択フラグ
	//----------------------------------
	// 選択しない対象
	//----------------------------------
	public override bool GetNoTgtFlag()
	{
		// The same no_tgt == 1 test that IsCounterOK uses.
		return m_cl_ship_obj_data.no_tgt == 1;
	}

	/// <summary>
	/// ターゲットタイプから判定（サルベージ拾用とターゲットタイプ:ANY用の関数）
	/// </summary>
	///<param name="search_obj">探索者</param>
	///<param name="tgt_type">ターゲット候補</param>
	/// <returns>対象にするか</returns>
	public override bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		//現在もNatsuPathでも利用される
		//定数テーブルはアクセスが遅いため事前に参照しメンバに登録する


		/*-------------------------------------------
			addshipobjectからのフラグ
		---------------------------------------------*/
		SHIP_OBJ_TYPE no_tgt = m_cl_ship_obj_data.ship_obj_type;

		/*-------------------------------------------
			施設として役目を担っているか
		---------------------------------------------*/
		var obj_type_sim = m_cl_ship_obj_data.ship_obj_facility;

		/*-------------------------------------------
			何でターゲッティングするか
		---------------------------------------------*/
		var mode = m_cl_ship_obj_data.move_type;
		
		/*-------------------------------------------
			施設タイプ取得
		---------------------------------------------*/
		if ((mode == BTL_MOVE_TYPE.FLY) &&
			(atk_type == ATK_TYPE.NONE)){
			return false;
		}
		
		/*-------------------------------------------
			施設タイプ取得
		---------------------------------------------*/
		if (tgt_type == BTL_TGT_TYPE.HEAL ||
			tgt_type == BTL_TGT_TYPE.HEAL_SHIP) {
			// Heal searches match only damaged facilities other than the searcher; otherwise they
			// fall through to the ship type comparison at the end.
			if (search_obj != this && IsHealTarget()) {
				return true;
			}
		} else if (
			(tgt_type == BTL_TGT_TYPE.ANY) ||
			(tgt_type == BTL_TGT_TYPE.SHIP_OBJECT)){
			return true;
		} else if (
			(tgt_type == BTL_TGT_TYPE.WEAPON) &&
			(no_tgt == SHIP_OBJ_TYPE.NONE)){

			return true;

		} else if (
			(tgt_type == BTL_TGT_TYPE.MAST) &&
			(
				(obj_type_sim == SHIP_OBJ_FACILITY.MAST_MAIN)||
				(obj_type_sim == SHIP_OBJ_FACILITY.MAST_SUB)
				)){
			return true;

		/*-------------------------------------------
			資源施設
		---------------------------------------------*/

		} else if (
			(tgt_type == BTL_TGT_TYPE.RESOURCE) &&
			(no_tgt == SHIP_OBJ_TYPE.RESOURCE)){
				
			return true;
		
		}

		/*-------------------------------------------
			Flyは最初からターゲット外している
			ANYに○が付いている限り無視しても良い
		---------------------------------------------*/
		else if (
			(tgt_type == BTL_TGT_TYPE.FLY)){

			
			//空対象の時はフラグが＊付きかどうか
			//もちろん＊はターゲットになってしまう。
			//このメモはFlyが強制的に対象にされているとき用
			//本来は必要が無いが（ここの処理とMASTで飛べるのとで必要がない）
			//安心の為
		}
		
		/*-------------------------------------------
			パイレーツ以外の船でじゃなければ終了
		---------------------------------------------*/
		var ship_type_sim = m_owner.GetShipType();
		// The last chance compares strings: the prefix "BTL_SHIP_TYPE_" plus the owner's ship type
		// name must equal the target type's name, so a ship type string "FORT" matches a target
		// type string "BTL_SHIP_TYPE_FORT".
		string ret	= "BTL_SHIP_TYPE_" + BtlFunc.GetBtlShipTypeString(ship_type_sim);
		
		if (BtlFunc.GetBtlTgtTypeString(tgt_type) == ret) {
			return true;
		}
		return false;
	}

	// 船施設がダメージを受けた
	//----------------------------------------------
	public virtual void DamageOnShip(int old_hp, int new_hp, int damage)
	{
		if (m_cl_ship_obj_data.no_hp == 0) {
			// Only ships that are attack targets pass facility damage on, and they lose the actual
			// HP change, so 50 damage on a facility with 20 HP costs the ship 20.
			if (m_owner.IsAtkTarget()) {
				int delta = old_hp - new_hp;
				BtlMain.GetBtlMain().GetShip(m_pl_idx, m_ship_idx).ChangeHP(-delta);
			}
		}
	}

	public override ATK_TYPE GetAttackType()
	{
		return m_cl_ship_obj_data.atk_type;
	}

	public virtual void ChangeMuzzleDirection(float rot_y)
	{
		// The 90 degree offset turns the requested direction into model space; GetMuzzleDirection
		// adds it back.
		rot_y -= 90.0f;

		// ALL turns the whole facility, HEAD turns only the head child, and other turn types
		// ignore the request.
		switch (m_cl_ship_obj_data.ship_obj_turn_type) {
		case SHIP_OBJ_TURN_TYPE.ALL:
			transform.rotation	= Quaternion.Euler (0.0f, rot_y, 0.0f);
			break;

		case SHIP_OBJ_TURN_TYPE.HEAD:
			if (m_model_base_head != null) {
				m_model_base_head.transform.rotation	= Quaternion.Euler (0.0f, rot_y, 0.0f);
			}
			break;
		}
	}

	public virtual float GetMuzzleDirection()
	{
		float rot_y	= 0.0f;

		switch (m_cl_ship_obj_data.ship_obj_turn_type) {
		case SHIP_OBJ_TURN_TYPE.ALL:
			rot_y	= transform.rotation.eulerAngles.y;
			break;

		case SHIP_OBJ_TURN_TYPE.HEAD:
			if (m_model_base_head != null) {
				rot_y	= m_model_base_head.transform.rotation.eulerAngles.y;
			}
			break;
		}

		// Reading back adds 90, so a request of 30 is stored as -60, read as 300 and returned as
		// 390, the same direction as 30.
		rot_y += 90.0f;

		return rot_y;
	}

	public override float GetSkillRotY()
	{
		return GetMuzzleDirection ();
	}

	// ビルマゲドンゲージのパワー算出に使用するパワー（この船施設の攻撃パワー）
	public override float GetPercentPower()
	{
		// Attack power converted by both rates.
		return m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE * BtlDef.PERCENT_DAMAGE_RATE;
	}

	public override ColorTypeDef GetColorType()
	{
		// The facility takes its owner's color type.
		return (ColorTypeDef)m_owner.GetColorType();
	}

	/// <summary>
	/// 諦めムードの顔に変更
	/// </summary>
	public void SetEnemyGiveup() {

		// Only food and gold resource ships replay the damage effect when the enemy gives up.
		if (m_owner.GetShipType () == BTL_SHIP_TYPE.RESOURCE_FOOD	||
			m_owner.GetShipType () == BTL_SHIP_TYPE.RESOURCE_GOLD) {
			if (m_cl_ship_obj_data.damage_eff != 0) {
				SetEffectPlay(m_cl_ship_obj_data.damage_eff, GetRotY(), false, false);
			}

		}
	}

	// ステータス変化コーフィシエント取得
	public override float GetStatusChangeCoef()
	{
		// Reads the server level row directly, so it needs a successful level lookup in Load.
		return m_sv_level_data.supportCoefficient;
	}
}
