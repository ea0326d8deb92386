/*
 * Runs one group of cannons that share a cannon id: it keeps the group's ammo, reload countdown
 * and auto-fire timer, and fires each cannon in turn. Exec counts the reload down, then runs auto
 * firing: always for enemies, and for the player only when battle auto mode is on. Then it runs
 * each cannon's Exec. Enemies fire straight through FireCannons, while player auto fire goes
 * through the UI tap handler. Load must run before Init, which sets the ammo and timers from the
 * level data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipCannonOperator : MonoBehaviour
{
	/// <summary>
	/// Gap between cannons in one volley; with three cannons, the last fires 0.24 seconds after the
	/// first.
	/// </summary>
	private const float FIRE_INTERVAL_SEC = 0.12f; //! 全砲門砲撃時間間隔

	public bool			m_auto_firing;				//	Client utility.

	private ShipBase	m_owner;
	private ShipCannon[] m_cannons;						// 各砲台
	private ClShipCannonData m_cl_cannon_data;			// クライアントデータ
	private SvShipCannonLevelData m_sv_cannon_level_data; // レベルにより変化するデータ
	private int			m_shot_ramain;					// 残弾数
	private float 		m_reload_time;

	private float		m_reload_time_remain;			// 砲弾リロード完了までのカウント.
	private float		m_reload_time_max;				// whole reload time.

	private float		m_attack_timer;					// 攻撃のタイミング（自動用）
	public TargetGetData m_last_tgt_get_data;			//!< AI再走査に必要.

	public ShipCannon[] Cannons { get { return m_cannons; } }								// 砲台（複数）
	/// <summary>
	/// Reads the first cannon, which the manager always provides.
	/// </summary>
	public int		CannonID	{ get { return m_cannons[0].CannonID; } }
	public float	ReloadTimeRemain	{ get { return m_reload_time_remain; } }
	/// <summary>
	/// Remaining reload over the full reload time: 1.5 left of 3 gives 0.5, and 0 means ready.
	/// </summary>
	public float	ReloadTimeRatio		{ get { return m_reload_time_remain / m_reload_time_max; } }
	public int		ShotRemain			{ get { return m_shot_ramain; } }					// 弾
	public int      AmmoInit			{ get { return m_sv_cannon_level_data.ammo_init; } }	// 弾初期数



	public void Load(ShipBase owner, ShipCannon[] cannons, int cannon_id, int level)
	{
		m_owner = owner;
		m_cannons = cannons;
		m_cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
		m_sv_cannon_level_data = BaseDataManager.GetSvShipCannonLevelData(cannon_id, level);
		m_last_tgt_get_data = new TargetGetData();
	}

	public void Init()
	{
		foreach (ShipCannon c in m_cannons)
		{
			if (c != null)
			{
				c.Init();
			}
		}

		// 砲弾の残量.
		m_shot_ramain = m_sv_cannon_level_data.ammo_init;
		// Starts at 0, so reload does not block the first shot.
		m_reload_time_remain = 0.0f;

		// 砲弾リロード
		m_reload_time_max = m_sv_cannon_level_data.reload_sec;

		// 自動発砲時、初回砲弾が発射するまでの時間
		m_attack_timer = 5.0f;

		// チュートリアル未完了なら
		if (!TutorialManager.IsIntroDone)
		{
			// Before the intro tutorial is done, enemy groups start with no ammo when the last
			// quest id is 101.
			if (BtlFunc.IsEnemy(m_owner.m_pl_idx))
			{
				if (QuestUtil.GetLastQuestId() == 101)
				{
					m_shot_ramain = 0;
				}
			}
		}
	}

	public void Exec()
	{
		//	リロード時間.
		if( 0.0f < m_reload_time_remain )	// （自動タイムではない）
		{
			m_reload_time_remain -= BtlFunc.GetFrameTime( false );
			// Clamping to the range from 0 to the value itself only lifts negatives to 0; 0.01
			// left minus a 0.02 frame gives 0, not -0.01.
			m_reload_time_remain = Mathf.Clamp(
				m_reload_time_remain, 0.0f, m_reload_time_remain );
		}

		if (BtlFunc.IsPlayer(m_owner.m_pl_idx))
		{
			BtlMain btl = BtlMain.GetBtlMain();
			if (btl.m_auto_mode != AUTO_MODE.OFF)
			{
				ExecAutoCannon(false);
			}
		}
		else
		{
			// 敵の場合
			ExecAutoCannon(true);
		}

		// 砲台
		foreach (ShipCannon c in m_cannons)
		{
			if (c != null)
			{
				c.Exec();
			}
		}
	}

	public void FireCannons(int index, Vector3 tgt_pos, Ship enemy_ship)
	{
		// The volley runs over time, but ammo and the reload are charged once, right away, however
		// many cannons fire. Ammo is not checked here, so a direct call at 0 ammo leaves it at -1.
		StartCoroutine(Fire(m_cannons, tgt_pos, enemy_ship));

		//	砲弾の残量.
		m_shot_ramain--;

		// クールタイム
		m_reload_time_remain = m_reload_time_max;
	}


	private IEnumerator Fire(IEnumerable<ShipCannon> cannons, Vector3 tgt_pos, Ship enemy_ship)
	{
		Vector3 offset_pos = Vector3.zero;
		float offset_rot_y = 0.0f;
		if (enemy_ship != null)
		{
			// The target's offset from the enemy ship and the ship's yaw are read once, before the
			// volley, and every Shoot gets them.
			offset_pos = tgt_pos - enemy_ship.GetShipPosition();
			offset_rot_y = enemy_ship.GetShipRotY();
		}
		foreach (ShipCannon c in cannons)
		{
			if (c != null)
			{
				// 発砲
				c.Shoot(tgt_pos, offset_pos, offset_rot_y, enemy_ship, 0.0f);

				// 次の砲門発砲まで、少し待機
				yield return new WaitForSeconds(FIRE_INTERVAL_SEC);
			}
		}

		// If the owner is a Ship and any assigned hero is a cannoneer, a second full volley
		// follows, and Shoot adds FIRE_INTERVAL_SEC of delay to each shot.
		bool check = CheckMotherShipOnCannoneer();
		if (check)
		{
			foreach (ShipCannon c in cannons)
			{
				if (c != null)
				{
					// 発砲
					c.Shoot(tgt_pos, offset_pos, offset_rot_y, enemy_ship, FIRE_INTERVAL_SEC);

					// 次の砲門発砲まで、少し待機
					yield return new WaitForSeconds(FIRE_INTERVAL_SEC);
				}
			}
		}
	}

	private bool CheckMotherShipOnCannoneer()
	{
		var m = m_owner as Ship;
		// An owner that is not a Ship never gets the second volley.
		if (m == null) return false;

		foreach (var h in m.AssignHeroes.Values)
		{
			if (h.IsCannoneer())
			{
				return true;
			}
		}

		return false;
	}

	public void RecoverShot(int add)
	{
		// Has no upper limit on ammo.
		m_shot_ramain += add;
	}


	public void ChangeTransform(Transform[] change_to)
	{
		for (int i = 0; i < m_cannons.Length; ++i)
		{
			// Extra transforms are ignored, and extra cannons keep their current parent.
			if (change_to.Length <= i) { break; }
			
			m_cannons[i].transform.parent = change_to[i];
		}
	}

	public void ShowAttackRange()
	{
		AttackRangePool.ShowAttackRangeCircle(m_owner.m_index, m_owner.GetShipPosition(),
			m_sv_cannon_level_data.search_range_out, m_sv_cannon_level_data.search_range_in);
	}

	private	void ExecAutoCannon(bool is_enemy = false)
	{
		if (!BtlMain.GetBtlMain().IsTimerStarted())
		{
			return;
		}

		// With no ammo, the function returns before the start countdown ticks. Enemy groups whose
		// def_atk_on is 0 never fire.
		if (ShotRemain < 1) { return; }
		if (is_enemy && m_cl_cannon_data.def_atk_on == 0) { return; }

		// The frame that brings the timer to 0 or below does not fire; firing waits for a later
		// frame.
		if (m_attack_timer > 0.0f)
		{
			m_attack_timer -= BtlFunc.GetFrameTime(false);
		}
		else
		{
			//	クールダウン中は未発射.
			if( 0.0f < ReloadTimeRatio ) { return; }

			//	索敵関係.
			int	pl_idx		= m_owner.m_pl_idx;
			Vector3 search_pos	= m_owner.GetShipPosition();
			BtlPlayer	atk_player	= BtlMain.GetBtlMain().GetOppositeBtlPlayer( pl_idx );

			// tgt_get_data is the same object as m_last_tgt_get_data, so the RANDOM set below
			// replaces the NEAREST written by GetTargetGetData.
			TargetGetData tgt_get_data	= GetTargetGetData();
			//	必ず入力
			m_last_tgt_get_data.search_type	= SEARCH_TYPE.RANDOM;
			
			//	targetsearch砲台
			BtlObject obj	= BtlTargetSearch.GetDistAngleBtlObject( atk_player.m_index, m_cannons[0], search_pos, tgt_get_data );
			// With no target, the timer is not reset, so the search runs again next frame.
			if( obj )
			{
				//	魚雷追従対応.
				int tgt_ship_pl_idx	= obj.m_pl_idx;
				int tgt_ship_idx	= obj.m_ship_idx;
				Vector3	uke_pos	= obj.GetPosition();
				Ship	enemy_ship	= null;
				// The ship is looked up only when the target belongs to one. If that ship is
				// moving, the shot is skipped and the timer stays expired, so the search repeats
				// next frame.
				if( 0 <= tgt_ship_pl_idx
				&&  0 <= tgt_ship_idx )
				{
					enemy_ship	= BtlMain.GetBtlMain().GetShip( obj.m_ship_pl_idx, obj.m_ship_idx );
					if( enemy_ship.IsMove() ) { return; }
				}

				//	自動.
				if (is_enemy)
				{
					FireCannons(0, uke_pos, enemy_ship);
				}
				//	マニュアル.
				else
				{
					// Player auto fire goes through the same tap handler as a manual tap.
					BtlUI.Instance.touchOperator.TapFireCannon( obj.m_ship_pl_idx, obj.m_ship_idx, uke_pos );
				}

				//	頻度.
				m_attack_timer	= BtlFunc.ChangeFrame2Sec( m_sv_cannon_level_data.attack_frame, BtlDef.EXCEL_FRAME_RATE );
			}

		}
	}

	TargetGetData GetTargetGetData()
	{
		// Fills and returns the shared public m_last_tgt_get_data, not a new object, so the last
		// search settings can still be read from that field.
		m_last_tgt_get_data.atk_type			= ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type		= BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type			= SEARCH_TYPE.NEAREST;	//	破棄.
		m_last_tgt_get_data.tgt_type			= m_cl_cannon_data.def_tgt_type;
		m_last_tgt_get_data.tgt_any				= true;
		m_last_tgt_get_data.find_type			= OBJ_FIND_TYPE.OPPOSITE_SHIP;
		m_last_tgt_get_data.find_color_type		= ColorTypeDef.ALL;
		//	扇型.
		m_last_tgt_get_data.search_range_out	= m_sv_cannon_level_data.search_range_out;
		m_last_tgt_get_data.search_range_in		= m_sv_cannon_level_data.search_range_in;
		m_last_tgt_get_data.search_h_max		= m_sv_cannon_level_data.search_range_height;
		m_last_tgt_get_data.search_h_min		= m_sv_cannon_level_data.search_range_low;
		m_last_tgt_get_data.deg					= -1;
		//	味方の船の角度.
		m_last_tgt_get_data.my_rot_y			= 0.0f;

		return m_last_tgt_get_data;
	}
}
