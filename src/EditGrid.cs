/*
 * Loads the ship tables and every stored ship grid, lets the user pick a ship and one of its level
 * grids, then builds the ship model with that grid so its cells can be edited with the mouse and
 * saved back to GridDataManager. Start is a coroutine that waits for the data tables, then runs
 * LoadClShipDataAll, CreateWorkList, ExtractWorkListByShipID, LoadGridData, LoadShip and
 * CreateNameList in that order, because each step reads what the one before it built. m_ship_idx
 * and m_grid_idx index into m_cl_ship_data_all and m_work_by_ship, and these drive CurrentShipID
 * and CurrentGridID. Update applies mouse edits, OnDrawGizmos colours cells by their flags, and
 * OnGUI turns buttons and lists into calls to Save, Add, Remove, CreateGrid and the loaders.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExtensionMethods;

public class EditGrid : MonoBehaviour {
	/// <summary>
	/// Cell probes lift each cell centre to this y and cast straight down, so the ray starts above
	/// the ship mesh. BeginScrollArea also uses it as the x offset of its first list.
	/// </summary>
	private const float RAY_POS_Y = 100.0f;

	//--------------------------
	// Editor
	//--------------------------
	private enum EditMode
	{
		/// <summary>
		/// The order must match m_mode_captions, because OnGUI casts the selected caption index
		/// straight to EditMode.
		/// </summary>
		None,
		SET_PASS,
		SET_LANDING,
		SET_HEIGHT_LV
	}

	/// <summary>
	/// Serializable, so Unity shows these gizmo colours in the inspector through the public
	/// m_edit_color field.
	/// </summary>
	[System.Serializable]
	public class EditColor {
		public Color m_grid_line	= Color.white;
		public Color m_obstacle_cell = Color.red;
		public Color m_landing_cell = Color.blue;
		public Color m_select_cell = Color.blue;
		public Color m_jumpup_cell = Color.cyan;
		public Color m_jumpdown_cell = Color.yellow;
		public Color m_baseobj_cell = Color.green;
		public Color m_shipobj_cell = Color.grey;
		public Color m_is_ship_cell = Color.blue;
	}
	public EditColor m_edit_color = new EditColor();

	public Camera[]				m_camera;
	/// <summary>
	/// Initialised in Init and driven by ExecCamera, but only while the edit mode is None.
	/// </summary>
	public EditCamera			m_edit_ship_camera;

	private EditMode			m_edit_mode;
	/// <summary>
	/// An index into m_work_by_ship, not a grid ID. CurrentGridID maps it to the ID.
	/// </summary>
	private int					m_grid_idx;
	/// <summary>
	/// An index into m_cl_ship_data_all. The ship name list is built from that array in the same
	/// order, so the GUI selection index can be stored here directly.
	/// </summary>
	private int					m_ship_idx;
	private int					m_level;
	private EditGridShip		m_ship;
	private ShipGridData		m_grid_data;
	/// <summary>
	/// The cell under the cursor. It is -1 when the cursor is off the grid, and it is also set to
	/// -1 right after a click has been applied.
	/// </summary>
	private int					m_select_index;
	private string[]			m_grid_names;
	private Vector2				m_grid_names_pos;
	private string[]			m_ship_names;
	private Vector2				m_ship_names_pos;
	private string				m_message;
	private GameObject			m_prefab_ship;

	/// <summary>
	/// Keeps Update, OnGUI and OnDrawGizmos idle until Start has loaded everything and m_ship
	/// exists.
	/// </summary>
	private bool				m_started;
	private bool				m_show_landing;
	private bool				m_show_jump_up;
	private bool				m_show_obj;
	private bool				m_show_is_ship;

	//------------------------------------------
	// Edit 中の Grid
	//------------------------------------------
	public int					m_numberOfRows			= 10;
	/// <summary>
	/// Set from the loaded grid by LoadGridData and from the GUI text fields. CreateGrid and
	/// CalcAdjustGridSize read them. IsJumpUpPoint and GetSelectIndexs use m_numberOfColumns as the
	/// row stride.
	/// </summary>
	public int					m_numberOfColumns		= 10;
	public float				m_cellSize				= BtlDef.CELL_SIZE;
	/// <summary>
	/// The side length of the square brush used by SET_PASS and SET_LANDING. A value of 2 marks a
	/// 2×2 block that starts at the cursor cell and extends one column right and one row up in
	/// index.
	/// </summary>
	public int					m_fill_cell				= 1;

	//------------------------------------------
	// Grid の Edit
	//------------------------------------------
	private string[]			m_mode_captions			= new string[] { "None", "SetPass", "SetLanding", "SetHeightLv" };
	/// <summary>
	/// A buffer that GetSelectIndexs clears and refills on every call. Callers get a copy of it as
	/// an array.
	/// </summary>
	private List<int>			m_select_indexs			= new List<int>();

	//------------------------------------------
	// Util
	//------------------------------------------
	private ClShipData[]			m_cl_ship_data_all;
	/// <summary>
	/// Maps a ship ID to its position in m_cl_ship_data_all. Dictionary.Add throws if the same ID
	/// appears twice.
	/// </summary>
	private Dictionary<int, int>	m_ship_id_to_index;
	/// <summary>
	/// Grid IDs saved or removed during this session. The shown code only adds to these sets.
	/// </summary>
	private HashSet<int>			m_saved_id;
	private HashSet<int>			m_removed_id;
	/// <summary>
	/// One entry for each grid ID known to GridDataManager. Start, Save and Remove rebuild it so
	/// that it follows the manager.
	/// </summary>
	private List<ShipGridDataWrapper> m_wrok_list;
	/// <summary>
	/// The entries of m_wrok_list for the current ship, sorted by level ascending. m_grid_idx
	/// indexes into this list.
	/// </summary>
	private List<ShipGridDataWrapper> m_work_by_ship;

	//===================================================
	// Property
	//===================================================
	private int CurrentShipID { get { return m_cl_ship_data_all[m_ship_idx].key.id; } }
	/// <summary>
	/// Needs m_grid_idx to be a valid index. LoadGridData keeps the list non-empty by adding a
	/// placeholder entry when the ship has no grids.
	/// </summary>
	private int CurrentGridID { get { return m_work_by_ship[m_grid_idx].id; } }

	//------------------------------------------
	// Unity関数
	//------------------------------------------
	private IEnumerator Start() {
		// Start runs as a coroutine so it can wait across frames for the tables. The debug manager
		// and the UI root are switched off while the editor runs.
		DebugManager.Instance.enabled = false;
		UIManager.Instance.gameObject.SetActive	( false );

		// Init runs first, so m_started is false before anything loads and the ship camera is
		// ready for ExecCamera.
		Init();

		// LaodにDataTableManagerを使うのでさきに呼ぶ
		DataTableManager.LoadCommonLoad();
		DataTableManager.Load( "battle" );
		// Polls once per frame until the battle tables finish loading. Grid data and ship records
		// are read only after that.
		while ( DataTableManager.IsLoading() ) {
			yield return null;
		}	
		GridDataManager.LoadGriDataAll();

		// The steps that follow depend on order. The ship list must exist before CurrentShipID
		// filters the work list, the filtered list must exist before LoadGridData picks an entry,
		// and m_grid_data must be set before LoadShip builds the model.
		LoadClShipDataAll	();
		CreateWorkList		();
		ExtractWorkListByShipID	();
		LoadPrefab			();
		LoadGridData		();
		LoadShip			();
		CreateNameList		();

		// Set last. CreateNameList builds the ship names only while this is false, so they are
		// built once, during Start.
		m_started	= true;
	}
	
	void Update () {
		if ( m_started ) {
			// The input is read before the camera step, so a click in an edit mode changes cells
			// in the same frame.
			CheckInput		();
			ExecCamera		();
		}
	}

	//===================================================
	// Private
	//===================================================
	/// <summary>
	/// 初期化
	/// </summary>
	void Init() {
		m_started			= false;
		m_edit_mode			= EditMode.None;
		m_grid_idx			= 0;
		m_ship_idx			= 0;
		m_level				= 1;
		m_select_index		= -1;
		m_grid_names_pos	= Vector2.zero;
		m_ship_names_pos	= Vector2.zero;
		m_show_jump_up		= false;
		// Landing cells are shown by default. The other overlays start hidden.
		m_show_landing		= true;
		m_show_obj			= false;
		m_show_is_ship		= false;
		m_saved_id			= new HashSet<int>();
		m_removed_id		= new HashSet<int>();
		m_edit_ship_camera.Init();
	}

	/// <summary>
	/// Keeps ship records whose ID is at least 10010000, in the order the table enumerates them,
	/// and records each record's array position. If the first two kept IDs were A and B, the map
	/// would hold A→0 and B→1.
	/// </summary>
	void LoadClShipDataAll	() {
		int index	= 0;
		m_ship_id_to_index = new Dictionary<int, int>();
		List<ClShipData> cl_data	= new List<ClShipData>();
		foreach ( ClShipData data in DataTableManager.GetDatas<ClShipData>().Values ) {
			if ( data.key.id < 10010000 ) {
				//対象外のIDは除外。
				continue;
			}
			cl_data.Add( data );
			m_ship_id_to_index.Add( data.key.id, index++ );
		}
		m_cl_ship_data_all = cl_data.ToArray();
	}

	void CreateWorkList () {
		// Wraps each grid ID with its current data object from GridDataManager.
		m_wrok_list = new List<ShipGridDataWrapper>();
		foreach ( int id in GridDataManager.GetGridIDs() ) {
			m_wrok_list.Add( new ShipGridDataWrapper( id, GridDataManager.GetGridData( id ) ) );
		}
	}
	
	void ExtractWorkListByShipID () {
		// Filters by CurrentShipID and sorts by m_level. OrderBy is stable, so grids of equal
		// level keep the manager's order.
		m_work_by_ship = m_wrok_list.Where((n) => n.data.m_ship_id == CurrentShipID).OrderBy((n) => n.data.m_level).Select((n) => n).ToList();
	}

	//------------------------------------------
	// Loadi
	//------------------------------------------
	void LoadPrefab() {
		// Resources.Load returns null when the asset is missing, and the as-cast gives null when
		// the asset is not a GameObject.
		m_prefab_ship = Resources.Load( "Prefabs/ShipScript" ) as GameObject;
	}

	/// <summary>
	/// When the ship has grids, the entry at m_grid_idx becomes the grid being edited, and its
	/// size, level and ship index are copied into the editor fields. Otherwise a placeholder entry
	/// is made.
	/// </summary>
	void LoadGridData() {
		if ( m_work_by_ship.Any() ) {
			m_grid_data			= m_work_by_ship[m_grid_idx].data;
			m_numberOfRows		= m_grid_data.m_numberOfRows;
			m_numberOfColumns	= m_grid_data.m_numberOfColumns;
			m_cellSize			= m_grid_data.m_cellSize;
			// m_ship_idx is derived again from the data's ship ID. The lookup throws if that ID
			// was filtered out by LoadClShipDataAll.
			m_ship_idx			= m_ship_id_to_index[ m_grid_data.m_ship_id ];
			m_level				= m_grid_data.m_level;
		}
		else {
			//idが一つもないので、無理矢理作る。
			m_select_index		= -1;
			m_grid_idx			= 0;
			m_grid_data			= new ShipGridData();
			// A placeholder of 10 rows, 10 columns and cell size 1 at level 1.
			m_grid_data.CreateCell(10, 10, 1);
			m_grid_data.m_ship_id = CurrentShipID;
			m_grid_data.m_level	= 1;
			// The new ID is added only to m_work_by_ship here. It reaches GridDataManager when
			// Save passes it to UpdateGridData.
			int new_grid_id		= GridDataManager.NextGridID();
			m_work_by_ship.Add( new ShipGridDataWrapper( new_grid_id, m_grid_data ) );
			// Rebuilds the grid names and the ship, so the list and the model include the
			// placeholder at once.
			CreateNameList		();
			LoadShip			();
			m_message			= "GridData is not define!";
		}
	}

	/// <summary>
	/// Each call replaces the ship with a fresh prefab instance, loaded for CurrentShipID at
	/// m_level with m_grid_data as its grid. The Lv_Change button reuses this to show another level
	/// with the same grid.
	/// </summary>
	void LoadShip() {
		if ( m_ship ) {
			// Unity's Destroy is deferred to the end of the frame, so the old and new ship can
			// both exist briefly.
			Destroy( m_ship.gameObject );
		}
		GameObject ship_go		= Instantiate( m_prefab_ship ) as GameObject;
		m_ship					= ship_go.AddComponent<EditGridShip>();
		m_ship.m_sv_ship_data	= new SvShipData();

		SvShipAllData sv_ship_data	= new SvShipAllData();
		sv_ship_data.ship_id		= CurrentShipID;
		sv_ship_data.level			= m_level;
		// Passes an empty soldier array rather than null.
		sv_ship_data.soldiers		= new SvSoldierTeamObj[0];
		m_ship.Load( null, null, CurrentShipID, 0, 0, sv_ship_data, m_grid_data );

		m_ship.gameObject.SetActive	( true );

		// Stops the model's legacy animation, so it holds its pose while cells are edited and
		// probed.
		if ( m_ship.GetMdlNode().animation != null ) {
			m_ship.GetMdlNode().animation.Stop();
		}
	}

	void CreateNameList () {
		// The ship names come from m_cl_ship_data_all, which does not change after Start, so they
		// are built only before m_started is set.
		if ( !m_started ) {
			m_ship_names			= new string[m_cl_ship_data_all.Count()];
			int i = 0;
			foreach ( ClShipData data in m_cl_ship_data_all ) {
				m_ship_names[i++]	= data.code_name;
			}
		}
		// One label per entry, in m_work_by_ship order, so a list index equals m_grid_idx. Levels
		// 1 and 3 would give "Lv_1～" and "Lv_3～".
		m_grid_names		= new string[m_work_by_ship.Count];
		for ( int i=0; i<m_grid_names.Length; i++ ) {
			m_grid_names[i] = string.Format( "Lv_{0}～", m_work_by_ship[i].data.m_level.ToString() ).ToString();
		}
	}

	//------------------------------------------
	// Input
	//------------------------------------------
	void CheckInput () {
		// The mouse position is mapped into world space with the main camera. Outside the grid's
		// bounds, the selection is cleared and no edit is made.
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if ( m_ship.Grid.IsInBounds( worldPosition ) == false ) {
			m_select_index		= -1;
			return;
		}
		m_select_index = m_ship.Grid.GetCellIndex( worldPosition );

		ShipCell[] ship_cell = m_ship.Grid.ShipCells;

		// GetMouseButton is true on every frame the button is held, so pass and landing flags can
		// be painted by dragging. Each frame rebuilds the brush from the current cursor cell.
		if ( Input.GetMouseButton( 0 ) ) {
			switch ( m_edit_mode ) {
			case EditMode.None:		break;
			case EditMode.SET_PASS:	//通さない
				foreach ( int index in GetSelectIndexs( m_select_index ) ) {
					if ( ship_cell[index] != null ) {
						ship_cell[index].m_pass_flg = false;
					}
				}
				m_select_index			= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			case EditMode.SET_LANDING:	//着陸台を設定
				foreach ( int index in GetSelectIndexs( m_select_index ) ) {
					if ( ship_cell[index] != null ) {
						ship_cell[index].m_landing = true;
					}
				}
				m_select_index			= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			}
		}

		// GetMouseButtonDown is true only on the frame of the press, so each click changes the
		// height by exactly one step.
		if ( Input.GetMouseButtonDown( 0 ) ) {
			switch ( m_edit_mode ) {
			case EditMode.None:				break;
			case EditMode.SET_PASS:			break;
			case EditMode.SET_LANDING:		break;
			case EditMode.SET_HEIGHT_LV:	//高さを上げる
				if ( ship_cell[m_select_index] != null ) {
					ship_cell[m_select_index].m_height_level++;
					// The metric height moves by one base step together with the level.
					// SetJumpPoint then recomputes the jump flags over the whole grid, because
					// neighbours of the changed cell are affected too.
					ship_cell[m_select_index].m_height	+= BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
					SetJumpPoint( ship_cell );
				}
				m_select_index					= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			}
		}

		// The right button undoes what the left button sets: it makes cells passable again or
		// clears their landing flag.
		if ( Input.GetMouseButton( 1 ) ) {
			switch ( m_edit_mode ) {
			case EditMode.None:		break;
			case EditMode.SET_PASS:	//通してもOK
				foreach ( int index in GetSelectIndexs( m_select_index ) ) {
					if ( ship_cell[index] != null ) {
						ship_cell[index].m_pass_flg	= true;
					}
				}
				m_select_index			= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			case EditMode.SET_LANDING:	//着陸台を解除
				foreach ( int index in GetSelectIndexs( m_select_index ) ) {
					if ( ship_cell[index] != null ) {
						ship_cell[index].m_landing = false;
					}
				}
				m_select_index			= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			}
		}

		// Lowering mirrors raising, one step per click.
		if ( Input.GetMouseButtonDown( 1 ) ) {
			switch ( m_edit_mode ) {
			case EditMode.None:				break;
			case EditMode.SET_PASS:			break;
			case EditMode.SET_LANDING:		break;
			case EditMode.SET_HEIGHT_LV:	//高さを下げる
				if ( ship_cell[m_select_index] != null ) {
					ship_cell[m_select_index].m_height_level--;
					ship_cell[m_select_index].m_height -= BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
					SetJumpPoint( ship_cell );
				}
				m_select_index					= -1;	//連続で設定しないように、一旦反応しない状態に戻す
				break;
			}
		}
	}

	//------------------------------------------
	// Camera
	//------------------------------------------
	void ExecCamera () {
		// The ship camera moves only in None mode, so a mouse drag in an edit mode edits cells
		// without also moving the view.
		if ( m_edit_mode == EditMode.None ) {
			m_edit_ship_camera.Exec( false );
		}
	}

	//===================================================
	// Edit
	//===================================================
	//------------------------------------------
	// Grid
	//------------------------------------------
	void SetJumpPoint( ShipCell[] ship_cell ) {
		// Sets m_jump_up on every cell from its four neighbours. IsJumpUpPoint also sets
		// m_jump_down on each higher neighbour, and this loop never resets m_jump_down.
		for ( int i=0; i<ship_cell.Length; i++ ) {
			ship_cell[i].m_jump_up = IsJumpUpPoint( ref ship_cell, i, ship_cell[i].m_height_level );
		}
	}

	/// <summary>
	/// A cell is a jump-up point if any orthogonal neighbour has a greater height level. Those
	/// neighbours are marked jump-down. With 10 columns, index 15 checks indices 25, 5, 14 and 16.
	/// The row step is m_numberOfColumns, which matches the live grid after LoadGridData or
	/// CreateGrid.
	/// </summary>
	bool IsJumpUpPoint( ref ShipCell[] ship_cells, int index, int hight_level ) {
		//Row+
		bool is_jump_up		= false;
		int j				= index + m_numberOfColumns;
		if ( IsValidIndexRange( j ) && ship_cells[j].m_height_level > hight_level ) {
			ship_cells[j].m_jump_down	= true;
			is_jump_up					= true;
		}
		//Row-
		int k				= index - m_numberOfColumns;
		if ( IsValidIndexRange( k ) && ship_cells[k].m_height_level > hight_level ) {
			ship_cells[k].m_jump_down	= true;
			is_jump_up					= true;
		}
		//Column-
		int l				= index - 1;
		if ( IsValidIndexRange( l ) && ship_cells[l].m_height_level > hight_level ) {
			ship_cells[l].m_jump_down	= true;
			is_jump_up					= true;
		}
		//Column+
		int m				= index + 1;
		if ( IsValidIndexRange( m ) && ship_cells[m].m_height_level > hight_level ) {
			ship_cells[m].m_jump_down	= true;
			is_jump_up					= true;
		}
		return is_jump_up;
	}

	bool IsValidIndexRange( int index ) {
		// Delegates to the grid, which judges only whether the flat index is in range.
		return m_ship.Grid.IsValidIndexRange( index );
	}

	/// <summary>
	/// Returns the brush block of m_fill_cell rows by m_fill_cell columns, stepping rows by
	/// m_numberOfColumns. With a brush of 2 and 10 columns, start index 23 gives 23, 24, 33 and 34.
	/// Indices the grid reports as out of bounds are dropped.
	/// </summary>
	int[] GetSelectIndexs( int start_index ) {
		m_select_indexs.Clear();
		for ( int y=0; y<m_fill_cell; y++ ) {
			for ( int x=0; x<m_fill_cell; x++ ) {
				int index = start_index + y * m_numberOfColumns + x;
				if ( m_ship.Grid.IsInBounds( index ) ) {
					m_select_indexs.Add( index );
				}
			}
		}
		return m_select_indexs.ToArray();
	}

	void SetCellType( ShipCell[] ship_cell ) {
		// Switches the collision mesh on only for the probes and off again at the end. A cell
		// whose downward ray hits it is typed Ship; a cell with no hit is typed Ocean.
		m_ship.mesh_for_shipmdl.SetActive( true );
		// collider が設定されたレイヤーでないと取れないので layer マスクを作る
		int layer			= 0x01 << 9;
		layer				+= 0x01;
		float	length		= float.MaxValue;
		for ( int i=0; i<ship_cell.Length; i++ ) {
			ShipCell cell		= ship_cell[i];
			Vector3 start_point	= m_ship.Grid.GetCellCenter( i );
			start_point.y		= RAY_POS_Y;
			RaycastHit hit;
			if ( Physics.Raycast( start_point, Vector3.down, out hit, length, layer ) ) {
				cell.m_cell_type = ShipCellType.Ship;
			}
			else {
				cell.m_cell_type = ShipCellType.Ocean;
			}
		}
		m_ship.mesh_for_shipmdl.SetActive( false );
	}

	/// <summary>
	/// Uses the same downward probe to set heights. It skips cells that already have a positive
	/// height and, when ignore_pass_through is set, also skips passable cells, so only cells still
	/// at zero or below get measured.
	/// </summary>
	void SetHeightFromShipMdl( ShipCell[] ship_cell, bool ignore_pass_through=false ) {
		m_ship.mesh_for_shipmdl.SetActive( true );
		// collider が設定されたレイヤーでないと取れないので layer マスクを作る
		float	length		= float.MaxValue;
		int layer			= 0x01 << 9;
		layer				+= 0x01;
		for ( int i=0; i<ship_cell.Length; i++ ) {
			ShipCell cell		= ship_cell[i];
			if ( ignore_pass_through && cell.m_pass_flg ) {
				continue;
			}
			if ( cell.m_height > 0 ) {
				continue;
			}
			Vector3 start_point	= m_ship.Grid.GetCellCenter( i );
			start_point.y		= RAY_POS_Y;
			RaycastHit hit;
			if ( Physics.Raycast( start_point, Vector3.down, out hit, length, layer ) ) {
				int height_lv	= 0;
				// The height is measured from the grid node. The level is the whole-number part
				// divided, as an integer division, by the base step. With a base step of 2, a hit
				// 5.378 above the node gives floor 5, level 2 and height 5.37.
				float height	= hit.point.y - m_ship.GridNode.position.y;
				int floor		= Mathf.FloorToInt( height );
				if ( floor > 0 ) {
					height_lv	= floor / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
				}
				cell.m_height		= FloorFloat( height, -2 );
				cell.m_height_level	= height_lv;
			}
		}
		m_ship.mesh_for_shipmdl.SetActive( false );
	}

	void CalcAdjustGridSize () {
		// Falls back to the default cell size, so a zero or negative size cannot lead to a
		// division by zero below.
		if ( m_cellSize <= 0 ) {
			m_cellSize = BtlDef.CELL_SIZE;
		}

		//Grid のサイズをメッシュのサイズから決める
		Bounds bounds		= m_ship.mesh_for_grid.bounds;
		// Takes as many cells as are needed to cover the mesh bounds, rounding up. A width of 23.5
		// with cell size 2 gives 12 columns. Only the fields change, and ReCreate must be pressed
		// to build the grid.
		m_numberOfColumns	= Mathf.CeilToInt( bounds.size.x / m_cellSize );
		m_numberOfRows		= Mathf.CeilToInt( bounds.size.z / m_cellSize );
	}

	void CreateGrid() {
		// Builds a new grid from the current fields and replaces every cell, so earlier manual
		// edits on this grid are discarded.
		m_grid_data					= new ShipGridData();
		m_grid_data.CreateCell		( m_numberOfRows, m_numberOfColumns, m_cellSize );
		m_grid_data.m_ship_id		= CurrentShipID;
		m_grid_data.m_level			= m_level;
		// The grid node is placed before any cell centre is read, because GetCellCenter works from
		// this node.
		m_ship.GridNode.position	= ShipGrid.CalcGridBaseNodePosition( m_ship.GridCenterNode, m_numberOfColumns, m_numberOfRows, m_cellSize );
		m_ship.SetGrid( new ShipGrid( m_ship.GridNode, m_grid_data ) );

		//Grid毎に設定
		float	length		= float.MaxValue;
		int layer			= 0x01 << 9;
		layer				+= 0x01;
		ShipCell[] ship_cell= m_ship.Grid.ShipCells;
		// Each cell is new. A ray hit makes the cell passable and gives it the hit height and
		// level. A miss blocks the cell and leaves its height at zero.
		for ( int i = 0; i<ship_cell.Length; i++ ) {
			ShipCell cell		= new ShipCell();
			Vector3 start_point	= m_ship.Grid.GetCellCenter( i );
			start_point.y		= RAY_POS_Y;
			RaycastHit hit;
			// This loop uses whatever colliders are active at the time. SetCellType and
			// SetHeightFromShipMdl switch mesh_for_shipmdl on only for their own probes.
			if ( Physics.Raycast( start_point, Vector3.down, out hit, length, layer ) ) {
				float height	= hit.point.y - m_ship.GridNode.position.y;
				cell.m_height	= FloorFloat( height, -2 );
				int height_lv	= 0;
				int floor		= Mathf.FloorToInt( height );
				if ( floor > 0 ) {
					height_lv	= floor / BtlDef.SHIP_GRID_BASE_HEIGHT_SIZE;
				}
				cell.m_height_level	= height_lv;
				cell.m_pass_flg = true;
			}
			else {
				cell.m_pass_flg = false;
			}
			ship_cell[i]	= cell;
		}

		//Grid設定
		SetJumpPoint	( ship_cell );
		SetCellType		( ship_cell );
		// For forts, cells still at height zero or below are probed again against the model mesh.
		if ( ShipUtil.IsFort( CurrentShipID ) ) {
			SetHeightFromShipMdl( ship_cell, false );
		}
	}
	
	/// <summary>
	/// GridDataの更新
	/// </summary>
	void Save () {
		// Copies the live grid's size and cells, at the current ship and level, into a new data
		// object and stores it under CurrentGridID. The lists are then rebuilt from the manager
		// and the grid and ship are reloaded from the stored copy.
		ShipGridData data	= new ShipGridData( m_ship.Grid.RowCount, m_ship.Grid.ColumnCount, m_cellSize, m_ship.Grid.ShipCells );
		data.m_ship_id		= CurrentShipID;
		data.m_level		= m_level;
		GridDataManager.UpdateGridData( CurrentGridID, data );
		m_saved_id.Add( CurrentGridID );

		CreateWorkList			();
		ExtractWorkListByShipID	();

		LoadGridData		();
		LoadShip			();
		m_message			= string.Format( "Saved GridData ID : {0}", CurrentGridID );
	}

	void	Add () {
		m_select_index		= -1;
		// m_work_by_ship is sorted by level, so its last entry holds the highest level, and the
		// new grid takes the next one: levels 1 and 3 give 4. The list is never empty here because
		// LoadGridData adds a placeholder.
		m_level				= m_work_by_ship.Last().data.m_level + 1;
		m_grid_data			= new ShipGridData();
		m_grid_data.CreateCell(10, 10, 1);
		m_grid_data.m_ship_id = CurrentShipID;
		m_grid_data.m_level	= m_level;
		int new_grid_id		= GridDataManager.NextGridID();
		m_work_by_ship.Add( new ShipGridDataWrapper( new_grid_id, m_grid_data ) );
		// Selects the appended entry. It is held only in m_work_by_ship until Save.
		m_grid_idx			= m_work_by_ship.Count - 1;

		CreateNameList		();
		LoadShip			();
		m_message			= string.Format( "Add GridData ID : {0}", CurrentGridID );
	}

	void	Remove () {
		// The ID is read before m_grid_idx changes, because CurrentGridID depends on that index.
		int remove_id		= CurrentGridID;
		m_removed_id.Add( remove_id );
		GridDataManager.RemoveGridData	( remove_id );
		// Goes back to the first grid. If none remain, LoadGridData makes a placeholder.
		m_grid_idx			= 0;

		CreateWorkList			();
		ExtractWorkListByShipID	();

		LoadGridData		();
		LoadShip			();
		CreateNameList		();
		m_message			= string.Format( "Remove GridData ID : {0}", remove_id );
	}

	//===================================================
	// Gismmo/GUI
	//===================================================
	void OnDrawGizmos() {
		// Draws nothing until Start has finished, because m_ship does not exist before that.
		if ( !m_started ) {
			return;
		}

		ShipGrid grid		= m_ship.Grid;
		Gizmos.color		= m_edit_color.m_grid_line;
		grid.OnDrawGizmos	();
		// Each marker is a flat box one cell wide and half a unit tall. The overlays are drawn in
		// order, obstacle, landing, jump-up, is-ship, objects, then selection, so later colours
		// cover earlier ones.
		Vector3 size		= new Vector3( grid.CellSize, 0.5f, grid.CellSize );
		// セル情報の表示
		ShipCell[] ship_cells	= grid.ShipCells;
		if ( ship_cells.IsAny() ) {
			Gizmos.color		= m_edit_color.m_obstacle_cell;
			for ( int i=0; i<ship_cells.Length; ++i ) {
				if ( ship_cells[i] != null && ship_cells[i].m_pass_flg == false ) {
					Vector3 center = grid.GetCellCenter( i );
					Gizmos.DrawCube( center, size );
				}
			}
		}
		if ( m_show_landing && ship_cells.IsAny() ) {
			Gizmos.color		= m_edit_color.m_landing_cell;
			for ( int i=0; i<ship_cells.Length; ++i ) {
				if ( ship_cells[i] != null && ship_cells[i].m_landing ) {
					Vector3 center = grid.GetCellCenter( i );
					Gizmos.DrawCube( center, size );
				}
			}
		}
		if ( m_show_jump_up && ship_cells.IsAny() ) {
			Gizmos.color		= m_edit_color.m_jumpup_cell;
			for ( int i=0; i<ship_cells.Length; ++i ) {
				if ( ship_cells[i] != null && ship_cells[i].m_jump_up ) {
					Vector3 center = grid.GetCellCenter( i );
					Gizmos.DrawCube( center, size );
				}
			}
		}
		if ( m_show_is_ship && ship_cells.IsAny() ) {
			Gizmos.color		= m_edit_color.m_is_ship_cell;
			for ( int i=0; i<ship_cells.Length; ++i ) {
				if ( ship_cells[i] != null && ship_cells[i].IsShip ) {
					Vector3 center = grid.GetCellCenter( i );
					Gizmos.DrawCube( center, size );
				}
			}
		}
		// Basic facilities cover grid_range_w by grid_range_h cells centred on the object's cell.
		// With w = 3, h = 3 and 20 columns, index 45 gives start 24 and cells 24–26, 44–46 and
		// 64–66.
		if ( m_show_obj && ship_cells.IsAny() ) {
			//設置物の表示
			foreach ( ShipObject obj in m_ship.GetShipObject() ) {
				if ( obj.IsBasicFacility ) {
					Gizmos.color		= m_edit_color.m_baseobj_cell;
					int nIndex			= m_ship.Grid.GetCellIndex( obj.GetPosition() );
					if( nIndex == -1 )
					{
						// Leaves the facility loop, so no later facility is drawn either.
						break;
					}
					ClShipObjectLevelData cl_objlv	= obj.m_cl_level_data;
					int nW              = cl_objlv.grid_range_w;
					int nH              = cl_objlv.grid_range_h;
					int nHalfW          = Mathf.FloorToInt( nW * 0.5f );
					int nHalfH          = Mathf.FloorToInt( nH * 0.5f );
					int nColumnCount    = m_ship.Grid.ColumnCount;
					int nStart          = nIndex - nHalfW - nHalfH * nColumnCount;
					for ( int j = 0; j < nH; ++j )
					{
						for ( int i = 0; i < nW; ++i )
						{
							int nValue  = nStart + j * nColumnCount + i;
							Vector3 center = grid.GetCellCenter( nValue );
							Gizmos.DrawCube( center, size );
						}
					}
				}
			}
			//設置物の表示
			foreach ( Transform shipobj_node in m_ship.GetShipObjNode ) {
				if ( shipobj_node == null ) {
					continue;
				}
				Gizmos.color			= m_edit_color.m_shipobj_cell;
				int nIndex				= m_ship.Grid.GetCellIndex( shipobj_node.transform.position );
				if ( nIndex == -1 )
				{
					Debug.LogWarning( string.Format( "{0}のグリッドは,船のグリッド内に納まりません.", shipobj_node.name ) );
					// Returns from OnDrawGizmos itself, so the selection highlight is also skipped
					// for that draw.
					return;
				}
				int W					= 3;
				int H					= 3;
				int nHalfW				= Mathf.FloorToInt( W * 0.5f );
				int nHalfH				= Mathf.FloorToInt( H * 0.5f );
				int nColumnCount		= m_ship.Grid.ColumnCount;
				int nStart				= nIndex - nHalfW - nHalfH * nColumnCount;
				for ( int j = 0; j < H; ++j )
				{
					for ( int i = 0; i < W; ++i )
					{
						int nValue		= nStart + j * nColumnCount + i;
						Vector3 center	= grid.GetCellCenter( nValue );
						Gizmos.DrawCube( center, size );
					}
				}
			}
		}

		if ( m_grid_data == null ) {
			return;
		}
		// The bounds test is repeated here and m_select_index is cleared off the grid, so no stale
		// selection is drawn.
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		if ( grid.IsInBounds( worldPosition ) == false ) {
			m_select_index		= -1;
			return;
		}
		if ( m_select_index >= 0 ) {
			Gizmos.color		= m_edit_color.m_select_cell;
			// The paint modes preview the whole brush. The other modes highlight only the cursor
			// cell.
			if ( m_edit_mode == EditMode.SET_PASS || m_edit_mode == EditMode.SET_LANDING ) {
				foreach ( int index in GetSelectIndexs( m_select_index ) ) {
					Vector3 draw_center = grid.GetCellCenter( index );
					Gizmos.DrawCube( draw_center, size );
				}
			}
			else {
				Vector3 draw_center = grid.GetCellCenter( m_select_index );
				Gizmos.DrawCube( draw_center, size );
			}

			//高さ表示時は、下からの登り位置も表示
			if ( m_edit_mode == EditMode.None || m_edit_mode == EditMode.SET_HEIGHT_LV ) {
				// Highlights the cell's jump-down neighbours, using the same four offsets as
				// IsJumpUpPoint.
				ShipCell cell	= ship_cells[m_select_index];
				if ( cell.m_jump_up ) {
					Gizmos.color		= m_edit_color.m_jumpdown_cell;
					//Row+
					int j				= m_select_index + m_numberOfColumns;
					if ( IsValidIndexRange( j ) && ship_cells[j].m_jump_down ) {
						Vector3 draw_center = grid.GetCellCenter( j );
						Gizmos.DrawCube( draw_center, size );
					}
					//Row-
					int k				= m_select_index - m_numberOfColumns;
					if ( IsValidIndexRange( k ) && ship_cells[k].m_jump_down ) {
						Vector3 draw_center = grid.GetCellCenter( k );
						Gizmos.DrawCube( draw_center, size );
					}
					//Column-
					int l				= m_select_index - 1;
					if ( IsValidIndexRange( l ) && ship_cells[l].m_jump_down ) {
						Vector3 draw_center = grid.GetCellCenter( l );
						Gizmos.DrawCube( draw_center, size );
					}
					//Column+
					int m				= m_select_index + 1;
					if ( IsValidIndexRange( m ) && ship_cells[m].m_jump_down ) {
						Vector3 draw_center = grid.GetCellCenter( m );
						Gizmos.DrawCube( draw_center, size );
					}
				}
			}
		}
	}
	
	private void OnGUI () {
		if ( !m_started ) {
			return;
		}
		// The string converts to the skin's shared Toggle style, so setting its font size changes
		// that shared style.
		GUIStyle toggle_style		= "Toggle";
		toggle_style.fontSize		= 13;
		int grid_w					= 120;
		int grid_h					= 60;

		int grid_x					= 0;
		int grid_y					= 0;
		//Edit Mode
		GUI.color			= Color.yellow;
		GUI.Label(new Rect(50, 60, grid_w * m_mode_captions.Length, grid_h), "EditMode : ");
		GUI.color			= Color.white;
		GUILayout.BeginArea( new Rect( 150, 60, grid_w * m_mode_captions.Length, grid_h ) );
		// The selection grid returns the caption index, and it is cast straight to EditMode.
		m_edit_mode			= (EditMode)GUILayout.SelectionGrid( (int)m_edit_mode, m_mode_captions, m_mode_captions.Length, toggle_style );
		GUILayout.EndArea();

		int show_w			= 120;
		int show_h			= 30;
		// grid_x counts rows here, stacking the toggles 30 pixels apart down the right edge.
		m_show_landing		= GUI.Toggle( new Rect( Screen.width - 150, 50 + show_h * grid_x++, show_w, show_h ), m_show_landing, "Show_Landing", toggle_style );
		m_show_jump_up		= GUI.Toggle( new Rect( Screen.width - 150, 50 + show_h * grid_x++, show_w, show_h ), m_show_jump_up, "Show_JumpUp", toggle_style );
		m_show_obj			= GUI.Toggle( new Rect( Screen.width - 150, 50 + show_h * grid_x++, show_w, show_h ), m_show_obj, "Show_Obj", toggle_style );
		m_show_is_ship		= GUI.Toggle( new Rect( Screen.width - 150, 50 + show_h * grid_x++, show_w, show_h ), m_show_is_ship, "Show_IsShip", toggle_style );



		int btn_base_x		= 50;
		int btn_base_y		= 100;
		grid_x				= 0;

		// The buttons sit 140 pixels apart: x = 50 + n × 140 for n = 0, 1, 2.
		if (GUI.Button(new Rect(btn_base_x + grid_x++ * (grid_w + 20), btn_base_y + btn_base_y * grid_y, grid_w, grid_h), "Save"))
		{
			//保存
			Save();
		}		

		if (GUI.Button(new Rect(btn_base_x + grid_x++ * (grid_w + 20), btn_base_y + btn_base_y * grid_y, grid_w, grid_h), "Add"))
		{
			//新しいのを作る
			Add();
		}
		if (GUI.Button(new Rect(btn_base_x + grid_x++ * (grid_w + 20), btn_base_y + btn_base_y * grid_y, grid_w, grid_h), "Delete"))
		{
			//消す
			Remove();
		}
		grid_y++;

		int	label_w			= 80;
		int	label_h			= 30;
		int textfield_w		= 50;
		int textfield_h		= 30;
		int grid_gap		= 70;
		grid_x				= 0;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), 120 + grid_gap * grid_y, label_w, label_h), "ShipID : ");
		GUI.color	= Color.white;
		GUI.Label(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), 120 + grid_gap * grid_y, textfield_w + 10, textfield_h), CurrentShipID.ToString());
		grid_x++;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), 120 + grid_gap * grid_y, label_w, label_h), "GridID : ");
		GUI.color	= Color.white;
		GUI.Label(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), 120 + grid_gap * grid_y, textfield_w, textfield_h), CurrentGridID.ToString());
		grid_x++;

		grid_x				= 0;
		grid_y++;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, label_w, label_h), "Row : ");
		GUI.color	= Color.white;
		// The field takes at most 3 characters and values below 1 become 1. The grid is not
		// rebuilt until ReCreate.
		m_numberOfRows		= GUI.TextField(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, textfield_w, textfield_h), m_numberOfRows.ToString(), 3 ).ToInt();
		if (m_numberOfRows < 1) {
			m_numberOfRows	= 1;
		}
		grid_x++;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, label_w, label_h), "Col : ");
		GUI.color	= Color.white;
		m_numberOfColumns	= GUI.TextField(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, textfield_w, textfield_h), m_numberOfColumns.ToString(), 3 ).ToInt();
		if (m_numberOfColumns < 1) {
			m_numberOfColumns = 1;
		}
		grid_x++;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, label_w, label_h), "Cell : ");
		GUI.color	= Color.white;
		// The size is parsed with ToInt from at most 2 characters, so it takes whole values from 1
		// to 99.
		m_cellSize			= GUI.TextField(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, textfield_w, textfield_h), m_cellSize.ToString(), 2 ).ToInt();
		if (m_cellSize < 1) {
			m_cellSize = 1;
		}
		grid_x++;
		if ( GUI.Button( new Rect( btn_base_x + grid_x++ * 150, btn_base_y + grid_gap * grid_y, 100, 25 ), "CalcAdjustSize" ) ) {
			//船の形に合わせて、Gridを作る
			CalcAdjustGridSize();
		}
		if ( GUI.Button( new Rect( btn_base_x + grid_x++ * 150, btn_base_y + grid_gap * grid_y, 100, 25 ), "ReCreate" ) ) {
			//現在の設定でGridを作る
			CreateGrid();
		}
		grid_x		= 0;
		grid_y++;
		GUI.color	= Color.yellow;
		GUI.Label(new Rect( btn_base_x + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, label_w, label_h), "Lv : ");
		GUI.color	= Color.white;
		m_level		= GUI.TextField(new Rect( btn_base_x + label_w + grid_x * (grid_w + 20), btn_base_y + grid_gap * grid_y, textfield_w, textfield_h), m_level.ToString(), 2 ).ToInt();
		// Any level outside 1–10 is reset to 1, so typing 12 gives 1.
		if (m_level < 1 || m_level > 10) {
			m_level = 1;
		}
		grid_x++;
		if ( GUI.Button( new Rect( btn_base_x + grid_x++ * 150, btn_base_y + grid_gap * grid_y, 100, 25 ), "Lv_Change" ) ) {
			// Rebuilds only the model, at the typed level, with the current m_grid_data.
			LoadShip();
		}
		//メッセージ
		if ( m_message.IsAny() ) {
			GUI.color = Color.yellow;
			GUI.Label(new Rect( Screen.width/2f-200, 100+70, 350, 50 ), m_message );
			GUI.color = Color.white;
		}

		int scroll_w		= 300;
		int scroll_h		= 60;
		int scroll_count	= 0;
		BeginScrollArea( "SHIP", scroll_count++, scroll_w, scroll_h, 10, ref m_ship_names_pos );
		// Choosing another ship clears the message, goes back to that ship's first grid and
		// refilters the work list before loading, because LoadGridData reads m_work_by_ship.
		int tmp_ship_idx	= GUILayout.SelectionGrid( m_ship_idx, m_ship_names, 1, toggle_style );
		if ( tmp_ship_idx != m_ship_idx ) {
			m_message		= string.Empty;
			m_ship_idx		= tmp_ship_idx;
			m_grid_idx		= 0;
			ExtractWorkListByShipID	();
			LoadGridData		();
			LoadShip			();
			CreateNameList		();
		}
		EndScrollArea();

		BeginScrollArea( "GRID", scroll_count++, scroll_w, scroll_h, 10, ref m_grid_names_pos );
		// Choosing another grid reloads its data and rebuilds the ship. The work list is left as
		// it is.
		int tmp_index	= GUILayout.SelectionGrid( m_grid_idx, m_grid_names, 1, toggle_style );
		if ( tmp_index != m_grid_idx ) {
			m_message	= string.Empty;
			m_grid_idx	= tmp_index;
			LoadGridData();
			LoadShip();
		}
		EndScrollArea();

		// Shows the flags of the cell under the cursor. The HeightLv line is yellow while heights
		// are being edited.
		if ( m_select_index >= 0 ) {
			btn_base_x = Screen.width - 300;
			btn_base_y = 200;
			int gap		= 20;
			grid_y		= 0;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "Index     : " + m_select_index );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "Pos: " + m_ship.Grid.GetCellPosition( m_select_index ) );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "Pass      : " + m_ship.Grid.ShipCells[m_select_index].m_pass_flg );
			grid_y++;
			if ( m_edit_mode == EditMode.SET_HEIGHT_LV ) {
				GUI.color = Color.yellow;
			}
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "HeightLv  : " + m_ship.Grid.ShipCells[m_select_index].m_height_level );
			grid_y++;
			if ( m_edit_mode == EditMode.SET_HEIGHT_LV ) {
				GUI.color = Color.white;
			}
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "JumpUp    : " + m_ship.Grid.ShipCells[m_select_index].m_jump_up );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "JumpDown  : " + m_ship.Grid.ShipCells[m_select_index].m_jump_down );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "Landing   : " + m_ship.Grid.ShipCells[m_select_index].m_landing );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "Type      : " + m_ship.Grid.ShipCells[m_select_index].m_cell_type );
			grid_y++;
			GUI.Label(new Rect( btn_base_x, btn_base_y + gap * grid_y, 350, 50 ), "IsShip    : " + m_ship.Grid.ShipCells[m_select_index].IsShip );
			grid_y++;
		}
	}
	
	static float FloorFloat( float value, int digit=-2 ) {
		// Floors to the power of ten given by digit. With digit -2, 3.14159 becomes 314.159, then
		// 314, then 3.14, and -1.234 becomes -1.24. The result is a float, so it is only as exact
		// as a float can be.
		float	exp		= value * Mathf.Pow( 10.0f, -digit );
		float	floor	= Mathf.Floor( exp );
		float	ret		= floor * Mathf.Pow( 10.0f, digit );
		return ret;
	}

	static void	BeginScrollArea( string label, int scroll_count, int scroll_w, int scroll_h, int elem_count, ref Vector2 scroll_pos ) {
		// Lists are placed 250 pixels apart from x = 100, in the lower half of the screen. The
		// scroll view inside is fixed at 250 by 200.
		float x				= RAY_POS_Y + (scroll_count) * 250;
		float y				= Screen.height * 0.5f + 250;
		GUI.color			= Color.yellow;
		GUI.Label( new Rect( x, y, scroll_w, scroll_h ), label );
		GUI.color			= Color.white;
		GUILayout.BeginArea(new Rect(x, y+20, scroll_w, scroll_h * elem_count));
		scroll_pos			= GUILayout.BeginScrollView(scroll_pos, GUILayout.Width(250), GUILayout.Height(200));
	}

	static void	EndScrollArea() {
		// Closes in the reverse order of BeginScrollArea. Each begin needs this call, or the
		// GUILayout begin and end calls no longer balance.
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	//===================================================
	// Class
	//===================================================
	class ShipGridDataWrapper {
		/// <summary>
		/// The key of this grid in GridDataManager. data is the object that is edited and shown.
		/// </summary>
		public int					id;
		public ShipGridData			data;

		public ShipGridDataWrapper( int id, ShipGridData data ) {
			this.id		= id;
			this.data	= data;
		}
	}
}
