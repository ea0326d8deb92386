/*
 * Decides, for a hero the game drives, when to trigger its first skill by itself. Exec runs the
 * checks in order and stops at the first that fails: the owner, AI type and skill data must exist,
 * then a wait timer must expire and a random roll pass, then the skill controller must be ready,
 * and finally a target must lie within the skill's reach. The AI type indexes two parallel tables
 * giving the roll chance in percent and the wait between rolls. Init must run before Exec, because
 * it caches the attack and skill data that every check reads.
 */
using System;

using UnityEngine;

[Serializable]
public class CharaSkillAI
{
	const float RECALC_TIME = 1.0f;

	public CharaHero			m_owner;
	public SKILL_AI_TYPE		m_skill_ai_type;			// スキルAIの種類
	public float				m_wait_time;				// 待機時間
	public float				m_recalc_time;				// 再計算時間
	/// <summary>
	/// Indexed by the integer value of SKILL_AI_TYPE; index 0, used for NONE, has a 0% chance.
	/// </summary>
	private static int[]		s_skill_prob		= { 0, 100, 50, 30};		// スキルAIの確率 100%, 50%, 30%
	/// <summary>
	/// Read in the same units GetFrameTime subtracts, and paired entry for entry with s_skill_prob.
	/// </summary>
	private static int[]		s_skill_wait_time	= { 100, 1, 5, 5};			// スキルAIの再計算時間
	private AttackData			m_attack_data;
	private ClHeroSkillData		m_skill_data;
	private int					m_skill_type_idx;
	private BtlObject			m_tgt_object_skill;

	public void Init( CharaHero owner)
	{
		m_owner				= owner;

		m_recalc_time		= 0;
		m_wait_time			= 0;
		m_tgt_object_skill	= null;
		SetAIType( SKILL_AI_TYPE.NONE);

		// With no owner, the cached data stays as before and Exec returns at once.
		if ( m_owner == null ) { return; }

		m_attack_data			= m_owner.m_skill_controller.m_skill_attack_data[0];
		m_skill_data			= m_owner.m_skill_controller.m_soldier_skill_data[0];
	}

	public void SetAIType( SKILL_AI_TYPE skill_ai_type)
	{
		m_skill_ai_type	= skill_ai_type;
		m_skill_type_idx = (int)skill_ai_type;
		// Out-of-range types fall back to the last table entry so the lookups in IsSkillAIReadyOK
		// stay within both arrays.
		if ( m_skill_type_idx >= s_skill_prob.Length || m_skill_type_idx >= s_skill_wait_time.Length || s_skill_prob.Length != s_skill_wait_time.Length)
		{
			// 万が一データがおかしい時用
			m_skill_type_idx	= s_skill_prob.Length - 1;
			BtlFunc.DEBUG_WARNING( "スキルAIタイプの指定がおかしい" + m_skill_type_idx);
			BtlFunc.DEBUG_BREAK();
		}
	}

	public void Exec()
	{
		if ( m_owner == null ) { return; }

		if ( m_skill_ai_type == SKILL_AI_TYPE.NONE ) { return;}		// 無い
		if ( m_attack_data == null ) { return;}
		if ( m_skill_data == null ) { return;}

		// 発動可能かどうか確認
		if ( !IsSkillAIReadyOK() ) return;

		// スキルが発動出来そうか確認
		if ( !IsSkillPlayOK()) return;

		// スキル射程チェック
		if ( !IsSkillTargetInArea( ref m_tgt_object_skill) ) return;

		// スキル発動
		SetSkill();
	}

	// スキル発動可能かどうか
	bool IsSkillAIReadyOK()
	{
		// A roll happens only after the timer has gone below zero, and the timer resets whether or
		// not the roll passes. For example, type index 2 gives one 50% roll every 5 time units.
		// After Init sets the timer to 0, the first call only decrements it, so the first roll
		// comes on the second call.
		if (m_wait_time < 0 ) {
			m_wait_time = s_skill_wait_time[ m_skill_type_idx];
			// 確率処理
			var rand = BtlFunc.BTL_RAND_I() % 100;
			if ( rand < s_skill_prob[ m_skill_type_idx]) {
				return true;
			}
			else {
				return false;
			}
		}
		else {
			m_wait_time -= BtlFunc.GetFrameTime();
		}

		return false;
	}

	// スキル発動条件が満たされているかどうか
	bool IsSkillPlayOK()
	{
		// スキル管理クラスのスキル発動条件を行う
		return m_owner.m_skill_controller.IsSkillReady();
	}

	// スキルタゲット射程チェック
	bool IsSkillTargetInArea( ref BtlObject tgt_object_skill)
	{
		// 射程取得
		float			range_radius = 0f;
		// The height limits are filled by GetSkillTargetRange but are not part of the in-range
		// test below.
		float			range_h_min = 0f;
		float			range_h_max = 0f;
		GetSkillTargetRange( out range_radius, out range_h_min, out range_h_max);

		// スキル用ターゲット取得
		BtlObject		skill_tgt_object = GetSkillTarget( range_radius);
		if ( skill_tgt_object == null)
		{
			// ターゲットが居なくても OKなのはスマイル
			if ( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.NONE) return true;
			return false;
		}
		tgt_object_skill = skill_tgt_object;

		// 射程内かどうか
		float	tgt_radius = skill_tgt_object.GetRadius();
		// Reach is extended by the target's radius and compared in squared XZ distance. For
		// example, a range of 3 and a target radius of 1 give 16; a target offset by 3 and 2 gives
		// 13, which is in range.
		range_radius += tgt_radius;
		float	range_2d_squ = range_radius * range_radius;
		Vector3	tgt_pos = skill_tgt_object.GetPosition();
		Vector3	my_pos = m_owner.GetPosition();
		float	diff_x = tgt_pos.x - my_pos.x;
		float	diff_z = tgt_pos.z - my_pos.z;
		float	dist_squ = diff_x*diff_x + diff_z*diff_z;
		if ( dist_squ < range_2d_squ) return true;

		return false;
	}

	// スキル射程取得
	void	GetSkillTargetRange( out float range_radius, out float range_h_min, out float range_h_max)
	{
		// Target types other than the four range types keep float.MaxValue, so any target found
		// passes the distance test.
		range_radius		= float.MaxValue;
		range_h_min		= -1000f;
		range_h_max		= 1000f;

		if ( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE ||
		m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_MIKATA) {
			// 命中判定の最大値を取得
			GetMaxHitRange( out range_radius, out range_h_min, out range_h_max, m_attack_data);
		}
		else if ( m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE ||
				m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_MIKATA) {
			// 攻撃範囲の最大値を取得する
			AttackFlyData	fly_data;
			bool			is_fly_attack = BtlObject.IsFlyAttack( out fly_data, m_attack_data);

			// 通常のレンジから
			range_radius = m_owner.m_sv_unit_type_data.attack_range;

			// 着弾からのレンジを加算して大き目のものに
			if (is_fly_attack==true)
			{
				BtlObject.GetFlyRange( ref range_radius, ref range_h_min, ref range_h_max, fly_data);
			}
		}
	}

	// スキルのターゲット取得
	BtlObject	GetSkillTarget( float max_range)
	{
		BtlObject		out_obj = null;

		// The plain range types reuse the hero's current target; the friendly types search around
		// the hero; the cannon type searches from the ship weapon.
		if (m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE ||
			m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE)
		{
			// 通常ターゲットを入れる
			out_obj = m_owner.m_tgt_object;
		}
		else if (m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.HIT_RANGE_MIKATA ||
				m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.ATTACK_RANGE_MIKATA)
		{
			// 命中判定範囲内の味方
			Vector3		my_pos = m_owner.GetPosition();
			float		atk_range = m_owner.GetAttackRange();

			TargetGetData target_get_data = m_owner.GetTargetGetData();
			target_get_data.search_range_out	= m_owner.m_sv_unit_type_data.attack_range;

			// The search uses the hero's attack range and skill facing, and may update
			// m_owner.m_tgt_object through the ref argument.
			BtlObject[]	atk_range_enemys = m_owner.SearchAttackRangeBtlObject(ref m_owner.m_tgt_object, m_skill_data, target_get_data, m_attack_data, my_pos, m_owner.GetSkillRotY(), atk_range);
			m_recalc_time	= RECALC_TIME;

			out_obj			= FindNearestSkillTarget( my_pos, atk_range_enemys);

		}
		else if (m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.NONE)
		{
			// ターゲット(居ないことにしてある)を入れる
			out_obj = m_owner.m_tgt_object;
		}
		else if (m_skill_data.ai_target_type == SKILL_AI_TARGET_TYPE.CANNON_TARGET)
		{
			// 自船の砲台射程内にいる敵
			Ship	parent_ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx);
			ShipObjectWeaponSkill ship_skill = parent_ship.GetShipObjectWeaponSkill( m_skill_data.ship_skill_attack_idx);

			// When the ship has no weapon skill at that index, the result stays null and the skill
			// is not fired.
			if ( ship_skill != null)
			{
				ShipObject	owner_ship = ship_skill.m_ship_obj;
				Vector3		my_pos = owner_ship.GetPosition();
				float		atk_range = ship_skill.GetAttackRange();

				TargetGetData target_get_data = ship_skill.GetTargetGetData( false);
				target_get_data.search_range_out	= atk_range;

				AttackData	cannon_attack_data = DataTableManager.GetData<AttackData>( ship_skill.m_wepn_data.attack);

				// Searched from the weapon's ship object with the cannon's own attack data and
				// range, not the hero's.
				BtlObject[]	atk_range_enemys = owner_ship.SearchAttackRangeBtlObject(ref ship_skill.m_attack_target, m_skill_data, target_get_data, cannon_attack_data, my_pos, owner_ship.GetSkillRotY(), atk_range);
				m_recalc_time	= RECALC_TIME;

				out_obj	= FindNearestSkillTarget( my_pos, atk_range_enemys);
			}
		}
		return out_obj;
	}

	// もっとも近いターゲットを探す
	BtlObject	FindNearestSkillTarget( Vector3 my_pos, BtlObject[] tgt_list)
	{
		// Chooses the nearest non-null entry by squared XZ distance; strict comparison keeps the
		// first of equal distances, and an empty list gives null.
		BtlObject	min_dist_obj = null;
		float		min_dist_squ = float.MaxValue;

		for ( int i = 0; i < tgt_list.Length; i++)
		{
			if ( tgt_list[i] == null) continue;

			Vector3		tgt_pos = tgt_list[i].GetPosition();
			float		diff_x = tgt_pos.x - my_pos.x;
			float		diff_z = tgt_pos.z - my_pos.z;
			float		dist_squ = diff_x*diff_x + diff_z*diff_z;

			if ( min_dist_squ > dist_squ)
			{
				min_dist_obj = tgt_list[i];
				min_dist_squ = dist_squ;
			}
		}

		return min_dist_obj;
	}

	// 指定AttackDataの命中判定の最大値を取得
	void GetMaxHitRange( out float range_radius, out float range_h_min, out float range_h_max, AttackData attack_data)
	{
		// The height bounds start inverted so the first set hit replaces both; if no hit is set,
		// the radius stays 0 and only the target's radius counts.
		range_radius= 0f;
		range_h_min	= 1000f;
		range_h_max	= -1000f;

		for ( int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
		{
			// 判定が設定されていなければ飛ばす
			if ( attack_data.hit[i] == 0) continue;

			AttackHitData	attack_hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[i]);

			if ( range_radius < attack_hit_data.radius) range_radius = attack_hit_data.radius;
			if ( range_h_min > attack_hit_data.y_min) range_h_min = attack_hit_data.y_min;
			if ( range_h_max < attack_hit_data.y_max) range_h_max = attack_hit_data.y_max;
		}
	}

	// 発動
	void SetSkill()
	{
		// For the player's side, the skill goes through the same UI tap as manual input; for other
		// sides, the chosen target is handed over and the skill is requested directly.
		if ( BtlFunc.IsPlayer( m_owner.m_pl_idx ) )
		{
			BtlUI.Instance.touchOperator.TapChara( m_owner, true);
		}
		else
		{
			m_owner.m_tgt_object_skill = m_tgt_object_skill;
			m_owner.m_skill_controller.SetSkillReq();
		}
	}
}
