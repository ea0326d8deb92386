/*
 * Builds a ship for the editor and gives it a placement grid and a collision model. Load stores
 * the ship id and data, looks up the client ship data, and runs the level-data, model and node
 * steps. It then builds the grid base node under this transform from m_grid_center_node and the
 * grid data, and wraps it in a ShipGrid. AddMeshCollider reads m_cl_level_data and m_model_ship,
 * so it is called only after the level-data and model steps. SetGrid can swap in another grid
 * afterwards.
 */
using UnityEngine;

public class EditGridShip : Ship
{
	#region property

	public Transform GridNode { get { return m_grid_base_node; } }
	public Transform GridCenterNode { get { return m_grid_center_node; } }
	public Transform[] GetShipObjNode { get { return m_ship_obj_node_trans; } }

	#endregion

	
	/// <summary>
	/// Holds the first child of the collision model that carries a MeshCollider; if no child has
	/// one, it keeps the empty result of the last lookup.
	/// </summary>
	public MeshCollider mesh_for_grid;
	/// <summary>
	/// The last child under that collider object, left deactivated.
	/// </summary>
	public GameObject mesh_for_shipmdl;

	public Vector3 bounds_size;
	


	public void Load( BtlPlayer my_player,BtlPlayer en_player,int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data, ShipGridData ship_grid_data )
	{
		m_ship_id = ship_id;
		m_ship_all_data = ship_all_data;
		m_level = ship_all_data.level;

		m_cl_ship_data = DataTableManager.GetData<ClShipData>( ship_id );
		m_sv_ship_data = new SvShipData();

		LoadLevelData();
		LoadModel();
		LoadNode();
		// m_grid_center_node is read here, so LoadNode must run first.
		m_grid_base_node = ShipGrid.CreateGirdBaseNode( transform, m_grid_center_node, ship_grid_data.m_numberOfColumns, ship_grid_data.m_numberOfRows, ship_grid_data.m_cellSize );
		m_grid = new ShipGrid( m_grid_base_node, ship_grid_data );
		AddMeshCollider();
		LoadSail();
		LoadShipObject();
	}

	public void SetGrid(ShipGrid grid)
	{
		m_grid = grid;
	}

	private void AddMeshCollider()
	{
		var mdl_path = ShipBase.GetMdlPath(m_cl_level_data.col_mdl, m_cl_ship_data.ship_type);
		var res = ResourceLoader.Load(mdl_path) as GameObject;
		var res_mdl = SceneManager.Instantiate(res) as GameObject;

		// Parented to the model at zero local offset, so the collision mesh follows the ship
		// model.
		res_mdl.transform.parent = m_model_ship.m_mdl.transform;
		res_mdl.transform.localPosition = Vector3.zero;
		res_mdl.layer = 9;

		foreach( Transform child in res_mdl.transform )
		{
			mesh_for_grid = child.gameObject.GetComponent<MeshCollider>();
			if( mesh_for_grid )
			{
				foreach(Transform grand_child in mesh_for_grid.transform )
				{
					grand_child.gameObject.SetActive( false );
					mesh_for_shipmdl = grand_child.gameObject;
				}
				// Stops at the first child with a collider, so later children are never searched.
				break;
			}
		}
	}

}
