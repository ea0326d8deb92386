/*
 * Base component for every battle participant: it owns fixed-size pools of effect slots, sprite
 * display slots, per-attack damage records and status-change slots, and it lets subclasses supply
 * position, HP and damage handling. Load allocates these pools and Init resets them, so Load must
 * run before Init or Exec. Exec runs once per frame in a set order: effect playback, sprite
 * display, damage record timers, a rebuild of status-change flags and rate multipliers, and
 * finally CalcAttackParam, which reads those rates. Attack hits flow from CalcAttackHit through
 * CalcAttackHitTarget into the target's CheckAndSetDamageData and Damage. Skill aiming flows from
 * CalcSkillAttackRange through the range, target-search and cursor helpers further down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BtlObject : MonoBehaviour
{
	/// <summary>
	/// Owning side. GetBtlPlayer returns this player only when the requested index equals its
	/// m_index.
	/// </summary>
	public BtlPlayer m_my_player;

	/// <summary>
	/// Other side. GetBtlPlayer returns it for every index other than m_my_player.m_index.
	/// </summary>
	public BtlPlayer m_en_player;

	/// <summary>
	/// Compared against CHARA and SHIP_OBJ by the exclusion-index helpers used in area searches.
	/// </summary>
	public BTL_OBJ_TYPE m_obj_type;

	/// <summary>
	/// Set from idx in Load. It is reported as the index to exclude when an attack targets an area
	/// but skips its user.
	/// </summary>
	public int m_index;

	/// <summary>
	/// Load sets it equal to pl_idx. Together with m_ship_idx it picks the boarding ship; -1 in
	/// either means none.
	/// </summary>
	public int m_ship_pl_idx;

	/// <summary>
	/// Load does not set it. GetBoardingShip treats -1 as not boarding.
	/// </summary>
	public int m_ship_idx;

	/// <summary>
	/// Side index. The debug HP overrides treat 0 and 1 as the two sides, and GetPlayerType
	/// converts it.
	/// </summary>
	public int m_pl_idx;

	/// <summary>
	/// Ship slot on the own side, taken from ship_idx in Load and used by GetMyShip.
	/// </summary>
	public int m_my_ship_idx;

	public float m_radius;

	/// <summary>
	/// Capacity handed to the effect controller, read once from GetEffectPlayStockMax during Load.
	/// </summary>
	public int EFFECT_PLAY_STOCK_MAX;

	/// <summary>
	/// Fixed slots for sprites shown on this object. SetDispSprite reuses a matching slot or claims
	/// a free one, and each Exec passes the whole array to the sprite manager.
	/// </summary>
	public SpriteDispStock[] m_sprite_stock;

	/// <summary>
	/// Length of m_sprite_stock, read once from GetSpriteDispStockMax during Load.
	/// </summary>
	public int SPRITE_DISP_STOCK_MAX;

	/// <summary>
	/// Ring of DAMAGE_DATA_MAX records, each holding an attack_uniq, the hits taken from it and the
	/// time since the last hit. CheckAndSetDamageData uses it to limit repeated hits from one
	/// attack.
	/// </summary>
	public DamageData[] m_damage_data;

	/// <summary>
	/// Next ring slot to overwrite when a new attack_uniq arrives. It wraps to 0 at
	/// DAMAGE_DATA_MAX, so the oldest record is dropped first.
	/// </summary>
	public int m_damage_data_top_idx;

	/// <summary>
	/// Init sets it to -1. Each status-change damage tick replaces it with a fresh value from
	/// BtlFunc, and CalcAttackHit derives per-hit keys from it.
	/// </summary>
	public int m_attack_uniq;

	/// <summary>
	/// Captured from transform.localScale on each Init, so it reflects the scale at that moment.
	/// </summary>
	public Vector3 m_base_scale;

	/// <summary>
	/// Init resets it to 1, while m_velo_scale is reset to 0.
	/// </summary>
	public float m_now_scale;

	public float m_velo_scale;

	public float m_hp_disp_time;

	/// <summary>
	/// Created and initialised once in Load.
	/// </summary>
	public ObjMastData m_obj_mast_data;

	/// <summary>
	/// Owns the effect stock. Every stock index stored in status slots or returned by SetEffectPlay
	/// refers into this controller.
	/// </summary>
	public EffectPlayController m_eff_play_controller;

	/// <summary>
	/// Its attack_speed feeds GetAttackSpeedRate. The whole object is passed to the target's Damage
	/// along with m_passive_param.
	/// </summary>
	public AttackParam m_attack_param;

	public AttackPowerRate m_attack_power;

	/// <summary>
	/// Accumulated passive modifiers: rate passives multiply, resist passives add and flag passives
	/// are set true (see SetPassiveEffect). Init resets it.
	/// </summary>
	public PassiveParam m_passive_param;

	public int m_target_mark_count;

	/// <summary>
	/// STATUS_COUNT_MAX status slots; an id of 0 marks an empty slot. The rate and flag arrays
	/// below are rebuilt from these slots every frame.
	/// </summary>
	public StatusPlayData[] m_status_change;

	/// <summary>
	/// Eighteen entries indexed by the int value of STATUS_CHANGE_TYPE. ExecStatusChange sets an
	/// entry to 1 while a status of that type is in a slot and clears the array to 0 at the start
	/// of each rebuild.
	/// </summary>
	public float[] m_st_change_time;

	/// <summary>
	/// Same indexing as m_st_change_time. Each entry is 1 when neutral and otherwise the product of
	/// the rates of all slotted statuses of that type.
	/// </summary>
	public float[] m_st_change_rate;

	/// <summary>
	/// Cleared to an empty string by Load.
	/// </summary>
	public string m_name;

	/// <summary>
	/// Rebuilt each frame by SetStatusChangeBtlTgtType. NONE makes GetBtlTgtType report ANY.
	/// </summary>
	public BTL_TGT_TYPE m_force_tgt_type;

	/// <summary>
	/// NONE makes this object's timers use BtlFunc.GetFrameTime(false). ALL makes GetFrameTime pass
	/// true. Any value other than NONE makes GetFrameTimeMotion pass true and lets IsNoTimeStop
	/// return true.
	/// </summary>
	public NO_TIME_STOP_TYPE m_no_time_stop_type;

	/// <summary>
	/// Reset to 0 by Init.
	/// </summary>
	public int m_rand_value;

	/// <summary>
	/// Reused by every CalcAttackHit call: it is filled for the current hit entry and then handed
	/// to BtlTargetSearch, so it holds only the most recent hit query.
	/// </summary>
	public HitBtlObjectGetData m_last_hit_get_data;

	public Action<BtlObject, float, DAMAGE_LABEL_TYPE, float> eventDamaged;

	public Action eventDead;

	/// <summary>
	/// Scratch list cleared at the start of every SearchAttackRangeBtlObject call. Results leave
	/// through ToArray, so a returned array is not affected by the next clear.
	/// </summary>
	public List<BtlObject> m_work_btl_object_list;

	public abstract Vector3 GetPosition();

	public abstract Quaternion GetRotation();

	public abstract float GetRadius();

	/// <summary>
	/// Called by attackers through CalcAttackHitTarget, and by this object's own status-change
	/// damage ticks. huki_rot_y is the rotation from BtlFunc.CalcHukitobiInfo for attacks and 0 for
	/// status ticks.
	/// </summary>
	public abstract void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y);

	/// <summary>
	/// Gates both damage recording in CheckAndSetDamageData and target processing in
	/// CalcAttackHitTarget.
	/// </summary>
	public abstract bool IsLive();

	/// <summary>
	/// Read once in Load to size the effect controller before it is loaded.
	/// </summary>
	public abstract int GetEffectPlayStockMax();

	/// <summary>
	/// Invoked last in Exec, after ExecStatusChange has rebuilt the status rates for the frame.
	/// </summary>
	public abstract void CalcAttackParam();

	/// <summary>
	/// Called by SetDispSprite after a slot has been reinitialised, given the sprite id and marked
	/// READY.
	/// </summary>
	public abstract void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id);

	public abstract float GetHP();

	public abstract float GetMaxHP();

	public abstract int GetID();

	public abstract Vector3 GetTargetCursorPos();

	public abstract void ApplyPassiveEffect_HP();

	/// <summary>
	/// Default ignores the node and returns the object position.
	/// </summary>
	public virtual Vector3 GetNodePos(BTL_NODE node)
	{
		return GetPosition();
	}

	public virtual Quaternion GetNodeRotation(BTL_NODE node)
	{
		return GetRotation();
	}

	public virtual Vector3 GetPartPos(OBJ_PART_TYPE OBJ_PART_TYPE)
	{
		return GetPosition();
	}

	/// <summary>
	/// Yaw in degrees taken from the rotation's Euler angles, in the range 0 to 360 as Unity
	/// reports it.
	/// </summary>
	public float GetRotY()
	{
		return GetRotation().eulerAngles.y;
	}

	/// <summary>
	/// Default anchor for effects started by SetEffectPlay is the object's own transform, whatever
	/// node the effect data names.
	/// </summary>
	public virtual Transform GetNodeTransform(BTL_NODE node)
	{
		return base.transform;
	}

	/// <summary>
	/// Read once in Load to size m_sprite_stock.
	/// </summary>
	public virtual int GetSpriteDispStockMax()
	{
		return BtlDef.SPRITE_DISP_STOCK_DEFAULT;
	}

	public virtual bool IsSpriteDisp()
	{
		return true;
	}

	/// <summary>
	/// Passed to the effect controller as the scale of each effect started by SetEffectPlay.
	/// </summary>
	public virtual float GetScale()
	{
		return 1f;
	}

	/// <summary>
	/// Allocates every pool and helper object this class uses, then records identity indices. Init
	/// and Exec index into these arrays, so calling them before Load fails on null arrays.
	/// </summary>
	public virtual void Load(BtlPlayer my_player, BtlPlayer en_player, BTL_OBJ_TYPE obj_type, int pl_idx, int ship_idx, int idx)
	{
		m_my_player = my_player;
		m_en_player = en_player;
		m_obj_type = obj_type;
		// The virtual size must be read before the controller's Load call below, which receives it
		// as its capacity.
		EFFECT_PLAY_STOCK_MAX = GetEffectPlayStockMax();
		m_eff_play_controller = new EffectPlayController();
		m_eff_play_controller.Load(EFFECT_PLAY_STOCK_MAX);
		m_damage_data = new DamageData[BtlDef.DAMAGE_DATA_MAX];
		m_obj_mast_data = new ObjMastData();
		for (int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++)
		{
			m_damage_data[i] = new DamageData();
		}
		SPRITE_DISP_STOCK_MAX = GetSpriteDispStockMax();
		m_sprite_stock = new SpriteDispStock[SPRITE_DISP_STOCK_MAX];
		m_attack_param = new AttackParam();
		m_passive_param = new PassiveParam();
		for (int j = 0; j < SPRITE_DISP_STOCK_MAX; j++)
		{
			m_sprite_stock[j] = new SpriteDispStock();
		}
		// Eighteen slots per type table; Init, ExecStatusChange and StatusChangeAllClear loop over
		// the same count.
		m_st_change_time = new float[18];
		m_st_change_rate = new float[18];
		m_status_change = new StatusPlayData[BtlDef.STATUS_COUNT_MAX];
		for (int k = 0; k < BtlDef.STATUS_COUNT_MAX; k++)
		{
			m_status_change[k] = new StatusPlayData();
		}
		m_obj_mast_data.Init();
		m_index = idx;
		m_pl_idx = pl_idx;
		m_ship_pl_idx = pl_idx;
		m_my_ship_idx = ship_idx;
		m_name = string.Empty;
		m_force_tgt_type = BTL_TGT_TYPE.NONE;
		m_work_btl_object_list = new List<BtlObject>();
		m_last_hit_get_data = new HitBtlObjectGetData();
		m_attack_power = new AttackPowerRate();
	}

	/// <summary>
	/// Resets per-battle state without reallocating anything, so it depends on the arrays built by
	/// Load.
	/// </summary>
	public virtual void Init()
	{
		m_damage_data_top_idx = 0;
		// -1 means no status-change damage tick has yet produced an attack uniq.
		m_attack_uniq = -1;
		m_base_scale = base.transform.localScale;
		m_now_scale = 1f;
		m_velo_scale = 0f;
		m_rand_value = 0;
		m_no_time_stop_type = NO_TIME_STOP_TYPE.NONE;
		m_attack_param.Init();
		m_passive_param.Init();
		m_attack_power.Init();
		m_eff_play_controller.Init();
		for (int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++)
		{
			m_damage_data[i].Init();
		}
		// Rates start at the neutral multiplier 1 and time flags at 0, matching the state
		// ExecStatusChange rebuilds each frame.
		for (int j = 0; j < 18; j++)
		{
			m_st_change_time[j] = 0f;
			m_st_change_rate[j] = 1f;
		}
		for (int k = 0; k < BtlDef.STATUS_COUNT_MAX; k++)
		{
			m_status_change[k].Init();
		}
	}

	/// <summary>
	/// Per-frame driver. The order matters: ExecStatusChange rebuilds m_st_change_rate before
	/// CalcAttackParam reads it, and ExecDamage advances hit timers once per frame.
	/// </summary>
	public virtual void Exec()
	{
		BtlFunc.PROFILE_START("EFFECT_PLAY", BtlFunc.PROFILE_LV_DETAIL);
		m_eff_play_controller.Exec();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
		BtlFunc.PROFILE_START("SPRITE_DISP", BtlFunc.PROFILE_LV_DETAIL);
		ExeDispSprite();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
		BtlFunc.PROFILE_START("BASE DAMAGE", BtlFunc.PROFILE_LV_DETAIL);
		ExecDamage();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
		BtlFunc.PROFILE_START("CHARA STATUS CHANGE", BtlFunc.PROFILE_LV_CLASS);
		ExecStatusChange();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
		BtlFunc.PROFILE_START("CALC ATTACK PARAM", BtlFunc.PROFILE_LV_CLASS);
		CalcAttackParam();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
	}

	public virtual void LateExec()
	{
	}

	/// <summary>
	/// Takes the longer of the two times when a status play time is given. For example,
	/// st_play_time 3 and play_time 1.5 give 3, while the default st_play_time of -1 gives
	/// play_time unchanged.
	/// </summary>
	public float CalcEffectPlayTime(float st_play_time, float play_time)
	{
		float result;
		if (st_play_time > 0f)
		{
			result = BtlFunc.Maxf(st_play_time, play_time);
		}
		else
		{
			result = play_time;
		}
		return result;
	}

	/// <summary>
	/// Looks for an effect already playing with the same effect id. A status slot holding that
	/// effect with less remaining time than play_time is detached, ended and its stock index
	/// returned. Otherwise the controller is asked for a matching stock: if its remaining time is
	/// at least play_time it is ended and -1 returned, and if it is shorter its index is returned.
	/// </summary>
	public int CalcSameEffectPlayEffectID(int new_eff_id, float play_time)
	{
		int stock_idx = -1;
		for (int i = 0; i < m_status_change.Length; i++)
		{
			if (m_status_change[i].eff_play_stock_idx != -1)
			{
				int effectID = m_eff_play_controller.GetEffectID(m_status_change[i].eff_play_stock_idx);
				if (effectID == new_eff_id && m_status_change[i].time < play_time)
				{
					stock_idx = m_status_change[i].eff_play_stock_idx;
					// The slot forgets the stock before it is ended, so later EndStatusChange
					// calls on that slot do not end the same stock again.
					m_status_change[i].eff_play_stock_idx = -1;
					EndEffectPlayIdx(stock_idx);
					return stock_idx;
				}
			}
		}
		stock_idx = m_eff_play_controller.GetEffectStockIdx(new_eff_id, play_time);
		if (stock_idx != -1)
		{
			float remainTime = m_eff_play_controller.m_eff_stock[stock_idx].GetRemainTime();
			if (play_time <= remainTime)
			{
				EndEffectPlayIdx(stock_idx);
				stock_idx = -1;
			}
		}
		return stock_idx;
	}

	/// <summary>
	/// Looks up the effect row and converts its end frame to seconds at EXCEL_FRAME_RATE. A new
	/// effect is started only when CalcSameEffectPlayEffectID returns -1; the new stock index is
	/// returned, and -1 is returned when none is started.
	/// </summary>
	public int SetEffectPlay(int _eff_play, float rot_y, bool no_time_stop, bool is_st_change = false, float st_play_time = -1f)
	{
		EffectPlayData data = DataTableManager.GetData<EffectPlayData>(_eff_play);
		float play_time = BtlFunc.ChangeFrame2Sec(data.eff_end_frame, BtlDef.EXCEL_FRAME_RATE);
		float eff_play_time = CalcEffectPlayTime(st_play_time, play_time);
		int stock_idx = -1;
		int same_stock_idx = CalcSameEffectPlayEffectID(data.eff_id, eff_play_time);
		if (same_stock_idx == -1)
		{
			// The effect is attached to the node transform the row names, scaled by GetScale and
			// sized by the current hit range rate.
			Transform nodeTransform = GetNodeTransform(data.eff_node);
			float hitRangeRate = GetHitRangeRate();
			float scale = GetScale();
			stock_idx = m_eff_play_controller.SetEffectPlay(_eff_play, rot_y, nodeTransform, scale, hitRangeRate, no_time_stop, is_st_change);
		}
		return stock_idx;
	}

	public void EndEffectPlay(int eff_play_id)
	{
		m_eff_play_controller.EndEffectPlay(eff_play_id);
	}

	/// <summary>
	/// Ends by stock index rather than effect-play id; this is how status slots stop the effects
	/// they own.
	/// </summary>
	public void EndEffectPlayIdx(int eff_stock_idx, float fade = 0.01f)
	{
		m_eff_play_controller.EndEffectPlayIdx(eff_stock_idx, fade);
	}

	/// <summary>
	/// Ends by effect-play id with an explicit fade, where EndEffectPlay uses the controller's own
	/// default.
	/// </summary>
	public void EndEffectPlayImmediate(int eff_play_id, float fade = 0.01f)
	{
		m_eff_play_controller.EndEffectPlay(eff_play_id, fade);
	}

	public void EndEffectPlayAll()
	{
		m_eff_play_controller.EndEffectPlayAll();
	}

	public bool IsEffectPlay(int eff_play_id)
	{
		return m_eff_play_controller.IsEffectPlay(eff_play_id);
	}

	/// <summary>
	/// Hands the whole slot array to the sprite manager each frame, which drives READY and PLAY
	/// slots.
	/// </summary>
	public void ExeDispSprite()
	{
		BtlMain.GetBtlMain().m_sprite_manager.ExeDispSprite(ref m_sprite_stock, this);
	}

	/// <summary>
	/// Requesting a sprite that is already READY or PLAYING only resets its display timer, so
	/// repeated requests never stack. Otherwise the first slot in state NONE, or with a negative
	/// sprite_idx, is reinitialised and marked READY for the subclass to fill. When no slot
	/// qualifies the request is dropped.
	/// </summary>
	public virtual void SetDispSprite(BTL_SPRITE sprite_id)
	{
		for (int i = 0; i < SPRITE_DISP_STOCK_MAX; i++)
		{
			SpriteDispStock spriteDispStock = m_sprite_stock[i];
			if (spriteDispStock.sprite_id == sprite_id)
			{
				if (spriteDispStock.state == SPRITE_DISP_STATE.PLAY || spriteDispStock.state == SPRITE_DISP_STATE.READY)
				{
					BtlMain.GetBtlMain().m_sprite_manager.ResetDispTimer(spriteDispStock.sprite_id, spriteDispStock.sprite_idx, spriteDispStock.disp_timer);
					return;
				}
			}
		}
		for (int j = 0; j < SPRITE_DISP_STOCK_MAX; j++)
		{
			SpriteDispStock spriteDispStock = m_sprite_stock[j];
			if (spriteDispStock.state == SPRITE_DISP_STATE.NONE || spriteDispStock.sprite_idx < 0)
			{
				spriteDispStock.Init();
				spriteDispStock.sprite_id = sprite_id;
				spriteDispStock.state = SPRITE_DISP_STATE.READY;
				SetDispSpriteBaseData(ref spriteDispStock, sprite_id);
				return;
			}
		}
	}

	/// <summary>
	/// Every record's hit_timer grows by this object's frame time, including unused ones, so hit
	/// gaps are measured in the object's own time scale.
	/// </summary>
	public void ExecDamage()
	{
		for (int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++)
		{
			m_damage_data[i].hit_timer += GetFrameTime();
		}
	}

	/// <summary>
	/// Decides whether a hit from attack_uniq may land, and records it if so. A dead object refuses
	/// all hits. An object for which IsMuteki is true refuses them unless damage_hit is
	/// FORCE_HIT_MUTEKI. A known attack is refused once its hit_count is reached or while less than
	/// hit_gap frames, in seconds, have passed since its last hit.
	/// </summary>
	public virtual bool CheckAndSetDamageData(AttackData attack_data, AttackHitData hit_data, int attack_uniq)
	{
		bool result;
		if (!IsLive())
		{
			result = false;
		}
		else if (IsMuteki() && hit_data.damage_hit != DAMAGE_HIT.FORCE_HIT_MUTEKI)
		{
			result = false;
		}
		else
		{
			for (int i = 0; i < BtlDef.DAMAGE_DATA_MAX; i++)
			{
				if (m_damage_data[i].attack_uniq == attack_uniq)
				{
					if (m_damage_data[i].hit_count >= attack_data.hit_count)
					{
						return false;
					}
					// For example, an attack with hit_count 3 and a known record at 2 hits lands
					// again only after hit_gap has elapsed; it then goes to 3 and is refused from
					// then on.
					if (m_damage_data[i].hit_timer < BtlFunc.ChangeFrame2Sec(attack_data.hit_gap, BtlDef.EXCEL_FRAME_RATE))
					{
						return false;
					}
					m_damage_data[i].hit_count++;
					m_damage_data[i].hit_timer = 0f;
					return true;
				}
			}
			// An unseen attack overwrites the ring slot at the top index, replacing its oldest
			// record with a first hit and a zeroed timer.
			m_damage_data[m_damage_data_top_idx].attack_uniq = attack_uniq;
			m_damage_data[m_damage_data_top_idx].hit_count = 1;
			m_damage_data[m_damage_data_top_idx].hit_timer = 0f;
			m_damage_data_top_idx++;
			if (m_damage_data_top_idx >= BtlDef.DAMAGE_DATA_MAX)
			{
				m_damage_data_top_idx = 0;
			}
			result = true;
		}
		return result;
	}

	public virtual bool IsAttackActionOK()
	{
		return true;
	}

	public virtual bool IsCounterOK()
	{
		return true;
	}

	/// <summary>
	/// Any idx other than the owning player's m_index, including invalid values, yields
	/// m_en_player.
	/// </summary>
	public BtlPlayer GetBtlPlayer(int idx)
	{
		BtlPlayer result;
		if (m_my_player.m_index == idx)
		{
			result = m_my_player;
		}
		else
		{
			result = m_en_player;
		}
		return result;
	}

	/// <summary>
	/// Mirror of GetBtlPlayer: the owning player's index yields m_en_player, and any other value
	/// yields m_my_player.
	/// </summary>
	public BtlPlayer GetOppositeBtlPlayer(int idx)
	{
		BtlPlayer result;
		if (m_my_player.m_index != idx)
		{
			result = m_my_player;
		}
		else
		{
			result = m_en_player;
		}
		return result;
	}

	public AD_TYPE GetMyAD()
	{
		return m_my_player.m_ad;
	}

	public AD_TYPE GetOppositeAD()
	{
		return BtlFunc.GetOppositeAD(m_my_player.m_ad);
	}

	public virtual bool IsHealTarget()
	{
		return false;
	}

	/// <summary>
	/// Rate passives multiply into the current value, so two ATTACK_CHANGE passives of 1.2 give
	/// 1.44 times the value from Init. Flag passives are set true and value is ignored. FLY changes
	/// nothing here. Resist passives are additive, so 0.2 and 0.3 give 0.5. Any other type except
	/// NONE triggers DEBUG_BREAK.
	/// </summary>
	public void SetPassiveEffect(PASSIVE_TYPE passive_type, float passive_value)
	{
		switch (passive_type)
		{
		case PASSIVE_TYPE.ATTACK_CHANGE:
			m_passive_param.add_atk_rate *= passive_value;
			break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
			m_passive_param.add_atk_spd_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
			m_passive_param.add_ship_atk_rate *= passive_value;
			break;
		case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
			m_passive_param.add_ship_atk_spd_rate *= passive_value;
			break;
		case PASSIVE_TYPE.RANGE_CHANGE:
			m_passive_param.add_range_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
			m_passive_param.add_hit_range_rate *= passive_value;
			break;
		case PASSIVE_TYPE.SPEED_CHANGE:
			m_passive_param.add_speed_rate *= passive_value;
			break;
		case PASSIVE_TYPE.GUARD_CHANGE:
			m_passive_param.add_guard_rate *= passive_value;
			break;
		case PASSIVE_TYPE.HP_CHANGE:
			m_passive_param.add_hp_rate *= passive_value;
			break;
		case PASSIVE_TYPE.KNOCK_BACK_OFF:
			m_passive_param.knock_back_off = true;
			break;
		case PASSIVE_TYPE.DAMAGE_CUT_CHARA:
			m_passive_param.damage_cut_chara *= passive_value;
			break;
		case PASSIVE_TYPE.DAMAGE_CUT_SHIP:
			m_passive_param.damage_cut_ship *= passive_value;
			break;
		case PASSIVE_TYPE.DAMAGE_CUT_MONSTER:
			m_passive_param.damage_cut_monster *= passive_value;
			break;
		case PASSIVE_TYPE.DAMAGE_CUT_MOTHER_CANNON:
			m_passive_param.damage_cut_mother_cannon *= passive_value;
			break;
		case PASSIVE_TYPE.SKILL_RELOAD:
			m_passive_param.skill_reload_rate *= passive_value;
			break;
		case PASSIVE_TYPE.FLY:
			break;
		case PASSIVE_TYPE.TRAP_RELEASE:
			m_passive_param.trap_release = true;
			break;
		case PASSIVE_TYPE.TRAP_INVALID:
			m_passive_param.trap_invalid = true;
			break;
		case PASSIVE_TYPE.PIERCE_INVALID:
			m_passive_param.pierce_invalid = true;
			break;
		default:
			switch (passive_type)
			{
			case PASSIVE_TYPE.PARALYSIS_RESIST:
				m_passive_param.paralysis_resist += passive_value;
				break;
			case PASSIVE_TYPE.POISON_RESIST:
				m_passive_param.poison_resist += passive_value;
				break;
			case PASSIVE_TYPE.DEBUFF_RESIST:
				m_passive_param.debuff_resist += passive_value;
				break;
			default:
				if (passive_type != PASSIVE_TYPE.NONE)
				{
					BtlFunc.DEBUG_BREAK();
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Rebuilds the per-type flags and rates from scratch every frame, then advances each slot's
	/// timers. A slot's rate is val times coef, multiplied by val once more for each plus_count.
	/// For example, val 1.2, coef 1 and plus_count 2 give 1.728, and two such slots of the same
	/// type give about 2.99. POISON and NONE set no flag.
	/// </summary>
	public void ExecStatusChange()
	{
		for (int i = 0; i < 18; i++)
		{
			m_st_change_time[i] = 0f;
			m_st_change_rate[i] = 1f;
		}
		for (int j = 0; j < BtlDef.STATUS_COUNT_MAX; j++)
		{
			if (m_status_change[j].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[j].id);
				float coef = m_status_change[j].coef;
				float rate = data.val * coef;
				for (int k = 0; k < m_status_change[j].plus_count; k++)
				{
					rate *= data.val;
				}
				switch (data.st_type)
				{
				case STATUS_CHANGE_TYPE.SLEEP:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				case STATUS_CHANGE_TYPE.MUTEKI:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				case STATUS_CHANGE_TYPE.ATK_CHANGE:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.GUARD:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.SPD_CHANGE:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.RANGE_CHANGE:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
					m_st_change_time[(int)data.st_type] = 1f;
					m_st_change_rate[(int)data.st_type] *= rate;
					break;
				case STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				case STATUS_CHANGE_TYPE.PARALYSIS:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				case STATUS_CHANGE_TYPE.AI_STOP:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				case STATUS_CHANGE_TYPE.PROVOKE:
					m_st_change_time[(int)data.st_type] = 1f;
					break;
				default:
					switch (data.st_type)
					{
					case STATUS_CHANGE_TYPE.PARALYSIS_INVALID_ONCE:
						m_st_change_time[(int)data.st_type] = 1f;
						break;
					case STATUS_CHANGE_TYPE.POISON_INVALID_ONCE:
						m_st_change_time[(int)data.st_type] = 1f;
						break;
					case STATUS_CHANGE_TYPE.DEBUFF_INVALID_ONCE:
						m_st_change_time[(int)data.st_type] = 1f;
						break;
					default:
						BtlFunc.DEBUG_BREAK();
						break;
					case STATUS_CHANGE_TYPE.NONE:
					case STATUS_CHANGE_TYPE.POISON:
						break;
					}
					break;
				}
				// data.time 0 means the status has no duration limit; otherwise it lives while its
				// remaining seconds are above 0. An expired slot is ended only on the frame after
				// its time reaches 0, because the check precedes the decrement, and its flags were
				// already set above for this frame.
				if (data.time == 0 || m_status_change[j].time > 0f)
				{
					// All timers stay frozen until the battle timer has started.
					if (BtlMain.GetBtlMain().IsTimerStarted())
					{
						// wait_time delays both the duration countdown and the damage ticks.
						if (m_status_change[j].wait_time > 0f)
						{
							m_status_change[j].wait_time -= GetFrameTime();
						}
						else
						{
							if (data.time > 0)
							{
								m_status_change[j].time -= GetFrameTime();
							}
							m_status_change[j].gap_time += GetFrameTime();
							// When damage_gap is 0 no tick ever fires. For example, damage_gap 30
							// ticks once every 30 frames' worth of seconds, each tick with a fresh
							// attack uniq so the damage records never block it.
							if (m_status_change[j].gap_time >= BtlFunc.ChangeFrame2Sec(data.damage_gap, BtlDef.EXCEL_FRAME_RATE) && data.damage_gap != 0)
							{
								m_status_change[j].gap_time = 0f;
								m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
								CalcStatusChangeDot(m_status_change[j], data);
							}
						}
					}
				}
				else
				{
					EndStatusChange(j);
				}
			}
		}
		// Runs after the slot pass, so the forced target type reflects slots that expired this
		// frame.
		SetStatusChangeBtlTgtType();
	}

	/// <summary>
	/// Applies every nonzero hit entry of the status's attack row to this object, using the
	/// inflicting object's current attack params, passives and attack type. It does nothing when
	/// that object is null, which under Unity's == operator also covers a destroyed object.
	/// </summary>
	private void CalcStatusChangeDot(StatusPlayData status_change, StatusChangeData st_data)
	{
		if (!(status_change.atk_object == null))
		{
			AttackData data = DataTableManager.GetData<AttackData>(st_data.at_id);
			for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
			{
				if (data.hit[i] != 0)
				{
					AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(data.hit[i]);
					Damage(status_change.atk_object, status_change.atk_object.GetAttackType(), data, hit_data, status_change.atk_object.m_attack_param, status_change.atk_object.m_passive_param, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Reads the multiplier stored in slot 3 of m_st_change_rate.
	/// </summary>
	public float GetAttackBonus()
	{
		float bonus = 1f;
		return bonus * m_st_change_rate[3];
	}

	/// <summary>
	/// Picks the forced target type from the CHANGE_TGT_TYPE statuses and resets it to NONE when
	/// none are slotted. For example, with equal prio and start frames 150 then 100 in slot order,
	/// the first is taken through the prio branch with latest_start_frame left at 0, and then 100
	/// &gt; 0 lets the second replace it.
	/// </summary>
	public void SetStatusChangeBtlTgtType()
	{
		m_force_tgt_type = BTL_TGT_TYPE.NONE;
		int latest_start_frame = 0;
		int top_prio = -1;
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			if (m_status_change[i].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
				STATUS_CHANGE_TYPE st_type = data.st_type;
				if (st_type == STATUS_CHANGE_TYPE.CHANGE_TGT_TYPE)
				{
					// Highest prio wins. Among equal prio, the later start_frame wins;
					// latest_start_frame starts at 0, so a first entry with start_frame 0 is kept
					// only through the prio branch.
					if (top_prio < data.prio)
					{
						latest_start_frame = 0;
						top_prio = data.prio;
						m_force_tgt_type = data.btl_tgt_type;
					}
					else if (top_prio == data.prio && latest_start_frame < m_status_change[i].start_frame)
					{
						latest_start_frame = m_status_change[i].start_frame;
						m_force_tgt_type = data.btl_tgt_type;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only a ShipObject whose ship object type is not ATTACK counts as a non-attack object; every
	/// other object counts as one. SetStatusChange uses this to refuse PROVOKE, AI_STOP and
	/// PARALYSIS.
	/// </summary>
	public static bool IsAttackObject(BtlObject btl_object)
	{
		bool result;
		if (btl_object is ShipObject)
		{
			ShipObject shipObject = (ShipObject)btl_object;
			result = (shipObject.m_cl_ship_obj_data.ship_obj_type == SHIP_OBJ_TYPE.ATTACK);
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// The roll is BTL_RAND_I() modulo 100, and the resist value is scaled by 100 and truncated.
	/// For example, 0.25 gives 25, so rolls 0 to 24 resist, while 0.255 also gives 25.
	/// </summary>
	private bool CheckStatusChangeResistProbability(float resist_prob)
	{
		int roll = BtlFunc.BTL_RAND_I() % 100;
		int resist_percent = (int)(resist_prob * 100f);
		bool result;
		if (roll < resist_percent)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Checks paralysis, then poison, then debuffs (buff_debuff 1). The first successful roll plays
	/// that resist's effect and blocks the status. Because of short-circuiting, no random number is
	/// drawn unless the resist value is positive and the status matches.
	/// </summary>
	private bool CheckStatusChangeResist(StatusChangeData st_data, BtlObject atk_object)
	{
		bool result;
		if (m_passive_param.paralysis_resist > 0f && st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS && CheckStatusChangeResistProbability(m_passive_param.paralysis_resist))
		{
			int eff_play = 330;
			SetEffectPlay(eff_play, 0f, false, false, -1f);
			result = true;
		}
		else if (m_passive_param.poison_resist > 0f && st_data.st_type == STATUS_CHANGE_TYPE.POISON && CheckStatusChangeResistProbability(m_passive_param.poison_resist))
		{
			int eff_play = 331;
			SetEffectPlay(eff_play, 0f, false, false, -1f);
			result = true;
		}
		else if (m_passive_param.debuff_resist > 0f && st_data.buff_debuff == 1 && CheckStatusChangeResistProbability(m_passive_param.debuff_resist))
		{
			int eff_play = 332;
			SetEffectPlay(eff_play, 0f, false, false, -1f);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Reads the flags built by the latest ExecStatusChange. When a matching slot flag is 1, every
	/// status of the paired once-only type is ended, its effect played and the incoming status
	/// blocked, so one once-only status stops one application.
	/// </summary>
	private bool CheckStatusChangeInvalid(StatusChangeData st_data, BtlObject atk_object)
	{
		bool result;
		if (m_st_change_time[15] == 1f && st_data.st_type == STATUS_CHANGE_TYPE.PARALYSIS)
		{
			EndStatusChangeType(STATUS_CHANGE_TYPE.PARALYSIS_INVALID_ONCE);
			int eff_play = 330;
			SetEffectPlay(eff_play, 0f, false, false, -1f);
			result = true;
		}
		else if (m_st_change_time[16] == 1f && st_data.st_type == STATUS_CHANGE_TYPE.POISON)
		{
			EndStatusChangeType(STATUS_CHANGE_TYPE.POISON_INVALID_ONCE);
			int eff_play2 = 331;
			SetEffectPlay(eff_play2, 0f, false, false, -1f);
			result = true;
		}
		else if (m_st_change_time[17] == 1f && st_data.buff_debuff == 1)
		{
			EndStatusChangeType(STATUS_CHANGE_TYPE.DEBUFF_INVALID_ONCE);
			int eff_play3 = 332;
			SetEffectPlay(eff_play3, 0f, false, false, -1f);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Applies a status and returns the slot used, or -1. Resist and once-only checks run first.
	/// CLEAR_DEBUFF only removes debuffs. With UPDATE or PLUS an existing slot with the same id is
	/// reused, and PLUS also raises plus_count, which compounds the rate. Otherwise the first empty
	/// slot is taken, so other multiple modes let the same id occupy several slots.
	/// </summary>
	public int SetStatusChange(int st_id, BtlObject atk_object)
	{
		int i = -1;
		int reused_slot = 0;
		int reused_stock_idx = -1;
		StatusChangeData data = DataTableManager.GetData<StatusChangeData>(st_id);
		int result;
		if (CheckStatusChangeResist(data, atk_object))
		{
			result = -1;
		}
		else if (CheckStatusChangeInvalid(data, atk_object))
		{
			result = -1;
		}
		else
		{
			if (data.st_type == STATUS_CHANGE_TYPE.CLEAR_DEBUFF)
			{
				ClearStatusChangeDebuff();
				result = -1;
			}
			else
			{
				if (data.st_type == STATUS_CHANGE_TYPE.PROVOKE || data.st_type == STATUS_CHANGE_TYPE.AI_STOP || data.st_type == STATUS_CHANGE_TYPE.PARALYSIS)
				{
					if (!IsAttackObject(this))
					{
						return -1;
					}
				}
				if (data.multiple == STATUS_CHANGE_SAME_TYPE.UPDATE || data.multiple == STATUS_CHANGE_SAME_TYPE.PLUS)
				{
					for (int j = 0; j < BtlDef.STATUS_COUNT_MAX; j++)
					{
						if (m_status_change[j].id == st_id)
						{
							i = j;
							reused_slot = 1;
							reused_stock_idx = m_status_change[i].eff_play_stock_idx;
							if (data.multiple == STATUS_CHANGE_SAME_TYPE.PLUS)
							{
								m_status_change[i].plus_count++;
							}
							break;
						}
					}
				}
				if (i == -1)
				{
					for (int k = 0; k < BtlDef.STATUS_COUNT_MAX; k++)
					{
						if (m_status_change[k].id == 0)
						{
							i = k;
							break;
						}
					}
				}
				if (i != -1)
				{
					m_status_change[i].id = st_id;
					// time is converted from frames to seconds, while wait_time is copied as-is
					// from the table.
					m_status_change[i].time = BtlFunc.ChangeFrame2Sec(data.time, BtlDef.EXCEL_FRAME_RATE);
					m_status_change[i].gap_time = 0f;
					m_status_change[i].eff_play_stock_idx = -1;
					m_status_change[i].wait_time = data.wait_time;
					// start_frame breaks ties between equal-priority target-type statuses in
					// SetStatusChangeBtlTgtType.
					m_status_change[i].start_frame = BtlMain.GetBtlMain().m_game_param.GetFrame();
					m_status_change[i].atk_object = atk_object;
					int eff_play = data.eff_play;
					if (eff_play != 0)
					{
						// A fresh slot starts its effect for the status duration. A reused slot
						// keeps its existing stock and restarts it by setting its frame to 0, so
						// refreshing a status does not start a second effect.
						if (reused_slot == 0)
						{
							float st_play_time = BtlFunc.ChangeFrame2Sec(data.time, BtlDef.EXCEL_FRAME_RATE);
							m_status_change[i].eff_play_stock_idx = SetEffectPlay(eff_play, 0f, false, true, st_play_time);
						}
						else
						{
							m_status_change[i].eff_play_stock_idx = reused_stock_idx;
							if (reused_stock_idx != -1)
							{
								m_eff_play_controller.m_eff_stock[reused_stock_idx].frame = 0f;
							}
						}
					}
					// coef is taken from the inflicting object only when the row sets use_coef to
					// 1 and that object is present; otherwise it is 1.
					float coef = 1f;
					if (data.use_coef == 1 && atk_object != null)
					{
						coef = atk_object.GetStatusChangeCoef();
					}
					m_status_change[i].coef = coef;
					BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(this, st_id, coef);
					if (!TestDefine.TEST_MODE)
					{
						BtlUI.Instance.defeatInfo.RequestStatusChangeText(this, st_id, coef);
					}
					result = i;
				}
				else
				{
					// No free slot is left; i is still -1 here, so the caller receives -1.
					BtlFunc.DEBUG_LOG("ステータス変化をつけられませんでした。 : " + st_id);
					BtlFunc.DEBUG_BREAK();
					result = i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Ends every slotted status whose row has buff_debuff 1, stopping its effect by stock index
	/// and clearing the slot fields that EndStatusChange clears.
	/// </summary>
	public void ClearStatusChangeDebuff()
	{
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			if (m_status_change[i].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
				if (data.buff_debuff == 1)
				{
					int eff_play_stock_idx = m_status_change[i].eff_play_stock_idx;
					if (eff_play_stock_idx != -1)
					{
						EndEffectPlayIdx(eff_play_stock_idx);
					}
					m_status_change[i].id = 0;
					m_status_change[i].time = 0f;
					m_status_change[i].wait_time = 0f;
					m_status_change[i].gap_time = 0f;
					m_status_change[i].eff_play_stock_idx = -1;
				}
			}
		}
	}

	/// <summary>
	/// Ends every slot whose status type matches, not only the first, so all stacked copies go at
	/// once.
	/// </summary>
	public void EndStatusChangeType(STATUS_CHANGE_TYPE st_type)
	{
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			if (m_status_change[i].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
				if (data.st_type == st_type)
				{
					int eff_play_stock_idx = m_status_change[i].eff_play_stock_idx;
					if (eff_play_stock_idx != -1)
					{
						EndEffectPlayIdx(eff_play_stock_idx);
					}
					m_status_change[i].id = 0;
					m_status_change[i].time = 0f;
					m_status_change[i].wait_time = 0f;
					m_status_change[i].gap_time = 0f;
					m_status_change[i].eff_play_stock_idx = -1;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing for an empty slot. Otherwise it stops the slot's effect by stock index and
	/// clears the id and timers; plus_count and coef are left as they are.
	/// </summary>
	public void EndStatusChange(int idx)
	{
		if (m_status_change[idx].id != 0)
		{
			int eff_play_stock_idx = m_status_change[idx].eff_play_stock_idx;
			if (eff_play_stock_idx != -1)
			{
				EndEffectPlayIdx(eff_play_stock_idx);
			}
			m_status_change[idx].id = 0;
			m_status_change[idx].time = 0f;
			m_status_change[idx].wait_time = 0f;
			m_status_change[idx].gap_time = 0f;
			m_status_change[idx].eff_play_stock_idx = -1;
		}
	}

	/// <summary>
	/// Also resets the flag and rate tables at once rather than at the next ExecStatusChange, so
	/// readers see neutral values immediately.
	/// </summary>
	public void StatusChangeAllClear()
	{
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			EndStatusChange(i);
		}
		for (int j = 0; j < 18; j++)
		{
			m_st_change_time[j] = 0f;
			m_st_change_rate[j] = 1f;
		}
	}

	/// <summary>
	/// Stops each slotted status's effect by effect-play id while leaving the slots active and
	/// their stored stock indices unchanged.
	/// </summary>
	public void StopStatusChangeEffect()
	{
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			if (m_status_change[i].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
				int eff_play = data.eff_play;
				if (eff_play != 0)
				{
					EndEffectPlay(eff_play);
				}
			}
		}
	}

	/// <summary>
	/// Passive guard rate times the multiplier in slot 6 of m_st_change_rate.
	/// </summary>
	public float GetGuardRate()
	{
		float add_guard_rate = m_passive_param.add_guard_rate;
		return add_guard_rate * m_st_change_rate[6];
	}

	/// <summary>
	/// Default invulnerability follows only the game-end flag.
	/// </summary>
	public virtual bool IsMuteki()
	{
		return BtlMain.GetBtlMain().m_game_param.IsGameEndMuteki();
	}

	public virtual BTL_TGT_TYPE GetBtlTgtType()
	{
		BTL_TGT_TYPE result;
		if (m_force_tgt_type != BTL_TGT_TYPE.NONE)
		{
			result = m_force_tgt_type;
		}
		else
		{
			result = BTL_TGT_TYPE.ANY;
		}
		return result;
	}

	/// <summary>
	/// Returns null when either index is -1.
	/// </summary>
	public Ship GetBoardingShip()
	{
		Ship result = null;
		if (m_ship_pl_idx != -1 && m_ship_idx != -1)
		{
			result = GetBtlPlayer(m_ship_pl_idx).m_ship[m_ship_idx];
		}
		return result;
	}

	/// <summary>
	/// Checked in order: negative damage is HEAL; a color multiplier above 1 or a critical hit is
	/// BIG; any guard or cut rate below 1 or a color multiplier below 0.99 is SMALL; anything else
	/// is NORMAL. The ATTACK variants apply when pl_type is PLAYER and the DEFENSE variants
	/// otherwise. For example, damage 120, color 1 and guard 0.8 for the player give SMALL_ATTACK.
	/// </summary>
	public DAMAGE_LABEL_TYPE GetDamageLabelType(BtlObject atk_obj, BtlObject def_obj, PLAYER_TYPE pl_type, float damage, float guard_rate, float cut_rate, bool is_critical)
	{
		DAMAGE_LABEL_TYPE result = DAMAGE_LABEL_TYPE.NORMAL_ATTACK;
		float colorAttackPower = BtlFunc.GetColorAttackPower(atk_obj.GetColorType(), def_obj.GetColorType());
		if (damage < 0f)
		{
			result = DAMAGE_LABEL_TYPE.HEAL;
		}
		else if (colorAttackPower > 1f || is_critical)
		{
			if (pl_type == PLAYER_TYPE.PLAYER)
			{
				result = DAMAGE_LABEL_TYPE.BIG_ATTACK;
			}
			else
			{
				result = DAMAGE_LABEL_TYPE.BIG_DEFENSE;
			}
		}
		else if (guard_rate < 1f || cut_rate < 1f || colorAttackPower < 0.99f)
		{
			if (pl_type == PLAYER_TYPE.PLAYER)
			{
				result = DAMAGE_LABEL_TYPE.SMALL_ATTACK;
			}
			else
			{
				result = DAMAGE_LABEL_TYPE.SMALL_DEFENSE;
			}
		}
		else if (pl_type == PLAYER_TYPE.PLAYER)
		{
			result = DAMAGE_LABEL_TYPE.NORMAL_ATTACK;
		}
		else
		{
			result = DAMAGE_LABEL_TYPE.NORMAL_DEFENSE;
		}
		return result;
	}

	/// <summary>
	/// True only when the object is set to keep running and the battle's stop wait counter has
	/// reached 0 or below.
	/// </summary>
	public bool IsNoTimeStop()
	{
		return m_no_time_stop_type != NO_TIME_STOP_TYPE.NONE && BtlMain.GetBtlMain().m_stop_wait_frame <= 0;
	}

	/// <summary>
	/// Only ALL switches damage, status and hit timers to the alternate time, whereas
	/// GetFrameTimeMotion switches for any value other than NONE.
	/// </summary>
	public float GetFrameTime()
	{
		float result;
		if (m_no_time_stop_type == NO_TIME_STOP_TYPE.ALL)
		{
			result = BtlFunc.GetFrameTime(true);
		}
		else
		{
			result = BtlFunc.GetFrameTime(false);
		}
		return result;
	}

	public float GetFrameTimeMotion()
	{
		float result;
		if (m_no_time_stop_type != NO_TIME_STOP_TYPE.NONE)
		{
			result = BtlFunc.GetFrameTime(true);
		}
		else
		{
			result = BtlFunc.GetFrameTime(false);
		}
		return result;
	}

	/// <summary>
	/// Debug overrides run in sequence and later ones win. For example, for side 0 with both
	/// DEBUG_PL_MUTEKI and DEBUG_EN_DEAD_ATK set, hp becomes max_hp and then 0.
	/// </summary>
	public int GetHpSpecialStatus(int init_hp, int max_hp)
	{
		int hp = init_hp;
		if (BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI && m_pl_idx == 0)
		{
			hp = max_hp;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_EN_MUTEKI && m_pl_idx == 1)
		{
			hp = max_hp;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK && m_pl_idx == 1)
		{
			hp = 0;
		}
		if (BtlDebugParam.DBGPRM.DEBUG_EN_DEAD_ATK && m_pl_idx == 0)
		{
			hp = 0;
		}
		return hp;
	}

	/// <summary>
	/// Clamps to the range 0 to max_hp, so negative damage heals. For example, hp 100, max 150 and
	/// damage -80 give 150, while damage 130 gives 0. The debug overrides then apply.
	/// </summary>
	public int SetHPDamage(int init_hp, int max_hp, int damage)
	{
		int hp = init_hp - damage;
		if (hp > max_hp)
		{
			hp = max_hp;
		}
		else if (hp < 0)
		{
			hp = 0;
		}
		return GetHpSpecialStatus(hp, max_hp);
	}

	public float GetSkillReloadRate()
	{
		return m_passive_param.skill_reload_rate;
	}

	/// <summary>
	/// Product of the passive rate, the slot 5 status multiplier and attack_param.attack_speed. For
	/// example, 1.1, 1.2 and 1.0 give 1.32.
	/// </summary>
	public float GetAttackSpeedRate()
	{
		float add_atk_spd_rate = m_passive_param.add_atk_spd_rate;
		float rate = add_atk_spd_rate * m_st_change_rate[5];
		return rate * m_attack_param.attack_speed;
	}

	/// <summary>
	/// Passive range rate times the multiplier in slot 7 of m_st_change_rate.
	/// </summary>
	public float GetAttackRangeRate()
	{
		float add_range_rate = m_passive_param.add_range_rate;
		return add_range_rate * m_st_change_rate[7];
	}

	/// <summary>
	/// Passive hit range rate times the slot 8 multiplier. It scales effect size, area search radii
	/// and the hit radius used by skill cursors.
	/// </summary>
	public float GetHitRangeRate()
	{
		float add_hit_range_rate = m_passive_param.add_hit_range_rate;
		return add_hit_range_rate * m_st_change_rate[8];
	}

	/// <summary>
	/// Recomputes a skill's aim and display. It clears the previous marks and skill objects,
	/// adjusts the search range for the skill's range type, picks a cursor target, and then finds
	/// the objects in range and draws the range and target marks. It returns the cursor target,
	/// which a pierce, fly or houbutu search may replace. Null skill data or attack id 0 return
	/// null without clearing anything.
	/// </summary>
	public BtlObject CalcSkillAttackRange(ClHeroSkillData skill_data, int attack_id, BtlObject base_tgt_object, TargetGetData tgt_get_data, bool recalc)
	{
		BtlObject result;
		if (skill_data == null)
		{
			result = null;
		}
		else if (attack_id == 0)
		{
			result = null;
		}
		else
		{
			BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetMark();
			BtlMain.GetBtlMain().m_skill_manager.ClearSkillObject();
			BtlMain.GetBtlMain().m_skill_manager.ClearSkillTgtObject();
			AttackData attackData = DataTableManager.GetData<AttackData>(attack_id);
			Vector3 position = GetPosition();
			float rotY = GetSkillRotY();
			float search_range_out = tgt_get_data.search_range_out;
			float search_h_min = tgt_get_data.search_h_min;
			float search_h_max = tgt_get_data.search_h_max;
			bool fixed_rot = !CharaSkillController.IsRotSkillOK(skill_data, attackData);
			float range_radius = search_range_out;
			CalcSkillAttackTargetRangeRadius(ref range_radius, ref search_h_min, ref search_h_max, skill_data.skill_range_type, attackData);
			// The adjusted radius and heights are written back into tgt_get_data before the target
			// search below uses them.
			tgt_get_data.search_range_out = range_radius;
			tgt_get_data.search_h_min = search_h_min;
			tgt_get_data.search_h_max = search_h_max;
			BtlObject btlObject = CalcAttackTargetCursorObject(attackData, this, position, tgt_get_data, base_tgt_object);
			if (btlObject != null)
			{
				// When rotation is fixed, or on the first calculation, the aim turns to face the
				// found target; a recalculation of a rotatable skill keeps the current heading.
				if (fixed_rot || !recalc)
				{
					rotY = BtlFunc.CalcTargetAngleXZ(btlObject.GetPosition(), position);
				}
			}
			Vector3 skillAttackRangeCenterPos = GetSkillAttackRangeCenterPos(btlObject, skill_data.skill_range_type, attackData, position, rotY);
			float hit_radius = CalcSkillAttackHitRangeRadius(skill_data.skill_range_type, attackData, range_radius);
			BtlObject[] range_objects = SearchAttackRangeBtlObject(ref btlObject, skill_data, tgt_get_data, attackData, skillAttackRangeCenterPos, rotY, hit_radius);
			ShowSkillAttackRangeCursor(skill_data.skill_range_type, btlObject, attackData, skillAttackRangeCenterPos, rotY, hit_radius, recalc, fixed_rot);
			ShowSkillAttackCursor(range_objects);
			result = btlObject;
		}
		return result;
	}

	/// <summary>
	/// For fly attacks, each fly entry is searched in order and the first hit of the first entry
	/// that finds anything is returned. If the attack has fly entries but none find a target, the
	/// result is null and the given target is not checked. Non-fly attacks return tgt_object only
	/// when the circle check, scaled by the hit range rate, finds it within range.
	/// </summary>
	public BtlObject CalcAttackTargetCursorObject(AttackData attack_data, BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, BtlObject tgt_object)
	{
		bool has_fly = false;
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
		{
			if (attack_data.fly[i] != 0)
			{
				has_fly = true;
				AttackFlyData tgt_get_fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
				BtlObject[] flyTargetObject = BtlTargetSearch.GetFlyTargetObject(tgt_get_fly_data, my_obj, pos, tgt_get_data, tgt_object);
				if (flyTargetObject.Length > 0)
				{
					return flyTargetObject[0];
				}
			}
		}
		if (!has_fly)
		{
			if (tgt_object != null)
			{
				if (BtlFunc.CalcAttackColiCircle(tgt_get_data.search_range_out, tgt_get_data.search_h_min, tgt_get_data.search_h_max, my_obj.GetPosition(), tgt_object.GetPosition(), tgt_object.GetRadius(), GetHitRangeRate()))
				{
					return tgt_object;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first hit entry shapes the center; when that entry is 0 the user's own position is
	/// returned.
	/// </summary>
	public static Vector3 GetSkillAttackRangeCenterPos(BtlObject tgt_object, SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data, Vector3 my_pos, float rot_y)
	{
		Vector3 result = my_pos;
		if (attack_data.hit[0] != 0)
		{
			AttackHitData data = DataTableManager.GetData<AttackHitData>(attack_data.hit[0]);
			result = BtlFunc.CalcSkillDrawPosition(tgt_object, type, data, my_pos, rot_y);
		}
		return result;
	}

	/// <summary>
	/// First hit entry's radius times the hit range rate. For example, radius 3 and rate 1.5 give
	/// 4.5, and the result is 0 when there is no first hit entry.
	/// </summary>
	private float GetSkillAttackRangeHitRange(AttackData attack_data)
	{
		float result = 0f;
		if (attack_data.hit[0] != 0)
		{
			AttackHitData data = DataTableManager.GetData<AttackHitData>(attack_data.hit[0]);
			result = data.radius * GetHitRangeRate();
		}
		return result;
	}

	/// <summary>
	/// Hit-type ranges replace attack_range with the hit radius. Range types with a fly entry may
	/// overwrite radius and heights through GetFlyRange, and range types without one keep the
	/// incoming values. Any other type triggers DEBUG_BREAK.
	/// </summary>
	public void CalcSkillAttackTargetRangeRadius(ref float attack_range, ref float range_h_min, ref float range_h_max, SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data)
	{
		float skillAttackRangeHitRange = GetSkillAttackRangeHitRange(attack_data);
		if (BtlFunc.IsSkillAttackRangeTypeHit(type))
		{
			attack_range = skillAttackRangeHitRange;
		}
		else if (BtlFunc.IsSkillAttackRangeTypeRange(type))
		{
			AttackFlyData fly_data;
			bool is_fly = IsFlyAttack(out fly_data, attack_data);
			if (is_fly)
			{
				GetFlyRange(ref attack_range, ref range_h_min, ref range_h_max, fly_data);
			}
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
		}
	}

	/// <summary>
	/// Only CIRCLE_RANGE_TARGET changes the result, and then only when the first fly entry names a
	/// bom attack; that attack's first-hit radius replaces target_range.
	/// </summary>
	public float CalcSkillAttackHitRangeRadius(SKILL_ATTACK_RANGE_TYPE type, AttackData attack_data, float target_range)
	{
		float result = target_range;
		if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET)
		{
			AttackFlyData attackFlyData;
			bool is_fly = IsFlyAttack(out attackFlyData, attack_data);
			if (is_fly)
			{
				AttackData flyBomAttackData = GetFlyBomAttackData(attackFlyData);
				if (flyBomAttackData != null)
				{
					result = GetSkillAttackRangeHitRange(flyBomAttackData);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// With a target the line ends at its position. Otherwise it ends at the fly distance, or 50
	/// without fly data, along the heading. The offset's z is added to x and its x to z as written,
	/// and y stays 0 rather than following my_pos.
	/// </summary>
	public Vector3 CalcRangeLineEndPos(BtlObject tgt_object, AttackFlyData fly_data, Vector3 my_pos, float my_rot_y)
	{
		Vector3 result = Vector3.zero;
		if (tgt_object != null)
		{
			result = tgt_object.GetPosition();
		}
		else
		{
			float distance = 50f;
			if (fly_data != null)
			{
				distance = FlyObject.GetFlyingDistance(fly_data);
			}
			Vector3 offset = BtlFunc.CalcOffsetXZ(my_rot_y, distance);
			result.x = my_pos.x + offset.z;
			result.z = my_pos.z + offset.x;
		}
		return result;
	}

	/// <summary>
	/// NONE types draw nothing. Circle types draw at the center, and target circle types draw only
	/// when a target exists. Line types measure from the center to the end point; recalc replaces
	/// the line's own angle with rot_y.
	/// </summary>
	public void ShowSkillAttackRangeCursor(SKILL_ATTACK_RANGE_TYPE type, BtlObject tgt_object, AttackData attack_data, Vector3 center_pos, float rot_y, float range, bool recalc, bool no_rot_skill)
	{
		if (type == SKILL_ATTACK_RANGE_TYPE.NONE_HIT || type == SKILL_ATTACK_RANGE_TYPE.NONE_RANGE)
		{
		}
		else if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE)
		{
			SkillAttackRangePool.ShowSkillAttackRangeCircle(center_pos, rot_y, range, 0f, !no_rot_skill);
		}
		else if (type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET)
		{
			if (tgt_object != null)
			{
				SkillAttackRangePool.ShowSkillAttackRangeCircle(tgt_object.GetPosition(), rot_y, range, 0f, !no_rot_skill);
			}
		}
		else if (type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD)
		{
			AttackFlyData attackFlyData;
			IsFlyAttack(out attackFlyData, attack_data);
			Vector3 end_pos = CalcRangeLineEndPos(tgt_object, attackFlyData, center_pos, rot_y);
			Vector3 line = end_pos - center_pos;
			float magnitude = line.magnitude;
			float line_rot_y = BtlFunc.CalcTargetAngleXZ(end_pos, center_pos);
			float tilt_angle = 0f;
			if (recalc)
			{
				line_rot_y = rot_y;
			}
			if (type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD)
			{
				// Only the non-XZ line types tilt, by the angle whose tangent is the drop in
				// height over the line length; XZ types stay flat with a tilt of 0.
				tilt_angle = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(-line.y, magnitude));
			}
			if (type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ || type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE || type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT)
			{
				SkillAttackRangePool.ShowSkillAttackRangeStraight(center_pos, tilt_angle, line_rot_y, magnitude, !no_rot_skill);
			}
			else
			{
				// The graded line uses the full fly distance instead of the measured length to the
				// target.
				float flyingDistance = FlyObject.GetFlyingDistance(attackFlyData);
				SkillAttackRangePool.ShowSkillAttackRangeStraightGrad(center_pos, tilt_angle, line_rot_y, flyingDistance, !no_rot_skill);
			}
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
		}
	}

	/// <summary>
	/// Each non-null object gets a target mark and is registered as both a skill camera object and
	/// a skill target.
	/// </summary>
	public void ShowSkillAttackCursor(BtlObject[] tgt_obj_list)
	{
		for (int i = 0; i < tgt_obj_list.Length; i++)
		{
			if (tgt_obj_list[i] != null)
			{
				BtlMain.GetBtlMain().m_sprite_manager.SetSkillTargetMark(tgt_obj_list[i].gameObject);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(tgt_obj_list[i].gameObject);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillTgtBtlObject(tgt_obj_list[i]);
				BtlMain.GetBtlMain().m_sprite_manager.SetConditionTargetMarkSkillCamera(tgt_obj_list[i].gameObject);
			}
		}
	}

	/// <summary>
	/// Linear Contains check keeps each object at most once. A null is added too, at most once.
	/// </summary>
	private void AddBtlObjectList(List<BtlObject> obj_list, BtlObject obj)
	{
		if (!obj_list.Contains(obj))
		{
			obj_list.Add(obj);
		}
	}

	/// <summary>
	/// Gathers every object one skill would touch, once for each nonzero hit entry and each player
	/// index. The first matching branch wins: fly-all, random, houbutu with a circle-target range,
	/// pierce, fixed rotation, other fly, then the plain area search.
	/// </summary>
	public BtlObject[] SearchAttackRangeBtlObject(ref BtlObject tgt_object, ClHeroSkillData skill_data, TargetGetData tgt_get_data, AttackData attack_data, Vector3 center_pos, float rot_y, float attack_range)
	{
		m_work_btl_object_list.Clear();
		if (attack_data != null)
		{
			AttackFlyData fly_data;
			bool is_random = IsRandomAttackFly(out fly_data, attack_data);
			// Both calls write fly_data, so the first fly entry overwrites any random entry found
			// just above.
			bool is_fly = IsFlyAttack(out fly_data, attack_data);
			bool is_fly_all = IsFlyAttackAll(fly_data);
			bool is_pierce = FlyObject.IsPierceFly(fly_data);
			bool is_houbutu = FlyObject.IsHoubutuFly(fly_data);
			bool fixed_rot = !CharaSkillController.IsRotSkillOK(skill_data, attack_data);
			bool is_circle_target = skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET || skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET;
			int exceptCharaIdx = GetExceptCharaIdx(attack_data.atk_tgt);
			for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
			{
				if (attack_data.hit[i] != 0)
				{
					AttackHitData hit_data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
					for (int j = 0; j < BtlDef.PLAYER_MAX; j++)
					{
						BtlPlayer player = GetBtlPlayer(j);
						if (is_fly_all)
						{
							// AddRange bypasses AddBtlObjectList, so the same objects can repeat
							// once for each hit entry and player.
							m_work_btl_object_list.AddRange(BtlTargetSearch.GetFlyTargetObject(fly_data, this, center_pos, tgt_get_data, tgt_object));
						}
						else if (is_random)
						{
							SearchAttackRangeBtlObject_random(m_work_btl_object_list, player, attack_data, hit_data, center_pos, attack_range, tgt_get_data, exceptCharaIdx);
						}
						else if (is_houbutu && is_circle_target)
						{
							SearchAttackRangeBtlObject_houbutu(ref tgt_object, m_work_btl_object_list, player, attack_data, hit_data, fly_data, tgt_get_data, center_pos, rot_y, exceptCharaIdx);
						}
						else if (is_pierce)
						{
							SearchAttackRangeBtlObject_pierce(ref tgt_object, m_work_btl_object_list, player, attack_data, hit_data, fly_data, tgt_get_data, center_pos, rot_y, exceptCharaIdx);
						}
						else if (fixed_rot)
						{
							SearchAttackRangeBtlObject_sub(m_work_btl_object_list, player, attack_data, hit_data, fly_data, tgt_object, center_pos, exceptCharaIdx);
						}
						else if (is_fly)
						{
							SearchAttackRangeBtlObject_fly(ref tgt_object, m_work_btl_object_list, player, attack_data, hit_data, fly_data, tgt_get_data, center_pos, rot_y, exceptCharaIdx);
						}
						else
						{
							SearchAttackRangeBtlObject_sub(m_work_btl_object_list, player, attack_data, hit_data, fly_data, tgt_object, center_pos, exceptCharaIdx);
						}
					}
				}
			}
		}
		return m_work_btl_object_list.ToArray();
	}

	/// <summary>
	/// MYSELF hits only this object. SELECT_TARGET adds the given target even when it is null.
	/// Full-area types add every hit found, the single-pick area types add the one object chosen by
	/// BtlTargetSearch, and any other target type triggers DEBUG_BREAK.
	/// </summary>
	public void SearchAttackRangeBtlObject_sub(List<BtlObject> obj_list, BtlPlayer player, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data, BtlObject tgt_object, Vector3 center_pos, int except_chara_idx)
	{
		if (hit_data.hit_target == HIT_TGT.MYSELF)
		{
			AddBtlObjectList(obj_list, this);
		}
		else if (attack_data.atk_tgt == ATK_TGT.SELECT_TARGET)
		{
			AddBtlObjectList(obj_list, tgt_object);
		}
		else if (attack_data.atk_tgt == ATK_TGT.AREA || attack_data.atk_tgt == ATK_TGT.AREA_TARGET || attack_data.atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
		{
			float radiusRate = GetHitRangeRate();
			BtlObject[] hit_objects = BtlTargetSearch.SearchHitBtlObject(this, attack_data, hit_data, center_pos, radiusRate, except_chara_idx, -1);
			for (int i = 0; i < hit_objects.Length; i++)
			{
				if (hit_objects[i] != null)
				{
					AddBtlObjectList(obj_list, hit_objects[i]);
				}
			}
		}
		else if (attack_data.atk_tgt == ATK_TGT.AREA_MIN_HP || attack_data.atk_tgt == ATK_TGT.AREA_MAX_HP || attack_data.atk_tgt == ATK_TGT.AREA_MIN_DISTANCE || attack_data.atk_tgt == ATK_TGT.AREA_MAX_DISTANCE)
		{
			float radiusRate = GetHitRangeRate();
			BtlObject obj = BtlTargetSearch.SearchHitBtlObjectAreaTarget(this, attack_data, hit_data, center_pos, radiusRate, except_chara_idx, -1);
			AddBtlObjectList(obj_list, obj);
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
		}
	}

	/// <summary>
	/// Searches the band between search_range_in and attack_range within the height limits and adds
	/// every object found.
	/// </summary>
	public void SearchAttackRangeBtlObject_random(List<BtlObject> obj_list, BtlPlayer player, AttackData attack_data, AttackHitData hit_data, Vector3 center_pos, float attack_range, TargetGetData tgt_get_data, int except_chara_idx)
	{
		BtlObject[] hit_objects = BtlTargetSearch.SearchHitBtlObjectRange(this, attack_data, hit_data, attack_range, tgt_get_data.search_range_in, tgt_get_data.search_h_min, tgt_get_data.search_h_max, center_pos, except_chara_idx, -1);
		for (int i = 0; i < hit_objects.Length; i++)
		{
			if (hit_objects[i] != null)
			{
				AddBtlObjectList(obj_list, hit_objects[i]);
			}
		}
	}

	/// <summary>
	/// A capsule as long as the fly distance is centered half that distance ahead. Every object in
	/// it is added, and the nearest to the capsule center becomes the target.
	/// </summary>
	public void SearchAttackRangeBtlObject_pierce(ref BtlObject tgt_object, List<BtlObject> obj_list, BtlPlayer player, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data, TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
	{
		float flyingDistance = FlyObject.GetFlyingDistance(fly_data);
		float radiusRate = hit_data.radius * GetHitRangeRate();
		Vector3 capsule_pos = BtlFunc.CalcCapsulePos(center_pos, rot_y, flyingDistance / 2f);
		BtlObject[] tgt_obj_list = BtlTargetSearch.SearchHitBtlObjectPierce(this, attack_data, hit_data, flyingDistance, capsule_pos, radiusRate, rot_y, tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx, -1);
		tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(capsule_pos, tgt_obj_list, 0f);
		for (int i = 0; i < tgt_obj_list.Length; i++)
		{
			if (tgt_obj_list[i] != null)
			{
				AddBtlObjectList(obj_list, tgt_obj_list[i]);
			}
		}
	}

	/// <summary>
	/// Uses the same capsule as the pierce search but keeps only the object nearest to center_pos,
	/// which also becomes the target.
	/// </summary>
	public void SearchAttackRangeBtlObject_fly(ref BtlObject tgt_object, List<BtlObject> obj_list, BtlPlayer player, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data, TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
	{
		float flyingDistance = FlyObject.GetFlyingDistance(fly_data);
		float radiusRate = hit_data.radius * GetHitRangeRate();
		Vector3 capsule_pos = BtlFunc.CalcCapsulePos(center_pos, rot_y, flyingDistance / 2f);
		BtlObject[] tgt_obj_list = BtlTargetSearch.SearchHitBtlObjectPierce(this, attack_data, hit_data, flyingDistance, capsule_pos, radiusRate, rot_y, tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx, -1);
		tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, tgt_obj_list, 0f);
		if (tgt_object != null)
		{
			AddBtlObjectList(obj_list, tgt_object);
		}
	}

	/// <summary>
	/// Like the fly search, but the capsule length comes from search_range_out and the nearest pick
	/// receives search_range_in where the other variants pass 0.
	/// </summary>
	public void SearchAttackRangeBtlObject_houbutu(ref BtlObject tgt_object, List<BtlObject> obj_list, BtlPlayer player, AttackData attack_data, AttackHitData hit_data, AttackFlyData fly_data, TargetGetData tgt_get_data, Vector3 center_pos, float rot_y, int except_chara_idx)
	{
		float search_range_out = tgt_get_data.search_range_out;
		float radiusRate = hit_data.radius * GetHitRangeRate();
		Vector3 capsule_pos = BtlFunc.CalcCapsulePos(center_pos, rot_y, search_range_out / 2f);
		BtlObject[] tgt_obj_list = BtlTargetSearch.SearchHitBtlObjectPierce(this, attack_data, hit_data, search_range_out, capsule_pos, radiusRate, rot_y, tgt_get_data.search_h_min, tgt_get_data.search_h_max, except_chara_idx, -1);
		tgt_object = BtlTargetSearch.SearchHitBtlObjectAreaTargetMinDistance(center_pos, tgt_obj_list, tgt_get_data.search_range_in);
		if (tgt_object != null)
		{
			AddBtlObjectList(obj_list, tgt_object);
		}
	}

	/// <summary>
	/// Reports the first fly entry whose target type is random; out_fly_data stays null when there
	/// is none.
	/// </summary>
	private static bool IsRandomAttackFly(out AttackFlyData out_fly_data, AttackData attack_data)
	{
		out_fly_data = null;
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
		{
			if (attack_data.fly[i] != 0)
			{
				AttackFlyData data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
				if (BtlFunc.IsFlyTgtTypeRandom(data.tgt_type))
				{
					out_fly_data = data;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only characters using an area attack that skips its user report their own index; every other
	/// case returns -1, meaning no exclusion.
	/// </summary>
	public int GetExceptCharaIdx(ATK_TGT atk_tgt)
	{
		int result;
		if (m_obj_type == BTL_OBJ_TYPE.CHARA && atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
		{
			result = m_index;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Ship-object counterpart of GetExceptCharaIdx, used alongside it in CalcAttackHit.
	/// </summary>
	public int GetExceptShipObjIdx(ATK_TGT atk_tgt)
	{
		int result;
		if (m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ && atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF)
		{
			result = m_index;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Returns null when either index is -1.
	/// </summary>
	public Ship GetMyShip()
	{
		Ship result;
		if (m_pl_idx != -1 && m_my_ship_idx != -1)
		{
			Ship ship = GetBtlPlayer(m_pl_idx).m_ship[m_my_ship_idx];
			result = ship;
		}
		else
		{
			result = null;
		}
		return result;
	}

	public static bool IsFlyAttack(AttackData attack_data)
	{
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
		{
			if (attack_data.fly[i] != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// False for null fly data, so callers may pass the result of a failed fly lookup.
	/// </summary>
	public static bool IsFlyAttackAll(AttackFlyData fly_data)
	{
		bool result;
		if (fly_data == null)
		{
			result = false;
		}
		else if (BtlFunc.IsFlyTgtTypeAll(fly_data.tgt_type))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Yields the first nonzero fly entry only; later entries are ignored.
	/// </summary>
	public static bool IsFlyAttack(out AttackFlyData fly_data, AttackData attack_data)
	{
		fly_data = null;
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
		{
			if (attack_data.fly[i] != 0)
			{
				fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A bom_at_id of 0 means no follow-up attack and yields null.
	/// </summary>
	public static AttackData GetFlyBomAttackData(AttackFlyData fly_data)
	{
		AttackData result;
		if (fly_data.bom_at_id == 0)
		{
			result = null;
		}
		else
		{
			AttackData data = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
			result = data;
		}
		return result;
	}

	/// <summary>
	/// Values act as sentinels: a negative radius, or heights below -9999, leave the caller's
	/// values unchanged. For example, range_radius -1 keeps an incoming 12.
	/// </summary>
	public static void GetFlyRange(ref float range_radius, ref float range_h_min, ref float range_h_max, AttackFlyData fly_data)
	{
		if (fly_data.range_radius >= 0f)
		{
			range_radius = fly_data.range_radius;
		}
		if (fly_data.range_h_min >= -9999f)
		{
			range_h_min = fly_data.range_h_min;
		}
		if (fly_data.range_h_max >= -9999f)
		{
			range_h_max = fly_data.range_h_max;
		}
	}

	/// <summary>
	/// Looks up the table row for every occupied slot until the first match of the given type.
	/// </summary>
	public bool IsStatusChangeType(STATUS_CHANGE_TYPE st_type)
	{
		for (int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++)
		{
			if (m_status_change[i].id != 0)
			{
				StatusChangeData data = DataTableManager.GetData<StatusChangeData>(m_status_change[i].id);
				if (data.st_type == st_type)
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual bool GetNoTgtFlag()
	{
		return false;
	}

	public virtual bool CheckTgtType(BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type)
	{
		return false;
	}

	public PLAYER_TYPE GetPlayerType()
	{
		return BtlFunc.GetPlayerType(m_pl_idx);
	}

	/// <summary>
	/// Plays each sound whose offset frame falls after end_frame and up to frame, then advances
	/// end_frame. Each sound therefore plays once as frames move forward, and nothing happens when
	/// frame does not exceed end_frame. For example, end_frame 10, frame 14 and se_frame 12 with
	/// offset 0 play it. Entries equal to "NONE" are skipped, and only the first five entries get
	/// debug offsets.
	/// </summary>
	public void ExecPlaySEAttackData(ref int end_frame, AttackData attack_data, int frame)
	{
		if (end_frame < frame)
		{
			for (int i = 0; i < attack_data.se_id.Length; i++)
			{
				if (!(attack_data.se_id[i] == "NONE"))
				{
					int se_frame_offset = 0;
					switch (i)
					{
					case 0:
						se_frame_offset = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_1;
						break;
					case 1:
						se_frame_offset = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_2;
						break;
					case 2:
						se_frame_offset = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_3;
						break;
					case 3:
						se_frame_offset = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_4;
						break;
					case 4:
						se_frame_offset = BtlDebugParam.DBGPRM.ATTACK_ADD_SE_FRAME_5;
						break;
					}
					if (end_frame < attack_data.se_frame[i] + se_frame_offset && attack_data.se_frame[i] + se_frame_offset <= frame)
					{
						SeManager.PlaySE(attack_data.se_id[i]);
					}
				}
			}
			end_frame = frame;
		}
	}

	public virtual ATK_TYPE GetAttackType()
	{
		return ATK_TYPE.NONE;
	}

	/// <summary>
	/// Returns true only when Damage was called. Null or dead targets and hits refused by the
	/// target's damage records return false. The direction passed to Damage comes from
	/// BtlFunc.CalcHukitobiInfo, and the attack's target effect plays only on the main target.
	/// </summary>
	public bool CalcAttackHitTarget(AttackData attack_data, AttackHitData hit_data, BtlObject tgt_object, Vector3 atk_pos, float atk_rot_y, BtlObject main_tgt_object, int attack_uniq)
	{
		bool result = false;
		if (!(tgt_object == null))
		{
			if (tgt_object.IsLive())
			{
				if (tgt_object.CheckAndSetDamageData(attack_data, hit_data, attack_uniq))
				{
					float rot_y = atk_rot_y;
					float bias = 1f;
					BtlFunc.CalcHukitobiInfo(out rot_y, out bias, hit_data.huki_rot_type, atk_rot_y, atk_pos, hit_data.radius, tgt_object.GetPosition(), tgt_object.GetRadius());
					tgt_object.Damage(this, GetAttackType(), attack_data, hit_data, m_attack_param, m_passive_param, rot_y);
					result = true;
					if (attack_data.tgt_effect != 0 && main_tgt_object == tgt_object)
					{
						tgt_object.SetEffectPlay(attack_data.tgt_effect, tgt_object.GetRotY(), IsNoTimeStop(), false, -1f);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Handles non-fly attacks only. For each hit entry active at motion_timer it records the query
	/// in m_last_hit_get_data, asks BtlTargetSearch for the hit objects and main target, and
	/// applies each hit with a key derived from m_attack_uniq and the entry index. It returns true
	/// when any object was found, even if every hit was then refused.
	/// </summary>
	public bool CalcAttackHit(BtlObject tgt_object, AttackData attack_data, int attack_uniq, float motion_timer)
	{
		bool result = false;
		if (attack_data != null)
		{
			bool is_fly = IsFlyAttack(attack_data);
			if (!is_fly)
			{
				for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
				{
					if (attack_data.hit[i] != 0)
					{
						AttackHitData data = DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
						if (BtlFunc.IsAttackHitSec(data, motion_timer))
						{
							Vector3 atk_pos = BtlFunc.CalcAttackPosition(tgt_object, attack_data.atk_tgt, data, GetPosition(), GetRotY());
							m_last_hit_get_data.attack_data = attack_data;
							m_last_hit_get_data.hit_data = data;
							m_last_hit_get_data.my_object = this;
							m_last_hit_get_data.atk_pos = atk_pos;
							m_last_hit_get_data.tgt_object = tgt_object;
							// A null target gives the zero vector as the target position.
							m_last_hit_get_data.tgt_pos = ((!(tgt_object == null)) ? tgt_object.GetPosition() : Vector3.zero);
							m_last_hit_get_data.hit_rate = GetHitRangeRate();
							m_last_hit_get_data.except_chara_idx = GetExceptCharaIdx(attack_data.atk_tgt);
							m_last_hit_get_data.except_shipobj_idx = GetExceptShipObjIdx(attack_data.atk_tgt);
							BtlObject[] hit_objects;
							BtlObject main_tgt_object;
							BtlTargetSearch.CalcAttackHitBtlObject(out hit_objects, out main_tgt_object, m_last_hit_get_data);
							int attackUniqHit = BtlFunc.GetAttackUniqHit(attack_data, m_attack_uniq, i);
							foreach (BtlObject hit_object in hit_objects)
							{
								CalcAttackHitTarget(attack_data, data, hit_object, atk_pos, GetRotY(), main_tgt_object, attackUniqHit);
								result = true;
							}
						}
					}
				}
			}
		}
		return result;
	}

	public virtual float GetSkillRotY()
	{
		return GetRotY();
	}

	public virtual float GetPercentPower()
	{
		return 1f;
	}

	public virtual ColorTypeDef GetColorType()
	{
		return ColorTypeDef.NONE;
	}

	/// <summary>
	/// Read by SetStatusChange as the coef of statuses this object inflicts when the status row
	/// sets use_coef to 1.
	/// </summary>
	public virtual float GetStatusChangeCoef()
	{
		return 1f;
	}
}
