/*
 * Maps a ship's deck onto a grid of rectangular cells anchored at a base Transform, and converts
 * world positions into the grid's own unrotated frame and back. ConvertToNoTilt projects a point
 * onto the base node's rotated width and height edges. GetCellIndex, IsInBounds and the
 * nearest-cell searches all build on it, while GetCellPosition and the center getters go the other
 * way by rotating cell offsets. Per-cell height, pass and landing flags come from ShipGridData.
 * Passability switches from those cell flags to a PathGrid once SetPathGrid has supplied one.
 */
using UnityEngine;
using SimpleAI.Navigation;

//================================================================================
// 艦のGrid.
//================================================================================
public class ShipGrid : SimpleAI.Grid {
	/// <summary>
	/// Size of the array GetPassNeighborCellIdx fills: the eight cells around a center cell.
	/// </summary>
	public const int NEIGHBOR_CELL_COUNT = 8;

	//XZ平面の原点に位置する事になるノード
	Transform m_grid_base_node;
	
	/// <summary>
	/// Source of rows, columns, cell size, ship sizes and the cell array; read live on every
	/// ShipCells access.
	/// </summary>
	ShipGridData m_ship_grid_data;

	PathGrid	m_path_grid;	//ナビゲーションの処理にかかるグリッド.
	
	public ShipGrid() {
	}
	
	// グリッド基底ノードとグリッドデータを登録し、グリッドを作成
	public ShipGrid(Transform grid_base_node, ShipGridData ship_grid_data) {
		
		// Origin reads m_grid_base_node, so the node must be assigned before base.Awake evaluates
		// Origin below.
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;
		// The base fields are filled first because Awake receives them as arguments.
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;
		base.Awake(Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, false);
	}
	
	// グリッド基底ノードとグリッドデータを登録
	public ShipGrid(ShipBase ship, Transform grid_base_node, ShipGridData ship_grid_data) {

		// Same setup as the two-argument constructor; the ship argument is not stored.
		m_grid_base_node = grid_base_node;
		m_ship_grid_data = ship_grid_data;
		m_numberOfRows = ship_grid_data.m_numberOfRows;
		m_numberOfColumns = ship_grid_data.m_numberOfColumns;
		m_cellSize = ship_grid_data.m_cellSize;
		base.Awake(Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, false);
	}

	// Getter & Setter.
	public int CellCount {
		// Cells are stored row-major, so index = row * columns + column, with valid indices
		// running from 0 to CellCount - 1.
		get { return m_numberOfRows * m_numberOfColumns; }
	}
		
	public int RowCount {
		get { return m_numberOfRows; }
	}
	
	public int ColumnCount {
		get { return m_numberOfColumns; }
	}
	
	public ShipCell[] ShipCells {
		// `as` yields null if the data's array is not a ShipCell[].
		get { return m_ship_grid_data.GetCells() as ShipCell[]; }
	}

	// パス情報が付与されたグリッドの取得.
	public PathGrid PathGrid {
		get { return m_path_grid; }
	}

	// 艦のサイズを取得.
	public int ShipSizeX {
		get { return m_ship_grid_data.m_size_x; }
	}
	
	public int ShipSizeY {
		get { return m_ship_grid_data.m_size_y; }
	}
	
	public int ShipSizeZ {
		get { return m_ship_grid_data.m_size_z; }
	}

	//================================================================================
	// パスの確定.
	//================================================================================
	public void SetPathGrid(PathGrid path_grid) {
		m_path_grid = path_grid;
	}
	
	//================================================================================
	// 指定したノードが通過可能なのか（ - 地面なのか ）
	//================================================================================
	public bool CanPassThrough(int cell_index) {
		// Before SetPathGrid, passability comes from the cell's own flag; afterwards the path
		// grid's blocked state decides. The index is not range-checked here.
		if(m_path_grid == null) {
			return ShipCells[cell_index].m_pass_flg;		// パス情報を持ってない → m_pass_flgを見る
		}

		return !m_path_grid.IsBlocked(cell_index);		// パス情報を持っている → そちらから情報を取る
	}

	//================================================================================
	// セルの添え字は範囲内か
	//================================================================================
	public bool IsValidIndexRange(int index) {


		if(0 <= index && index < CellCount) {
			return true;
		}
		return false;
	}

	//================================================================================
	// 指定したグリッドの高さを取得する (-と+座標の傾き　の平均が指定したグリッドの高さ)
	//================================================================================
	public float GetCellPositionY(int index) {
		// Indices past the array or null cells give 0; negative indices are not checked.
		if(ShipCells.Length > index && ShipCells[index] != null) {
			return CalcPostionY(GetColumn(index), ShipCells[index].m_height);//x[0-]
		}
		return 0.0f;
	}
	private float CalcPostionY(float width, float height) {
		
		// The result is height*cos + column*sin for the base node's Z tilt, using the values
		// BtlFunc returns. The width argument is the raw column index, not a distance.
		float rot			= BtlFunc.DEGtoRAD(m_grid_base_node.rotation.eulerAngles.z);
		float sin			= BtlFunc.BtlSin(rot);
		float cos			= BtlFunc.BtlCos(rot);
		
		return height*cos + width*sin;
	}
	
	//================================================================================
	// 艦の回転で無移動した場合のx軸,z軸を求める
	//================================================================================
	public Vector3 GetKXAxis() {
		if(m_grid_base_node != null) {
			// The base node's local right; world X is returned when there is no node. DrawGrid
			// uses it for the column direction.
			return m_grid_base_node.right;
		}
		return Vector3.right;
	}
	
	public Vector3 GetKZAxis() {
		if(m_grid_base_node != null) {
			return m_grid_base_node.forward;
		}
		return Vector3.forward;
	}
	
	/// <summary>
	/// The yaw in degrees that the center getters and ConvertToNoTilt turn into the grid's axes; it
	/// is 0 without a base node.
	/// </summary>
	public float GetGridBaseRotY() {
		if(m_grid_base_node != null) {
			return m_grid_base_node.rotation.eulerAngles.y;
		}
		return 0.0f;
	}
	
	//================================================================================
	// 通行可能なマスの中で最も近いマス添え字を取得する
	//================================================================================
	public int GetNearestCellIndex(Vector3 pos, bool is_landing_check = false) {
		
		// 回転傾斜していない場合の別のグリッド座標
		Vector3 _pos		= Origin + ConvertToNoTilt( pos ); 
		
		// The index starts at 0, so when no cell qualifies the result is cell 0, not -1.
		float distance	= float.MaxValue;
		int	  index		= 0;
		for (int i = 0; i < CellCount; ++i)
		{
			// 通行できないマスは処理しない
			if(CanPassThrough(i) == false) {
				continue;
			}
			
			// 離着陸パネルフラグチェック
			if(is_landing_check && ShipCells[i].m_landing == false) {
				continue;
			}
			
			Vector3 posn		= base.GetCellPosition(i);
			Vector3 vec			= _pos - posn;
			
			// Squared XZ distance: height is ignored, and no square root is needed to compare
			// distances.
			float _distance		= vec.x*vec.x + vec.z*vec.z;
			if (_distance < distance) {
				distance	= _distance;
				index		= i;
			}
		}

		return index;
	}

	//================================================================================
	// 指定セルの周辺で最も近い通行可能なマス添え字を取得する
	//================================================================================
	public int GetNearestNeighborCellIndex(Vector3 pos, int center_cell_idx, int size_r, bool is_landing_check = false) {
		
		// 回転傾斜していない場合の別のグリッド座標
		Vector3 _pos = Origin + ConvertToNoTilt(pos);

		float distance	= float.MaxValue;
		// The index stays -1 only when the loops never run, that is when size_r is negative.
		int index		= -1;
		
		// 検索半径から検索範囲を決定.
		int x_n = size_r * 2 + 1; //+1は中心のマス
		int z_n = size_r * 2 + 1; //+1は中心のマス
		for (int z = 0; z < x_n; ++z) {
			for (int x = 0; x < z_n; ++x) {
				
				// Offsets -size_r..+size_r are added directly to the index (one step per cell) and
				// in multiples of ColumnCount (one row per step). With size_r 1 and 10 columns,
				// center 25 visits 14..16, 24..26 and 34..36.
				int point	= (center_cell_idx + z - size_r) + ((x - size_r) * ColumnCount);
				
				// 検索範囲が外れている。
				if(point < 0 || CellCount <= point) {
					continue;
				}
				
				// 通行できないマスは処理しない
				if(CanPassThrough(point) == false) {
					continue;
				}
				
				// 離着陸パネルフラグチェック
				if(is_landing_check && ShipCells[point].m_landing == false) {
					continue;
				}
				
				Vector3 posn 	= base.GetCellPosition(point);
				Vector3 vec		= _pos - posn;
				
				float _distance = vec.x*vec.x + vec.z*vec.z;
				if (_distance < distance) {
					distance	= _distance;
					index		= point;
				}
			}

			// 適切なセルが見つかってない場合は立っている位置から見つける
			if(index == -1) {
				// This fallback is the grid-wide search, which itself returns 0 when nothing
				// passes.
				index	= GetNearestCellIndex(pos, is_landing_check);
			}
		}

		return index;
	}

	//================================================================================
	// 離着陸パネルのセルのみを対象とする
	//================================================================================
	public int GetNearestLandingCellIndex(Vector3 pos) {
		return GetNearestCellIndex(pos, true);
	}

	public int GetNearestLandingNeighborCellIndex(Vector3 pos, int center_cell_size, int size_r) {
		// The second argument is passed on as the center cell index.
		return GetNearestNeighborCellIndex(pos, center_cell_size, size_r, true);
	}

	//================================================================================
	// 傾いていない直行座標系のOriginを返す
	//================================================================================
	public override Vector3 Origin {
		// The base node's world position, or zero without a node. All conversions add or subtract
		// it.
		get { return GetGridBasePostion(); }
	}
	
	//================================================================================
	// 一番近いセルの中心座標を取得.
	//================================================================================
	public override Vector3 GetNearestCellCenter(Vector3 pos) {
		
		// 範囲外
		int index = GetCellIndex(pos);
		if(index < 0) {
			// Positions outside the grid return the world origin rather than a marker value.
			return Vector3.zero;
		}
		Vector3 ret = GetCellPosition(index);
		
		// Both halves are equal, so swapping the x and z terms (compare GetCellCenter) gives the
		// same offset.
		float cell_size_x = m_cellSize / 2;
		float cell_size_z = m_cellSize / 2;
		
		// 傾いているか
		float rot	= BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin	= BtlFunc.BtlSin(rot);
		float cos	= BtlFunc.BtlCos(rot);
		
		Vector3 center = Vector3.zero;
		// Rotates the half-cell diagonal by the base node's yaw, moving from the cell's corner to
		// its middle.
		center.x += cell_size_z * sin + cell_size_x * cos;
		center.z += cell_size_z * cos - cell_size_x * sin;
		
		ret.x += center.x;
		ret.z += center.z;
		
		return ret;
	}
	
	//================================================================================
	// セルの座標を取得(艦の傾斜角考慮)
	//================================================================================
	public override Vector3 GetCellCenter(int index) {
		
		Vector3 ret = GetCellPosition(index);
		
		float cell_size_x = m_cellSize / 2;
		float cell_size_z = m_cellSize / 2;
		
		// 傾いているか
		float rot = BtlFunc.DEGtoRAD(GetGridBaseRotY());
		float sin = BtlFunc.BtlSin(rot);
		float cos = BtlFunc.BtlCos(rot);

		Vector3 center = Vector3.zero;
		center.x += cell_size_x * sin + cell_size_z * cos;
		center.z += cell_size_x * cos - cell_size_z * sin;
		
		ret.x += center.x;
		ret.z += center.z;
		
		return ret;
	}
	
	//================================================================================
	// セルの座標を取得
	public override Vector3 GetCellPosition(int index) {

		// The corner of the cell in grid-local space: column along X, row along Z, and the cell's
		// height as Y. For example, column 2, row 1, size 1.5 and height 0.5 with no rotation give
		// Origin + (3, 0.5, 1.5).
		int	row		= GetRow(index);
		int col		= GetColumn(index);
		float cx	= col * m_cellSize;
		float cz	= row * m_cellSize;
		float cy	= ShipCells[index].m_height;
		
		Matrix4x4 trs = Matrix4x4.identity;
		// Uses the node's full rotation, tilt included, and needs a non-null base node, unlike the
		// axis getters.
		trs.SetTRS(Vector3.zero, m_grid_base_node.rotation, Vector3.one);

		return Origin + trs.MultiplyPoint(new Vector3(cx, cy, cz));
	}

	public override int GetCellIndex(Vector3 pos) {
		Vector3 _pos = Origin + ConvertToNoTilt(pos);
		// The base check receives Origin plus local coordinates. Calling this class's IsInBounds
		// instead would convert the position a second time.
		if (!base.IsInBounds(_pos)) {
			return -1;
		}
		_pos	-= Origin;
		// Truncates to a cell. With cell size 2, local (5, *, 3) and 4 columns, x = 2 and z = 1,
		// giving index 6.
		int x	= (int)(_pos.x / m_cellSize);
		int z	= (int)(_pos.z / m_cellSize);
		
		return z * m_numberOfColumns + x;
	}
	
	//================================================================================
	// 指定の座標がグリッドの範囲内か
	public override bool IsInBounds(Vector3 pos) {
		// Callers pass world positions; only the untilted form is handed to the base test.
		Vector3 _pos = Origin + ConvertToNoTilt(pos);
		
		return base.IsInBounds(_pos);
	}
	
	public override void OnDrawGizmos() {
		DrawGrid(Origin, m_numberOfRows, m_numberOfColumns, m_cellSize, Gizmos.color);
	}
	
	//================================================================================
	// 回転傾斜していない場合の別のグリッド座標
	//================================================================================
	public Vector3 ConvertToNoTilt(Vector3 pos) {

		// The result is relative to Origin with y = 0, which is why callers add Origin back.
		Vector3 ret					= Vector3.zero;
		
		// 直交座標系の状態で回転値を反映させる
		float rot					= BtlFunc.DEGtoRAD(GetGridBaseRotY());
		// Width runs along (cos, -sin) and height along (sin, cos) in XZ, which match the node's
		// right and forward directions for its yaw.
		float sin					= Mathf.Sin(rot);
		float cos					= Mathf.Cos(rot);
		
		// マス目＋艦の回転に依存しない座標系でのorigin
		Vector3 wrld_nt_pos			= Origin;
		wrld_nt_pos.y				= 0.0f;
		
		// マス目＋艦の回転依存の直交座標系でのorigin
		Vector3 wrld_nt_origin		= wrld_nt_pos;
		wrld_nt_origin.x			+= Width * cos;
		wrld_nt_origin.z			-= Width * sin;

		// マス目＋艦の回転の縦軸と横軸（幅方向と高さ方向から座標を出す）
		Vector3 nt_origin_width_dist	= GetNearestPosOnLine(pos, wrld_nt_pos, wrld_nt_origin);
		// The distance along the width edge. It is unsigned at this point, and the sign is
		// restored below.
		ret.x						= (nt_origin_width_dist - wrld_nt_pos).magnitude;
		
		// マス目＋艦の回転依存の直交座標系でのorigin(■になっている左下から高さ分の方向にずらす）
		Vector3 w_nt_origin_right_up			= wrld_nt_pos;
		w_nt_origin_right_up.x					+= Height * sin;
		w_nt_origin_right_up.z					+= Height * cos;
		
		// マス目＋艦の回転依存の直交座標系でのorigin(垂直に座標を交差させている感じ。交差点を取る)
		Vector3 nt_origin_height_dist			= GetNearestPosOnLine(pos, wrld_nt_pos, w_nt_origin_right_up);
		ret.z									= (nt_origin_height_dist - wrld_nt_pos).magnitude;

		// マス目＋艦の回転依存の直交座標系でのorigin ■で囲まれた区域
		float w_nt_up_x							= Height * sin;
		float w_nt_up_z							= Height * cos;
		float abx								= (nt_origin_width_dist.x + w_nt_up_x) - wrld_nt_pos.x;
		float abz								= (nt_origin_width_dist.z + w_nt_up_z) - wrld_nt_pos.z;
		// Expanding the terms, this reduces to -s*Height, where s is the signed distance along the
		// width axis. So x becomes negative when the point lies at or behind the origin on that
		// axis.
		float cross								= w_nt_up_x * abz - abx * w_nt_up_z;
		if (cross >= 0.0f) {
			ret.x = -ret.x;
		}
		
		// マス目＋艦の回転依存の直交座標系でのorigin ■で囲まれた区域（高さ幅をひっくり返す）
		float nt_width_x						= Width * cos;
		float nt_width_z						= Width * sin;
		float nt_x								= nt_origin_height_dist.x - nt_width_x - wrld_nt_pos.x;
		float nt_z								= nt_origin_height_dist.z + nt_width_z - wrld_nt_pos.z;
		// This likewise reduces to -t*Width for the signed distance t along the height axis, so z
		// is negated when the point is at or behind the origin.
		float nt_cross							= -nt_width_x * nt_z - nt_x * nt_width_z;
		if (nt_cross >= 0.0f) {
			ret.z = -ret.z;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Projects the point onto the infinite XZ line through va and vb, without clamping to the
	/// segment, and returns y = 0. If va equals vb, the normalized direction is zero and va is
	/// returned.
	/// </summary>
	public Vector3 GetNearestPosOnLine(Vector3 point, Vector3 va, Vector3 vb) {
			
		Vector3 toB	= Vector3.zero;
		Vector3 toP	= Vector3.zero;
		toB.x		= vb.x - va.x;
		toB.z		= vb.z - va.z;
		toP.x		= point.x - va.x;
		toP.z		= point.z - va.z;
		
		Vector3 nrmB= toB.normalized;
		float r		= Vector3.Dot(nrmB, toP);
		
		Vector3 ret	= Vector3.zero;
		ret.x		= va.x + (nrmB.x * r);
		ret.z		= va.z + (nrmB.z * r);
		
		return ret;
	}
	
	//================================================================================
	// ゲームのグリッドシステムは８方法の近隣マスの通行が可能かどうか調べることの出来るような仕組みになっています
	//================================================================================
	public void GetPassNeighborCellIdx(ref int[] out_neighbor_cell_idx, int center_cell_idx) {
		
		// A wrongly sized array triggers a debug break and is returned untouched.
		if(out_neighbor_cell_idx.Length != NEIGHBOR_CELL_COUNT) {
			BtlFunc.DEBUG_BREAK();
			return;
		}

		// 内側から左上、上、右上、左、右、左下、下、右下
		int[] index = new int[NEIGHBOR_CELL_COUNT] {
			(center_cell_idx - ColumnCount) - 1,
			(center_cell_idx - ColumnCount),
			(center_cell_idx - ColumnCount) + 1,
			(center_cell_idx) - 1, (center_cell_idx) + 1,
			(center_cell_idx + ColumnCount) - 1,
			(center_cell_idx + ColumnCount),
			(center_cell_idx + ColumnCount) + 1,
		};
		// Center cells in the first or last column drop their left or right neighbors, which would
		// otherwise wrap to the adjacent row. Rows above and below the grid are caught by
		// IsValidIndexRange.
		int center_col = GetColumn(center_cell_idx);
		if(center_col == 0) {
			index[0] = index[3] = index[5] = -1;
		}
		if(center_col == ColumnCount - 1) {
			index[2] = index[4] = index[7] = -1;
		}
	
		// 周りを探索
		for(int i=0; i<NEIGHBOR_CELL_COUNT; i++) {
			
			// 通行チェック
			bool pass_flg = false;
			// Out-of-range and blocked neighbors are both reported as -1, keeping each slot's
			// position fixed.
			if(IsValidIndexRange(index[i]) && CanPassThrough(index[i])) {
				pass_flg = true; 
			}

			if(pass_flg) {
				out_neighbor_cell_idx[i] = index[i];
			} else {
				out_neighbor_cell_idx[i] = -1;
			}
		}
	}
	
	public bool IsShip(int index) {
		// Reads the cell directly, with no range or null check.
		return ShipCells[index].IsShip;
	}
	
	public bool IsOcean(int index) {
		return ShipCells[index].IsOcean;
	}
	
	//================================================================================
	// 傾いていない直行座標系のOriginを返す
	//================================================================================
	private Vector3 GetGridBasePostion() {
		
		if(m_grid_base_node != null) {
			return m_grid_base_node.position;
		}
		
		return Vector3.zero;
	}
	
	//================================================================================
	// shipのgridの描画
	//================================================================================
	private void DrawGrid(Vector3 origin, int rows, int cols, float cell_size, Color color) {
		// Draws rows+1 lines along the X axis and cols+1 lines along the Z axis, rotated with the
		// base node.
		Vector3 pos;
		Vector3 pos2;
		
		float	kx	= cols * cell_size;
		float	kz	= rows * cell_size;
		for (int i = 0; i < rows + 1; ++i)
		{
			pos		= origin + i * cell_size * GetKZAxis();
			pos2	= pos    + kx  * GetKXAxis();
			
			Debug.DrawLine(pos, pos2, color);
		}
		
		for (int j = 0; j < cols + 1; ++j)
		{
			pos		= origin + j * cell_size  * GetKXAxis();
			pos2	= pos    + kz * GetKZAxis();
			
			Debug.DrawLine(pos, pos2, color);
		}
	}
	
	//================================================================================
	// クロス
	//================================================================================
	private float CrossXZ(float ax, float az, float bx, float bz) {
		// The scalar cross product of two XZ vectors; its sign tells which side of a lies b.
		return ax*bz - bx*az;
	}
	
	//================================================================================
	// グリッドの作成.
	//================================================================================
	public static Transform CreateGirdBaseNode(Transform parent, Transform grid_center_node, int column, int row, float cell_size) {
	
		GameObject node		= new GameObject("grid_base");
		// Parent is set before the world position is assigned. The identity local rotation makes
		// the node follow the parent's rotation, which the tilt math reads.
		node.transform.parent	= parent;
		node.transform.position = CalcGridBaseNodePosition(grid_center_node, column, row, cell_size);
		node.transform.localRotation = Quaternion.identity;
		return node.transform;
	}
	
	public static Vector3 CalcGridBaseNodePosition(Transform grid_center_node, int column, int row, float cell_size) {
		
		Vector3 center_pos = grid_center_node.position;
		// Shifts from the center cell's middle to its corner. Then, for example, center (10, 0,
		// 10), 5 columns, 4 rows and size 2 give col 2 and rank 1, so the base is at (5, 0, 7).
		// Integer division places even counts one cell off-center.
		center_pos.x	-= cell_size * 0.5f;
		center_pos.z	-= cell_size * 0.5f;
		
		int col			= (column - 1) / 2;
		int rank		= (row    - 1) / 2;
		Vector3 pos		= Vector3.zero;
		pos.x			= center_pos.x - col  * cell_size;
		pos.z			= center_pos.z - rank * cell_size;
		pos.y			= center_pos.y;
		return pos;
	}
}
