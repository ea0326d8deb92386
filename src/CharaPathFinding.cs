/*
 * Keeps one character's route state for moving on and between ships and decides where that route
 * should aim. CalcShipMovePoint weighs each live, spawned ship as a possible stepping stone by
 * distance-based jump and ocean cost, then fills move points for a ship cell or open ocean.
 * RequestCalcFindPath borrows a PathAgent from PathAgentPool and asks it for a path between ship
 * cells. A later SetMovePath copies the finished path into the cell array and returns the agent. A
 * static counter reset by FrameStart, plus a per-character recalc timer, let callers limit how
 * many searches start each frame.
 */
using UnityEngine;

public class CharaPathFinding
{
	/// <summary>
	/// Cap tested by CheckPathCount against the shared per-frame counter that CalcPath increments.
	/// </summary>
	private const int PATH_FIND_COUNT = 3;

	public CharaBase m_owner_chara;

	/// <summary>
	/// Slots past m_move_path_count hold -1 after Init or ResetPath; index 0 is the character's own
	/// cell when the path comes from a search.
	/// </summary>
	public int[]	m_move_path_cell_idx;		// 移動ルートのマス番号
	/// <summary>
	/// Cleared by Init only; nothing else in this class reads or writes it.
	/// </summary>
	public bool[]	m_move_path_arrival;		// 各ポイントに到着したかどうか
	public int		m_move_path_count;			// 移動ルートの総ポイント数
	/// <summary>
	/// Index into m_move_path_cell_idx of the cell being walked to; IsNextPoint compares it with
	/// m_move_path_count.
	/// </summary>
	public int		m_next_move_point;			// 次の移動ポイント番号
	public float	m_path_recalc_timer;		// 再検索までの時間
	public PathAgent		m_path_agent;		// PathAgent
	/// <summary>
	/// Together with m_req_ship_idx, -1 in both means no search is pending; IsRequested,
	/// SetMovePath and CancelPathRequest all key on this pair.
	/// </summary>
	public int		m_req_ship_pl_idx;			// PathFind出来る船
	public int		m_req_ship_idx;				// PathFind出来る船
	/// <summary>
	/// Cleared by CalcPath and set again by Exec once m_path_recalc_timer has run out.
	/// </summary>
	public bool		m_is_calc_ok;				// 経路検索OK

	public CharaPathFinding()
	{
	}

	// 静的変数
	static private int s_path_finding_count = 0;

	//=========================================================
	// フレームの最初に呼ぶ
	public static void FrameStart()
	{
		// Must run once per frame, before any character calls CalcPath, so the PATH_FIND_COUNT
		// budget starts fresh each frame.
		s_path_finding_count = 0;
	}

	//=========================================================
	// ロード
	public void Load(CharaBase owner_chara)
	{
		// Both arrays are allocated once at the fixed maximum size; route writers index them
		// directly, so routes longer than BtlDef.MOVE_PATH_MAX do not fit.
		m_move_path_cell_idx	= new int[BtlDef.MOVE_PATH_MAX];
		m_move_path_arrival		= new bool[BtlDef.MOVE_PATH_MAX];

		m_owner_chara			= owner_chara;
	}

	//=========================================================
	// 初期化処理
	public void Init()
	{
		m_move_path_count		= 0;
		m_path_recalc_timer		= 0f;
		m_path_agent			= null;
		m_req_ship_pl_idx		= -1;
		m_req_ship_idx			= -1;
		// Starts true so a new character may search on its first frame without waiting for the
		// timer.
		m_is_calc_ok			= true;

		for ( int i = 0; i < BtlDef.MOVE_PATH_MAX; i++)
		{
			m_move_path_cell_idx[i] = -1;
			m_move_path_arrival[i]	= false;
		}
	}

	//=========================================================
	// 実行
	public void Exec()
	{
		// 再検索用タイマー
		if ( m_path_recalc_timer > 0f)
		{
			// While the timer is positive, m_is_calc_ok stays false; it turns true only on a later
			// Exec call that finds the timer at or below zero.
			m_path_recalc_timer -= BtlFunc.GetFrameTime();
		}
		else
		{
			m_is_calc_ok = true;
		}
	}

	//=========================================================
	// 経路検索できる数か？
	public static bool CheckPathCount()
	{
		// The check only reports the budget; a search is counted only when the caller goes on to
		// call CalcPath.
		if ( s_path_finding_count < PATH_FIND_COUNT ) return true;
		return false;
	}

	public bool IsCalcOK()
	{
		return m_is_calc_ok;
	}

	//=========================================================
	// 経路探索を行う
	public void CalcPath()
	{
		// Marks the start of a search: it blocks further searches until the timer expires and uses
		// one of the shared per-frame slots.
		m_is_calc_ok			= false;	// フラグを落とす
		m_path_recalc_timer		= BtlDef.PATH_RECALC_TIME;	// 再検索のためのタイマーをセット

		s_path_finding_count++;
	}

	//=========================================================
	// 同じ船かどうか
	private bool CheckSameShip( Ship ship, int ship_pl_idx, int ship_idx)
	{
		// Matches by player index and ship index, so a null ship never matches any slot in the
		// loop.
		if ( ship == null ) return false;
		if ( ship.m_pl_idx != ship_pl_idx || ship.m_index != ship_idx ) return false;
		return true;
	}

	//=========================================================
	// 最小の航路コストを持つ船を探す
	private void CalcMinCostShip( out Ship min_cost_ship, Ship my_ship, Ship tgt_ship, Vector3 my_pos, Vector3 tgt_pos)
	{
		// Returns through min_cost_ship the ship worth passing through on the way to the target,
		// or null when going straight is cheaper. For each candidate, the cost from the start to
		// the candidate is added to the cost from the candidate to the target, and the cheapest
		// sum wins. The direct cost is checked last and wins only when strictly lower, so a tie
		// keeps the via ship.
		float	min_cost = float.MaxValue;		// 一番安いコストを保存
		int		calc_master_idx = -1;
		int		calc_slave_idx = -1;
		float	calc_cost;

		min_cost_ship = null;

		// キャラ同士の位置取得
		for ( int i = 0; i < BtlDef.PLAYER_MAX; i++)
		{
			// my_ship and tgt_ship themselves are skipped, as are dead or unspawned ships, so a
			// ship can never be chosen as its own stepping stone.
			BtlPlayer player = m_owner_chara.GetBtlPlayer( i);

			for ( int j = 0; j < player.m_ship.Length; j++)
			{
				// 既に同じ船だったら飛ばす
				if ( CheckSameShip( my_ship, i, j) || CheckSameShip( tgt_ship, i, j) ) continue;

				Ship ship = player.m_ship[j];
				if ( ship.IsLive() == false || ship.IsSpawned() == false) continue;

				// コスト計算
				float	cost0 = CalcMoveCost( my_ship, ship, my_pos, ship.GetShipPosition());
				float	cost1 = CalcMoveCost( ship, tgt_ship, ship.GetShipPosition(), tgt_pos);
				// Uses strict less-than, so among equal sums the first ship found in player and
				// ship order is kept.
				calc_cost = cost0 + cost1;

				// 保存してあるコストより安かったら
				if ( calc_cost < min_cost)
				{
					min_cost = calc_cost;
					calc_master_idx = i;
					calc_slave_idx = j;
				}
			}
		}

		// 経由なしのコストを計算
		calc_cost = CalcMoveCost( my_ship, tgt_ship, my_pos, tgt_pos);
		// With no candidates, min_cost is still float.MaxValue, so any finite direct cost replaces
		// it and the result is null.
		if ( calc_cost < min_cost)
		{
			min_cost = calc_cost;
			calc_master_idx = -1;
			calc_slave_idx = -1;
		}

		if ( calc_master_idx != -1 && calc_slave_idx != -1)
		{
			min_cost_ship = m_owner_chara.GetBtlPlayer(calc_master_idx).m_ship[calc_slave_idx];
		}
	}

	//=========================================================
	// 船へのジャンプを使った移動ポイントを計算(on_ship用)
	public void CalcShipMovePoint( ref MovePoint	out_move_point,			// 出力用の移動ポイント
									ref MovePoint	out_mid_move_point,		// 出力用の移動ポイント(途中経由点)
									MovePoint		tgt_point,				// ターゲットキャラの位置
									Ship			my_ship,				// 自分がいる船
									Ship			tgt_ship,				// ターゲットキャラがいる船
									Vector3			my_pos,					// 自分の位置
									Vector3			tgt_pos,				// ターゲットキャラの位置
									BtlObject		tgt_obj					// ターゲットオブジェクト
								   )
	{
		// 最短で行ける船を探す
		Ship	min_cost_ship;
		// Fills out_move_point and, when a stepping-stone ship is used, out_mid_move_point. When a
		// via ship is found, it becomes the new target and the method calls itself with that
		// ship's position as tgt_pos. Each deeper call that finds another via ship overwrites
		// out_mid_move_point, so the last one written, the one chosen nearest the start of the
		// chain, is what remains.
		CalcMinCostShip( out min_cost_ship, my_ship, tgt_ship, my_pos, tgt_pos);

		// 経由する船が見つかったら
		if ( min_cost_ship != null)
		{
			out_mid_move_point.Init();

			// 経由船の情報を取得
			out_mid_move_point.m_ship_pl_idx= min_cost_ship.m_pl_idx;			// 船
			out_mid_move_point.m_ship_idx	= min_cost_ship.m_index;			// 船
			// The landing cell is taken nearest to my_pos, meaning the side of the via ship facing
			// the character.
			out_mid_move_point.m_cell_idx	= min_cost_ship.Grid.GetNearestLandingCellIndex( my_pos);	// セル

			// 目標位置からのコスト計算を行う(再帰呼び出し)
			CalcShipMovePoint(	ref out_move_point,
								ref out_mid_move_point,
								tgt_point,
								my_ship,
								min_cost_ship,
								my_pos,
								min_cost_ship.GetShipPosition(),
								tgt_obj);
		}
		// 最終目標ターゲット位置の船から到達が行われているかどうか判定
		else
		{
			// Once no via ship is cheaper, the target position is snapped to the centre of the
			// target ship's landing cell nearest the character.
			if ( tgt_ship != null )
			{
				// 着地しているセルが見つかったら、そのセルの中心座標をターゲット座標とする
				int		target_ship_land_cell_idx = tgt_ship.Grid.GetNearestLandingCellIndex( my_pos);
				tgt_pos = tgt_ship.Grid.GetCellCenter( target_ship_land_cell_idx);
			}

			// Branch order matters: being on a ship with an invalid tgt_point gives a non-jumping
			// point on my_ship itself. Being on a ship with a valid target gives a normal ship
			// point. Otherwise a via ship already chosen is used, then the target's ship, and
			// finally open ocean.
			if ( my_ship != null && tgt_point.IsValid() == false)
			{
				// 近い船で目標が見つからなかったら、目標船への検索を行う
				SetMovePointNoTargetPoint( ref out_move_point, my_ship, tgt_pos);
			}
			else if ( my_ship != null )
			{
				// 自分が船上だったら、通常の検索
				SetMovePoint( ref out_move_point, my_ship, tgt_pos); 
			}
			else if ( out_mid_move_point.IsValidShipCell() )
			{
				// 経由船が設定されている場合
				Ship	boarding_ship = m_owner_chara.GetBtlPlayer( out_mid_move_point.m_ship_pl_idx).m_ship[out_mid_move_point.m_ship_idx];
				// Only reached when my_ship is null but an earlier level chose a via ship, so the
				// character heads for that ship first.
				SetMovePoint( ref out_move_point, boarding_ship, tgt_pos);
			}
			else
			{
				// 船に乗らなかった時
				if ( tgt_ship != null )
				{
					// 自分が船上でない時は、ターゲットの船に対して処理を行う
					SetMovePoint( ref out_move_point, tgt_ship, my_pos);
				}
				else
				{
					// 海の上を移動する処理をする
					SetMovePointOcean( ref out_move_point, tgt_obj);
				}
			}
		}
	}

	//=========================================================
	// 船上の移動ポイントをセット
	private void SetMovePoint( ref MovePoint	out_move_point,		// 出力用の移動ポイント
								Ship			tgt_ship,			// ターゲットキャラの乗っている船
								Vector3			tgt_pos				// ターゲットキャラの位置
							  )
	{
		// ターゲットキャラの船を移動ポイントとして登録
		out_move_point.Init();
		// Shared by the ship branches; SetMovePointNoTargetPoint writes the same fields except
		// that m_jump is always false there.
		out_move_point.m_ship_pl_idx	= tgt_ship.m_pl_idx;			// 船
		out_move_point.m_ship_idx		= tgt_ship.m_index;				// 船
		out_move_point.m_cell_idx		= tgt_ship.Grid.GetNearestLandingCellIndex( tgt_pos);	// セル
		out_move_point.m_calc_timer		= BtlDef.MOVE_POINT_CALC_TIME;
		// Arrival radius shrinks as attack range grows; for example, an attack range of 0.5 gives
		// 1.5, and ranges above 2 make it negative.
		out_move_point.m_radius			= 2f - m_owner_chara.GetAttackRange();

		// Jumping onto the ship is allowed unless it is a monster-type ship.
		out_move_point.m_jump			= tgt_ship.m_cl_ship_data.ship_type != BTL_SHIP_TYPE.MONSTER;
	}

	//=========================================================
	// 海上の移動ポイントをセット
	private void SetMovePointOcean( ref MovePoint	out_move_point,		// 出力用の移動ポイント
									BtlObject		tgt_obj				// ターゲットキャラの位置
								   )
	{
		// 海の上を移動する処理をする
		out_move_point.Init();
		// All three indices are -1 so readers see no ship cell; the point follows tgt_obj instead.
		out_move_point.m_ship_pl_idx	= -1;		// 船なし
		out_move_point.m_ship_idx		= -1;		// 船なし
		out_move_point.m_cell_idx		= -1;		// マスなし
		out_move_point.m_calc_timer		= BtlDef.MOVE_POINT_CALC_TIME;
		out_move_point.m_radius			= 2f - m_owner_chara.GetAttackRange();
		out_move_point.m_jump			= false;
		out_move_point.m_tgt_obj		= tgt_obj;
	}

	//=========================================================
	// 目標船の上の移動ポイントをセット
	private void SetMovePointNoTargetPoint( ref MovePoint	out_move_point,		// 出力用の移動ポイント
											Ship			tgt_ship,			// ターゲットキャラの乗っている船
											Vector3			tgt_pos				// ターゲットキャラの位置
										  )
	{
		// ターゲットキャラの船を移動ポイントとして登録
		out_move_point.Init();
		out_move_point.m_ship_pl_idx	= tgt_ship.m_pl_idx;			// 船
		out_move_point.m_ship_idx		= tgt_ship.m_index;				// 船
		out_move_point.m_cell_idx		= tgt_ship.Grid.GetNearestLandingCellIndex( tgt_pos);	// セル
		out_move_point.m_calc_timer		= BtlDef.MOVE_POINT_CALC_TIME;
		out_move_point.m_radius			= 2f - m_owner_chara.GetAttackRange();
		out_move_point.m_jump			= false;
	}

	//=========================================================
	// 追加で必要になるジャンプの回数を求める
	private int CalcJumpCountShip( Ship my_ship, Ship tgt_ship)
	{
		// Counts how many of the two ends sit on a ship, giving 0, 1 or 2 jumps of up to
		// JUMP_RADIUS each.
		int		jump_cnt = 0;

		if ( my_ship != null) jump_cnt++;
		if ( tgt_ship != null) jump_cnt++;

		return jump_cnt;
	}

	//=========================================================
	// 船にいる人への経路のコストを計算
	private float CalcMoveCost( Ship my_ship, Ship tgt_ship, Vector3 start_pos, Vector3 tgt_pos)
	{
		// Splits the flat XZ distance into a part covered by jumps and a part swum, and weights
		// each by its own cost factor. For example, with a distance of 10, a jump radius of 3 and
		// both ends on ships, ocean_dist = max(10 - 6, 0) = 4 and jump_dist = 6.
		float	cost = 0f;

		int		jump_cnt = CalcJumpCountShip( my_ship, tgt_ship);

		// 移動量計算
		float	diff_x = tgt_pos.x - start_pos.x;
		float	diff_z = tgt_pos.z - start_pos.z;
		float	dist = BtlFunc.BtlSqrt( diff_x*diff_x + diff_z*diff_z);

		// コスト計算
		float	jump_radius = BtlDef.JUMP_RADIUS;
		float	ocean_dist = 0;
		ocean_dist =  dist - jump_radius*jump_cnt;
		// Clamped at zero so that short hops within the jump reach count as pure jump distance;
		// jump_dist then equals dist.
		ocean_dist = BtlFunc.Maxf( ocean_dist, 0f);
		float	jump_dist = dist - ocean_dist;

		cost = jump_dist * BtlDef.MOVE_COST_JUMP + ocean_dist * BtlDef.MOVE_COST_OCEAN;

		return cost;
	}

	//=========================================================
	// 経路探索をリクエスト
	public void RequestCalcFindPath( Vector3 start_pos, Vector3 end_pos, int ship_pl_idx, int ship_idx)
	{
		BtlFunc.PROFILE_START("CHARA MOVE REQUEST FIND PATH");

		// ship_pl_idx and ship_idx must name an existing ship; start and goal are converted into
		// that ship's path-finding space before the request.
		Ship	calc_ship = m_owner_chara.GetBtlPlayer( ship_pl_idx).m_ship[ship_idx];
		Vector3 start_pos_path_find = calc_ship.ConvertBtlWorldToPathFind( start_pos);

		// An agent is borrowed from the pool only when none is held; a pool miss leaves it null,
		// and the request below is then skipped.
		if ( m_path_agent == null )
		{
			BtlFunc.PROFILE_START("CHARA MOVE REQUEST GET PATH AGENT");
			m_path_agent = PathAgentPool.GetPathAgent( ship_pl_idx, ship_idx);
			BtlFunc.PROFILE_END();
		}
		if ( m_path_agent != null )
		{
			// ペアレント変更されていないか確認
			if ( ship_pl_idx != m_path_agent.m_pl_idx ||
				 ship_idx != m_path_agent.m_ship_idx)
			{
				m_path_agent.m_path_finder.CancelActiveRequest();
				PathAgentPool.Release( ref m_path_agent);

				m_path_agent = PathAgentPool.GetPathAgent( ship_pl_idx, ship_idx);
			}
		}

		// 目標マス番号
		int	now_cell_idx = calc_ship.Grid.GetCellIndex( m_owner_chara.GetPosition());
		int	tgt_cell_idx;
		// The goal cell is a reachable neighbour near end_pos, not necessarily the cell under
		// end_pos itself.
		tgt_cell_idx = m_owner_chara.GetNearestNeighborCellIndex( ship_pl_idx, ship_idx, end_pos, start_pos, BtlDef.NEAREST_NEIGHBOR_SIZE);

		// When the character already stands in the goal cell, nothing is requested and the earlier
		// request state is left as it was.
		if ( now_cell_idx != tgt_cell_idx)
		{

			// Recording the ship marks the search as pending, which SetMovePath and IsRequested
			// check.
			m_req_ship_pl_idx = ship_pl_idx;
			m_req_ship_idx = ship_idx;

			Vector3 tgt_pos_path_find = calc_ship.ConvertBtlWorldToPathFind( calc_ship.Grid.GetCellCenter( tgt_cell_idx));

			BtlFunc.PROFILE_START("CHARA MOVE REQUEST GET CALC PATH");
			if ( m_path_agent != null )
			{
				m_path_agent.m_path_finder.RequestCalcPath( start_pos_path_find, tgt_pos_path_find);
			}
			BtlFunc.PROFILE_END();

			m_next_move_point = 1;	// 0は自分のマスなので1から
		}

		BtlFunc.PROFILE_END();
	}

	//=========================================================
	// 経路探索
	public void SetMovePath()
	{
		// 経路検索をリクエスト中だったら
		if ( m_req_ship_pl_idx != -1 && m_req_ship_idx != -1 )
		{
			// Acts only while a request is pending and the agent's steering path exists;
			// otherwise, calling it again on a later frame polls once more.
			if ( m_path_agent != null && m_path_agent.m_path_finder.m_navigationAgent.m_steeringAgent.m_path != null)
			{
				// リクエストが呼ばれていて検索承認されていたら、内容を転送する
				SetMovePath( m_path_agent.m_path_finder.m_navigationAgent.m_steeringAgent);
			}
		}
	}

	//=========================================================
	// 経路探索
	private void SetMovePath( SteeringAgentComponent street_agent)
	{
		// SteeringAgentから全ての制御点を取り出して行く
		if ( street_agent.m_path != null )
		{
			// The path points are mapped to cells of the ship recorded at request time.
			// Consecutive points on the same cell are collapsed: nodes 5, 5, 6, 6, 7 become 5, 6,
			// 7 with m_move_path_count = 3. ResetPath does not reset m_next_move_point, which
			// RequestCalcFindPath already set to 1.
			Ship	tgt_ship = m_owner_chara.GetBtlPlayer( m_req_ship_pl_idx).m_ship[m_req_ship_idx];

			// 同じノードが続く場合、間引きして登録する
			ResetPath();
			int		prev_search = -1;
			for ( int i = 0; i < street_agent.m_path.PointCount; i++)
			{
				// SteeringAgentのパスノードをセルインデックスで保存
				int		node = tgt_ship.PathGrid.GetPathNodeIndex( street_agent.m_path.Points[i]);

				// ターゲットセルが同じならば登録しない
				if ( prev_search != node)
				{
					if ( node == -1) BtlFunc.DEBUG_BREAK();

					m_move_path_cell_idx[m_move_path_count] = node;
					m_move_path_count++;
					prev_search = node;
				}
			}
		}

		// After the copy the agent goes back to the pool and the request pair is cleared, so the
		// copy happens only once per request.
		if ( m_req_ship_pl_idx != -1 && m_req_ship_idx != -1 && m_path_agent != null )
		{
			m_path_agent.m_path_finder.CancelActiveRequest();
			PathAgentPool.Release( ref m_path_agent);
		}
		m_req_ship_pl_idx = -1;
		m_req_ship_idx = -1;
	}

	//=========================================================
	// 通行不可マスが見つかったら現在のマスと近隣マスへのルートを登録
	public void SetNotPassFlgPath( int now_cell_idx, int nearest_idx)
	{
		m_move_path_count = 0;					// 保存されている場合を考慮し初期化
		m_move_path_cell_idx[m_move_path_count] = now_cell_idx;
		m_move_path_count++;
		m_move_path_cell_idx[m_move_path_count] = nearest_idx;
		m_move_path_count++;

		// Starts at index 1 because index 0 is the current cell, so the character heads straight
		// to nearest_idx.
		m_next_move_point = 1;
	}

	//=========================================================
	// 経路探索で求めた移動ルートをリセットする
	public void ResetPath()
	{
		// Clears the count and cell slots only; m_next_move_point and the arrival flags are left
		// unchanged.
		m_move_path_count = 0;
		for ( int i = 0; i < m_move_path_cell_idx.Length; i++) {
			m_move_path_cell_idx[i] = -1;
		}
	}

	//=========================================================
	// 経路続行のためにクリアタイム
	public void ClearPathTime()
	{
		// With the timer at zero, the next Exec call sets m_is_calc_ok back to true, allowing an
		// immediate new search.
		m_path_recalc_timer = 0f;
	}

	//=========================================================
	// 経路探索リクエストのキャンセル
	public void CancelPathRequest()
	{
		// Does nothing when no request is pending; otherwise it cancels the search, returns the
		// agent and clears the pending pair.
		if ( m_req_ship_pl_idx != -1 && m_req_ship_idx != -1 )
		{
			if ( m_path_agent != null )
			{
				m_path_agent.m_path_finder.CancelActiveRequest();
				PathAgentPool.Release( ref m_path_agent);
			}

			m_req_ship_pl_idx = -1;
			m_req_ship_idx = -1;
		}
	}

	//=========================================================
	// 現在マスの変更チェック
	public void ChangeCell( int new_cell_idx)
	{
		// 現在の目的マスと現在位置のマス番号を比較し、増えていたら次のポインタを
		if ( new_cell_idx == m_move_path_cell_idx[m_next_move_point]) m_next_move_point++;
	}

	//=========================================================
	// 次のポイントがあるかどうか
	public bool IsNextPoint()
	{
		// True while an unvisited point remains ahead of m_next_move_point.
		if ( m_next_move_point < m_move_path_count ) return true;

		return false;
	}

	//=========================================================
	// 次のマスに移動している時は移動先マス
	public int GetNextMovePointCell()
	{
		// Reads the same slot as GetMovePointCell; callers should check IsNextPoint first so the
		// index is within the route.
		return m_move_path_cell_idx[m_next_move_point];
	}

	//=========================================================
	// 現在の目標のマスはどこか
	public int GetMovePointCell()
	{
		return m_move_path_cell_idx[m_next_move_point];
	}

	//=========================================================
	// ポイントの状態を見て今どこに向かっているか取得
	public bool IsCheckMove( out int move_cell_idx)
	{
		// Returns the upcoming cell while one remains. Once every point has been passed, it keeps
		// returning the final cell of a non-empty route. With no route at all it returns false and
		// gives -1.
		if ( IsNextPoint() )
		{
			// 次のマスに移動している場合(通常の2点移動)
			move_cell_idx = GetNextMovePointCell();
			return true;
		}
		else
		{
			if ( m_move_path_count > 0)
			{
				// 次の次のマスに移動している場合(近くのマスの瞬間移動)
				move_cell_idx = m_move_path_cell_idx[m_move_path_count-1];
				return true;
			}
		}

		// 経路がないよ
		move_cell_idx = -1;
		return false;

	}

	//=========================================================
	// 経路探索中かどうか
	public bool IsRequested()
	{
		// Same pending test as SetMovePath and CancelPathRequest: both request indices must be
		// set.
		if ( m_req_ship_idx != -1 && m_req_ship_pl_idx != -1) return true;
		return false;
	}
}
