/*
 * Swaps the MeshRenderer materials on a ship's hull, mast and flag nodes between a normal set and
 * an "over" set. Load builds material paths from a model name and loads six materials into the
 * serialized fields. ChangeMaterial then assigns them, skipping any group whose material pair did
 * not load. AddComponent picks the mother-ship subclass, which also loads one common material and,
 * in the normal state only, puts it on the renderers under the first ship node whose name contains
 * "_baseobj_01_".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 船の差し替え個所にいれるマテリアル、艦隊でマテリアルはPARTICLE以外全部同じ
/// </summary>
public class ShipMaterialSwitcher : MonoBehaviour {

	[SerializeField] protected Material m_normal;
	[SerializeField] protected Material m_over;
	[SerializeField] protected Material m_mast_normal;
	[SerializeField] protected Material m_mast_over;
	[SerializeField] protected Material m_flag_normal;
	[SerializeField] protected Material m_flag_over;

	protected enum SHIP_MATERIAL_TYPE
	{
		Normal,
		Over,
		Mast,
		MastOver,
	}

	/// <summary>
	/// The order matches SHIP_MATERIAL_TYPE, because Load indexes the path list by casting that
	/// enum, so reordering either one breaks the mapping.
	/// </summary>
	private static readonly string[] MATERIAL_SUFFIX = { "_", "_over_", "_mast_", "_mast_over_" };
	private static readonly string MATERIAL_PATH			= "Assets/Download/Models/ship/";
	private static readonly string BASE_PREFIX				= "_ship_";
	/// <summary>
	/// GetMaterialPath uses only the first entry, while GetMaterialPathAll pairs each entry with
	/// every suffix and so returns eight paths.
	/// </summary>
	private static readonly string[] MATERIAL_NUM			= { "01", "02" };
	private static readonly string FLAG_MATERIAL_PATH		= "Assets/Download/Models/common/Materials/";
	private static readonly string FLAG_MATERIAL_NORMAL		= FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_.mat";
	private static readonly string FLAG_MATERIAL_OVER		= FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_over_.mat";

	/// <summary>
	/// 読み込み
	/// </summary>
	public virtual void Load(string mdl, PLAYER_TYPE pl_type)
	{
		// The list holds four paths in enum order; the flag paths come from the constants instead.
		List<string> paths = GetMaterialPath(mdl, pl_type);
		m_normal		= ResourceLoader.Load(paths[(int)SHIP_MATERIAL_TYPE.Normal]) as Material;
		m_over			= ResourceLoader.Load(paths[(int)SHIP_MATERIAL_TYPE.Over]) as Material;
		m_mast_normal	= ResourceLoader.Load(paths[(int)SHIP_MATERIAL_TYPE.Mast]) as Material;
		m_mast_over		= ResourceLoader.Load(paths[(int)SHIP_MATERIAL_TYPE.MastOver]) as Material;
		m_flag_normal	= ResourceLoader.Load(FLAG_MATERIAL_NORMAL) as Material;
		m_flag_over		= ResourceLoader.Load(FLAG_MATERIAL_OVER) as Material;
	}

	/// <summary>
	/// マテリアルを入れ替える
	/// </summary>
	public virtual void ChangeMaterial(bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node)
	{
		// Both materials of a pair must be loaded, otherwise that group keeps its current
		// material.
		if ((m_normal != null) && (m_over != null))
		{
			foreach (Transform node in ship_nodes)
			{
				if (null != node)
				{
					MeshRenderer renderer = node.GetComponent<MeshRenderer>();
					if (renderer)
					{
						renderer.material = is_over ? m_over : m_normal;
					}
				}
			}
		}

		// The two stacked ifs act as one condition: the nodes are present and both mast materials
		// loaded.
		if (mast_nodes != null)
		if ((m_mast_normal != null) && (m_mast_over != null))
		{
			foreach (Transform node in mast_nodes)
			{
				if (null != node)
				{
					MeshRenderer renderer = node.GetComponent<MeshRenderer>();
					if (renderer)
					{
						renderer.material = is_over ? m_mast_over : m_mast_normal;
					}
				}
			}
		}

		if (flag_node != null)
		if ((m_flag_normal != null) && (m_flag_over != null))
		{
			MeshRenderer renderer = flag_node.GetComponent<MeshRenderer>();
			if (renderer)
			{
				renderer.material = is_over ? m_flag_over : m_flag_normal;
			}
		}
	}

	/// <summary>
	/// コンポーネントを付ける
	/// </summary>
	public static ShipMaterialSwitcher AddComponent(GameObject obj, int ship_id)
	{
		// Mother ships that are not enemy private ships get the subclass with the extra cannon
		// material.
		if( ShipUtil.IsMotherShip(ship_id) && !ShipUtil.IsEnemyPrivateShip(ship_id) )
		{
			// 母艦
			return obj.AddComponent<ShipMaterialSwitcherForMother>();
		}
		
		return obj.AddComponent<ShipMaterialSwitcher>();
	}

	/// <summary>
	/// マテリアルのパスを取得　艦船
	/// </summary>
	public static List<string> GetMaterialPath(SvShipAllData ship_all_data, PLAYER_TYPE pl_type)
	{
		int ship_id = ship_all_data.ship_id;
		// A level of 0 is looked up as level 1.
		int use_lv = (ship_all_data.level == 0) ? 1 : ship_all_data.level;
		ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, use_lv);
		List<string> paths = GetMaterialPath(level_data.base_mdl, pl_type);
		
		// Unlike AddComponent, this check does not exclude enemy private ships, so the mother
		// material path is added for them too.
		if( ShipUtil.IsMotherShip(ship_id) )
		{
			// 母艦
			paths.Add( ShipMaterialSwitcherForMother.GetMaterialPathForMother() );
		}
		
		//旗マテリアル追加
		paths.Add(FLAG_MATERIAL_NORMAL);
		paths.Add(FLAG_MATERIAL_OVER);
		
		return paths;
	}

	/// <summary>
	/// マテリアルのパスを取得　艦船
	/// </summary>
	public static List<string> GetMaterialPath(string mdl_name, PLAYER_TYPE pl_type)
	{
		List<string> paths = new List<string>();
		string root_path = GetMaterialRootPath(mdl_name);
		string material_num = MATERIAL_NUM[0];
		foreach (string mat_suffix in MATERIAL_SUFFIX)
		{
			// Example: for mdl_name "_ship_abc_x" with suffix "_over_", this gives
			// "Assets/Download/Models/ship/abc/Materials/_ship_abc_x01_over_.mat".
			string path = root_path + mdl_name + material_num + mat_suffix + ".mat";
			paths.Add(path);
		}
		return paths;
	}

	/// <summary>
	/// マテリアルのパスを取得　艦船
	/// </summary>
	public static List<string> GetMaterialPathAll(string mdl_name)
	{
		List<string> paths = new List<string>();
		string root_path = GetMaterialRootPath(mdl_name);
		foreach (string material_num in MATERIAL_NUM)
		{
			foreach (string mat_suffix in MATERIAL_SUFFIX)
			{
				string path = root_path + mdl_name + material_num + mat_suffix + ".mat";
				paths.Add(path);
			}
		}
		return paths;
	}

	/// <summary>
	/// ルートパスを取得
	/// </summary>
	private static string GetMaterialRootPath(string base_name)
	{
		// The name must be longer than the six-character prefix and contain "_" after it,
		// otherwise IndexOf returns -1 and the next Substring throws. Example: "_ship_abc_x" gives
		// "abc_x", then "abc".
		string dir = base_name.Substring(BASE_PREFIX.Length, base_name.Length - BASE_PREFIX.Length);
		int idx = dir.IndexOf("_");
		dir = dir.Substring(0, idx);
		dir = MATERIAL_PATH + dir + "/Materials/";
		return dir;
	}
}

/// <summary>
/// 母艦用
/// </summary>
public class ShipMaterialSwitcherForMother : ShipMaterialSwitcher
{
	[SerializeField]	protected	Material	m_offence_cannon;

	const string BASE_OBJ_01 = "_baseobj_01_";
	
	/// <summary>
	/// 読み込み
	/// </summary>
	public override void Load(string mdl, PLAYER_TYPE pl_type)
	{
		base.Load(mdl,pl_type);
		// The path is the same shared constant for every mother ship, whatever mdl is passed.
		m_offence_cannon = ResourceLoader.Load( GetMaterialPathForMother() ) as Material;
	}

	/// <summary>
	/// マテリアルを入れ替える
	/// </summary>
	public override void ChangeMaterial( bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node )
	{
		// 親の処理
		base.ChangeMaterial( is_over, ship_nodes, mast_nodes, flag_node );

		// In the over state the base class's over material stays, and the cannon material is
		// applied only in the normal state.
		if( is_over )
		{
			return;
		}

		if( m_offence_cannon == null )
		{
			return;
		}

		if( ship_nodes == null )
		{
			return;
		}

		// _baseobj_01_ の マテリアルは変える
		foreach( Transform node in ship_nodes )
		{
			// The break after the first match means only one node named with "_baseobj_01_" is
			// processed.
			if( node != null && node.name.IndexOf( BASE_OBJ_01 ) > -1 )
			{
				// 取り出した
				MeshRenderer[] renderer_array = node.GetComponentsInChildren<MeshRenderer>(true);
				if( renderer_array != null )
				{
					foreach( MeshRenderer renderer in renderer_array )
					{
						if( renderer == null )		{	continue;	}
						renderer.material = m_offence_cannon;
					}
				}
				break;
			}
		}
	}

	// 母艦用マテリアルパスを返す
	public static string GetMaterialPathForMother()
	{
		return BtlDef.SHIPOBJ_COMMON_MAT;
	}

}
