/*
 * Moves the player's mother ship model between hubs on the map. GetAssetsPath must run first: it
 * finds the first user ship of type MOTHER and stores its level data, model path and wake effect
 * paths in static fields. Load uses those fields to build the model, its materials and two wake
 * effects under one root object. MoveToHub chooses a course between the current and target hubs
 * and starts a move. Exec, called each frame, advances a 0 to 1 rate along that course's Bezier
 * curve and runs the stored callback on arrival. MoveEffect swaps between the stopped and moving
 * wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapShip
{
	/// <summary>
	/// Default time in seconds to travel a whole course.
	/// </summary>
	private const float MOVING_TIME = 5.0f;
	private CModelBase m_ship_model;
	private GameObject m_root;
	private GameObject m_wave_stop;
	private GameObject m_wave_move;
	private Animation  m_wave_stop_animation;
	private Animation m_wave_move_animation;

    /// <summary>
    /// These statics are set by GetAssetsPath and read by Load, so Load depends on GetAssetsPath
    /// having run.
    /// </summary>
    private static string m_model_path;
	private static ClShipLevelData m_cl_ship_level_data;
	private static ClShipData m_cl_ship_data;
	private static string m_wave_stop_path;
	private static string m_wave_move_path;

	private float m_moving_time;
	private bool m_moving;
	private MapCourse m_moving_course;
	/// <summary>
	/// Position on the course, where 0 is m_start_v and 1 is m_end_v. m_moving_direction (+1 or -1)
	/// decides which end is the goal.
	/// </summary>
	private float m_moving_rate;
	private float m_moving_direction;
	private Transform m_parent;
	private int m_current_area_id;
	private int m_current_hub_id;
	private Action m_moving_done_callback;

	public void Exec()
	{
		if (!m_moving)
		{
			return;
		}

		Vector2 p0 = m_moving_course.m_start_v;
		Vector2 cp = m_moving_course.m_control_v;
		Vector2 p1 = m_moving_course.m_end_v;

		// The step is deltaTime / m_moving_time in the current direction. For example, a 5 s
		// course with a 0.1 s frame moves 0.02 per frame.
		m_moving_rate += Time.deltaTime / m_moving_time * m_moving_direction;

		if (m_moving_direction > 0)
		{
			if (m_moving_rate >= 1.0f)
			{
				// The rate is clamped and the move stopped before the final SetPosition, so the
				// ship lands exactly on the endpoint. The callback runs before that last
				// placement.
				m_moving_rate = 1.0f;
				m_moving = false;
				MoveEffect(false);

				if(m_moving_done_callback != null)
				{
					m_moving_done_callback();
				}
			}
		}
		else
		{
			if (m_moving_rate <= 0.0f)
			{
				m_moving_rate = 0.0f;
				m_moving = false;
				MoveEffect(false);
				if(m_moving_done_callback != null)
				{
					m_moving_done_callback();
				}
			}
		}

		Vector2 v;
		v = BezierLine.BezierCurve(m_moving_rate, p0, cp, p1);
		
		// Curve coordinates are scaled by 320 into parent-local x and z, with y fixed at 0.
		Vector3 pos = new Vector3(v.x * 320, 0, v.y * 320);
		SetPosition(pos, m_parent);
	}

	public void Load()
	{
		m_root = new GameObject("m_ship_root");

		m_ship_model = new CModelBase();
		m_ship_model.Load(m_model_path, m_root.transform);

		SetMaterial();

		m_wave_stop = LoadWave(m_wave_stop_path);
		m_wave_stop_animation = m_wave_stop.GetComponent<Animation>();

		m_wave_move = LoadWave(m_wave_move_path);
		m_wave_move_animation = m_wave_move.GetComponent<Animation>();

		SetRenderQueue(m_ship_model.m_mdl, 3600);

		MoveEffect(false);
	}

	private void SetMaterial()
	{
		// Mast nodes are matched by exact name against the three BtlFunc names. The flag node is
		// matched by substring, and the last match wins.
		Transform[] mast_nodes = new Transform[3];
		Transform flag_node = null;

		Transform[] nodes = m_ship_model.m_mdl.GetComponentsInChildren<Transform>(true);
		foreach (Transform node in nodes)
		{
			for (int i = 0; i < 3; i++)
			{
				if (node.name == BtlFunc.s_btl_mast_node_name[i])
				{
					mast_nodes[i] = node;
					// This break leaves only the mast-name loop; the flag check still runs for the
					// same node.
					break;
				}
			}
			if (node.name.IndexOf(BtlFunc.s_btl_flag) > -1)
			{
				flag_node = node;
			}
		}

		ShipMaterialSwitcher switcher = m_ship_model.m_mdl.AddComponent<ShipMaterialSwitcherForMother>();
		switcher.Load(m_cl_ship_level_data.base_mdl, PLAYER_TYPE.PLAYER);
		switcher.ChangeMaterial(false, nodes, mast_nodes, flag_node);
	}

	public void MoveEffect(bool move)
	{
		if(move)
		{
			// Both wakes use the same clip. Starting a move plays the stop wake forward from 0 and
			// the move wake backward from 1; stopping does the opposite.
			m_wave_stop_animation["eff_shipwake_fade"].speed = 1.0f;
			m_wave_stop_animation["eff_shipwake_fade"].normalizedTime = 0.0f;

			m_wave_move_animation["eff_shipwake_fade"].speed = -1.0f;
			m_wave_move_animation["eff_shipwake_fade"].normalizedTime = 1.0f;
		}
		else
		{
			m_wave_stop_animation["eff_shipwake_fade"].speed = -1.0f;
			m_wave_stop_animation["eff_shipwake_fade"].normalizedTime = 1.0f;

			m_wave_move_animation["eff_shipwake_fade"].speed = 1.0f;
			m_wave_move_animation["eff_shipwake_fade"].normalizedTime = 0.0f;
		}

		m_wave_stop_animation.Play();
		m_wave_move_animation.Play();
	}

	private void SetRenderQueue(GameObject go, int render_queue)
	{
		Renderer[] mesh = go.transform.GetComponentsInChildren<Renderer>();

		foreach (Renderer node in mesh)
		{
			// Reading Renderer.materials gives this renderer its own material instances, so render
			// queue 3600 changes only this ship.
			Material[] mats = node.materials;
			foreach (Material mat in mats)
			{
				mat.renderQueue = render_queue;
			}
		}
	}

	private GameObject LoadWave(string path)
	{
		UnityEngine.Object obj = ResourceLoader.Load(path);
		GameObject wave = SceneManager.Instantiate(obj) as GameObject;
		Transform wave_trans = wave.transform;
		wave_trans.parent = m_root.transform;
		wave_trans.localPosition = Vector3.zero;
		wave_trans.localRotation = Quaternion.identity;
		wave_trans.localScale = Vector3.one;
		return wave;
	}

	private void SetPosition(Vector3 pos, Transform parent)
	{
		// The parent is reassigned on every call, so a move can switch the ship to another area's
		// transform.
		m_root.transform.parent = parent;
		m_root.transform.localEulerAngles = new Vector3(0f, 180.0f, 0f);
		m_root.transform.localScale = Vector3.one * 2.5f;
		// The heading comes from the offset between the old and new local positions. Atan2(dx, dz)
		// is measured from +z, and 90 degrees is then subtracted. For example, moving along +x
		// gives 90, so yaw is 0. With no movement Atan2(0, 0) is 0, so yaw becomes -90.
		float diff_x = pos.x - m_root.transform.localPosition.x;
		float diff_y = pos.z - m_root.transform.localPosition.z;
		float radian = Mathf.Atan2(diff_x, diff_y);
		float angle = radian * Mathf.Rad2Deg;
		m_root.transform.localEulerAngles = new Vector3(0f, angle - 90f, 0f);
		m_root.transform.localPosition = pos;
	}

	public void MoveToHub(MapArea area, MapArea area_before, int hub_id, Transform parent, Transform parent_before, bool immediate = false, Action callback = null, float moving_time = MOVING_TIME)
	{
		// The duration is stored even when the method returns early below.
		m_moving_time = moving_time;

		// 現在のハブと指定したハブが同じならコールバックを呼んで終了
		if (area.GetId() == m_current_area_id && m_current_hub_id == hub_id)
		{
			if(callback != null)
			{
				callback();
			}
			return;
		}

		if (area.GetId() != m_current_area_id)
		{
			m_current_hub_id = 0; // エリア移動したらキャンセル
		}

		// Courses store hub indices rather than ids, so both hubs are converted to indices.
		int new_hub_index = area.GetHubIndexFromID(hub_id);
		int current_hub_index = 0; // slot0の船はどうしても地図外から出現してしまうのでデフォルトは０とする（本来は4なのだが、、）
		if (m_current_hub_id != 0)
		{
			current_hub_index = area.GetHubIndexFromID(m_current_hub_id);
		}

		m_current_area_id = area.GetId();
		m_current_hub_id = hub_id;

		// An immediate move skips the course search and only snaps to the hub; the callback is not
		// run in that case.
		if (immediate == false)
		{
			m_parent = parent;
			m_moving_done_callback = callback;
			m_moving = true;
			MoveEffect(true);

			// First pass: a course that directly links the current and target hubs, travelled
			// forward or in reverse. The rate is reset only when switching to a different course,
			// so a repeated move on the same course continues from where the ship is.
			foreach (MapCourse course in area.GetCourses())
			{
				if (course.m_end == new_hub_index && course.m_start == current_hub_index)
				{
					if(course.GetActive())
					{
						if(m_moving_course != course)
						{
							m_moving_rate = 0;
						}

						m_moving_direction = 1.0f;
						m_moving_course = course;
						return;
					}
				}
				else if (course.m_start == new_hub_index && course.m_end == current_hub_index)
				{
					if (course.GetActive())
					{
						if (m_moving_course != course)
						{
							m_moving_rate = 1.0f;
						}

						m_moving_direction = -1.0f;
						m_moving_course = course;
						return;
					}
				}
			}

			// Fallback: any active course touching the target hub, except the area's terminate
			// course, travelled toward the target end.
			foreach (MapCourse course in area.GetCourses())
			{
				if (course == area.GetTerminateCourse())
				{
					continue;
				}
				if (course.m_start == new_hub_index)
				{
					if (course.GetActive())
					{
						if (m_moving_course != course)
						{
							m_moving_rate = 1.0f;
						}
						m_moving_direction = -1.0f;
						m_moving_course = course;
						return;
					}
				}
				else if (course.m_end == new_hub_index)
				{
					if (course.GetActive())
					{
						if (m_moving_course != course)
						{
							m_moving_rate = 0;
						}

						m_moving_direction = 1.0f;
						m_moving_course = course;
						return;
					}
				}
			}

			// Last fallback: the previous area's terminate course, travelled forward from 0 under
			// parent_before.
			if(area_before != null)
			{
				m_moving_rate = 0;

				m_moving_direction = 1.0f;
				m_moving_course = area_before.GetTerminateCourse();
				m_parent = parent_before;
				return;
			}

			// No usable course: stop moving and fall through to snap onto the hub, then run the
			// callback at once.
			MoveEffect(false);
			m_moving = false;
		}

		SetPosition(area.GetHub(new_hub_index).m_gameobject_3d.transform.localPosition, parent);

		if (immediate == false && callback != null)
		{
			callback();
		}
	}

	public Vector3 GetPosition(bool world)
	{
		if(world)
		{
			return m_root.transform.position;
		}
		return m_root.transform.localPosition;
	}

	private static string GetEffectPath(string name)
	{
		return BtlDef.PTC_PATH + name + ".prefab";
	}

	public static List<string> GetAssetsPath()
	{
		List<string> list = new List<string>();

		// Only the first MOTHER ship found is used. When there is none the method returns null and
		// none of the static paths are set.
		SvShipAllData ship = null;
		foreach (SvShipAllData item in UserDataManager.Ships.Values)
		{
			m_cl_ship_data = DataTableManager.GetData<ClShipData>(item.ship_id);
			if (m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				ship = item;
				break;
			}
		}

		if(ship == null)
		{
			return null;
		}

		m_cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship.ship_id, ship.level);

		// Level data uses the raw level, but the model path clamps it to 1..SHIP_LEVEL_MAX; for
		// example, level 0 loads the level 1 model.
		int level = Mathf.Clamp(ship.level, 1, SimDef.SHIP_LEVEL_MAX);
		m_model_path = SimShip.GetModelPath(ship.ship_id, level);
		list.Add(m_model_path);

		list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship, PLAYER_TYPE.PLAYER));

		m_wave_stop_path = GetEffectPath("eff_shipwake01_map");
		m_wave_move_path = GetEffectPath("eff_shipwake_map");
		list.Add(m_wave_stop_path);
		list.Add(m_wave_move_path);

		return list;
	}
}
