/*
 * Holds one map area's definition (hubs, courses between them, story text, music, banner and up to
 * three scene objects to hide) plus its runtime state: whether it is open and the gold and food it
 * produces. The constructor or TextRead fills the definition, and TextWrite writes the same fields
 * in the same order. LoadBG instantiates the area's model and hides the named objects, which
 * EnableDisabledMapObject can later show again. LoadObjects builds a marker for each hub and a
 * route for each course. Open, CalcProductResources and SetBadge depend on the open flag, which
 * Clear resets along with every hub and course.
 */
using UnityEngine;

public class MapArea : IdRecord
{
	/// <summary>
	/// Hub ID that marks a terminal hub: LoadObjects creates no marker for it and records the
	/// course ending there as the terminate course.
	/// </summary>
	public const int TERMINATE_HUB_ID = 65535;
	
	private int m_id;
	private int m_title_id;
	private string m_model_name;
	private float m_width;
	private int m_hub_num;
	private MapHub[] m_hubs;
	private int m_course_num;
	private MapCourse[] m_courses;
	private MapCourse m_terminate_course;
	private string m_prologue;
	private string m_epilogue;
	private string m_bgm;
	private string m_banner;
	private int m_hero_id;

	private int m_product_gold;
	private int m_product_food;

	private bool m_is_open;
	/// <summary>
	/// Names come from the constructor or TextRead; the matching m_disable_object entries stay null
	/// until LoadBG finds a child with that name.
	/// </summary>
	private string[] m_disable_object_name = new string[3];
	private GameObject[] m_disable_object = new GameObject[3];

	/// <summary>
	/// Empty record meant to be filled by TextRead; until then the hub and course arrays are null,
	/// so Clear and the lookups must not run first.
	/// </summary>
	public MapArea() : base((IdKey)null)
	{
	}

	public MapArea(int id_, int title_id_, string model_name_, float width_,
		MapHub[] hubs_, MapCourse[] courses_,
		string prologue_, string epilogue_, string bgm_, 
		string disable_object1, string disable_object2, string disable_object3, string disable_object4,
		string banner_, int hero_id) : base(new IdKey(id_))
	{
		m_id = id_;
		m_title_id = title_id_;
		m_model_name = model_name_;
		m_width = width_;
		m_hubs = hubs_;
		// Counts are taken from the array lengths, so hubs_ and courses_ must be non-null.
		m_hub_num = m_hubs.Length;
		m_courses = courses_;
		m_course_num = m_courses.Length;
		m_prologue = prologue_;
		m_epilogue = epilogue_;
		m_bgm = bgm_;
		m_disable_object_name[0] = disable_object1;
		m_disable_object_name[1] = disable_object2;
		m_disable_object_name[2] = disable_object3;
		m_banner = banner_;
		m_hero_id = hero_id;
		m_is_open = false;
	}

	/// <summary>
	/// Resets production and the open flag, then each hub and course, leaving the loaded definition
	/// in place.
	/// </summary>
	public void Clear()
	{
		m_product_gold = 0;
		m_product_food = 0;
		m_is_open = false;
		foreach (MapHub hub in m_hubs)
		{
			hub.Clear();
		}
		foreach (MapCourse course in m_courses)
		{
			course.Clear();
		}
	}
	
	/// <summary>
	/// Field order defines the stream layout and must match TextRead exactly; hubs and courses are
	/// written as a count followed by each element.
	/// </summary>
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(m_id);
		tw.WriteInt32(m_title_id);
		tw.WriteString(m_model_name);
		tw.WriteFloat(m_width);
		tw.WriteInt32(m_hub_num);
		for (int i = 0; i < m_hub_num; i++)
		{
			m_hubs[i].TextWrite(tw);
		}
		tw.WriteInt32(m_course_num);
		for (int i = 0; i < m_course_num; i++)
		{
			m_courses[i].TextWrite(tw);
		}
		tw.WriteString(m_prologue);
		tw.WriteString(m_epilogue);
		tw.WriteString(m_bgm);
		tw.WriteString(m_disable_object_name[0]);
		tw.WriteString(m_disable_object_name[1]);
		tw.WriteString(m_disable_object_name[2]);
		tw.WriteString(m_banner);
		tw.WriteInt32(m_hero_id);
	}

	/// <summary>
	/// Builds fresh hub and course objects from the stream, replacing any earlier arrays and their
	/// runtime state; the open flag and production totals are not read and keep their current
	/// values.
	/// </summary>
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		m_id = tr.ReadInt32();
		m_title_id = tr.ReadInt32();
		m_model_name = tr.ReadString();
		m_width = tr.ReadFloat();
		m_hub_num = tr.ReadInt32();
		m_hubs = new MapHub[m_hub_num];
		for (int i = 0; i < m_hub_num; i++)
		{
			m_hubs[i] = new MapHub();
			m_hubs[i].TextRead(tr);
		}
		m_course_num = tr.ReadInt32();
		m_courses = new MapCourse[m_course_num];
		for (int i = 0; i < m_course_num; i++)
		{
			m_courses[i] = new MapCourse();
			m_courses[i].TextRead(tr);
		}
		m_prologue = tr.ReadString();
		m_epilogue = tr.ReadString();
		m_bgm = tr.ReadString();
		m_disable_object_name[0] = tr.ReadString();
		m_disable_object_name[1] = tr.ReadString();
		m_disable_object_name[2] = tr.ReadString();
		m_banner = tr.ReadString();
		m_hero_id = tr.ReadInt32();
	}

	public bool IsOpen() { return m_is_open; }
	/// <summary>
	/// An area whose model name is null or empty stays closed.
	/// </summary>
	public void Open() {
		if (!string.IsNullOrEmpty(m_model_name))
		{
			m_is_open = true;
		}
	}
	
	public float GetWidth() { return m_width; }
	public string GetTitle() { return DataTableManager.GetText(m_title_id); }
	public string GetBGM() { return m_bgm; }

	public MapHub GetHub(int index)
	{
		return m_hubs[index];
	}

	/// <summary>
	/// Linear search by hub ID; an unknown ID returns 0. For example, with hub IDs {10, 20}, a
	/// lookup of 30 returns index 0, so GetHubFromID gives the first hub rather than null.
	/// </summary>
	public int GetHubIndexFromID(int id)
	{
		for (int index = 0; index < m_hubs.Length; index++)
		{
			if (m_hubs[index].GetID() == id)
			{
				return index;
			}
		}
		return 0;
	}

	public MapHub GetHubFromID(int id)
	{
		return m_hubs[GetHubIndexFromID(id)];
	}
	
	public int GetHubsCount() { return m_hubs.Length; }

	public MapCourse GetCourse(int index) { return m_courses[index]; }
	public MapCourse[] GetCourses()
	{
		return m_courses;
	}
	/// <summary>
	/// Returns the first course that ends at end, is not active and whose start hub is active, or
	/// null if none matches; course.m_start is used directly as an index into the hubs array.
	/// </summary>
	public MapCourse GetCourseFromStartEnd(int end)
	{
		foreach (MapCourse course in m_courses)
		{
			if (course.m_end == end && !course.GetActive() && m_hubs[course.m_start].GetActive())
			{
				return course;
			}
		}
		return null;
	}
	
	public int GetCoursesCount() { return m_courses.Length; }
	public int GetId() { return m_id; }

	public string GetPrologue() { return m_prologue; }
	public string GetEpilogue() { return m_epilogue; }
	public string GetBanner() { return m_banner; }

	/// <summary>
	/// A closed area returns early and keeps its previous totals. Otherwise only active hubs are
	/// summed: two active hubs producing 10 and 5 gold give 15 gold.
	/// </summary>
	public void CalcProductResources()
	{
		if (!m_is_open)
			return;

		m_product_food = 0;
		m_product_gold = 0;
		foreach (MapHub hub in m_hubs)
		{
			if (hub.GetActive())
			{
				m_product_gold += hub.GetProductGold();
				m_product_food += hub.GetProductFood();
			}
		}
	}
	public void BadgeClear()
	{
		foreach (MapHub hub in m_hubs)
		{
			hub.ClearBadge();
		}
	}

	/// <summary>
	/// Marks only the active hubs of an open area, while BadgeClear clears every hub regardless of
	/// state.
	/// </summary>
	public void SetBadge()
	{
		if (!m_is_open)
			return;

		foreach (MapHub hub in m_hubs)
		{
			if (hub.GetActive())
			{
				hub.SetBadge();
			}
		}
	}

	
	public void SetTreasure(bool b)
	{
		foreach (MapHub hub in m_hubs)
		{
			hub.SetTreasure(b);
		}
	}

	public int GetProductGold() { return m_product_gold; }
	public int GetProductFood() { return m_product_food; }
	public int GetHeroId() { return m_hero_id; }

	/// <summary>
	/// id is 1-based: id 1 shows the object named by the first disable name. Nothing happens if
	/// LoadBG did not find that object.
	/// </summary>
	public void EnableDisabledMapObject(int id)
	{
		if (m_disable_object[id - 1] != null)
		{
			m_disable_object[id - 1].SetActive(true);
		}
	}

	/// <summary>
	/// Instantiates the area's model, hides and records any disable objects found among its
	/// children, and moves parent to x = xpos before attaching the model with a fixed offset, a 180
	/// degree Y rotation and unit scale. Returns the UIWidget on a child named "widget" if there is
	/// one, otherwise the first UIWidget in the model.
	/// </summary>
	public UIWidget LoadBG(Transform parent, float xpos)
	{
		GameObject map_obj = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/" + m_model_name + ".prefab") as GameObject;
		GameObject map_go = SceneManager.Instantiate(map_obj) as GameObject;

		for (int index = 0; index < m_disable_object_name.Length; index++)
		{
			if (string.IsNullOrEmpty(m_disable_object_name[index]) == false)
			{
				Transform disable_trans = map_go.transform.FindChild(m_disable_object_name[index]);
				if (disable_trans != null)
				{
					m_disable_object[index] = disable_trans.gameObject;
					m_disable_object[index].SetActive(false);
				}
			}
		}

		Transform map_transform = map_go.transform;
		parent.localPosition = new Vector3(xpos, 0.0f, 0.0f);
		map_transform.parent = parent;
		map_transform.localPosition = new Vector3(-1136.0f, 0.0f, 0.0f);
		map_transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		map_transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Transform widget = map_go.transform.FindChild("widget");
		if (widget != null) {
			return widget.gameObject.GetComponent<UIWidget>();
		} else {
			return map_go.GetComponentInChildren<UIWidget>();
		}
	}

	/// <summary>
	/// Every hub uses the shared 3D marker prefab plus a 2D icon chosen by its type in the server
	/// hub data. Each icon prefab is loaded at most once per call and reused for later hubs of the
	/// same type.
	/// </summary>
	public void LoadObjects(Transform parent, MapHub.OnClickDelegate on_click)
	{
		GameObject map_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_3d.prefab") as GameObject;
		GameObject main_map_obj = null;
		GameObject treasure_map_obj = null;
		GameObject treasure_gold_map_obj = null;
		GameObject treasure_gold_large_map_obj = null;

		for (int index = 0; index < m_hubs.Length; index++)
		{
			if( m_hubs[index].GetID() == TERMINATE_HUB_ID ){
				continue;
			}

			GameObject obj = null;
			SvMapHubData map_hub_data = BaseDataManager.GetMapHubData(m_id, m_hubs[index].GetID());
			MAP_HUB_TYPE type = (MAP_HUB_TYPE)map_hub_data.type;
			switch (type) {
			case MAP_HUB_TYPE.TREASURE:
				if (treasure_map_obj == null) {
					treasure_map_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_icon_2d.prefab") as GameObject;
				}
				obj = treasure_map_obj;
				break;
			case MAP_HUB_TYPE.TREASURE_GOLD:
				if (treasure_gold_map_obj == null) {
					treasure_gold_map_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_icon_2d.prefab") as GameObject;
				}
				obj = treasure_gold_map_obj;
				break;
			case MAP_HUB_TYPE.TREASURE_GOLD_LARGE:
				if (treasure_gold_large_map_obj == null) {
					treasure_gold_large_map_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_large_icon_2d.prefab") as GameObject;
				}
				obj = treasure_gold_large_map_obj;
				break;
			default:
				if (main_map_obj == null) {
					main_map_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_2d.prefab") as GameObject;
				}
				obj = main_map_obj;
				break;
			}
			m_hubs[index].Load(map_obj, obj, parent, m_id);
			m_hubs[index].SetOnClickDelegate(on_click);
		}

		// Every course gets a route. If several courses end at the terminal hub, the last one
		// becomes the terminate course.
		GameObject sea_route_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/map_ship_line_bezier") as GameObject;
		foreach ( MapCourse course in m_courses)
		{
			if( m_hubs[course.GetEndIndex()].GetID() == TERMINATE_HUB_ID )
			{
				m_terminate_course = course;
			}
			course.Load( sea_route_obj, parent);
		}
	}
	
	public void UpdatePosition()
	{
		foreach (MapHub hub in m_hubs)
		{
			hub.UpdatePosition();
		}
	}

	/// <summary>
	/// Null until LoadObjects finds a course that ends at the terminal hub.
	/// </summary>
	public MapCourse GetTerminateCourse()
	{
		return m_terminate_course;
	}
}
