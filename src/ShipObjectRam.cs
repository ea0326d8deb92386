/*
 * Ram attack attached to a ship object. If the ram data enables it for the owner's attack or
 * defence side, it hooks the owner's move, stop, clash and death events and adds a hit box.
 * Starting a move toward a valid enemy ship plays the ram effect, and stopping or dying ends it.
 * Each clash with a new enemy ship plays the attack's effects and sound, deals every hit of the
 * attack to that ship's characters and objects, then shakes and pushes it. Each enemy ship index
 * is recorded so that ship is rammed only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipObjectRam : ShipObjectComponent {
	Ship m_owner;
	ShipObjectRamData m_data;
	BoxCollider m_hit_coll;

	int Eff_ID { get { return m_data.eff; } }

	/// <summary>
	/// Indices of ships already rammed. The list is created only when the ram is on, and only in
	/// that case are the handlers that read it hooked up. Entries are only ever added here, so they
	/// last for the component's life.
	/// </summary>
	List<int> m_clashed_ship_idx;

	public override void Load()
	{
		base.Load();

		if (BtlMain.GetBtlMain() != null) {
			m_owner = m_ship_obj.m_owner;
			if (m_owner != null) {
				m_data = DataTableManager.GetData<ShipObjectRamData>((int)m_ship_obj_data.ram_id);

				//OnOff
				bool isOn = false;
				// An attacking owner uses atk_on and any other side uses def_on; only the value 1
				// turns the ram on.
				if (m_owner.m_ad_type == AD_TYPE.ATK) {
					isOn = m_data.atk_on == 1;
				}
				else {
					isOn = m_data.def_on == 1;
				}

				if (isOn) {
					//イベント登録
					m_clashed_ship_idx = new List<int>();

					m_owner.eventMoveStart	+= OnMoveStart;
					m_owner.eventStoped		+= OnStoped;
					m_owner.eventClashed	+= OnClash;
					m_owner.eventDead		+= OnStoped;
					m_owner.eventDead		+= () => {
						SetColliderEnabled(false);
					};

					AddHitCollider();

					gameObject.layer = 14;
				}
			}
		}
	}

	public override void Init(int ship_idx)
	{
		base.Init(ship_idx);

		//Enable
		SetColliderEnabled(true);
	}

	void AddHitCollider()
	{
		// Sized from the ram data and left disabled until Init, so it cannot hit anything before
		// the ship is placed; death disables it again.
		m_hit_coll = gameObject.AddComponent<BoxCollider>();
		m_hit_coll.size = new Vector3(m_data.col_x, m_data.col_y, m_data.col_z);

		//最初は無効にしておく
		SetColliderEnabled(false);
	}

	void SetColliderEnabled(bool is_enable)
	{
		if (m_hit_coll) {
			m_hit_coll.collider.enabled = is_enable;
		}
	}

	void OnClash(Ship ship)
	{
		if (!IsClashTarget(ship)) {
			return;
		}


		//効果の実行
		Ship opponent		= ship;
		float attacker_rot_y	= m_owner.GetShipRotY();

		// Targets are the objects and characters on the rammed ship itself, filtered by the ram's
		// target type.
		ShipObject[]    opp_ship_objs	= opponent.m_my_player.GetShipObjectAllInShip(m_ship_obj, m_data.tgt_type,
			BTL_MOVE_TYPE.SHIP_OBJ, ATK_TYPE.CLOSE, OBJ_FIND_TYPE.SAME_SHIP, ColorTypeDef.ALL,
			opponent.m_pl_idx, opponent.m_index, opponent.m_pl_idx, opponent.m_index);

		CharaBase[] opp_charas		= opponent.m_my_player.GetCharaObjectAllInShip(m_ship_obj, m_data.tgt_type,
			BTL_MOVE_TYPE.SHIP_OBJ, ATK_TYPE.CLOSE, OBJ_FIND_TYPE.SAME_SHIP, ColorTypeDef.ALL,
			opponent.m_pl_idx, opponent.m_index, opponent.m_pl_idx, opponent.m_index);

		AttackData attack_data			= DataTableManager.GetData<AttackData>(m_data.attack);

		// A ram effect still playing from OnMoveStart is cut almost at once, so the impact effects
		// replace it.
		if (m_ship_obj.IsEffectPlay(Eff_ID)) {
			m_ship_obj.EndEffectPlayImmediate(Eff_ID, 0.01f);
		}

		for (int i = 0; i < BtlDef.ATTACK_EFF_ONE_MAX; i++) {
			if (attack_data.eff_play[i] != 0) {
				m_ship_obj.SetEffectPlay(attack_data.eff_play[i], attacker_rot_y, false, false);
			}
		}
		if (attack_data.hit_se != "NONE") {
			SeManager.PlaySE(attack_data.hit_se);
		}

		//ダメージ
		for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++) {
			if (attack_data.hit[i] == 0) {
				continue;
			}

			AttackHitData hit_data	= DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);

			//キャラ用のダメージ
			foreach (CharaBase chara in opp_charas) {
				// Starts from the ship's yaw, then CalcHukitobiInfo replaces it with a knock-back
				// angle worked out from the attack position and the character's position and
				// radius. Ship objects simply take the ship's yaw.
				float huki_rot_y	= attacker_rot_y;
				float attack_h		= 0f;

				Vector3    atk_pos    = BtlFunc.CalcAttackPosition(chara,
					attack_data.atk_tgt, hit_data, m_ship_obj.GetPosition(), huki_rot_y);
				BtlFunc.CalcHukitobiInfo(out huki_rot_y, out attack_h, hit_data.huki_rot_type,
					attacker_rot_y, atk_pos, hit_data.radius, chara.GetPosition(), chara.m_radius);

				chara.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, m_ship_obj.m_attack_param, 
					m_ship_obj.m_passive_param, huki_rot_y);
			}

			//艦オブジェクト用のダメージ
			foreach (ShipObject opp_ship_obj in opp_ship_objs) {
				opp_ship_obj.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, m_ship_obj.m_attack_param,
					m_ship_obj.m_passive_param, attacker_rot_y);
			}
			// Each nonzero hit also shakes the opponent ship, and pushes it along the rammer's yaw
			// when osi is positive, so an attack with two hits shakes twice.
			opponent.SetVeloShakePosPow(m_ship_obj.GetPosition(), hit_data.yure);
			if (hit_data.osi > 0f) {
				opponent.SetOsiPow(attacker_rot_y, hit_data.osi);
			}
		}

		m_clashed_ship_idx.Add(ship.m_index);
	}

	void OnMoveStart(Vector3 tgt_pos)
	{
		Ship ship = m_owner.GetClashTargetShip();
		if (IsClashTarget(ship)) {
			m_ship_obj.SetEffectPlay(Eff_ID, 1f, false, false, -1f);
		}
	}
	void OnStoped()
	{
		if (m_ship_obj.IsEffectPlay(Eff_ID)) {
			m_ship_obj.EndEffectPlay(Eff_ID);
		}
	}

	bool IsClashTarget(Ship ship)
	{
		// Rejects null, non-ship objects, ships of the owner's own player and ships already
		// rammed.
		if (null == ship) {
			return false;
		}
		if (!ship.IsShip()) {
			return false;
		}
		if (ship.m_pl_idx == m_owner.m_pl_idx) {
			return false;
		}
		if (m_clashed_ship_idx.Contains(ship.m_index)) {
			return false;
		}

		return true;
	}
}
