/*
 * Sets up one battle ship as a Unity component and also gives static helpers that build the ship's
 * asset paths from its data alone, without an instance. Load stores the players, ids and server
 * data, then runs five load steps in a fixed order, and each step reads fields an earlier one
 * filled. Subclasses can override the virtual Init, Exec, position, rotation and node getters; the
 * base versions only report this object's own transform. The static helpers read the same level
 * tables that LoadLevelData uses.
 */
using UnityEngine;
using System.Collections.Generic;
using LinqWrapper;

public class ShipBase
	:
		MonoBehaviour
{
	/// <summary>
	/// Added to the transform's yaw by GetForward; for a yaw of 30 degrees GetForward returns 120.
	/// </summary>
	public const float FORWARD_ANGLE	= 90.0f;
	/// <summary>
	/// Player slot index; it is passed to GetPlayerAD and BtlFunc.GetPlayerType to pick
	/// side-specific data.
	/// </summary>
	public int m_pl_idx;
	public int m_index;
	/// <summary>
	/// Copied from the server data in Load; it must be 1 or more, or LoadLevelData throws.
	/// </summary>
	public int m_level;
	public AD_TYPE m_ad_type;
	public BtlPlayer m_my_player;
	public BtlPlayer m_en_player;
	public int m_ship_id;
	public SvShipAllData m_ship_all_data;
	public ClShipData m_cl_ship_data;
	public SvShipData m_sv_ship_data;
	public ClShipLevelData m_cl_level_data;
	public SvShipLevelData m_sv_level_data;
	public CModelBase m_model_ship;
	protected CModelBase m_model_fence;
	
	/// <summary>
	/// Every transform under this object, inactive ones included. LoadNode collects it once and
	/// ChangeMaterial reuses it on each call.
	/// </summary>
	protected Transform[]	m_all_node_trans;
	protected Transform[]	m_base_obj_node_trans;
	protected Transform[]	m_ship_obj_node_trans;
	protected Transform[]	m_cannon_node_trans;
	protected Transform[]	m_ram_node_trans;
	protected Transform[]	m_mast_node_trans;
	protected Transform		m_flag_node_trans;
	protected Transform[]	m_hero_node_trans;
	/// <summary>
	/// LoadNode sets this from a node named s_btl_ram or s_btl_grid. Both tests write this field,
	/// so the match that comes later in hierarchy order is kept.
	/// </summary>
	protected Transform		m_grid_center_node;
	protected Transform		m_grid_base_node;
	protected ShipMaterialSwitcher	m_mat_switcher;
	protected ShipGrid m_grid;			// グリッド
	[System.NonSerialized]public int m_main_mast_idx;		//	メインマスト.

	public ShipGrid Grid
	{
		get { return m_grid; }
		set { m_grid = value; }
	}

	/* ======================================================================== */
	/*   BTL FUNCTION                                                           */
	/* ======================================================================== */
	public virtual void Load(
		BtlPlayer my_player, BtlPlayer en_player,
		int ship_id, int pl_idx, int idx,
		SvShipAllData ship_all_data)
	{
		m_my_player			= my_player;
		m_en_player			= en_player;
		m_ship_id			= ship_id;
		m_pl_idx			= pl_idx;
		m_index				= idx;
		m_ship_all_data		= ship_all_data;
		// m_ship_all_data must be stored before this line reads its level.
		m_level				= m_ship_all_data.level;
		m_ad_type			= BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx);

		// 船の静的データ読み込み
		m_cl_ship_data		= DataTableManager.GetData<ClShipData>(m_ship_id);
		m_sv_ship_data		= BaseDataManager.GetSvShipData(m_ship_id);

		// Dependency order: level data names the model, the model's children are what LoadNode
		// walks, the material switcher needs the model and the node arrays, and the grid needs the
		// center node.
		LoadLevelData();			// レベルによって異なるデータを読み込み
		LoadModel();				// 船モデルをロード
		LoadNode();					// ノード情報取得
		LoadMaterial();				// マテリアルをロード
		LoadGrid();					// グリッドをロード
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Init
	/*  概  要   : 初期化処理.
	/* ------------------------------------------------------------ */
	public virtual void Init()
	{
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Exec
	/*  概  要   : 実行.
	/* ------------------------------------------------------------ */
	public virtual void Exec()
	{
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetShipPosition
	/*  概  要   : 船の位置を取得する.
	/*				旗や砲台は他に参照するノードがあるので、
	/*				デフォルトは船モデルの座標にしておく
	/* ------------------------------------------------------------ */
	public virtual Vector3 GetShipPosition()
	{
		return transform.position;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetShipRotY
	/*  概  要   : 船の回転Y座標を取得する.
	/*				旗や砲台は他に参照するノードがあるので、
	/*				デフォルトは船モデルの座標にしておく
	/* ------------------------------------------------------------ */
	public virtual float GetShipRotY()
	{
		return transform.rotation.eulerAngles.y;
	}

	public virtual Vector3 GetNodePos(BTL_NODE node)
	{
		// The node argument is not used here, so every node reports the ship position.
		return GetShipPosition();
	}

	public virtual Quaternion GetNodeRotation(BTL_NODE node)
	{
		return transform.rotation;
	}

	/* ------------------------------------------------------------ */
	/*  GetMdlNode()
	/*	概  要  : エフェクトを出すためのノード.
	/* ------------------------------------------------------------ */
	public virtual Transform GetMdlNode()
	{
		return m_model_ship.m_mdl.transform;
	}

	public virtual BTL_SHIP_TYPE GetShipType()
	{
		return m_cl_ship_data.ship_type;
	}

	/* ------------------------------------------------------------ */
	/*  GetForward()
	/*	概  要  : 移動方向ベクトルを計算.
	/* ------------------------------------------------------------ */
	public virtual float GetForward()
	{
		// Returns an angle in degrees, not wrapped, so a yaw of 300 gives 390.
		return transform.rotation.eulerAngles.y + FORWARD_ANGLE;
	}

	/* ------------------------------------------------------------ */
	/*  SetRotation()
	/*	概  要  : X軸、Y軸以外に回転を継続させない為、
	/*				回転処理を継承先のクラスでオーバーライドすること.
	/* ------------------------------------------------------------ */
	public virtual void SetRotation(float rot_y)
	{
		// Keeps the current local X and Z angles and replaces only the yaw with rot_y.
		transform.localRotation = Quaternion.Euler(
			transform.localRotation.eulerAngles.x, rot_y,
			transform.localRotation.eulerAngles.z);
	}

	protected float GetFrameTime()
	{
		// Multiplies the frame time by EXCEL_FRAME_RATE; a frame time of 0.02 and a rate of 30
		// give 0.6.
		return BtlFunc.GetFrameTime(false) * BtlDef.EXCEL_FRAME_RATE;
	}

	/* ======================================================================== */
	/* LOAD	                                                                    */
	/* ======================================================================== */

	/* ------------------------------------------------------------ */
	/*  FUNCTION : LoadLevelData
	/*  概  要   : レベルごとに違うデータを読み込む.
	/* ------------------------------------------------------------ */
	protected virtual void LoadLevelData()
	{
		// Levels below 1 are rejected before any table lookup, with an exception that carries the
		// ship id and level.
		if (m_level < 1)
		{
			throw new GeneralException(
				string.Format("レベルが正しくありません. SHIP_ID:{0} LV:{1}", m_ship_id, m_level));
		}
		
		// Later load steps read base_mdl and grid_id from this client row.
		m_cl_level_data	= DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, m_level);
		m_sv_level_data	= BaseDataManager.GetSvShipLevelData(m_ship_id, m_level);
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : LoadModel
	/*  概  要   : 船モデルを読み込む.
	/* ------------------------------------------------------------ */
	protected virtual void LoadModel()
	{
		//	モデル作成.
		m_model_ship = new CModelBase();
		// The prefab folder depends on the ship type. This object's transform is passed in, and
		// LoadNode later searches under this transform for the model's named nodes.
		m_model_ship.Load(GetMdlPath(
			m_cl_level_data.base_mdl,
			m_cl_ship_data.ship_type), this.gameObject.transform);
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : LoadNode
	/*  概  要   : 船に存在するノード情報を取得する.
	/* ------------------------------------------------------------ */
	protected virtual void LoadNode()
	{
		// Passing true also includes inactive children, so hidden parts are still matched by name.
		m_all_node_trans	= transform.GetComponentsInChildren<Transform>(true);

		//	ノード情報確保.
		m_base_obj_node_trans	= new Transform[ 5 ];
		m_ship_obj_node_trans	= new Transform[ 31 ];
		m_cannon_node_trans		= new Transform[ 14 ];
		m_ram_node_trans		= new Transform[ 1 ];
		m_mast_node_trans		= new Transform[ 3 ];
		m_hero_node_trans		= new Transform[ 5 ];

		//	船体ノードを取得.
		foreach( Transform n in m_all_node_trans )
		{
			//	固有オブジェクト.
			for( int i = 0; i < 5; ++i )
			{
				// The break ends only this table's search; the same node is still tested against
				// the other tables, so one transform can fill slots in several arrays.
				if( n.name == BtlFunc.s_btl_base_obj_node_name[ i ] )
				{
					m_base_obj_node_trans[ i ] = n;
					break;
				}
			}

			//	船オブジェクト.
			for( int i = 0; i < 31; ++i )
			{
				if( n.name == BtlFunc.s_btl_ship_obj_node_name[ i ] )
				{
					m_ship_obj_node_trans[ i ] = n;
					break;
				}
			}

			//	砲台ノード.
			for( int i = 0; i < 14; ++i )
			{
				if( n.name == BtlFunc.s_btl_cannon_node_name[ i ] )
				{
					m_cannon_node_trans[ i ] = n;
					break;
				}
			}

			//	衝角
			for( int i = 0; i < 1; ++i )
			{
				if( n.name == BtlFunc.s_btl_ram_node_name[ i ] )
				{
					m_ram_node_trans[ i ] = n;
					break;
				}
			}

			//	マスト.
			for( int i = 0; i < 3; ++i )
			{
				if( n.name == BtlFunc.s_btl_mast_node_name[ i ] )
				{
					m_mast_node_trans[ i ] = n;
					break;
				}
			}

			//	英雄ノード.
			for( int i = 0; i < 5; ++i )
			{
				if( n.name == BtlFunc.s_btl_hero_node_name[ i ] )
				{
					m_hero_node_trans[ i ] = n;
					break;
				}
			}

			//	旗.
			if( n.name.Contains( BtlFunc.s_btl_flag ) )
			{
				m_flag_node_trans = n;
			}
		
			//	グリッドの真下.
			if( n.name == BtlFunc.s_btl_ram )
			{
				m_grid_center_node = n;
			}

			//	グリッド.
			if( n.name == BtlFunc.s_btl_grid )
			{
				m_grid_center_node = n;
			}
		}
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : LoadMaterial
	/*  概  要   : 船の見た目に必要なマテリアルを読み込む.
	/* ------------------------------------------------------------ */
	protected virtual void LoadMaterial()
	{
		//	マテリアルスイッチャー登録.
		m_mat_switcher = ShipMaterialSwitcher.AddComponent( m_model_ship.m_mdl, m_ship_id );
		m_mat_switcher.Load( m_cl_level_data.base_mdl, BtlFunc.GetPlayerType( m_pl_idx ) );
		// Applies the materials once with is_over false. It reads m_all_node_trans,
		// m_mast_node_trans and m_flag_node_trans, which is why LoadNode must run before this.
		ChangeMaterial( false );
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : LoadGrid
	/*  概  要   : グリッドを読み込む.
	/* ------------------------------------------------------------ */
	protected virtual void LoadGrid()
	{
		int grid_id = m_cl_level_data.grid_id;
		// A grid_id of 0 or less skips the grid table. Both branches assign a new ShipGrid, so
		// m_grid is set once Load finishes.
		if( 0 < grid_id )
		{
			//	グリッドベースシェイプ作成.
			ShipGridData grid_data = GridDataManager.GetGridData( m_cl_level_data.grid_id );
			// The base node is built from this transform and the center node found in LoadNode,
			// sized by the table's columns, rows and cell size.
			m_grid_base_node = ShipGrid.CreateGirdBaseNode(
				transform,
				m_grid_center_node,
				grid_data.m_numberOfColumns, grid_data.m_numberOfRows, grid_data.m_cellSize );

			//	グリッド作成.
			m_grid = new ShipGrid( m_grid_base_node, grid_data );
		}
		else
		{
			// Fallback grid: one column, one row, cell size 1 and one default cell, built directly
			// on the ship transform.
			ShipGridData grid_data = new ShipGridData( 1, 1, 1.0f, new ShipCell[]{ new ShipCell() } );
			m_grid = new ShipGrid( transform, grid_data );
		}
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : ChangeMaterial
	/*  概  要   : マテリアルを変更.
	/* ------------------------------------------------------------ */
	public virtual void ChangeMaterial( bool is_over )
	{
		m_mat_switcher.ChangeMaterial( is_over, m_all_node_trans, m_mast_node_trans, m_flag_node_trans );
	}
	
	public int GetColorType()
	{
		return m_sv_ship_data.color;
	}

	public static List<string> GetAssetPathAll(SvShipAllData ship_all_data, PLAYER_TYPE pl_type)
	{
		List<string> out_list = new List<string>();
		
		// The list can hold duplicate paths, because nothing here removes them.
		out_list.AddRange(GetAssetPath(ship_all_data));
		out_list.AddRange(ShipObject.GetAssetPath(ship_all_data, true));
		
		// Material paths are added only for ids that ShipUtil.IsShip accepts.
		if (ShipUtil.IsShip(ship_all_data.ship_id)) {
			out_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, pl_type));
		}
		
		// Reduces capacity to the current count; the contents do not change.
		out_list.TrimExcess();
		return out_list;
	}
	
	public static List<string> GetAssetPath(SvShipAllData ship_all_data)
	{
		List<string> list_asset_path = new List<string>();
		
		//-- Ship Level data --//
		int ship_id = ship_all_data.ship_id;
		// A level of 0 is read as level 1 so the lookup still has a key; every other value,
		// negative ones included, is passed through as given.
		int size_lv = ship_all_data.level == 0 ? 1 : ship_all_data.level; //0 is error
		
		var ship_type = ShipUtil.GetShipType(ship_id);
		var ship_lv_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, size_lv);
		
		list_asset_path.Add(GetMdlPath(ship_lv_data.base_mdl, ship_type));
		
		// Ids that IsShip does not accept also list their col_mdl prefab, resolved through the
		// same type folder.
		if (!ShipUtil.IsShip(ship_id)) {
			list_asset_path.Add(GetMdlPath(ship_lv_data.col_mdl, ship_type));
		}

		int grid_id = ship_lv_data.grid_id;
		// Matches the branch in LoadGrid, so a grid asset is listed only when a table grid will be
		// built.
		if (0 < grid_id)
		{
			list_asset_path.Add(GridDataManager.GetAssetPath(grid_id));
		}
		
		list_asset_path.TrimExcess();
		return list_asset_path;
	}

	public static string GetMdlPath(string mdl_name, BTL_SHIP_TYPE ship_type = BTL_SHIP_TYPE.MOTHER)
	{
		string path;
		// FORT shares the default case, so every type except MONSTER uses SHIP_MDL_PATH; for
		// example, mdl_name "abc" with MONSTER gives MONSTER_MDL_PATH followed by "abc.prefab".
		switch (ship_type)
		{
		case BTL_SHIP_TYPE.FORT:
		default:
			path = BtlDef.SHIP_MDL_PATH;
			break;
		case BTL_SHIP_TYPE.MONSTER:
			path = BtlDef.MONSTER_MDL_PATH;
			break;
		}
		return string.Format("{0}{1}.prefab", path, mdl_name);
	}
	
	public static string GetShipCategoryIconTexPath(ClShipData cl_ship_data)
	{
		var path = BtlDef.SHIP_CATEGORY_ICON_PATH + cl_ship_data.category_icon_name + ".png";
		return path;
	}
	
	public static string GetShipTexturePath(int ship_id, int ship_level)
	{
		// Clamps the level to 1..SHIP_LEVEL_MAX, so 0 reads the level-1 row and any level above
		// the max reads the max row.
		int ship_level_mod = Mathf.Clamp(ship_level, 1, SimDef.SHIP_LEVEL_MAX);
		var ship_lv_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, ship_level_mod);
		var path = BtlDef.SHIP_TEX_PATH + ship_lv_data.texture_name + ".png";
		return path;
	}
	
	public static string GetName(int ship_id)
	{
		string out_name = string.Empty;
		
		// Ids of 0 or below skip the lookup and return an empty string.
		if (ship_id > 0) {
			SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);
			out_name = ship_data.ship_name;
		}
		
		return out_name;
	}
}
