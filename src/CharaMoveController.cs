/*
 * Moves one character each frame. Exec picks a routine for the character's situation (mast, ship,
 * sea or air, attack or defence side, cannoneer), each supplied by a subclass, and then pulls the
 * position back inside a fixed area. ExecModelMove turns the accumulated m_speed into position
 * changes, adding gravity, braking, climbing and easing toward the cell height. Load must run once
 * to allocate the point objects before Init resets them; Setup then records a guard cell and
 * attaches a shadow. SetTarget decides which stored destination wins each call and falls back to a
 * computed return point or the current position.
 */
using System;
using UnityEngine;

// ============================================================
// CLASS  : CharaMoveController
// NOTES  : キャラクターの移動を制御するクラスの親クラス
//          UnityDefaultMover(仮)を使うかFSMで制御するかは
//          子クラスをどっちにするかで決める。
//          このクラスは移動速度を受け取って、速度に沿って移動させ
//          動きに合わせたアニメーションを再生する処理に徹する。
// ============================================================


// -----------------------------------------------------------------------------
// Desc : 移動コントローラクラス
// -----------------------------------------------------------------------------
[System.Serializable]
public abstract class CharaMoveController {

	// -----------------------------------------------------------------------------
	// Desc : ジャンプの登る時のギャップの大きさ
	// -----------------------------------------------------------------------------
	public static float CLIMB_GAP = 0.1f;

	// 持ち主データ
	public CharaBase m_owner;

	// -----------------------------------------------------------------------------
	// Desc : 移動に関係する処理
	// -----------------------------------------------------------------------------
	public Vector3 m_speed;
	
	/// <summary>
	/// Added into m_speed, scaled by frame time, only by the ground model move; the air and mast
	/// model moves never read it.
	/// </summary>
	public Vector3 m_accel;
	
	// 空中戦フラグ
	public bool m_air;

	// 水中戦フォラグ
	public bool m_ocean;

	// -----------------------------------------------------------------------------
	// Desc : ShipCellUtilityManagerのセル移動で修正入った時の補正処理データ
	// -----------------------------------------------------------------------------
	public float m_hosei_timer;
	/// <summary>
	/// Position the character is pulled toward while m_hosei_timer stays above zero; see ExecHosei
	/// for how fast.
	/// </summary>
	public Vector3 m_hosei_pos;

	// -----------------------------------------------------------------------------
	// Desc : セルを指定して待機するデータ群
	// -----------------------------------------------------------------------------
	public ShipCellPoint m_def_base_point;

	public bool m_chara_col_nasi;

	/// <summary>
	/// Destination written by SetTargetPoint. In SetTarget it ranks below a valid mid point but
	/// above the owner's target object, and GetTargetPos and GetTargetRadius check it first.
	/// </summary>
	public MovePoint m_reserve_point;

	// [Manageから指定された目的地]
	public MovePoint m_move_point;

	// [Manageから指定された目的地の途中地点]
	public MovePoint m_mid_move_point;
	
	// [Manageから指定された行き先地点]
	public MovePoint m_return_point;

	// ターゲットデータ群
	public Mast m_tgt_mast;

	public MovePoint m_tgt_point;

	// ターゲットの位置
	public Vector3 m_tgt_pos;

	// 地点を中心に索敵範囲内に入った時に怯むかどうかフラグ
	public bool m_def_range_off;

	// 艦内のジャンプして跳ねて登る際に使用するフラグ
	public bool m_is_climb;


	/// <summary>
	/// Current, next and previous ship cells with their indices, where null and -1 mean none.
	/// HitShip and HitOcean reset all six together. ClimbMove reads m_next_cell's height whenever
	/// m_next_cell_idx is not -1, so each index and its reference must be kept in step.
	/// </summary>
	public ShipCell m_next_cell;
	public ShipCell m_now_cell;
	public ShipCell m_old_cell;
	public int m_now_cell_idx;
	public int m_next_cell_idx;
	public int m_old_cell_idx;

	// 高さ
	public int m_now_height_level;


#region [*** virtual function ***]

	// -----------------------------------------------------------------------------
	// Desc : コンストラクタ
	// -----------------------------------------------------------------------------
	public virtual void Load(CharaBase owner) {
		// Load allocates the point objects, and Init only calls Init on them, so Init must not run
		// before Load.
		m_owner = owner;
		m_reserve_point = new MovePoint();
		m_move_point = new MovePoint();
		m_mid_move_point = new MovePoint();
		m_return_point = new MovePoint();

		m_def_base_point = new ShipCellPoint();

		m_tgt_point = new MovePoint();
	}

	// -----------------------------------------------------------------------------
	// Desc : 初期化
	// -----------------------------------------------------------------------------
	public virtual void Init() {
		// Every cell index goes back to -1, the value all methods here read as "no cell".
		m_speed = Vector3.zero;
		m_accel = Vector3.zero;
		m_air = false;
		m_ocean = false;

		m_reserve_point.Init();
		m_move_point.Init();
		m_mid_move_point.Init();
		m_return_point.Init();
		m_tgt_point.Init();

		m_hosei_timer = 0.0f;
		m_hosei_pos = Vector3.zero;

		m_def_base_point.Init();

		m_tgt_mast = null;

		m_def_range_off = false;

		m_tgt_pos = Vector3.zero;


		m_chara_col_nasi = false;

		m_is_climb = false;

		m_next_cell = null;
		m_now_cell = null;
		m_old_cell = null;
		m_now_cell_idx = -1;
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;

	}

	// -----------------------------------------------------------------------------
	// Desc : 死んでいたら初期化
	// -----------------------------------------------------------------------------
	public void DeadInitMovePointShip(ref MovePoint move_point) {
		// Clears the point when the ship it names is reported dead, so SetTarget does not steer
		// toward a sunk ship.
		if(m_owner.CheckShipDead(move_point.m_ship_pl_idx,move_point.m_ship_idx)) {
			move_point.Init();
		}
	}
	// -----------------------------------------------------------------------------
	// Desc : 死んでいたら初期化
	// -----------------------------------------------------------------------------
	public void DeadInitShipCell(ref ShipCellPoint cell_point) {
		// Same dead-ship check for the guard cell.
		if(m_owner.CheckShipDead(cell_point.m_ship_pl_idx,cell_point.m_ship_idx)) {
			cell_point.Init();
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : 個性のセットアップ
	// -----------------------------------------------------------------------------
	public virtual void Setup(int cell_idx) {

		// ディフェンスの時に最初に指定されたセルを守護する処理をする地点として登録しておく
		if(m_owner.GetMyAD() == AD_TYPE.DEFENSE) {
			// Only defence units and cannoneer units get a guard cell. For other units
			// m_def_base_point stays as Init left it, which is also what SetBackShipType's MY_SHIP
			// case copies for them.
			SetDefBasePoint(cell_idx);

		// 大砲の敵の場合は、大砲のセルを守護する処理として登録しておく
		} else if(m_owner.m_cl_unit_type_data.cannoneer) {
			SetDefBasePoint(cell_idx);
		}

		// 影の大きさをセットする。
		SetupShadow();

	}

	// -----------------------------------------------------------------------------
	// Desc : 守護地点セット
	// -----------------------------------------------------------------------------
	private void SetDefBasePoint(int cell_idx) {
		// The guard cell is on the ship the owner stands on now, at the cell index passed to
		// Setup.
		m_def_base_point.m_ship_pl_idx = m_owner.m_ship_pl_idx;
		m_def_base_point.m_ship_idx = m_owner.m_ship_idx;
		m_def_base_point.m_cell_idx = cell_idx;
	}

	// -----------------------------------------------------------------------------
	// Desc : 影のセットアップ
	// -----------------------------------------------------------------------------
	public virtual void SetupShadow() {

		// Only the first PackedSprite found among the children gets a shadow. With none,
		// m_owner.m_shadow is left unchanged.
		PackedSprite sp = m_owner.GetComponentInChildren<PackedSprite>();
		if(sp != null) {
			m_owner.m_shadow = sp.gameObject.AddComponent<CharaShadow>();
			m_owner.m_shadow.SetOwner(m_owner);
			m_owner.m_shadow.SetSize(m_owner.m_cl_unit_type_data.shadow_size);
		}

	}

	// -----------------------------------------------------------------------------
	// Desc : 重力を返す(継承先で宙に浮いたりする)
	// -----------------------------------------------------------------------------
	public virtual float GetGravity() {
		return BtlDef.GRAVITY;
	}

	// -----------------------------------------------------------------------------
	// Desc : 移動範囲の当たり判定
	// -----------------------------------------------------------------------------
	public void MoveCollision() {

		// Dead characters, and characters not flagged airborne, skip the test entirely.
		if(m_owner.IsLive() == false) {
			return;
		}

		if(m_air) {
			// 海に落下した時の処理

			int found_pl_idx = -1;
			int found_ship_idx = -1;
			// Tests the movement segment from the owner's previous transform position to its
			// current one, using the unit's vertical offset. Any ship that was hit is reported
			// through the two ref indices.
			COLLISION_HIT_TYPE hit_type = BtlFunc.CalcMoveCollision(ref found_pl_idx,ref found_ship_idx,m_owner.GetPosition(),m_owner.m_old_trans_pos,m_owner.m_cl_unit_type_data.offset_y);
			switch(hit_type) {
			case	COLLISION_HIT_TYPE.NO_HIT:
				break;
			case	COLLISION_HIT_TYPE.OCEAN:
				m_owner.HitOcean();
				break;
			case	COLLISION_HIT_TYPE.SHIP:
				// A ship hit is acted on only when both indices came back set.
				if(found_pl_idx != -1 && found_ship_idx != -1) {
					Ship s = m_owner.GetBtlPlayer(found_pl_idx).m_ship[found_ship_idx];
					m_owner.HitShip(found_pl_idx,found_ship_idx,s.GetMdlNode());
				}
				break;
			default:
				// Any hit type not listed above goes to the debug break hook.
				BtlFunc.DEBUG_BREAK();
				break;
			}
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : 戦闘開始
	// -----------------------------------------------------------------------------
	public virtual void SetFight() {

	}


	// -----------------------------------------------------------------------------
	// Desc : セル上にいるか調べる
	// 		   いたらそのセル状にいるセルのIDXを入れる。
	// -----------------------------------------------------------------------------
	private void CalcNowCellIdx() {

		// Not aboard a ship, so there is nothing to look up, and the stored index is left as it
		// is.
		if(m_owner.m_ship_pl_idx == -1 || m_owner.m_ship_idx == -1) {
			return;
		}

		// The previous index is kept to detect a change. ChangeCell fires only when the new index
		// differs and is a real cell, so walking off all cells sets -1 with no notice. Example:
		// cell 5, then -1 (no call), then 7 gives ChangeCell(-1, 7).
		int	tmp_old_cell_idx = m_now_cell_idx;
		m_now_cell_idx = m_owner.GetShipCellIdx(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_owner.GetPosition());

		if(m_now_cell_idx != tmp_old_cell_idx && m_now_cell_idx != -1) {
			ChangeCell(tmp_old_cell_idx,m_now_cell_idx);
		}
	}


	// -----------------------------------------------------------------------------
	// Desc : 移動処理実行
	// -----------------------------------------------------------------------------
	public void Exec() {

		// Normal AI movement or the stopped-AI variant runs first. MoveLimit always runs
		// afterwards, so the position either path produced is then nudged back into bounds.
		if(m_owner.IsNotAiStop()) {
			ExecMove();
		} else {
			ExecMoveAiStop();
		}

		MoveLimit();
	}

	// -----------------------------------------------------------------------------
	// Desc : 通常移動処理
	// -----------------------------------------------------------------------------
	private void ExecMove() {

		// マストの処理を使うようなら特殊な処理をする。
		if(m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE) {
			// While the character is on a mast, cell tracking and path setting are skipped
			// entirely. A nonzero move_lock skips only the side-specific routine.
			if(m_owner.m_motion_data.move_lock == 0) {
				// ここにいるのは、攻撃側のキャラだから攻撃側の処理をする。
				if(m_owner.GetMyAD() == AD_TYPE.ATTACK) {
					ExecMove_Attack_Mast();
				// ここにいるのは、防御側のキャラだから防御側の処理をする。
				} else {
					ExecMove_Defense_Mast();
				}
			}
		} else {
			// The cell index is refreshed before SetMovePath so the path logic sees the cell under
			// the owner now. Both calls run even when move_lock blocks the move routine below.
			CalcNowCellIdx();
			SetMovePath();
			if(m_owner.m_motion_data.move_lock == 0) {
				// ここにいるのは、攻撃側のキャラだから攻撃側の処理をする。
				if(m_owner.GetMyAD() == AD_TYPE.ATTACK) {

					// 親がいない
					if(m_owner.m_ship_pl_idx == -1) {
						// Attack units without a ship are either in the sea or sent to the air
						// routine. Unlike the defence branch, m_air is not tested here.
						if(m_ocean) {
							// 水上の関数
							BtlFunc.PROFILE_START("CHARA MOVE OCEAN ATK",BtlFunc.PROFILE_LV_DETAIL);
							ExecMove_Attack_Ocean();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						} else {
							// 空の上の関数
							BtlFunc.PROFILE_START("CHARA MOVE AIR ATK",BtlFunc.PROFILE_LV_DETAIL);
							ExecMove_Attack_Air();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						}
					} else {
						// ここにいるのは、防御側の母艦にいるキャラだから防御側の処理をする。
						if(m_owner.m_cannoneer_mode) {
							// 大砲引いてる時の敵の攻撃側の処理
							BtlFunc.PROFILE_START("CHARA MOVE CANNON ATK",BtlFunc.PROFILE_LV_DETAIL);
							ExecMove_Attack_Cannoneer();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

						} else {
							// 自軍側の艦の上にいる敵の攻撃側の処理
							BtlFunc.PROFILE_START("CHARA MOVE SHIP ATK",BtlFunc.PROFILE_LV_DETAIL);
							ExecMove_Attack_Ship();
							BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						}
					}

				// ここにいるのは、防御側のキャラだから防御側の処理をする。
				} else {
					// Order decides ties: sea is checked before air, and air before cannoneer
					// mode. So a cannoneer in the sea uses the sea routine.
					if(m_ocean) {
						// 水上の関数
						BtlFunc.PROFILE_START("CHARA MOVE OCEAN DEF",BtlFunc.PROFILE_LV_DETAIL);
						ExecMove_Defense_Ocean();
						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

					} else if(m_air) {
						// 空の上の関数
						BtlFunc.PROFILE_START("CHARA MOVE AIR DEF",BtlFunc.PROFILE_LV_DETAIL);
						ExecMove_Defense_Air();
						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
						
					} else if(m_owner.m_cannoneer_mode) {
						// 大砲引いてる時の自軍の処理
						BtlFunc.PROFILE_START("CHARA MOVE CANNON DEF",BtlFunc.PROFILE_LV_DETAIL);
						ExecMove_Defense_Cannoneer();
						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);

					} else {
						// 自軍側の艦の上にいる自分の攻撃側の処理
						BtlFunc.PROFILE_START("CHARA MOVE SHIP DEF",BtlFunc.PROFILE_LV_DETAIL);
						ExecMove_Defense_MyShip();
						BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
					}
				}
			}
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : AIストップのための移動処理
	// -----------------------------------------------------------------------------
	private void ExecMoveAiStop() {

		// マストの処理を使うようなら何もしない
		if(m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE) {
			// マストの処理しているので、索敵は一切しない。
		} else {
			// A stopped AI still tracks its cell, so ChangeCell notices continue. The sea/air/ship
			// choice uses the same ship-index test as the attack branch of ExecMove.
			CalcNowCellIdx();

			if (m_owner.m_ship_pl_idx == -1) {
				if(m_ocean) {
					// 水上の関数
					ExecMove_AiStop_Ocean();
				} else {
					// 空の上の関数
					ExecMove_AiStop_Air();
				}
			} else {
				ExecMove_AiStop_Ship();
			}
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : モデルの移動処理実行
	// -----------------------------------------------------------------------------
	public void ExecModelMove() {

		// マストの処理を使うようなら特殊な処理をする。
		if(m_owner.m_obj_mast_data.mast_state != MAST_STATE.NONE) {
			// 残念ながら壁の処理はModelの処理の中で分離できないので、壁の処理をしない。
			ExecModelMove_Mast();

		} else if(m_air) {
			// 空中戦の移動処理
			ExecModelMove_Air();

		} else {
			// 地上戦の移動処理
			ExecModelMove_Ground();
		}

		// The correction runs after whichever model move ran, so it blends on top of this frame's
		// normal movement.
		ExecHosei();
	}

	// -----------------------------------------------------------------------------
	// Desc : 補正処理
	// 		   ShipCellUtilityManagerからセルの1つとび移動を成功して確定させた時の補正処理。
	//         セルの1つ先と飛ばす場合、綺麗に飛ばさないと画面上ではキャラクターの位置が
	//         思ったところに持って行けていない状態が発生してしまう為。
	//         ここで無理やり動かしてどないかする処理をする。
	// -----------------------------------------------------------------------------
	private void ExecHosei() {
		
		// While the timer is positive, each call closes a fixed tenth of the remaining gap,
		// whatever the frame time; the timer only limits how long this lasts. Example: moving from
		// x 0 toward 10 gives 1, then 1.9, then 2.71.
		if(m_hosei_timer > 0.0f) {
			float	add_time = 0.1f;
			m_hosei_timer -= m_owner.GetFrameTime();
			Vector3	old_pos = m_owner.GetPosition();
			SetPosition(old_pos + (m_hosei_pos - old_pos) * add_time,true);
		}
	}
	

	// -----------------------------------------------------------------------------
	// Desc : モデルの移動処理実行＜マスト用＞
	// -----------------------------------------------------------------------------
	private void ExecModelMove_Mast() {
		// Integrates m_speed with no gravity, braking or wall handling, and writes through
		// SetForcePosition instead of SetPosition.
		m_owner.SetForcePosition(m_owner.GetPosition() + m_speed * m_owner.GetFrameTime());
	}

	// -----------------------------------------------------------------------------
	// Desc : モデルの移動処理実行＜空中＞
	// -----------------------------------------------------------------------------
	private void ExecModelMove_Air() {

		// Gravity lowers the vertical speed before integration. With gravity 10 and frame time
		// 0.02, y speed drops by 0.2 per call.
		m_speed.y += -m_owner.GetGravity() * m_owner.GetFrameTime();

		SetPosition(m_owner.GetPosition() + m_speed * m_owner.GetFrameTime(),true);

		if(m_speed.y <= 0.0f) {
			// 着地待機中は壁の判定をはずす。
			m_owner.gameObject.layer = 8;
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : モデルの移動処理実行＜地上方＞
	// -----------------------------------------------------------------------------
	private void ExecModelMove_Ground() {

		// Order of steps: add acceleration, optionally pull toward the sea surface, climb or
		// smooth the height, integrate, then brake.
		m_speed += m_accel * m_owner.GetFrameTime();

		Vector3 pos = m_owner.GetPosition();

		// 水中にいる時はちょっとずらす。
		if(m_ocean) {
			// In the sea, height moves halfway to the ocean surface on each call, whatever the
			// frame time. Example: y 2.0 with the surface at 0.0 becomes 1.0, then 0.5.
			float omega = pos.y + (BtlMain.GetBtlMain().GetOceanHeight() - pos.y) * 0.5f;
			pos.y = omega;
			m_owner.SetForcePosition(pos);
		}

		// 旗を登る時のキャラは対応する
		if(IsBordingFort()) {
			// Climbing may replace m_speed with a purely vertical value before integration. On
			// other ships the height eases toward the current cell centre instead.
			ClimbMove();
		} else {
			// スムーズに移動させる処理
			SmoothMove();
		}

		// Braking is applied after integration, so this frame moves at full speed and the next
		// frame starts from the reduced value.
		SetPosition(m_owner.GetPosition() + m_speed * m_owner.GetFrameTime(),true);
		
		// 加速度を減速させる
		m_speed *= BtlDef.CHARA_SPEED_BRAKE;
	}

	// -----------------------------------------------------------------------------
	// Desc : 砦から伸びている橋を登るキャラクターのタイプか？
	// -----------------------------------------------------------------------------
	public bool IsBordingFort() {
		// 展開されている橋を登るタイプの船にいたら。
		if(m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 && m_now_cell_idx != -1) {
			// True only when the owner is aboard, on a known cell, and the ship's type is FORT.
			// Any missing index returns false.
			Ship ship = m_owner.GetBtlPlayer(m_owner.m_ship_pl_idx).m_ship[m_owner.m_ship_idx];
			BTL_SHIP_TYPE ship_type = ship.GetShipType();

			if(ship_type == BTL_SHIP_TYPE.FORT) {
				return true;
			}
		}
		return false;
	}

	// -----------------------------------------------------------------------------
	// Desc : 登る時の移動処理
	// -----------------------------------------------------------------------------
	private void ClimbMove() {
		// Cleared on every call and set again only when the climb branch runs, so it describes
		// this frame alone.
		m_is_climb = false;

		// 艦内の歩くタイプのキャラで歩いていたら、登る時の処理を実行する。
		if(m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 && m_next_cell_idx != -1 
		   && m_now_height_level < m_next_cell.m_height_level && m_owner.m_motion_id == BTL_MOTION.WALK) {

			// This branch requires walking, a next cell, and that cell's height level being above
			// the current one. The target is the next cell's centre, not the current cell's.
			Vector3 center_pos = m_owner.GetShipCellCenterPosition(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_next_cell_idx);

			Vector3 old_pos = m_owner.GetPosition();

			// The snap threshold scales with game time speed. For example, with TIME_SPEED 2 it is
			// 0.2.
			float	my_gap = CLIMB_GAP * BtlDef.TIME_SPEED;

			// If close enough, the character takes the next cell's height level and is placed 0.2
			// above its centre. Otherwise horizontal speed is dropped and it moves straight up or
			// down at 5, by the sign of the gap.
			if(Mathf.Abs(center_pos.y - old_pos.y) < my_gap) {
				// スムーズに移動しきった場合は、目的地に移動したとする。
				m_now_height_level = m_next_cell.m_height_level;
				old_pos.y = center_pos.y + 0.2f;
				m_owner.SetForcePosition(old_pos);
			} else {
				m_speed = Vector3.zero;
				float vector = 5.0f;

				m_speed.y = Mathf.Sign(center_pos.y - old_pos.y) * vector;
			}
			m_is_climb = true;
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : スムーズに移動させる処理
	// -----------------------------------------------------------------------------
	private void SmoothMove() {
		// 艦内にいたら。滑らかに移動する処理をする
		if(m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 && m_now_cell_idx != -1) {

			// Eases toward the floor of the current cell. The step is proportional to the gap.
			// Example: gap 1.0 with rate 5 and frame time 0.02 moves 0.1.
			Vector3 center_pos = m_owner.GetShipCellCenterPosition(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_now_cell_idx);

			Vector3 old_pos = m_owner.GetPosition();
			
			{
				old_pos.y += (center_pos.y - old_pos.y) * BtlDef.MOVE_Y_SPEED_RATE * m_owner.GetFrameTime();
			}
			
			m_owner.SetForcePosition(old_pos);
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : ターゲットセット
	// -----------------------------------------------------------------------------
	public void SetTarget(ref MovePoint tgt_point,ref Vector3 tgt_pos) {
		
		// The output is reset first, so fields a branch does not write keep their Init values.
		// Points on dead ships are cleared before the priority checks.
		tgt_point.Init();

		DeadInitMovePointShip(ref m_mid_move_point);
		DeadInitMovePointShip(ref m_reserve_point);
		DeadInitMovePointShip(ref m_return_point);
		DeadInitShipCell(ref m_def_base_point);

		// Manageから指示された中間セルがあればそれを使う
		if(m_mid_move_point.IsValidShipCell()) {
			tgt_point.m_ship_pl_idx = m_mid_move_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_mid_move_point.m_ship_idx;
			tgt_point.m_cell_idx = m_mid_move_point.m_cell_idx;
			tgt_point.m_radius = m_mid_move_point.m_radius;
			
			tgt_point.m_tgt_obj = null;

			tgt_pos = m_owner.GetShipCellCenterPosition(
				tgt_point.m_ship_pl_idx,
				tgt_point.m_ship_idx,
				tgt_point.m_cell_idx
				);

		} else if(m_reserve_point.IsValid()) {

			tgt_point.m_ship_pl_idx = m_reserve_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_reserve_point.m_ship_idx;
			tgt_point.m_cell_idx = m_reserve_point.m_cell_idx;
			tgt_point.m_radius = m_reserve_point.m_radius;

			tgt_point.m_tgt_obj = m_reserve_point.m_tgt_obj;

			tgt_pos = m_owner.GetShipCellCenterPosition(
				tgt_point.m_ship_pl_idx,
				tgt_point.m_ship_idx,
				tgt_point.m_cell_idx
			);

			// Only the reserve branch copies the mast flag.
			tgt_point.m_mast = m_reserve_point.m_mast;
			
		} else if(m_owner.m_tgt_object != null) {

			tgt_point.m_ship_pl_idx = m_owner.m_tgt_object.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_owner.m_tgt_object.m_ship_idx;
			tgt_point.m_radius = m_owner.m_tgt_object.GetRadius();
			tgt_point.m_tgt_obj = m_owner.m_tgt_object;
			
			// A cell is looked up only when the target object is aboard a ship. Otherwise the cell
			// stays -1 and the target is the object's world position.
			tgt_point.m_cell_idx = -1;
			
			tgt_pos = m_owner.m_tgt_object.GetPosition();

			// 艦内にターゲットがいる場合はセルも割り出す。
			if(tgt_point.m_ship_pl_idx != -1 && tgt_point.m_ship_idx != -1) {
				tgt_point.m_cell_idx = m_owner.GetShipCellIdx(
					tgt_point.m_ship_pl_idx,
					tgt_point.m_ship_idx,
					tgt_pos
				);
			}

		} else if(m_def_base_point.IsValid()) {
			// The guard and return branches do not write m_radius, so it keeps whatever Init gave
			// it.
			tgt_point.m_ship_pl_idx = m_def_base_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_def_base_point.m_ship_idx;
			tgt_point.m_cell_idx = m_def_base_point.m_cell_idx;

			tgt_pos = m_owner.GetShipCellCenterPosition(
				m_def_base_point.m_ship_pl_idx,
				m_def_base_point.m_ship_idx,
				m_def_base_point.m_cell_idx
			);

			tgt_point.m_tgt_obj = null;

		} else if(m_return_point.IsValid()) {

			tgt_point.m_ship_pl_idx = m_return_point.m_ship_pl_idx;
			tgt_point.m_ship_idx = m_return_point.m_ship_idx;
			tgt_point.m_cell_idx = m_return_point.m_cell_idx;

			tgt_pos = m_owner.GetShipCellCenterPosition(
				m_return_point.m_ship_pl_idx,
				m_return_point.m_ship_idx,
				m_return_point.m_cell_idx
			);

			tgt_point.m_tgt_obj = null;

		} else {
			
			// 自軍側のキャラクターで母艦に置かれてた場合はそこに帰る処理をする
			if(m_owner.GetMyAD() == AD_TYPE.DEFENSE) {
				// The return point is recomputed only when every stored point failed. It is
				// written into m_return_point, so once it is valid later calls take the return
				// branch directly.
				CalcBackShip(ref m_return_point);

			}else if(m_owner.m_cl_unit_type_data.cannoneer){			// 大砲の場合は大砲の中で実行する
				CalcBackShipCannoneer(ref m_return_point);
			}

			// 帰るべき場所がある場合は、帰る場所をセットする
			if(m_return_point.IsValid()) {
				tgt_point.m_ship_pl_idx = m_return_point.m_ship_pl_idx;
				tgt_point.m_ship_idx = m_return_point.m_ship_idx;
				tgt_point.m_cell_idx = m_return_point.m_cell_idx;

				tgt_pos = m_owner.GetShipCellCenterPosition(
					m_return_point.m_ship_pl_idx,
					m_return_point.m_ship_idx,
					m_return_point.m_cell_idx
				);

				tgt_point.m_tgt_obj = null;
			} else {
			// 何もない場合は自分の位置で止まる。

				tgt_pos = m_owner.GetPosition();
				// Radius -1 and all indices -1 mark "no destination". Setting the target to the
				// owner's own position means anything moving toward it is already there.
				tgt_point.m_radius = -1.0f;

				tgt_point.m_ship_pl_idx = -1;
				tgt_point.m_ship_idx = -1;
				tgt_point.m_cell_idx = -1;
				tgt_point.m_tgt_obj = null;
			}

		}
	}

	// -------------------------------------------------------
	// Desc : 戻る母艦のタイプを求める
	// -------------------------------------------------------
	public void CalcBackShip(ref MovePoint return_point) {

		// The mother ship is fetched up front but used only by the second test.
		Ship mother_owner_ship = BtlMain.GetBtlMain().GetMotherShip(m_owner.m_pl_idx);

		// 自分の艦が守れていたら。
		if(!m_owner.CheckShipDead(m_owner.m_pl_idx,m_owner.m_my_ship_idx)) {
			// Cascade: own ship alive, else mother ship alive, else both sunk. Each case takes its
			// return type from the unit data.
			SetBackShipType(ref return_point,m_owner.m_cl_unit_type_data.return_type_my_ship_ok);

		// 母艦が守れていたら。
		}else if(!m_owner.CheckShipDead(mother_owner_ship.m_pl_idx,mother_owner_ship.m_index)) {
			SetBackShipType(ref return_point,m_owner.m_cl_unit_type_data.return_type_owner_ship_ok);

		// どちらも沈んでいたら
		} else {
			SetBackShipType(ref return_point,m_owner.m_cl_unit_type_data.return_type_both_ship_ng);
		}

	}

	// -----------------------------------------------------------------------------
	// Desc : 大砲の戻る位置を計算する
	// -----------------------------------------------------------------------------
	public void CalcBackShipCannoneer(ref MovePoint return_point) {

		// 自分の艦が守れていたら。
		if(m_owner.CheckShipDead(m_owner.m_pl_idx,m_owner.m_my_ship_idx) == false) {
			// Cannoneers get a return point only while their own ship and its base object are
			// alive. Otherwise return_point is left untouched, so SetTarget falls through to
			// standing still.
			BtlObject obj = m_owner.GetMyShipBaseObject();
			if(obj != null && obj.IsLive()) {
				SetBackShipType(ref return_point,m_owner.m_cl_unit_type_data.return_type_my_ship_ok);
			}
		}
	}


	// -----------------------------------------------------------------------------
	// Desc : Return Shipのタイプにあった情報をセットする
	// -----------------------------------------------------------------------------
	public void SetBackShipType(ref MovePoint return_point,RETURN_SHIP_TYPE type) {
		Ship mother_owner_ship = BtlMain.GetBtlMain().GetMotherShip(m_owner.m_pl_idx);
		Vector3	old_pos = m_owner.GetPosition();
		// The point is reset first. WAIT, and NEAREST_SHIP with no ship found, leave it as Init
		// left it.
		return_point.Init();
		switch(type) {
		case	RETURN_SHIP_TYPE.MY_SHIP:
			// 自分の乗ってる艦に帰る
			return_point.m_ship_pl_idx = m_def_base_point.m_ship_pl_idx;
			return_point.m_ship_idx = m_def_base_point.m_ship_idx;
			return_point.m_cell_idx = m_def_base_point.m_cell_idx;
			break;

		case	RETURN_SHIP_TYPE.MOTHER_SHIP:
			// 母艦に帰る
			return_point.m_ship_pl_idx = mother_owner_ship.m_pl_idx;
			return_point.m_ship_idx = mother_owner_ship.m_index;
			// Uses the landing cell nearest to where the character is now.
			return_point.m_cell_idx = m_owner.GetNearestLandingCellIndex(
				return_point.m_ship_pl_idx,
				return_point.m_ship_idx,
				old_pos
			);

			break;

		case	RETURN_SHIP_TYPE.NEAREST_SHIP:
			// 一番近い味方の船に帰る。
			{
				Ship ship = m_owner.m_my_player.GetNearestShip(old_pos);
				
				if(ship != null) {
					return_point.m_ship_pl_idx = ship.m_pl_idx;
					return_point.m_ship_idx = ship.m_index;
					return_point.m_cell_idx = m_owner.GetNearestLandingCellIndex(
						return_point.m_ship_pl_idx,
						return_point.m_ship_idx,
						old_pos
					);
				}
			}
			
			break;

		case	RETURN_SHIP_TYPE.WAIT:
			// 動かない
			break;
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : ターゲットの場所に移動するのに、デフォルトの速度に合わせた移動量を求める関数。
	// -----------------------------------------------------------------------------
	public bool CalcTargetMoveXZ(Vector3 tgt_pos,float arrival_range,float speed) {

		// Works only in the XZ plane: the height difference is ignored for both distance and
		// facing.
		Vector3 old_pos = m_owner.GetPosition();
		
		Vector3 distance = tgt_pos - old_pos;
		distance.y = 0.0f;
		float	dist_sqr = distance.sqrMagnitude;
		
		float	delta_x = tgt_pos.x - old_pos.x;
		float	delta_z = tgt_pos.z - old_pos.z;
		
		// 向くべき角度を割り出して。
		// ----------------------------------
		float	omega = BtlFunc.BtlATan2(delta_x,delta_z);

		float	my_angle = BtlFunc.RADtoDEG(omega);

		// Facing is written to the transform on every call, even once arrived.
		m_owner.transform.rotation = Quaternion.Euler(0.0f,my_angle,0.0f);
		// ----------------------------------
	
		// 到着判定距離より離れていたら。
		if(dist_sqr > (arrival_range * arrival_range)) {
			
			Vector3 normal = Vector3.Normalize(distance);
			// Adds to m_speed rather than replacing it, so repeated calls build speed until
			// braking balances them. With push 1 and a brake of 0.9, speed settles near 10 before
			// braking.
			m_speed.x += normal.x * speed;
			m_speed.z += normal.z * speed;

			return false;

		}

		// True means arrived, and no speed was added.
		return true;
	}

	// -----------------------------------------------------------------------------
	// Desc : ターゲットの場所に移動するのに、デフォルトの速度に合わせた移動量を求める関数。
	// -----------------------------------------------------------------------------
	public bool CalcTargetMove(Vector3 tgt_pos,float arrival_range,float speed,bool force_move) {
		
		Vector3 old_pos = m_owner.GetPosition();
		
		Vector3 distance = tgt_pos - old_pos;
		distance.y = 0.0f;
		float	dist_sqr = distance.sqrMagnitude;
		
		float	delta_x = tgt_pos.x - old_pos.x;
		float	delta_z = tgt_pos.z - old_pos.z;
		
		// 向くべき角度を割り出して。
		// ----------------------------------
		float	omega = BtlFunc.BtlATan2(delta_x,delta_z);

		float	my_angle = BtlFunc.RADtoDEG(omega);
		// ----------------------------------
	
		// 到着判定距離より離れていたら。
		if(dist_sqr > (arrival_range * arrival_range) || force_move == true) {

			Vector3 normal = Vector3.Normalize(distance);
			m_speed.x += normal.x * speed;
			m_speed.z += normal.z * speed;

			m_owner.SetRotY(my_angle);

			return false;
		}

		return true;
	}

	// -----------------------------------------------------------------------------
	// Desc : マストに登らせる
	// -----------------------------------------------------------------------------
	public virtual void StartGoUpMast() {
		// The ticket is reset to -1. Clearing m_air stops MoveCollision and the air model move
		// from acting during the climb.
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.GO_UP;
		m_owner.m_obj_mast_data.numbered_ticket = -1;
		m_air = false;
	}

	// -----------------------------------------------------------------------------
	// Desc : 艦に着地した時の処理
	// -----------------------------------------------------------------------------
	public virtual void HitShip() {

		// On landing, horizontal speed is scaled and vertical speed is dropped.
		m_speed *= BtlDef.JUMP_LANDING_SPEED_RATE;
		m_speed.y = 0.0f;

		// 高さ情報を更新する為、ここでセルにいるかを判定しておく
		m_now_cell_idx = m_owner.GetShipCellIdx(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_owner.GetPosition());
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;

		m_now_cell = m_owner.GetShipCell(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_now_cell_idx);
		m_next_cell = null;
		m_old_cell = null;

		// 入った所のセルの高さにシフトしておく
		Vector3 center_pos = m_owner.GetShipCellCenterPosition(m_owner.m_ship_pl_idx,m_owner.m_ship_idx,m_now_cell_idx);
		Vector3 pos = m_owner.GetPosition();
		
		pos.y = center_pos.y;
		SetPosition(pos,true);

		m_now_height_level = m_now_cell.m_height_level;

		// 艦内のキャラクターの信頼度を初期化しておく
		m_move_point.m_calc_timer = 0.0f;

		m_air = false;

		// Shakes the ship that was landed on, at the landing point, with the unit's shake power.
		Ship mover_ship = m_owner.GetBtlPlayer(m_owner.m_ship_pl_idx).m_ship[m_owner.m_ship_idx];
		mover_ship.SetVeloShakePosPow(pos,m_owner.m_cl_unit_type_data.yure_pow);

	}
	
	// -----------------------------------------------------------------------------
	// Desc : パス探索を解除する要求
	// -----------------------------------------------------------------------------
	public virtual void CancelPathRequest() {
	}

	// -----------------------------------------------------------------------------
	// Desc : パス探索をリセットする要求
	// -----------------------------------------------------------------------------
	public virtual void ResetPath() {
	}

	// -----------------------------------------------------------------------------
	// Desc : セルが変わった事を知らされる
	// -----------------------------------------------------------------------------
	public virtual void ChangeCell(int old_cell_idx,int new_cell_idx) {

	}

	// -----------------------------------------------------------------------------
	// Desc : リプレイ時にリクエスト時間を消すデータ
	//        次は再計算させる処理をする。
	// -----------------------------------------------------------------------------
	public virtual void ClearPathTime() {
	}

	// -----------------------------------------------------------------------------
	// Desc : 移動パスをセットする
	// -----------------------------------------------------------------------------
	public virtual void SetMovePath() {
	}

	// -----------------------------------------------------------------------------
	// Desc : 順番にパスを消化しているのか？
	// -----------------------------------------------------------------------------
	public virtual bool IsNextPoint() {
		// The base class has no path, so it always reports false.
		return false;
	}

	// -----------------------------------------------------------------------------
	// Desc : 上からレイキャストして足の下にあったセルを返します
	// -----------------------------------------------------------------------------
	public bool CalcMyFootCellInfo(out int found_pl_idx,out int found_ship_idx,out int found_cell_idx,out float tgt_y) {
		
		bool	found_cell = false;
		// All outputs are set before the search, so a false result leaves indices at -1 and height
		// at 0.
		found_pl_idx = -1;
		found_ship_idx = -1;
		found_cell_idx = -1;

		tgt_y = 0.0f;

		for(int pl_idx=0; pl_idx<BtlDef.PLAYER_MAX; pl_idx++) {
			
			BtlPlayer player = m_owner.GetBtlPlayer(pl_idx);
			for(int ship_idx=0; ship_idx<player.m_ship.Length; ship_idx++) {
				Ship ship = player.m_ship[ship_idx];
				// Only live, spawned ships are searched.
				if(ship.IsLive() && ship.IsSpawned()) {
					
					// これが合っている可能性がある。
					int cell_idx = m_owner.GetShipCellIdx(pl_idx,ship_idx,m_owner.GetPosition());
					
					if(cell_idx != -1) {
						Vector3 pos = m_owner.GetShipCellCenterPosition(pl_idx,ship_idx,cell_idx);
						
						// 高いとこ乗っている場合があるので
						if(tgt_y < pos.y) {
							tgt_y = pos.y;
							found_cell = true;
							found_pl_idx = pl_idx;
							found_ship_idx = ship_idx;
							found_cell_idx = cell_idx;
						}
						
					}
				}
			}
		}
		
		return found_cell;
	}


	// -----------------------------------------------------------------------------
	// Desc : 艦を取ってくる関数
	// -----------------------------------------------------------------------------
	public Ship GetShip(int ship_pl_idx,int ship_idx) {
		// Returns null when either index is -1.
		if(ship_pl_idx == -1 || ship_idx == -1) {
			return null;
		}
		return m_owner.GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
	}

	// -----------------------------------------------------------------------------
	// Desc : ターゲットを見つけたというフラグを立てる
	// -----------------------------------------------------------------------------
	public void FoundTarget() {
		// Only units of the TGT_DEAD_RETURN range type set the flag.
		if(m_owner.m_cl_unit_type_data.def_range_type == DEF_RANGE_TYPE.TGT_DEAD_RETURN) {
			m_def_range_off = true;
		}
	}

	// -----------------------------------------------------------------------------
	// Desc : 海に浸かったというフラグを立てる
	// -----------------------------------------------------------------------------
	public virtual void HitOcean() {

		// Entering the sea clears all cell state and sets height to -1. IsBordingFort, SmoothMove
		// and ClimbMove then do nothing until a new cell is set.
		m_air = false;
		m_ocean = true;

		// 大砲セル状にいる場合にも、セルを削除する。
		m_speed.y = 0.0f;
		
		m_now_cell = null;
		m_next_cell = null;
		m_old_cell = null;
		m_now_cell_idx = -1;
		m_next_cell_idx = -1;
		m_old_cell_idx = -1;
		m_now_height_level = -1;
	}

	// -----------------------------------------------------
	// Desc : マストを攻撃しに行ってもいいというセット
	// -----------------------------------------------------
	public virtual bool IsMastAttackOK() {
		return false;
	}

	// -----------------------------------------------------
	// Desc : 艦内にいるか？
	// -----------------------------------------------------
	public void CheckBoardingShipDead() {
		// 母艦が死んでいたら先に進む
		if(m_owner.CheckShipDead(m_owner.m_ship_pl_idx,m_owner.m_ship_idx) == true && IsBordingFort() == false) {
			
			// 空中に飛ぶフラグをたてておく。
			m_air = true;

			// 艦外判定にしておく
			m_owner.m_ship_pl_idx = -1;
			// Clearing both ship indices makes CalcNowCellIdx and IsBordingFort stop treating the
			// owner as aboard. Owners on fort ships are never detached here.
			m_owner.m_ship_idx = -1;
		}
	}

	// -----------------------------------------------------
	// Desc : ターゲットの実際の座標を返す
	// -----------------------------------------------------
	public Vector3 GetTargetPos() {

		// Falls back to the owner's own position. A reserve point uses its cell centre when it has
		// a valid ship cell; otherwise it uses its target object, which must then be set.
		Vector3	pos = m_owner.GetPosition();

		// 移動目標データから場所を調べる
		if(m_reserve_point.IsValid()) {

			if(m_reserve_point.IsValidShipCell()) {
				pos = m_owner.GetShipCellCenterPosition(m_reserve_point.m_ship_pl_idx,m_reserve_point.m_ship_idx,m_reserve_point.m_cell_idx);
			} else {
				pos = m_reserve_point.m_tgt_obj.GetPosition();
			}

		// ターゲットから場所を調べる
		} else if(m_owner.m_tgt_object != null) {
			pos = m_owner.m_tgt_object.GetPosition();
		}

		return pos;
	}

	// -----------------------------------------------------
	// Desc : ターゲットの実際の半径を返す
	// -----------------------------------------------------
	public float GetTargetRadius() {

		// Falls back to 0. A reserve point on a ship cell uses the fixed arrival distance instead
		// of an object radius.
		float	radius = 0.0f;

		// 移動目標データから場所を調べる
		if(m_reserve_point.IsValid()) {
			if(m_reserve_point.IsValidShipCell()) {
				radius = BtlDef.ARRIVAL_DISTANCE;
			} else {
				radius = m_reserve_point.m_tgt_obj.GetRadius();
			}
			// ターゲットから場所を調べる
		} else if(m_owner.m_tgt_object != null) {
			radius = m_owner.m_tgt_object.GetRadius();
		}

		return radius;
	}
	
	// -----------------------------------------------------
	// Desc : 敵が待つ場所を自由に指定できる
	// -----------------------------------------------------
	public void SetTargetPoint(int pl_idx,int ship_idx,Vector3 tgt_pos,bool mast) {
		// Ignored while any mast state is active. Clearing the owner's target object lets the
		// reserve point lead in SetTarget and GetTargetPos.
		if(m_owner.m_obj_mast_data.mast_state == MAST_STATE.NONE) {
			m_owner.m_tgt_object = null;
			
			m_reserve_point.Init();
			m_reserve_point.m_ship_pl_idx = pl_idx;
			m_reserve_point.m_ship_idx = ship_idx;

			// 移動目標が艦内ならセル情報も入れておく
			if(pl_idx != -1 && ship_idx != -1) {
				// Picks a cell near the target, also weighing the current position, within the
				// neighbour size.
				m_reserve_point.m_cell_idx = m_owner.GetNearestNeighborCellIndex(
					m_reserve_point.m_ship_pl_idx,
					m_reserve_point.m_ship_idx,
					tgt_pos,
					m_owner.GetPosition(),
					BtlDef.NEAREST_NEIGHBOR_SIZE
				);
			} else {
				m_reserve_point.m_cell_idx = -1;
			}
			
			m_reserve_point.m_mast = mast;
		}
	}

	// -----------------------------------------------------
	// Desc : 移動制限
	// -----------------------------------------------------
	public void MoveLimit() {
		
		// 特定の広さの中に収まるように位置を戻す
		Vector3	pos = m_owner.GetPosition();
		// Soft bounds: x stays in -80..280 and z in -80..80. Each call removes a tenth of any
		// overshoot. Example: x 300 becomes 298.
		float	xx_add = 280;

		float	xx_sup = -80.0f;

		float	zz_add = 80.0f;
		float	zz_sup = -80.0f;

		float	move_speed = 0.1f;
		
		if(pos.x > xx_add) {
			pos.x += (xx_add - pos.x) * move_speed;
		} else if(pos.x < xx_sup) {
			pos.x += (xx_sup - pos.x) * move_speed;
		}
		
		if(pos.z > zz_add) {
			pos.z += (zz_add - pos.z) * move_speed;
		} else if(pos.z < zz_sup) {
			pos.z += (zz_sup - pos.z) * move_speed;
		}

		// Written with the second argument false, unlike the model moves, which pass true.
		SetPosition(pos,false);
	}


#endregion	// (virtual function)


#region [*** virtual abstract function ***]

	// -----------------------------------------------------
	// Desc : 位置をセットする
	// -----------------------------------------------------
	public abstract void SetPosition(Vector3 pos,bool jihatu);

	/// <summary>
	/// Stopped-AI routines, chosen by ExecMoveAiStop from ship indices and m_ocean.
	/// </summary>
	public abstract void ExecMove_AiStop_Ship();
	public abstract void ExecMove_AiStop_Ocean();
	public abstract void ExecMove_AiStop_Air();

	/// <summary>
	/// Attack-side routines, chosen in ExecMove when move_lock is zero.
	/// </summary>
	public abstract void ExecMove_Attack_Ocean();
	public abstract void ExecMove_Attack_Air();
	public abstract void ExecMove_Attack_Ship();
	public abstract void ExecMove_Attack_Cannoneer();
	
	/// <summary>
	/// Defence-side routines, chosen in sea, air, ship order.
	/// </summary>
	public abstract void ExecMove_Defense_Ocean();
	public abstract void ExecMove_Defense_Air();
	public abstract void ExecMove_Defense_MyShip();

	/// <summary>
	/// Mast routines, run only when mast_state is not NONE and move_lock is zero.
	/// </summary>
	public abstract void ExecMove_Attack_Mast();
	public abstract void ExecMove_Defense_Mast();
	/// <summary>
	/// Defence cannoneer routine, reached only when the character is neither in the sea nor
	/// airborne.
	/// </summary>
	public abstract void ExecMove_Defense_Cannoneer();
	
#endregion	// (virtual abstract functions)

}
