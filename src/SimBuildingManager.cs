/*
 * Keeps a static array of SimBuilding components, one slot per user landmark in the order of
 * UserDataManager.Landmarks.Values, together with the model path list at the same indexes. A path
 * list is built first with MakeAssetBundleLoadTargetPaths or its friend variant; LoadBuilding then
 * creates or reloads the buildings, Exec ticks each of them every frame, and LevelUp swaps a
 * slot's model. Skipped resource ships still take up an index, so their slots stay null.
 * m_dont_destroy_object keeps the array alive across singleton destruction, so a later
 * LoadLandmark takes the reload branch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimBuildingManager : SingletonBase<SimBuildingManager>
{
	/// <summary>
	/// Added as the "tapped" clip to landmark parents that have no Animation; SimBuilding plays it
	/// on tap.
	/// </summary>
	[SerializeField]
	private AnimationClip m_tapped_animation = null;

	/// <summary>
	/// Null until the first LoadLandmark; it is sized from the path list count.
	/// </summary>
	public static SimBuilding[] m_sim_building = null;

	public static bool m_dont_destroy_object = false;

	private static List<string> m_asset_list;
	/// <summary>
	/// LoadList prefers m_asset_list and falls back to this list.
	/// </summary>
	private static List<string> m_friend_asset_list;		

	protected override void OnSingletonAwake()
	{

	}

	/// <summary>
	/// Unless m_dont_destroy_object is set, the next LoadLandmark creates every object again.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		if(m_dont_destroy_object == false)
			m_sim_building = null;
	}

	/// <summary>
	/// Must run before the first LoadBuilding, because LoadLandmark sizes the array from this list.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_asset_list = new List<string>();
		RedistLandmark();
		m_asset_list.TrimExcess();
	}
	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		// After this LoadList returns the friend list or null.
		m_asset_list.Clear();
		m_asset_list = null;
	}
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list = new List<string>();
		foreach (SvLandmarkAllData id in UserDataManager.Landmarks.Values)
		{
			ClLandmarkLevelData sd_level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(id.landmark_id, id.level);
			string pathof_landmark = CreateModelPath(sd_level_data.model_name);
			m_friend_asset_list.Add(pathof_landmark);
		}
		m_friend_asset_list.TrimExcess();
	}
	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}
	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	private static List<string> LoadList()
	{
		if (m_asset_list != null)
		{
			return m_asset_list;
		}
		else if (m_friend_asset_list != null)
		{
			return m_friend_asset_list;
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// Null slots from skipped ships are passed over.
	/// </summary>
	public void Exec()
	{
		foreach (SimBuilding bd in m_sim_building)
		{
			if (bd != null)
			{
				bd.Exec();
			}
		}
	}
	public void LoadBuilding()
	{
		LoadLandmark();
	}


	public static string CreateModelPath(string model_name)
	{
		return "Assets/Download/Prefabs/Models/Sim/" + model_name + ".prefab";
	}

	/// <summary>
	/// Adds one model path per user landmark for its current level, in the same order LoadLandmark
	/// walks.
	/// </summary>
	private static void RedistLandmark()
	{
		foreach (SvLandmarkAllData id in UserDataManager.Landmarks.Values)
		{
			ClLandmarkLevelData sd_level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(id.landmark_id, id.level);
			string pathof_landmark = CreateModelPath(sd_level_data.model_name);
			m_asset_list.Add(pathof_landmark);
		}
	}

	/// <summary>
	/// Resource ships are always skipped during a friend visit, and otherwise until quest 202 is
	/// cleared. Other landmark types are never skipped.
	/// </summary>
	private bool IsResourceShipSkip(SvLandmarkData landmark)
	{
		if (landmark.type == (int)SIM_LANDMARK_TYPE.SC_RESOURCE_SHIP_GOLD ||
			landmark.type == (int)SIM_LANDMARK_TYPE.SC_RESOURCE_SHIP_FOOD)
		{
			if (FriendSimMain.GetFriendSimMain != null)
			{
				return true;
			}
			if (UserDataManager.Quests.ContainsKey(202) && UserDataManager.Quests[202].is_cleared > 0)
			{ // ガチャ開放クエストはオープンしていなくてもリソースシップはLoadLandmarkしておく
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// First call: each landmark's prefab comes from the path list at its index. Later calls: null
	/// slots, such as a ship that is no longer skipped, are built from their model path, and
	/// existing objects get their name tag and Load again. A skipped landmark still advances
	/// num_of_index, so indexes stay aligned with the path list.
	/// </summary>
	private void LoadLandmark()
	{
		int num_of_index = 0;
		// 初回(オブジェクト生成とロード)
		if (m_sim_building == null)
		{
			m_sim_building = new SimBuilding[LoadList().Count];
			foreach (SvLandmarkAllData id in UserDataManager.Landmarks.Values)
			{
				ClLandmarkData cl_landmark = DataTableManager.GetData<ClLandmarkData>(id.landmark_id);
				SvLandmarkData bd_landmark = BaseDataManager.GetBaseData().landmarkList[id.landmark_id];

				// ショートカット時に資源船を回避
				if (IsResourceShipSkip(bd_landmark))
				{
					++num_of_index;
					continue;
				}

				UnityEngine.Object prefab = ResourceLoader.Load(LoadList()[num_of_index]);

				LoadLandmarkOne(num_of_index, id, cl_landmark, prefab);
				num_of_index++;
			}
		}
		// 再ロード
		else
		{
			foreach (SvLandmarkAllData id in UserDataManager.Landmarks.Values)
			{
				SvLandmarkData bd_landmark = BaseDataManager.GetBaseData().landmarkList[id.landmark_id];

				// ショートカット時に資源船を回避
				if (IsResourceShipSkip(bd_landmark))
				{
					++num_of_index;
					continue;
				}

				if (m_sim_building[num_of_index] == null)
				{
					ClLandmarkData cl_landmark = DataTableManager.GetData<ClLandmarkData>(id.landmark_id);
					ClLandmarkLevelData sd_level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(id.landmark_id, id.level);
					UnityEngine.Object prefab = ResourceLoader.Load(CreateModelPath(sd_level_data.model_name));
					LoadLandmarkOne(num_of_index, id, cl_landmark, prefab);
					num_of_index++;
					continue;
				}

				// リソースの名前は生成済み
				// インデックスを親に設定してから再ロードする
				SingletonBase<SimBuildingNameTagManager>.Instance.InstantiateName(m_sim_building[num_of_index].gameObject, id.landmark_id);

				m_sim_building[num_of_index].Load(num_of_index, bd_landmark.type, id.landmark_id, id.user_landmark_id, this);
				num_of_index++;
			}
		}
	}

	/// <summary>
	/// Instantiates the model, adds its name tag and finds its parent by ld.parent_object under the
	/// landmark root. It then attaches the model at the local origin, adds and loads the
	/// SimBuilding component in the given slot, and hides the linked tree object unless it is
	/// "NONE".
	/// </summary>
	private void LoadLandmarkOne(int index, SvLandmarkAllData landmark, ClLandmarkData ld, UnityEngine.Object prefab)
	{
		SvLandmarkData bd_landmark = BaseDataManager.GetBaseData().landmarkList[landmark.landmark_id];
		GameObject gameobj = SceneManager.Instantiate(prefab) as GameObject;

		if (SingletonBase<SimBuildingNameTagManager>.Instance != null)
		{
			SingletonBase<SimBuildingNameTagManager>.Instance.InstantiateName(gameobj, landmark.landmark_id);
		}

		Transform tr = SingletonBase<SimGround>.Instance.GetLandmarkRoot().Find(ld.parent_object);
		// AssetBunldeアニメは流用できないので、Animationを後づけする
		if (tr.gameObject.animation == null)
		{
			UnityEngine.Animation anim = tr.gameObject.AddComponent<UnityEngine.Animation>();
			anim.playAutomatically = false;
			anim.AddClip(m_tapped_animation, "tapped");
			anim.clip = m_tapped_animation;
		}

		// 生成と位置調整
		Transform tr2 = gameobj.transform;
		// Setting Transform.parent keeps the world scale and changes localScale, so the prefab's
		// own scale is saved and restored.
		Vector3 vec = tr2.localScale;
		tr2.parent = tr;
		tr2.localPosition = Vector3.zero;
		tr2.localRotation = Quaternion.identity;
		tr2.localScale = vec;

		// 描画する建物のロード
		m_sim_building[index] = gameobj.AddComponent<SimBuilding>();
		m_sim_building[index].Load(index, bd_landmark.type, landmark.landmark_id, landmark.user_landmark_id, this);
		m_sim_building[index].SetTapEffect();

		// 表示/非表示
		// tree_objectがNONE以外なら
		if (ld.tree_object != "NONE")
		{
			Transform tr3 = SingletonBase<SimGround>.Instance.GetTreeRoot().Find(ld.tree_object);
			tr3.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The level must already be raised (CompleteUpgrade does this). It steps the asset load one
	/// frame at a time. If the prefab loads, a new object fills the same slot, the old one is reset
	/// and destroyed, its bundle is unloaded and its cache purged, and the new path is stored. A
	/// null prefab leaves the old model in place.
	/// </summary>
	public IEnumerator LevelUp(int index, long landmark_user_id)
	{
		SvLandmarkAllData ld_user = UserDataManager.Landmarks[landmark_user_id];
		ClLandmarkData ld = DataTableManager.GetData<ClLandmarkData>(ld_user.landmark_id);
		ClLandmarkLevelData lld = DataTableManager.GetLevelData<ClLandmarkLevelData>(ld_user.landmark_id, ld_user.level);

		// Kept because LoadLandmarkOne overwrites this slot.
		SimBuilding landmark_backup = m_sim_building[index];

		string model_path = CreateModelPath(lld.model_name);
		IEnumerator<GameObject> itr = AssetBundleManager.LoadAsset<GameObject>(model_path);
		while (itr.MoveNext())
		{
			yield return null;
		}
		UnityEngine.Object prefab = itr.Current;
		if (prefab != null)
		{
			LoadLandmarkOne(index, ld_user, ld, prefab);

			landmark_backup.ResetIcon();
			UnityEngine.Object.Destroy(landmark_backup.gameObject);
			AssetBundleManager.UnloadFile(LoadList()[index]);
			AssetBundleData.PargeCache(ABD.GetDataFullPath(LoadList()[index]));
			LoadList()[index] = model_path;
		}
		
	}

	/// <summary>
	/// Deselects every building except the tapped one.
	/// </summary>
	public void OnCancelAll(SimTapObject tap_obj)
	{
		foreach (SimBuilding bd in m_sim_building)
		{
			if ((bd != null) && (bd != tap_obj))
			{
				bd.Cancel();
			}
		}
	}

	/// <summary>
	/// Returns the first building of the type, or null.
	/// </summary>
	public SimBuilding GetSimBuilding(int type)
	{
		foreach (SimBuilding bd in m_sim_building)
		{
			if ((bd != null) && (bd.m_sim_building_type == type))
			{
				return bd;
			}
		}
		return null;
	}
}
