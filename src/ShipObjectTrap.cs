/*
 * Turns a ship object into a placed trap. On each Exec, until it has started, the trap looks for
 * the nearest opposing character within its detect range, and finding one starts Boot. Boot shows
 * the trap and waits for boot_interval, checking each frame whether any hit target carries
 * trap_release. Once the wait ends it deals every hit of its attack and plays its effects and
 * sounds, unless it was released. Either way the trap ends shown as used, with HP set to 0 and the
 * object marked dead.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 艦オブジェクトが設置型トラップになるために必要な処理の実装。
/// </summary>
public class ShipObjectTrap : ShipObjectComponent {
	private ShipObjectTrapData	m_trap_data	= null;
	private bool				booted		= false;	//稼働したか
	private bool				relased		= false;	//解除されたか
	private TargetGetData		m_last_tgt_get_data;

	/// <summary>
	/// 戦闘開始へ一回呼ばれます。リソース読み込みなどをしてください。
	/// </summary>
	public override void Load()
	{
		base.Load();

		m_last_tgt_get_data = new TargetGetData();

		m_trap_data			= DataTableManager.GetData<ShipObjectTrapData>((int)m_ship_obj_data.trap_id);
		if (null == m_trap_data) {
			string	error = string.Format(
				"Trap data is null.\nShipObjID:{0}, TrapID:{1}", m_ship_obj.m_ship_obj_id, m_ship_obj_data.trap_id);
			Debug.LogError(error);
		}
	}

	/// <summary>
	/// 戦闘開始後ゲームが一回だけ呼ぶ関数。初期化。
	/// </summary>
	/// <param name="ship_idx"></param>
	public override void Init(int ship_idx)
	{
		base.Init(ship_idx);

		// Whether the trap starts shown comes from its data; either way it starts in the unused
		// state.
		SetVisible(m_trap_data.visible_default, false);
	}

	TargetGetData GetTargetGetData()
	{
		// Every field is overwritten on each call, so the single instance kept since Load carries
		// nothing over between searches.
		m_last_tgt_get_data.atk_type		= ATK_TYPE.CLOSE;
		m_last_tgt_get_data.atk_move_type	= BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type		= SEARCH_TYPE.NEAREST;
		m_last_tgt_get_data.tgt_type		= m_trap_data.tgt_type;
		m_last_tgt_get_data.tgt_any			= true;
		m_last_tgt_get_data.find_type		= OBJ_FIND_TYPE.SAME_SHIP;
		m_last_tgt_get_data.find_color_type	= ColorTypeDef.ALL;
		// Searches from 0 out to detect_range, at heights from -1 to 1000.
		m_last_tgt_get_data.search_range_out= m_trap_data.detect_range;
		m_last_tgt_get_data.search_range_in = 0f;
		m_last_tgt_get_data.search_h_max	= 1000f;
		m_last_tgt_get_data.search_h_min	= -1.0f;
		m_last_tgt_get_data.deg				= -1f;
		m_last_tgt_get_data.my_rot_y		= 0f;

		return m_last_tgt_get_data;
	}

	public override void Exec()
	{
		if (booted) {
			return;
		}

		BtlPlayer opponent_player	= BtlMain.GetBtlMain().GetOppositeBtlPlayer(m_pl_idx);
		
		TargetGetData	tgt_get_data	= GetTargetGetData();
		BtlObject	search_result		= opponent_player.GetCharaObjectCore(m_ship_obj, m_ship_obj.GetPosition(), tgt_get_data);
		if (null != search_result) {
			// Boot sets booted before its first yield, and that part runs inside this call. The
			// next Exec therefore returns early, and the coroutine starts only once.
			StartCoroutine(Boot());
		}
	}

	IEnumerator Boot()
	{
		booted			= true;
		SetVisible(true, false);

		BtlObject[]	targets		= null;
		AttackData attack_data		= DataTableManager.GetData<AttackData>(m_trap_data.attack_id);
		float    interval			= m_trap_data.boot_interval;

		// With boot_interval at 0 or less the loop never runs, and the trap fires within the
		// StartCoroutine call with no release check.
		while (interval > 0f) {
			if (!relased) {
				for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++) {
					if (attack_data.hit[i] == 0) {
						continue;
					}

					AttackHitData hit_data	= DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
					targets					= BtlTargetSearch.SearchHitBtlObject(m_ship_obj,
						attack_data, hit_data, m_ship_obj.GetPosition(), m_ship_obj.GetHitRangeRate());

					foreach (BtlObject target in targets) {
						if (target == null) {
							continue;
						}

						//防護壁とか
						if (target is CharaBase) {
							CharaBase	chara		= (CharaBase)target;
							if (chara.m_passive_param.trap_release) {
								relased = true;
								// The break leaves only the target loop, so the remaining hits are
								// still searched this frame; later frames skip the search once
								// released.
								break;
							}
						}
					}
				}
			}

			interval -= BtlFunc.GetFrameTime(false);
			yield return null;
		}
		
		//Interval時間が経過したとき。解除されたら処理しない
		if (!relased) {
			//ダメージ
			for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++) {
				if (attack_data.hit[i] == 0) {
					continue;
				}

				AttackHitData hit_data	= DataTableManager.GetData<AttackHitData>(attack_data.hit[i]);
				targets					= BtlTargetSearch.SearchHitBtlObject(m_ship_obj, 
					attack_data, hit_data, m_ship_obj.GetPosition(), m_ship_obj.GetHitRangeRate());

				foreach (BtlObject target in targets) {
					if (target == null) {
						continue;
					}

					//防護壁とか
					if (target is CharaBase) {
						CharaBase	chara		 = (CharaBase)target;
						// Characters with trap_invalid are skipped, but damage to the other
						// targets goes on.
						if (chara.m_passive_param.trap_invalid) {
							continue;
						}
					}

					target.Damage(m_ship_obj, ATK_TYPE.NONE, attack_data, hit_data, 
						m_ship_obj.m_attack_param, m_ship_obj.m_passive_param, m_ship_obj.GetRotY());
				}
			}

			for (int i = 0; i < attack_data.eff_play.Length; i++) {
				if (attack_data.eff_play[i] != 0) {
					m_ship_obj.SetEffectPlay(attack_data.eff_play[i], m_ship_obj.GetRotY(), false, false);
				}
			}
			for (int i = 0; i < attack_data.se_id.Length; i++) {
				if (attack_data.se_id[i] != "NONE") {
					SeManager.PlaySE(attack_data.se_id[i]);
				}
			}
		}

		//使用済みに切り替え
		SetVisible(true, true);

		// HP drops to 0 through DamageOnShip with zero damage, so a trap that fired or was
		// released still ends dead. No attacker is passed to Dead.
		int old_hp	= m_ship_obj.m_param.hp;
		m_ship_obj.m_param.hp = 0;
		m_ship_obj.DamageOnShip(old_hp, 0, 0);
		m_ship_obj.Dead(null);
	}

	void SetVisible(bool visible, bool isUsed) {
		// Visible and unused shows only the normal model, visible and used shows only the broken
		// one, and hidden shows neither.
		m_ship_obj.SetNormalModelActive(visible && !isUsed);
		m_ship_obj.SetBrokenModelActive(visible && isUsed);
	}
}
