/*
 * Loads the island ground, its ocean and an optional collision model, and keeps them in static
 * fields so they can outlive this singleton's GameObject. A caller first builds a path list with
 * MakeAssetBundleLoadTargetPaths (ocean, island, collision) or the _Friend variant (ocean,
 * island), then calls Load, which reads that list by index; the regular list wins if both exist.
 * Objects are instantiated on the first Load and reattached and reactivated on later ones.
 * UnmanageObject detaches them and raises the keep flags, and EnableDestoryWhenChangeScene drops
 * every static reference so the next Load creates fresh copies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シミュレーション機能: 島マップ.
/// </summary>
public class SimGround : SingletonBase<SimGround>
{
	//==リソース関連========================================
	/// <summary>
	/// アセットファイル名.
	/// </summary>
	private static List<string> m_asset_list;

	/// <summary>
	/// フレンド用アセットファイル名.
	/// </summary>
	private static List<string> m_friend_asset_list;

	/// <summary>
	/// 島適応オブジェクト.
	/// </summary>
	public static GameObject m_ground = null;

	/// <summary>
	/// 海適応オブジェクト.
	/// </summary>
	public static GameObject m_ocean = null;
	
	/// <summary>
	/// 当たり判定用
	/// </summary>
	public static GameObject m_col = null;

	/// <summary>
	/// 外部で管理しているか.
	/// </summary>
	public static bool m_dont_destroy_object = false;

	/// <summary>
	/// ランドマークオブジェクト.
	/// </summary>
	private Transform m_landmark_root = null;

	/// <summary>
	/// 木オブジェクト.
	/// </summary>
	private Transform m_tree_root = null;
	//======================================================
	
	//==海島生成数==========================================
	private static string SIM_OCEAN_PATH            = "_other_simarea_ocean_01_01_.prefab";
	private static string SIM_ISLAND_PATH           = "_sim_homeport_islandbase_01_.prefab";
	private static string SIM_ISLAND_COLLISION_PATH = "_sim_homeport_islandbase_01_col_.prefab";
	//======================================================

	protected override void OnSingletonAwake ()
	{
		// Every new singleton starts with both keep flags lowered, so its objects are released on
		// destroy unless UnmanageObject runs again.
		m_dont_destroy_object = false;
		SimBuildingManager.m_dont_destroy_object = false;
	}

	protected override void OnSingletonDestroy ()
	{
		//外部で所持していないならば破棄する
		if (!m_dont_destroy_object) {
			// Only the static references are cleared; when the flag is set they survive, so the
			// next SimGround can reuse the same objects.
			m_ocean = null;
			m_ground = null;
		}
	}
	
	/// <summary>
	/// アセットバンドルからロードするファイルパスをセットする
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		// Load depends on this order: index 0 is the ocean, 1 the island and 2 the collision
		// model.
		m_asset_list = new List<string>(3);
		m_asset_list.Add(BtlDef.OTHER_MDL_PATH + SIM_OCEAN_PATH);
		m_asset_list.Add(BtlDef.SIM_MDL_PATH + SIM_ISLAND_PATH);
		m_asset_list.Add(BtlDef.SIM_MDL_PATH + SIM_ISLAND_COLLISION_PATH);
		m_asset_list.TrimExcess();		
	}
	
	/// <summary>
	/// アセットバンドルからロードするファイルパス配列を返す
	/// </summary>
	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}
	
	/// <summary>
	/// アセットバンドルからロードするファイルパス配列を解放する
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		// Needs a prior Make call; once this list is null, LoadList falls back to the friend list.
		m_asset_list.Clear();
		m_asset_list = null;
	}
	/// <summary>
	/// アセットバンドルからロードするファイルパスをセットする
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
        // Same layout minus the collision entry, so with Count 2 LoadGround creates no m_col.
        m_friend_asset_list = new List<string>(2);
        m_friend_asset_list.Add(BtlDef.OTHER_MDL_PATH + SIM_OCEAN_PATH);
		m_friend_asset_list.Add(BtlDef.SIM_MDL_PATH + SIM_ISLAND_PATH);
		m_friend_asset_list.TrimExcess();		
	}
	
	/// <summary>
	/// アセットバンドルからロードするファイルパス配列を返す
	/// </summary>
	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}
	
	/// <summary>
	/// アセットバンドルからロードするファイルパス配列を解放する
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	/// <summary>
	/// ロードリスト取得.
	/// </summary>
	private List<string> LoadList()
	{
		// Returns null when neither list has been made, so Load must follow one of the Make calls.
		if( m_asset_list != null ){
			return m_asset_list;
		}
		else if( m_friend_asset_list != null ){
			return m_friend_asset_list;
		}
		
		return null;
	}

	/// <summary>
	/// 読み込み.
	/// </summary>
	public void Load()
	{
		// A reused ocean was detached by UnmanageObject, so it is put back under this object and
		// shown again.
		if( m_ocean == null ){
			Object asset_data = ResourceLoader.Load(LoadList()[0]);
			m_ocean = SceneManager.Instantiate(asset_data) as GameObject;
		}
		else{
			m_ocean.transform.parent = this.gameObject.transform;
			m_ocean.SetActive(true);
		}

		LoadGround();
	}

	private void LoadGround()
	{
		if( m_ground == null ){
			Object asset_data = ResourceLoader.Load(LoadList()[1]);
			m_ground = SceneManager.Instantiate(asset_data) as GameObject;

			// True only for the three-entry regular list; the collision object is parented to the
			// ground so it moves and is hidden along with it.
			if( LoadList().Count > 2 ){
				Object col_data = ResourceLoader.Load(LoadList()[2]);
				m_col = Instantiate(col_data) as GameObject;
				m_col.transform.parent = m_ground.transform;
			}
		}
		else{
			m_ground.transform.parent = this.gameObject.transform;
			m_ground.SetActive(true);
		}

		// Runs for new and reused ground alike; Transform.Find returns null when the child is
		// missing, and the getters below then return null.
		m_landmark_root = m_ground.transform.Find ("null:null");
		m_tree_root     = m_ground.transform.Find ("tree:tree");
    }

	public void Init()
	{

	}
	
	/// <summary>
	/// 子オブジェクトの使用権をもう片方に譲渡する（オブジェクトごと譲渡するわけではない）
	/// </summary>
	public static void UnmanageObject()
	{
		if(m_ground != null)
		{
			// Once detached, the objects are no longer destroyed as children of this singleton's
			// GameObject, and the raised flag keeps OnSingletonDestroy from dropping the
			// references.
			m_ground.transform.parent = null;
		}
		
		if(m_ocean != null)
		{
			m_ocean.transform.parent = null;
		}
		m_dont_destroy_object = true;
		
		SimBuildingManager.m_dont_destroy_object = true;
	}
	
	public static void EnableDestoryWhenChangeScene()
	{
		SimBuildingManager.m_sim_building = null;
		m_ground = null;
		m_ocean = null;
		m_col = null;
		m_dont_destroy_object = false;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Exec()
	{

	}

	/// <summary>
	/// ランドマークのルートTransform取得.
	/// </summary>
	public Transform GetLandmarkRoot()
	{
		return m_landmark_root;
	}

	/// <summary>
	/// 木のルートTransform取得.
	/// </summary>
	public Transform GetTreeRoot()
	{
		return m_tree_root;
	}
}
