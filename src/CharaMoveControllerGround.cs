/*
 * Moves a ground-walking battle character each frame on a ship, in the ocean or on a mast, using a
 * CharaPathFinding instance for cell-to-cell steering and ballistic jumps for ship-to-ship,
 * ship-to-ocean and ocean-to-deck moves. The ExecMove_ overrides are the entry points: ship states
 * run CalcMovePoint and then ExecMove_PathFindingMove, which feeds the next cell to MoveTarget,
 * and arrival flows through ArrivalPoint into the jump helpers and ClearArrivalMovePoint.
 * Inherited fields such as m_move_point, m_mid_move_point, m_reserve_point, m_tgt_point, m_speed,
 * m_air, m_ocean and the current cell index are shared across these calls, together with the
 * owner's ship link and mast data. Load must run before Init, because Init uses the path finder
 * that Load creates. Mast fights run a state machine over m_obj_mast_data.mast_state that climbs
 * between yards and ends with a jump back onto the deck.
 */
using UnityEngine;

[System.Serializable]
public class CharaMoveControllerGround : CharaMoveController
{
	/// <summary>
	/// Created in Load and re-initialised in Init; every path request, reset and cell change in
	/// this class goes through this instance.
	/// </summary>
	public CharaPathFinding m_chara_path_finding;	// 経路探索

	/// <summary>
	/// Countdown that throttles the deck search in CheckAndJumpShipOn to once per
	/// BtlDef.FIND_SHIP_ON_TIMER while swimming.
	/// </summary>
	public float m_find_ship_on_timer;

	public CharaMoveControllerGround ()
	{
	}

	public override void Load (CharaBase owner)
	{
		base.Load (owner);

		// ロード処理
		m_chara_path_finding = new CharaPathFinding ();
		m_chara_path_finding.Load (owner);
	}

	public override void Init ()
	{
		base.Init ();

		m_chara_path_finding.Init ();

		// A zero timer makes the first ocean frame after Init search for a deck straight away
		// instead of waiting a full interval.
		m_find_ship_on_timer = 0.0f;
	}

	public override void ExecMove_AiStop_Ship ()
	{
		// Runs the dead-ship check before choosing the idle motion, so a character standing on a
		// destroyed ship is handled first.
		CheckBoardingShipDead ();

		// アイドルモーション設定
		SetIdleMotion ();
	}

	public override void ExecMove_AiStop_Ocean ()
	{
		SetIdleMotion ();
	}

	public override void ExecMove_AiStop_Air ()
	{
		SetIdleMotion ();
	}

	public override void ExecMove_Attack_Ocean ()
	{
		// Does nothing while airborne, so an active jump keeps control of the velocity until
		// landing.
		if (!m_air) {
			// 海際で甲板にいった場合
			DeadInitMovePointShip (ref m_move_point);
			DeadInitMovePointShip (ref m_mid_move_point);
			// Refreshes m_move_point at most once per MOVE_POINT_CALC_TIME and steers toward it;
			// CheckAndJumpShipOn can then start a jump onto a nearby deck in the same frame.
			CalcFindingMovePoint (ref m_move_point, ref m_tgt_pos, m_tgt_point);

			MoveMovePoint ();

			// 経路探索で、甲板に乗るか
			CheckAndJumpShipOn ();
		}
	}

	public override void ExecMove_Attack_Air ()
	{
	}

	public override void ExecMove_Attack_Ship ()
	{
		// Ship-based states refresh the move point and m_tgt_pos first and only then let path
		// finding move the character toward m_tgt_pos; the profile markers just bracket those two
		// phases.
		BtlFunc.PROFILE_START( "CHARA MOVE SHIP MOVE POINT", BtlFunc.PROFILE_LV_DETAIL );		

		// 移動湖点計算
		CalcMovePoint (ref m_move_point, ref m_tgt_pos, ref m_tgt_point);

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );

		// 自身の位置
		Vector3 my_pos = m_owner.GetPosition ();
		BtlFunc.PROFILE_START( "CHARA MOVE SHIP PATH FINDING", BtlFunc.PROFILE_LV_DETAIL );
	
		// 経路探索移動処理
		ExecMove_PathFindingMove (m_tgt_pos, m_tgt_point.m_radius, my_pos);

		BtlFunc.PROFILE_END( BtlFunc.PROFILE_LV_DETAIL );
	}

	public override void ExecMove_Attack_Cannoneer ()
	{
		// Cannoneer and both ship defense states reuse this same ship movement unchanged.
		ExecMove_Attack_Ship ();
	}

	public override void ExecMove_Defense_Ocean ()
	{
		ExecMove_Attack_Ocean ();
	}

	public override void ExecMove_Defense_Air ()
	{
	}

	public override void ExecMove_Defense_MyShip ()
	{
		ExecMove_Attack_Ship ();
	}

	public override void ExecMove_Defense_Cannoneer ()
	{
		ExecMove_Attack_Ship ();
	}
	
	// ターゲットがない場合の探索移動ポイント計算
	void CalcFindingMovePoint( ref MovePoint move_point,
	                           ref Vector3 move_pos,
	                           MovePoint tgt_point )
	{
		// Throttle example: with a calc time of 1.0 and a frame time of 0.25, the timer goes 1.0,
		// 0.75, 0.5, 0.25, 0 across four calls, and the fifth call recomputes and reloads it. The
		// result is one recompute every fifth call.
		if( move_point.m_calc_timer > 0.0f )
		{
			move_point.m_calc_timer -= BtlFunc.GetFrameTime( false );
		}
		else
		{
			move_point.m_calc_timer = BtlDef.MOVE_POINT_CALC_TIME;

			Vector3 tgt_pos = Vector3.zero;
			
			// Clears the intermediate waypoint so a stale one is never reused; CalcShipMovePoint
			// may fill it again.
			m_mid_move_point.Init();

			// ターゲット設定
			SetTarget( ref m_tgt_point, ref tgt_pos );
			// 移動ポイントの計算
			// 目標地点の船を取得
			Ship tgt_ship = GetShip( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx );
			// 乗組みしている船を取得
			Ship my_cabo_ship = GetShip(m_owner.m_ship_pl_idx, m_owner.m_ship_idx);
			
			m_chara_path_finding.CalcShipMovePoint(ref m_move_point , ref m_mid_move_point , tgt_point , my_cabo_ship , tgt_ship , m_owner.GetPosition() , tgt_pos, tgt_point.m_tgt_obj);
			
			// Clears the path finder's recalculation time after each new move point.
			m_chara_path_finding.ClearPathTime();
		}
	}

	/// <summary>
	/// 船上の移動
	/// </summary>
	void CalcMovePoint ( ref MovePoint move_point,
	                                 ref Vector3 move_pos ,
	                                 ref MovePoint tgt_point )
	{
		// 自身の位置
		Vector3 my_pos = m_owner.GetPosition ();
		Vector3 tgt_pos = Vector3.zero;
		
		// ターゲット設定
		SetTarget (ref tgt_point, ref tgt_pos);

		// 乗船している船が死んでいるなら降ろす
		CheckBoardingShipDead ();
		
		// Target on the ship the owner is standing on: the move point is copied straight from the
		// target point on every call, with no throttle and no ship-to-ship search.
		if( IsSameShip( tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx ) )
		{
			move_point.Init();
			move_point.m_ship_pl_idx = tgt_point.m_ship_pl_idx;
			move_point.m_ship_idx = tgt_point.m_ship_idx;
			move_point.m_cell_idx = tgt_point.m_cell_idx;
			move_point.m_radius = tgt_point.m_radius;
			// Stores whether an intermediate waypoint exists, so ArrivalPoint can skip the jump
			// and ClearArrivalMovePoint can clear the waypoint on arrival.
			move_point.m_mid_ok = m_mid_move_point.IsValid();
			move_point.m_mast = tgt_point.m_mast;
			move_pos = tgt_pos;
			
			// m_tgt_ok is set only when the reserved cell lies on the target's ship; on arrival,
			// ClearArrivalMovePoint releases that reservation and resets the retarget timers.
			if( m_reserve_point.IsValidShipCell() &&
				m_reserve_point.m_ship_pl_idx == tgt_point.m_ship_pl_idx &&
			    m_reserve_point.m_ship_idx == tgt_point.m_ship_idx )
			{
				move_point.m_tgt_ok = true;
			}
		}
		else
		{
			// Target on another ship: the expensive ship-to-ship search uses the same countdown as
			// CalcFindingMovePoint.
			if( move_point.m_calc_timer > 0.0f )
			{
				move_point.m_calc_timer -= BtlFunc.GetFrameTime( false );
			}
			else
			{
				m_mid_move_point.Init();

				// ターゲット設定
				SetTarget (ref tgt_point, ref tgt_pos);

				// 目標地点の船を取得
				Ship tgt_ship = GetShip (tgt_point.m_ship_pl_idx, tgt_point.m_ship_idx);
				// 乗組みしている船を取得
				Ship my_cabo_ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );

				m_chara_path_finding.CalcShipMovePoint( ref move_point, ref m_mid_move_point, tgt_point, my_cabo_ship, tgt_ship, my_pos, tgt_pos, tgt_point.m_tgt_obj);
			
				m_chara_path_finding.ClearPathTime ();
			}

			// move_pos is recomputed from move_point's cell on every call, including the frames
			// between recalculations, so it follows a moving ship.
			move_pos = m_owner.GetShipCellCenterPosition( move_point.m_ship_pl_idx, move_point.m_ship_idx, move_point.m_cell_idx );

			// 自分の船にいるならジャンプしない
			if( !IsCheckRangeTypeOtherShip() )
			{
				// Clearing m_jump stops ArrivalPoint from launching a jump for units whose range
				// type keeps them on their own ship.
				move_point.m_jump = false;
			}
		}
	}

	bool IsCheckRangeTypeOtherShip()
	{
		// Returns false only when the owner is aboard its own ship and the range type for its side
		// (the defense range type on defense, otherwise the attack range type) is MY_SHIP_ONLY;
		// every other case returns true.
		if( m_owner.IsCheckMyShipBoarding() )
		{
			if( m_owner.GetMyAD() == AD_TYPE.DEFENSE )
			{
				if( m_owner.m_cl_unit_type_data.def_range_type == DEF_RANGE_TYPE.MY_SHIP_ONLY )
				{
					return false;
				}
			}
			else
			{
				if( m_owner.GetAttackRangeType() == ATK_RANGE_TYPE.MY_SHIP_ONLY )
				{
					return false;
				}
			}
		}

		return true;
	}

	void SetMoveMotion ()
	{
		// In water the character swims; on land and decks it walks.
		if (m_ocean)
		{
			m_owner.SetNextMotion (BTL_MOTION.SWIM, false);
		}
		else
		{
			// 陸上、船上で歩く
			m_owner.SetNextMotion (BTL_MOTION.WALK, false);
		}
	}

	void SetIdleMotion ()
	{
		if (m_ocean)
		{
			m_owner.SetNextMotion (BTL_MOTION.IDLE_SWIM, false);
		}
		else
		{
			// On ground, cannoneer mode takes precedence over the plain idle motion.
			if( m_owner.m_cannoneer_mode )
			{
				m_owner.SetNextMotion( BTL_MOTION.GUNNER_IDLE, false );
			}
			else
			{
				m_owner.SetNextMotion (BTL_MOTION.IDLE, false);
			}
		}
	}

	void SetJumpIdleMotion ()
	{
		// 海の上に居たら泳ぐモーションを継続
		if ( m_ocean )
		{
			// Uses SetForceMotion, not the SetNextMotion used by the other motion helpers, so the
			// airborne motion is applied at once when a jump starts.
			m_owner.SetForceMotion (BTL_MOTION.SWIM, false);
		}
		else
		{
			m_owner.SetForceMotion (BTL_MOTION.IDLE, false);
		}
	}

	// ジャンプの処理を行って良いかの判定
	bool IsCheckJumpDistance ( Vector3 tgt_pos, Vector3 my_pos )
	{
		// Compares squared XZ distances, so height is ignored and no square root is needed; with
		// MIN_JUMP_DIST of 3, a horizontal gap of 4 gives 16 > 9 and allows a normal jump.
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float dist = dx * dx + dz * dz;
		float min_dist = BtlDef.MIN_JUMP_DIST * BtlDef.MIN_JUMP_DIST;

		// 距離が遠いならジャンプする
		if( dist > min_dist ) return true;
		return false;
	}

	// 同じ船に乗っているか確認
	bool IsSameShip( int tgt_ship_pl_idx, int tgt_ship_idx )
	{
		// True only when both the player index and the ship index match the owner's current ship
		// link.
		if( tgt_ship_pl_idx == m_owner.m_ship_pl_idx && tgt_ship_idx == m_owner.m_ship_idx )
		{
			return true;
		}

		return false;
	}

	// 強制的にジャンプするかの判定
	bool IsForceJumpMovePoint( MovePoint move_point )
	{
		// Forces a jump when the ship at the move point is no longer alive.
		Ship ship = GetShip( move_point.m_ship_pl_idx, move_point.m_ship_idx );
		if( !ship.IsLive() ) return true;

		return false;
	}

	Vector3 SetArrivalJumpTgt()
	{
		// Defaults of -1 mark "no ship/cell found"; the branches below fill them in order of
		// priority.
		Vector3 jump_pos = Vector3.zero;
		Vector3 my_pos = m_owner.GetPosition();
		int ship_pl_idx = -1;
		int ship_idx = -1;
		int cell_idx = -1;
		bool tgt_obj_jump = false;

		// Priority: the intermediate waypoint's ship, then the target point's ship, then a target
		// object that is on no ship, and finally the owner's own ship. On a ship, the landing cell
		// nearest the current position is chosen.
		if( m_mid_move_point.IsShipOK() )
		{
			ship_pl_idx = m_mid_move_point.m_ship_pl_idx;
			ship_idx = m_mid_move_point.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}
		else if( m_tgt_point.m_ship_pl_idx != -1 && m_tgt_point.m_ship_idx != -1 )
		{
			ship_pl_idx = m_tgt_point.m_ship_pl_idx;
			ship_idx = m_tgt_point.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}
		else if( m_tgt_point.m_tgt_obj != null && 
		         m_tgt_point.m_tgt_obj.m_ship_pl_idx == -1 &&
		         m_tgt_point.m_tgt_obj.m_ship_idx == -1 )
		{
			jump_pos = m_tgt_point.m_tgt_obj.GetPosition();
			tgt_obj_jump = true;
		}
		else
		{
			ship_pl_idx = m_owner.m_ship_pl_idx;
			ship_idx = m_owner.m_ship_idx;
			cell_idx = m_owner.GetNearestLandingCellIndex( ship_pl_idx, ship_idx, my_pos );
		}

		// Empty on purpose: jump_pos already holds the target object's position.
		if( tgt_obj_jump )
		{
		}
		else if( ship_pl_idx != -1 && ship_idx != -1 && cell_idx != -1 )
		{
			jump_pos = m_owner.GetShipCellCenterPosition( ship_pl_idx, ship_idx , cell_idx );
		}
		else
		{
			// No usable ship cell: breaks in debug builds and returns the current position, so the
			// jump lands where it started.
			BtlFunc.DEBUG_BREAK();
			jump_pos = m_owner.GetPosition();
		}

		return jump_pos;
	}

	/// <summary>
	/// 船が当たった。再検索。
	/// </summary>
	public override void HitShip ()
	{
		// After a ship collision, clears the path state and both move points so the next frame
		// searches from scratch.
		base.HitShip();
		
		m_chara_path_finding.ClearPathTime();
		m_chara_path_finding.ResetPath();
		
		m_move_point.Init();
		m_mid_move_point.Init();

		// 通行不可グリッドが設定されているなら再計算
		if( m_owner.m_ship_pl_idx != m_owner.m_pl_idx &&
			m_owner.IsValidIndexRange( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_now_cell_idx ) )
		{
			// Only reached when the owner stands on another player's ship at a valid cell index;
			// if that cell is impassable, the cell pair is marked for the path finder.
			ShipBase ship_base = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
			if( !ship_base.Grid.CanPassThrough( m_now_cell_idx ) )
			{
				SetNotPassFlgPath();// 通行不可グリッド設定
			}
		}
	}

	//! 経路探索リクエストをキャンセルする
	public override void CancelPathRequest()
	{
		// These overrides pass straight through to the path finder, so callers outside this class
		// never touch it directly.
		m_chara_path_finding.CancelPathRequest();
	}

	//! 経路探索のリセット
	public override void ResetPath()
	{
		m_chara_path_finding.ResetPath();
	}

	//! 経路探索再計算時間を空にする
	public override void ClearPathTime()
	{
		m_chara_path_finding.ClearPathTime();
	}

	//! 経路探索のセット
	public override void SetMovePath()
	{
		m_chara_path_finding.SetMovePath ();
	}

	//! そのまま直進移動で良いか判定
	public override bool IsNextPoint()
	{
		return m_chara_path_finding.IsNextPoint();
	}
	
	/// <summary>
	/// 位置をセットする
	/// </summary>
	public override void SetPosition( Vector3 pos , bool jihatu )
	{
		// not_move仕様のグリッドだった場合に動いてしまう対策
		bool move_set = true;
		// move_set starts true, so with no ship link or no grid check the position is always
		// applied.
		bool check_grid = false;
		// 地面移動型は陸地から離れる場合にフラグが入っていると動いてしまうのでチェックを行う
		if( !m_air ||
		   ( m_air && m_speed.y < 0.0f ) )
		{
			// 空中から陸に戻る際にめり込む事があるのはジャンプ中の自機にジャンプ先グリッドが渡されていない仕様のせい
			// ジャンプの移動point確定時にジャンプ先グリッドが渡されていて、それに合わせて動いていれば、こういった処理は不要になる
			check_grid = true;
		}
		// The grid check applies when grounded or falling (negative y speed), not while rising in
		// a jump.
		if( check_grid && m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 )
		{
			int now_grid_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_owner.transform.position );
			int nxt_grid_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , pos );
			// Leaving the ship's grid (current cell valid, next cell -1) is rejected, so a
			// floor-bound character is never placed off the deck.
			if( now_grid_idx != -1 && nxt_grid_idx == -1 )
			{
				// 船の床から離れないキャラが間違えて設定されるのを防ぐ
				move_set = false;
			}
			else if( now_grid_idx != -1 && nxt_grid_idx != -1 )
			{
				ShipBase ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
				// Stepping from a passable cell into an impassable one is rejected unless jihatu
				// is true.
				if( ship.Grid.CanPassThrough( now_grid_idx ) && !ship.Grid.CanPassThrough( nxt_grid_idx ) && (!jihatu) )
				{
					move_set = false;
				}
			}
		}
		// The position is applied and collision resolved only when neither grid rule vetoed the
		// move.
		if( move_set )
		{
			// 設定
			m_owner.SetForcePosition( pos );
			
			MoveCollision();
		}
	}

	bool CalcJumpPoint( ref Vector3 out_tgt_pos , Vector3 my_pos )
	{
		// Example: with a JUMP_RADIUS of 4, r is 16 and the threshold is 32 squared units (about
		// 5.66 horizontally). A target 10 away is pulled in to 4 × 0.5 = 2 units from the
		// character, and the function reports a forced jump.
		bool force_jump = false;

		// ジャンプ目標地点を修整
		float jump_r = BtlDef.JUMP_RADIUS;
		
		float dx = out_tgt_pos.x - my_pos.x;
		float dz = out_tgt_pos.z - my_pos.z;
		float dist = dx * dx + dz * dz;
		float r = jump_r * jump_r;
		float jump_c = 2.0f; 
		float jump_h = 0.5f; 	// ジャンプポイント移動率
		if( dist > r * jump_c )
		{
			// The direction is 3D, so the shortened target also keeps the height difference in
			// proportion.
			Vector3 dir = out_tgt_pos - my_pos;
			dir.Normalize();
			out_tgt_pos = my_pos + dir * jump_r * jump_h;
			force_jump = true;
		}

		return force_jump;
	}

	// 通行可能なグリッドにいるなら通過判定行う
	bool CheckPassGrid()
	{
		// True only when both the stored cell and the cell under the actual position are passable;
		// an invalid index range fails at once.
		if( m_owner.IsValidIndexRange( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_now_cell_idx ) )
		{
			ShipBase ship_base = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship[m_owner.m_ship_idx];
			if( ship_base.Grid.CanPassThrough( m_now_cell_idx ) )
			{
				int cell_idx = m_owner.GetShipCellIdx( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_owner.GetPosition() );
				if( ship_base.Grid.CanPassThrough( cell_idx ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}

	bool CheckPathFinding( Vector3 my_pos )
	{
		// Without a target object, a search is always allowed; with one inside attack range, it is
		// suppressed so the character stays put to attack.
		if( m_owner.m_tgt_object != null )
		{
			// 目標が攻撃レンジ内なら探索しない
			if( m_owner.CheckAttackRange( my_pos , m_owner.m_tgt_object.GetPosition() , m_owner.m_tgt_object.GetRadius() ) ) return false;
		}

		return true;
	}

	/// <summary>
	/// 経路探索移動処理
	/// </summary>
	void ExecMove_PathFindingMove( Vector3 tgt_pos, float tgt_radius, Vector3 my_pos )
	{
		// Airborne characters skip path finding completely; the jump velocity moves them.
		if (!m_air)
		{		
			// 経路探索実行
			m_chara_path_finding.Exec();

			// パス再計算
			if (m_chara_path_finding.IsCalcOK())
			{
				// 通過判定
				bool pass_check = CheckPassGrid();

				// Standing on a passable grid, a new path is requested from the current position
				// to tgt_pos unless the target is already in attack range.
				if( pass_check )
				{
					// 攻撃範囲内にいるなら再計算行わない
					if( CheckPathFinding( my_pos ) )
					{
						m_chara_path_finding.CalcPath();
						m_chara_path_finding.RequestCalcFindPath( my_pos , tgt_pos , m_owner.m_ship_pl_idx , m_owner.m_ship_idx );
					}
				}
				else
				{
					// 通行不可設定後、新しく再再計算開始
					m_chara_path_finding.m_path_recalc_timer = 0.5f;
					// Standing on an impassable cell: marks it, and the 0.5 recalc timer delays
					// the next search.
					SetNotPassFlgPath();
				}
			}

			// 探索パスを移動に反映
			int nxt_cell_idx = -1;
			// Three outcomes: search still pending (motion follows whether the owner is moving),
			// next cell found (steer to its center), or failure (idle, and possibly arrive).
			if( m_chara_path_finding.IsRequested() )					// パスファインディング中
			{
				if( m_owner.IsMoving() )
				{
					SetMoveMotion();
				}
				else
				{
					SetIdleMotion();
				}
			}
			else if( m_chara_path_finding.IsCheckMove( out nxt_cell_idx ) )	// 経路探索成功
			{
				// 次のセルの情報を再取得
				Vector3 cell_center_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, nxt_cell_idx );
				// 移動目標地点の変更
				MoveTarget( cell_center_pos );
			}
			else																			// 失敗
			{
				SetIdleMotion();

				// On failure, nothing happens while a valid attack target is in range; otherwise,
				// being within tgt_radius on XZ while the ship is not moving counts as arrival.
				if( m_owner.CheckAttackCondition() && IsCheckAttackTargetRange( my_pos ) )
				{
				}
				else if( m_owner.CheckRangeXZ( my_pos, tgt_pos, tgt_radius ) &&
				         !m_owner.CheckShipMove( m_owner.m_ship_pl_idx, m_owner.m_ship_idx ) )
				{
					ArrivalPoint( m_move_point, tgt_pos, m_owner.GetPosition() );
				}
			}
		}
	}

	// 移動目標地点に到達と判定する距離の算出
	float GetArrivalDist()
	{
		// 目的地が攻撃範囲内にいる判定
		float arrival_dist = BtlDef.ARRIVAL_DISTANCE;

		// 攻撃前移動の判定
		if( !m_owner.IsMoving() &&
		    !m_move_point.m_jump && m_tgt_point.m_tgt_obj == null )
		{
			// A standing character with no jump and no target object uses MOVE_START_DISTANCE, so
			// a small offset does not start a walk.
			arrival_dist = BtlDef.MOVE_START_DISTANCE;
		}
		
		// The ocean overrides the earlier choice: a target object uses ARRIVAL_DISTANCE, otherwise
		// half the jump radius, so a swimmer stops close enough to jump.
		if( m_ocean )
		{
			if( m_move_point.m_tgt_obj != null )
			{
				arrival_dist = BtlDef.ARRIVAL_DISTANCE;
			}
			else
			{
				// ジャンプ半径で判定
				float rep_rate = 0.5f;
				arrival_dist = BtlDef.JUMP_RADIUS * rep_rate;
			}
		}
		
		return arrival_dist;
	}

	bool IsCheckAttackTarget()
	{
		if( m_owner.m_tgt_object != null ) return true;
		return false;
	}

	// 大砲のターゲットによるアイドルモーション判定
	bool IsCheckCanneerAttackTarget()
	{
		// Checks only the first live basic facility on the owner's own ship and returns its target
		// state; any later facilities are not looked at.
		if( m_owner.IsCannoneer() )
		{
			Ship ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx );
			if( ship.IsLive() )
			{
				foreach( ShipObject s_object in ship.GetShipObject() )
				{
					if( !s_object.IsLive() ) continue;
					if( !s_object.IsBasicFacility ) continue;

					return s_object.ExistTarget();
				}
			}
		}
		return false;
	}
	
	// 攻撃目標の範囲内に入ったかの判定
	bool IsCheckAttackTargetRange( Vector3 my_pos )
	{
		// With a target object, the result is the attack-range test alone.
		if( IsCheckAttackTarget() )
		{
			Vector3 tgt_pos = m_owner.m_tgt_object.GetPosition();
			float tgt_radius = m_owner.GetTargetRadius();

			if( m_owner.CheckAttackRange( my_pos, tgt_pos, tgt_radius ) )
			{
				return true;
			}
			return false;
		}
		
		// Without a target, true only when no reserved point and no move point remain valid, so a
		// character with nowhere to go counts as in range.
		if( m_reserve_point.IsValid() ) return false;
		
		if( m_move_point.IsValid() ) return false;
		
		return true;
	}

	/// <summary>
	/// 移動目標地点を設定する
	/// </summary>
	void MoveTarget( Vector3 tgt_pos )
	{
		// 移動速度
		float move_speed = m_owner.GetMoveSpeed( m_ocean );
		// 到達距離判定
		float arrival_dist = GetArrivalDist();

		// Branch order matters: climbing wins over everything, then attacking in range, then
		// arrival, and only then walking.
		Vector3 my_pos = m_owner.GetPosition();
		// ジャンプするか
		bool is_jump_move = false;

		// is_jump_move stays false, so CalcTargetMove is always called with false here.
		if (m_is_climb)
		{
			// 梯子を上がっている時は移動のみ
			SetMoveMotion ();
		}
		else if( m_owner.CheckAttackCondition() && IsCheckAttackTargetRange( my_pos ) )
		{
			SetIdleMotion();
		}
		else if( CalcTargetMove( tgt_pos , arrival_dist , move_speed , is_jump_move ) )
		{
			// CalcTargetMove returning true means arrival; the character faces the ship's forward
			// direction unless it has a target or its cannon does.
			SetIdleMotion();
			
			// 船の向きに合わせる
			if( !IsCheckAttackTarget() && !IsCheckCanneerAttackTarget() )
			{
				SetRotShipForward();
			}

			// 目的地に着いた
			if( !m_owner.CheckShipMove( m_owner.m_ship_pl_idx, m_owner.m_ship_idx ) )
			{
				// Arrival is not processed while the ship is moving.
				ArrivalPoint( m_move_point , tgt_pos , my_pos );
			}
		}
		else
		{
			// 移動モーション設定
			SetMoveMotion();
		}
	}

	/// <summary>
	/// ターゲット到達後の処理
	/// </summary>
	void ArrivalPoint( MovePoint move_point, Vector3 tgt_pos, Vector3 my_pos )
	{
		// A jump is made only when the move point asks for one and no intermediate waypoint was
		// reached; otherwise arrival just clears the points.
		if( move_point.m_jump && !move_point.m_mid_ok )
		{
			Vector3 jump_pos = Vector3.zero;
			// ジャンプタイプ
			JUMP_SHIP_OCEAN jump_type = CalcJumpType( ref jump_pos , my_pos );
			// ジャンプ速度
			float jump_speed = JumpSpeed( jump_type );
			// ポイント誤差加算
			jump_pos += AddJumpTgtPos( jump_type );
			// ジャンプの条件チェック
			if( IsCheckJumpDistance( jump_pos, my_pos ) )
			{
				// Far enough for a normal jump with the type-based horizontal speed.
				Jump( jump_pos, my_pos, jump_speed );
			}
			else
			{
				// Too close for a normal arc: the jump is instead shaped by the minimum airtime
				// MIN_DIST_JUMP_TIME.
				JumpTimeLock( jump_pos , my_pos , BtlDef.MIN_DIST_JUMP_TIME );
			}
		}

		// Always runs, whether or not a jump was launched, so the move point is consumed exactly
		// once.
		ClearArrivalMovePoint();
	}

	void ClearArrivalMovePoint()
	{
		// 空いている予約地点情報初期化
		if( m_move_point.m_tgt_ok )
		{
			// Flags are read from m_move_point before the Init at the end; moving that Init
			// earlier would lose the reservation, waypoint and mast flags.
			m_reserve_point.Init();
			// 探索タイマーリセット
			m_chara_path_finding.ClearPathTime();
			// 再計算タイマーリセット
			m_owner.m_tgt_recalc_timer = 0f;
		}
		
		if( m_move_point.m_mid_ok )
		{
			m_mid_move_point.Init();
			// 探索タイマーリセット
			m_chara_path_finding.ClearPathTime();
		}

		// Mast mode starts here, before the move point is cleared, because the flag lives on it.
		if( m_move_point.m_mast )
		{
			StartMastMode();
		}
		
		m_move_point.Init();
	}

	// ジャンプタイプの取得
	JUMP_SHIP_OCEAN CalcJumpType( ref Vector3 jump_pos , Vector3 my_pos )
	{
		// Decides the landing spot first, then the type: ocean gives OCEAN_TO_SHIP, a target
		// pulled in by CalcJumpPoint gives SHIP_TO_OCEAN, and anything else gives SHIP_TO_SHIP.
		JUMP_SHIP_OCEAN jump_type = JUMP_SHIP_OCEAN.SHIP_TO_SHIP;
		// 自分が向き合ってないといけないセルを決定する
		jump_pos = SetArrivalJumpTgt();
		// ジャンプポイント算出
		bool force_jump = CalcJumpPoint( ref jump_pos, my_pos );
		
		// 移動ポイントで海に入るならこのルート
		if( m_ocean )
		{
			jump_type = JUMP_SHIP_OCEAN.OCEAN_TO_SHIP;
		}
		// 強制的にジャンプさせるならこのルート
		else if( force_jump )
		{
			jump_type = JUMP_SHIP_OCEAN.SHIP_TO_OCEAN;
		}
		// 船へのジャンプルート
		else
		{
			jump_type = JUMP_SHIP_OCEAN.SHIP_TO_SHIP;
		}

		return jump_type;
	}

	// 海、船それぞれのジャンプ速度
	float JumpSpeed( JUMP_SHIP_OCEAN type )
	{
		// Both ocean-related types scale the unit's jump_v by OCEAN_JUMP_SPEED_RATE; ship-to-ship
		// uses jump_v unchanged.
		float jump_speed = m_owner.m_cl_unit_type_data.jump_v;
		switch( type )
		{
			case JUMP_SHIP_OCEAN.SHIP_TO_SHIP:
				jump_speed = m_owner.m_cl_unit_type_data.jump_v;
				break;

			case JUMP_SHIP_OCEAN.SHIP_TO_OCEAN:
				jump_speed = m_owner.m_cl_unit_type_data.jump_v * BtlDef.OCEAN_JUMP_SPEED_RATE;
				break;
				
			case JUMP_SHIP_OCEAN.OCEAN_TO_SHIP:
				jump_speed = m_owner.m_cl_unit_type_data.jump_v * BtlDef.OCEAN_JUMP_SPEED_RATE;
				break;
		}

		return jump_speed;
	}

	// 海、船でそれぞれ位置調整を行う
	Vector3 AddJumpTgtPos( JUMP_SHIP_OCEAN type )
	{
		// Only OCEAN_TO_SHIP adds an offset, lifting the landing point by 2 on y; the other types
		// add zero.
		Vector3 add_ps = Vector3.zero;
		switch( type )
		{
			case JUMP_SHIP_OCEAN.SHIP_TO_SHIP:
				add_ps.y += 0.0f;
				break;
				
			case JUMP_SHIP_OCEAN.SHIP_TO_OCEAN:
				add_ps.y += 0.0f;
				break;
				
			case JUMP_SHIP_OCEAN.OCEAN_TO_SHIP:
				add_ps.y += 2.0f;
				break;
		}
		
		return add_ps;
	}

	void MoveMovePoint()
	{
		// With no valid move point the character idles and MoveTarget is not called.
		if( !m_move_point.IsValid() )
		{
			SetIdleMotion();
			return;
		}

		Vector3 tgt_pos = Vector3.zero;

		// A target object's position takes precedence over the move point's ship cell; with
		// neither, tgt_pos stays Vector3.zero.
		if( m_move_point.m_tgt_obj != null )
		{
			tgt_pos = m_move_point.m_tgt_obj.GetPosition();
		}
		else if( m_move_point.IsValidShipCell() )
		{
			tgt_pos = m_owner.GetShipCellCenterPosition( m_move_point.m_ship_pl_idx, m_move_point.m_ship_idx, m_move_point.m_cell_idx );
		}
		
		MoveTarget( tgt_pos );
	}

	/// <summary>
	/// ジャンプできるかのチェック
	/// </summary>
	bool CheckJumpOK( Vector3 tgt_pos, float jump_r )
	{
		// 攻撃側の時のみジャンプ可能
		if (m_owner.GetMyAD () != AD_TYPE.ATTACK) return false;

		// Only the attacking side may jump; the XZ test is strict, so a distance exactly equal to
		// jump_r fails.
		Vector3 my_pos = m_owner.GetPosition ();
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float dist = dx * dx + dz * dz;
		float jump_r2 = jump_r * jump_r;
		if (dist < jump_r2) return true;
		return false;
	}

	/// <summary>
	/// 通行不可グリッドを設定する
	/// </summary>
	void SetNotPassFlgPath()
	{
		int next_idx = -1;
		// The preferred partner cell is the next one along the path from the current cell.
		if( m_now_cell_idx != -1 )
		{
			next_idx = m_owner.CalcNextCell( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_now_cell_idx );	// 一個先のグリッド
		}
		if( next_idx == -1 )
		{
			// Fallback when there is no current cell or no next cell: the nearest cell judged from
			// both the current and the previous transform position.
			next_idx = m_owner.GetNearestNeighborCellIndex( m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.GetPosition(), m_owner.m_old_trans_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );	// 現在と前回の位置の両方から見た最短のグリッド
		}
		m_chara_path_finding.SetNotPassFlgPath( m_now_cell_idx , next_idx );
		// With no current cell, the chosen neighbor is adopted as the current cell before the
		// refresh below.
		if( m_now_cell_idx == -1 ) m_now_cell_idx = next_idx;
		
		// Passing -1 as the old cell leaves m_old_cell null, so ChangeCell skips its drop-into-air
		// check.
		ChangeCell ( -1, m_now_cell_idx );
	}

	void SetJumpInfo( Vector3 tgt_pos, Vector3 my_pos, float speed, float speed_y )
	{
		// 進む向きのベクトル作成
		Vector3 orthogonal_tgt_pos = tgt_pos;
		// Velocity is built from the XZ direction only. If both points share XZ, Vector3.Normalize
		// yields zero and the jump is purely vertical.
		Vector3 orthogonal_my_pos = my_pos;
		orthogonal_tgt_pos.y = 0.0f;
		orthogonal_my_pos.y = 0.0f;
		Vector3 proceed_vector = orthogonal_tgt_pos - orthogonal_my_pos;
		Vector3 proceed_vector_normal = Vector3.Normalize( proceed_vector );
		m_speed.x = proceed_vector_normal.x * speed;
		m_speed.y = speed_y;
		m_speed.z = proceed_vector_normal.z * speed;

		// The character is detached from the ship (indices, cells and height level cleared, parent
		// moved to the battle world), so it flies freely until it lands.
		m_owner.m_ship_pl_idx = -1;						// 船とのリンク
		m_owner.m_ship_idx = -1;						// 船とのリンク
		m_now_cell_idx = -1;
		m_now_height_level = -1;
		m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;

		// ジャンプ先に体を向ける
		float angle_y = BtlFunc.CalcTargetAngleXZ( tgt_pos, my_pos );
		m_owner.transform.rotation = Quaternion.Euler( 0.0f , angle_y , 0.0f );
		
		m_owner.gameObject.layer = 11;
		
		m_old_cell_idx = -1;
		// Sets the airborne state and clears the ocean flag; ExecMove_PathFindingMove and
		// CalcTargetMove-based movement are bypassed while m_air is set.
		m_air = true;
		m_ocean = false;

		// ジャンプ中
		SetJumpIdleMotion();
		
		// Any path in progress belongs to the old ship, so it is dropped before the owner's jump
		// starts.
		m_chara_path_finding.ResetPath();

		m_owner.Jump();
	}

	// 最低滞空時間指定ジャンプ
	void JumpTimeLock( Vector3 tgt_pos, Vector3 my_pos , float time )
	{
		float accel_y = BtlDef.GRAVITY;
		float speed;
		// Gravity is passed negated. The return value becomes the vertical speed and the out value
		// the horizontal speed, for an arc taking the given time.
		float speed_y = BtlFunc.CalcHoubutuLockTime( out speed, time, -accel_y, my_pos, tgt_pos );
		
		SetJumpInfo( tgt_pos, my_pos, speed, speed_y );
	}

	void Jump( Vector3 tgt_pos, Vector3 my_pos , float speed )
	{
		// 重力
		float accel_y = BtlDef.GRAVITY;
		// The horizontal speed is fixed by the caller, and only the vertical launch speed is
		// derived.
		float speed_y = BtlFunc.CalcHoubutu( speed, -accel_y, my_pos, tgt_pos );

		SetJumpInfo( tgt_pos, my_pos, speed, speed_y );
	}

	void JumpVY( Vector3 tgt_pos , Vector3 my_pos , float speed_y )
	{
		// 重力
		float accel_y = BtlDef.GRAVITY;
		// Inverse of Jump: the vertical speed is fixed, and the horizontal speed is derived.
		float speed = BtlFunc.CalcHoubutuVY( speed_y , -accel_y , my_pos , tgt_pos );

		SetJumpInfo( tgt_pos , my_pos , speed , speed_y );
	}

	void JumpShipVY( Vector3 tgt_pos , Vector3 my_pos , float speed_y )
	{
		// 進む向きのベクトル作成
		Vector3 orthogonal_tgt_pos = tgt_pos;
		Vector3 orthogonal_my_pos = my_pos;
		orthogonal_tgt_pos.y = 0.0f;
		orthogonal_my_pos.y = 0.0f;
		Vector3 proceed_vector = orthogonal_tgt_pos - orthogonal_my_pos;
		Vector3 proceed_vector_normal = Vector3.Normalize( proceed_vector );

		// 重力
		float accel_y = BtlDef.GRAVITY;
		
		// 目的地の場所までの起動速度を算出
		float dy = tgt_pos.y - my_pos.y;
		// Solves dy = vy·t − a·t²/2 for the later, descending root. Example: vy 10, a 10, dy 0
		// gives v_work 100 and t = (10+10)/10 = 2; a horizontal gap of 6 then gives a speed of 3.
		float v_work = speed_y * speed_y - 2.0f * accel_y * dy;
		// When v_work ≤ 0 the height cannot be reached, and no velocity, flags or motion are set.
		// Unlike SetJumpInfo, the ship link and parent are also left untouched here.
		if( v_work > 0 )
		{
			// 高さに達する時間を求める
			float t = ( speed_y + BtlFunc.BtlSqrt( v_work ) ) / accel_y;
			// XZの距離
			proceed_vector.y = 0.0f;
			float dist = proceed_vector.magnitude;
			// 1フレームの移動総距離算出
			float speed = dist / t;
			
			// 初速を求める
			m_speed.x = proceed_vector_normal.x * speed;
			m_speed.y = speed_y;
			m_speed.z = proceed_vector_normal.z * speed;

			m_air = true;
			m_ocean = false;
			
			// ジャンプ先に体を向ける
			float angle_y = BtlFunc.CalcTargetAngleXZ( tgt_pos , my_pos );
			m_owner.transform.rotation = Quaternion.Euler( 0.0f , angle_y , 0.0f );
			// 何にも当たらないように
			m_owner.gameObject.layer = 11;

			SetJumpIdleMotion();
		}
	}

	// 強制的に次のセルへ移動する
	public override void ChangeCell( int old_cell_idx , int new_cell_idx )
	{
		// The current and next cells are rebuilt from scratch; the old cell is filled only when a
		// valid old index is given.
		m_now_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , new_cell_idx );
		m_next_cell = null;
		m_old_cell = null;
		m_next_cell_idx = -1;
		// 経路探索変更
		m_chara_path_finding.ChangeCell( new_cell_idx );
		if( old_cell_idx != -1 )
		{
			m_old_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , old_cell_idx );
		}
		if( IsNextPoint() )
		{
			// The next cell is derived from m_now_cell_idx, not from new_cell_idx, so the stored
			// index must already be current when this runs.
			m_next_cell_idx = m_owner.CalcNextCell( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_now_cell_idx );
			if( m_next_cell_idx != -1 )
			{
				m_next_cell = m_owner.GetShipCell( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , m_next_cell_idx );
			}
		}

		// 空中に出た判定
		// 地面移動型はジャンプしてるわけではないので手動で渡してやる必要がある
		if( m_old_cell != null && m_owner.m_cl_unit_type_data.move_type != BTL_MOVE_TYPE.FLY )
		{
			// A non-flying walker moving to a lower height level is treated as airborne. Example:
			// stepping from level 2 to level 1 sets m_air.
			if( m_now_cell.m_height_level < m_now_height_level )
			{
				m_air = true;
			}
		}
	}

	void SetRotShipForward()
	{
		Ship ship = GetShip( m_owner.m_ship_pl_idx, m_owner.m_ship_idx );
		// Uses the Unity object truth test, so a missing or destroyed ship leaves the rotation
		// unchanged.
		if( ship )
		{
			// 船の向きが進行方向
			float angle_y = ship.GetForward();
			m_owner.SetRotY( angle_y );
		}
	}

	// 海にいる場合、甲板に乗る判定
	void CheckAndJumpShipOn()
	{
		// 海の上いないと処理しない
		if( !m_ocean ) return;

		// Runs only while swimming, and at most once per FIND_SHIP_ON_TIMER.
		if( m_find_ship_on_timer > 0.0f )
		{
			m_find_ship_on_timer -= BtlFunc.GetFrameTime( false );
		}
		else
		{
			m_find_ship_on_timer = BtlDef.FIND_SHIP_ON_TIMER;

			bool my_position = false;
			int pl_idx = -1;
			int ship_idx = 0;
			int mast_cell_idx = -1;
			float radii = 0.0f;
			
			// Succeeds only when the character's foot position maps to some ship's cell; the out
			// values identify that ship.
			my_position = CalcMyFootCellInfo( out ship_idx, out pl_idx, out mast_cell_idx, out radii );
			
			if( my_position )
			{
				// 自分の位置
				Vector3 my_pos = m_owner.GetPosition();
				// 現在位置・前回の位置の中で最も中央に近いセルを取得
				int cell_idx = m_owner.GetNearestNeighborCellIndex( ship_idx, pl_idx, my_pos, m_owner.m_old_trans_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );
				// With no usable cell, nothing happens until the next timer interval.
				if( cell_idx != -1 )
				{
					Vector3 ship_pos = m_owner.GetShipCellCenterPosition( ship_idx, pl_idx, cell_idx );

					// The ocean-to-ship offset lifts the landing point, and the minimum airtime
					// keeps the jump from being too flat at short range.
					JUMP_SHIP_OCEAN jump_state = JUMP_SHIP_OCEAN.OCEAN_TO_SHIP;
					// 船へのジャンプ地点への補正
					ship_pos += AddJumpTgtPos( jump_state );
					
					// 最低滞空時間付きジャンプ
					JumpTimeLock( ship_pos , my_pos , BtlDef.MIN_DIST_JUMP_TIME );
				}
			}
		}
	}

	//! マスト戦を行う移動
	public override void ExecMove_Attack_Mast()
	{
		// マスト戦の攻撃側移動情報を取得
		Ship ship_base = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship [m_owner.m_ship_idx];	// 登る相手の船
		// Attacker mast states: WAIT holds still; GO_UP climbs to a yard node and then switches to
		// FIGHT; FIGHT chases the target until that yard is cleared and then switches to
		// GO_YARD_POINT; reaching the yard point leads to WAIT for the next yard or to FINISH,
		// which jumps back to the deck.
		Vector3 my_pos = m_owner.GetPosition();
		// 待機中?
		if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.WAIT )
		{
			m_speed = Vector3.zero;		// 止まる
			SetIdleMotion();
		}
		// 昇降中?
		else if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.GO_UP )
		{
			// The climb velocity points straight at the yard's branch node in 3D at the soldier's
			// mast speed.
			Vector3 tgt_pos = ship_base.GetMast()[ship_base.m_main_mast_idx].m_yard [m_owner.m_obj_mast_data.go_up_yard_idx].m_branch_node_trans.position;
			float move_speed = m_owner.GetSoldierMoveMastSpeed();
			m_speed = CalcMastSpeed( tgt_pos, my_pos, move_speed );	// 上下移動のみ
			
			float radius = 2.0f;
			Vector3 camera_pos = BtlMain.GetBtlMain().m_btl_camera.m_camera.transform.position;
			Vector3 mast_cam_vec = camera_pos - tgt_pos;
			mast_cam_vec.y = 0.0f;
			mast_cam_vec.Normalize(); 
			// Faces along the direction from the camera toward the yard node.
			float angle_y = BtlFunc.BtlATan2( -mast_cam_vec.x, -mast_cam_vec.z );
			float angle_y_deg = BtlFunc.RADtoDEG( angle_y );
			m_owner.transform.rotation = Quaternion.Euler( 0.0f, angle_y_deg, 0.0f );
			
			Vector3 old_tgt_pos = Vector3.zero;
			// The segment's lower end is the next yard index up (index + 1) until the start yard,
			// whose lower end is the mast's start transform.
			if( m_owner.m_obj_mast_data.go_up_yard_idx < ship_base.GetMast()[ship_base.m_main_mast_idx].GetStartYardIdx() )
			{
				old_tgt_pos = ship_base.GetMast()[ship_base.m_main_mast_idx].m_yard [m_owner.m_obj_mast_data.go_up_yard_idx + 1].m_branch_node_trans.position;
			}
			else
			{
				old_tgt_pos = ship_base.GetMast()[ship_base.m_main_mast_idx].m_start_trans.position;
			}
			
			// マストのカーブに遅れないようにするための補正
			m_hosei_timer = 1.0f;
			m_hosei_pos = CalcMastHoseiPos( tgt_pos, old_tgt_pos, my_pos );
			// m_hosei_pos is the point on the segment at the character's height, pushed 2 units
			// toward the camera side.
			m_hosei_pos.x += ( mast_cam_vec.x * radius );
			m_hosei_pos.z += ( mast_cam_vec.z * radius );
			
			// Arrival is detected only once the character rises above the node's height;
			// m_hosei_timer is then cleared.
			if( my_pos.y > tgt_pos.y )
			{
				m_hosei_timer = 0.0f;
				SetIdleMotion();
				ArrivedGoUpMast();
			}
			else
			{
				SetMoveMotion();
			}
		}
		// 戦闘中
		else if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FIGHT )
		{
			// With no target, the destination is the current position, so the move check arrives
			// at once and the character idles.
			Vector3 tgt_pos = my_pos;
			if( m_owner.m_tgt_object != null )
			{
				tgt_pos = m_owner.m_tgt_object.GetPosition();
			}
			
			// 手が当たらない位置と判定
			bool no_hand = false;
			// Once the mast objects on this yard are all dead, the attacker heads for the yard
			// point instead of fighting.
			no_hand = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).CheckMastObjectAllDead( m_owner.m_ship_idx , ship_base.m_main_mast_idx , m_owner.m_obj_mast_data.yard_idx );
			if( no_hand )
			{
				StartGoYardPoint();
			}
			else
			{
				float move_speed = m_owner.GetSoldierMoveMastSpeed();
				
				// Stops within attack range, not at the target's exact position.
				float arrival_dist = m_owner.GetAttackRange();
				
				if( CalcTargetMoveXZ( tgt_pos , arrival_dist , move_speed ) )
				{
					SetIdleMotion();
				}
				else
				{
					SetMoveMotion();
				}
			}
		}
		// 帆の位置に行く
		else if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.GO_YARD_POINT )
		{
			Vector3 tgt_pos = ship_base.GetMast()[ship_base.m_main_mast_idx].m_yard [m_owner.m_obj_mast_data.yard_idx].m_branch_node_trans.position;
			float move_speed = m_owner.GetSoldierMoveMastSpeed();
			// Must come within 1.0 on XZ of the yard's branch node to count as there.
			float arrival_dist = 1.0f;
			
			if( CalcTargetMoveXZ( tgt_pos, arrival_dist, move_speed ) )
			{
				SetIdleMotion();
				StartMastWait();
			}
			else
			{
				SetMoveMotion();
			}
		}
		// 降下終了
		else if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FINISH )
		{
			// マスト戦情報初期化
			m_owner.m_obj_mast_data.Init();
			// Mast data is cleared and the collision flag released before the jump.
			m_chara_col_nasi = false;
			// マスト戦タスクが終了した場合
			// ジャンプで船の床に登る
			int cell_idx = m_owner.GetNearestLandingNeighborCellIndex( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , my_pos, BtlDef.NEAREST_NEIGHBOR_SIZE );
			Vector3 tgt_pos = m_owner.GetShipCellCenterPosition( m_owner.m_ship_pl_idx , m_owner.m_ship_idx , cell_idx );
			// Uses the unit's fixed jump_ship_vy as the vertical launch speed; if that speed
			// cannot reach the cell's height, JumpShipVY starts no jump.
			JumpShipVY( tgt_pos , my_pos , m_owner.m_cl_unit_type_data.jump_ship_vy );
			// ジャンプ終了地点を予約移動ポイントへ登録
			m_reserve_point = new MovePoint();
			// The landing cell is reserved as a non-mast point, so CalcMovePoint and
			// ClearArrivalMovePoint treat it like any reserved deck cell.
			m_reserve_point.m_ship_pl_idx = m_owner.m_ship_pl_idx;
			m_reserve_point.m_ship_idx = m_owner.m_ship_idx;
			m_reserve_point.m_cell_idx = cell_idx;
			m_reserve_point.m_mast = false;
			m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
		}
	}
	
	//! マスト戦を行う移動(防御側)
	public override void ExecMove_Defense_Mast()
	{
		// Forced grounded every frame, so mast defenders never enter the jump handling.
		m_air = false; // めり込み防止
		Vector3 my_pos = m_owner.GetPosition();
		// joudou_move decides walk versus idle motion when the destination has not yet been
		// reached.
		bool joudou_move = true;

		float move_speed = m_owner.GetSoldierMoveMastSpeed();
		float arrival_dist = m_owner.GetAttackRange();

		// my_pos is reused as the destination: the target's position while a target exists,
		// otherwise the defender's assigned node on its yard.
		if( m_owner.m_tgt_object != null )
		{
			// ターゲットがまだ活きてるならターゲットを狙いにいく
			bool mast_node_exist = m_owner.GetBtlPlayer( m_owner.m_pl_idx ).CheckMastObject( m_owner.m_tgt_object, m_owner.m_ship_pl_idx, m_owner.m_ship_idx, m_owner.m_obj_mast_data.mast_idx, m_owner.m_obj_mast_data.yard_idx );
			
			// ターゲット設定
			my_pos = m_owner.m_tgt_object.GetPosition();
			
			// 一応、アイドルモーション
			if( !mast_node_exist )
			{
				// If the target is not found at this mast and yard, the defender stops (speed 0)
				// and shows idle.
				joudou_move = false;
				move_speed = 0.0f;
			}
		}
		else
		{
			// ターゲットが死んでいるなら元の位置に戻る
			Ship ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship [m_owner.m_ship_idx];
			my_pos = ship.GetMast()[ship.m_main_mast_idx].m_yard [m_owner.m_obj_mast_data.yard_idx].m_set_node_trans [m_owner.m_obj_mast_data.node_idx].position;

			// Returning to the post uses the normal arrival distance, not attack range.
			arrival_dist = BtlDef.ARRIVAL_DISTANCE;
		}

		// 目的地に着いた場合
		if( CalcTargetMoveXZ( my_pos, arrival_dist, move_speed ) )
		{
			// CalcTargetMoveXZ returns true on arrival.
			SetIdleMotion();
		}
		// 移動
		else
		{
			if( joudou_move )
			{
				SetMoveMotion();
			}
			else
			{
				SetIdleMotion();
			}
		}
	}

	// マスト戦モード開始
	void StartMastMode()
	{
		// The ground target is dropped and the collision flag set even when there is no ship link;
		// the mast fields are filled only with a valid ship.
		m_owner.m_tgt_object = null;
		m_chara_col_nasi = true;
		if( m_owner.m_ship_pl_idx != -1 && m_owner.m_ship_idx != -1 )
		{
			Ship ship = m_owner.GetBtlPlayer( m_owner.m_ship_pl_idx ).m_ship [m_owner.m_ship_idx];
			m_tgt_mast = ship.GetMast() [ship.m_main_mast_idx];
			m_owner.m_obj_mast_data.mast_state = MAST_STATE.WAIT;
			m_owner.m_obj_mast_data.mast_idx = ship.m_main_mast_idx;
			m_owner.m_obj_mast_data.go_up_yard_idx = m_tgt_mast.GetStartYardIdx();
			// Queues for the start yard by taking a ticket from the main mast.
			m_owner.m_obj_mast_data.numbered_ticket = m_tgt_mast.IssueNumberedTicket( m_owner.m_obj_mast_data.go_up_yard_idx );
		}
	}

	// 待機モードへ
	void StartMastWait()
	{
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.WAIT;
		// Moves to the next lower yard index and takes a new ticket. Example: yard_idx 2 gives
		// go_up_yard_idx 1, while yard_idx 0 ends the sequence with FINISH.
		if( m_owner.m_obj_mast_data.yard_idx - 1 >= 0 )
		{
			m_owner.m_obj_mast_data.go_up_yard_idx = m_owner.m_obj_mast_data.yard_idx - 1;
			m_owner.m_obj_mast_data.numbered_ticket = m_tgt_mast.IssueNumberedTicket( m_owner.m_obj_mast_data.go_up_yard_idx );
		}
		else
		{
			m_owner.m_obj_mast_data.mast_state = MAST_STATE.FINISH;
		}
	}
	
	// 帆の位置へ移動モードへ移行する
	void StartGoYardPoint()
	{
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.GO_YARD_POINT;
	}
	
	// 帆マークの位置まで移動完了
	void ArrivedGoUpMast()
	{
		// 戦闘モードへ
		m_owner.m_obj_mast_data.mast_state = MAST_STATE.FIGHT;
		// The yard just reached becomes the fight yard, and -1 marks that no climb is pending.
		m_owner.m_obj_mast_data.yard_idx = m_owner.m_obj_mast_data.go_up_yard_idx;
		m_owner.m_obj_mast_data.go_up_yard_idx = -1;
		
		// 自キャラの親を見張り台にする
		if( m_owner.m_obj_mast_data.yard_idx == 0 )
		{
			// Only at yard index 0 is the character parented to that yard's branch node, so it
			// follows the node's transform.
			m_owner.transform.parent = m_tgt_mast.m_yard [m_owner.m_obj_mast_data.yard_idx].m_branch_node_trans;
		}
	}

	/// <summary>
	/// マスト昇降移動計算
	/// </summary>
	Vector3 CalcMastSpeed( Vector3 tgt_pos , Vector3 my_pos , float speed )
	{
		// Full 3D direction scaled to speed; if the points coincide, Normalize leaves a zero
		// vector.
		Vector3 ret = Vector3.zero;
		ret.x = tgt_pos.x - my_pos.x;
		ret.y = tgt_pos.y - my_pos.y;
		ret.z = tgt_pos.z - my_pos.z;
		ret.Normalize();
		ret *= speed;
		return ret;
	}

	/// <summary>
	/// マスト戦での修正用ポジション算出
	/// </summary>
	Vector3 CalcMastHoseiPos( Vector3 tgt_pos , Vector3 old_tgt_pos, Vector3 my_pos )
	{
		Vector3 pos = Vector3.zero;
	
		// hosei_rate is the climb fraction by height. Example: old y 0, target y 10, current y 4
		// gives 0.4, and Mathf.Lerp clamps the rate to 0..1 when placing x and z on the segment.
		float t_work = tgt_pos.y - old_tgt_pos.y;
		float m_work = my_pos.y  - old_tgt_pos.y;
		float hosei_rate = m_work / t_work;

		float x = Mathf.Lerp( old_tgt_pos.x, tgt_pos.x, hosei_rate );
		float z = Mathf.Lerp( old_tgt_pos.z, tgt_pos.z, hosei_rate );
		pos.x = x;
		pos.y = my_pos.y;
		pos.z = z;

		return pos;
	}

	//! 帆にいき終わった判定
	public override bool IsMastAttackOK()
	{
		// True in WAIT and FIGHT, false in every other mast state.
		if( m_owner.m_obj_mast_data.mast_state != MAST_STATE.WAIT )
		{
			if( m_owner.m_obj_mast_data.mast_state == MAST_STATE.FIGHT )
			{
				// 待機と戦闘中(時間上限時)判定
				return true;
			}
			return false;
		}
		else
		{
			// 待機
			return true;
		}
	}
}
