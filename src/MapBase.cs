/*
 * Runs one map series: it builds the series' areas from data tables and the user's open-area
 * flags, lays out their backgrounds, objects, clouds and the ship, and then marks hubs, courses,
 * badges and "next" icons from the user's quest records. m_area must be filled, as SetAreaData
 * does, and m_map_main must be assigned before InitLoad, because loading walks m_area and reaches
 * the camera and UI through m_map_main. After a quest, the reward windows chain into ItemClosed,
 * which can start drawing up to three newly unlocked courses. The owner then steps that drawing
 * through CourseInit, DrawCourseProcess and DrawCourseEndCheck. Camera place, zoom and a pending
 * prologue are kept in PlayerPrefs under keys ending in the series number.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MapBase : MonoBehaviour
{
	/// <summary>
	/// Per-area roots, indexed like m_area. LoadArea parents backgrounds and objects under them,
	/// and course drawing and ship moves read their transforms.
	/// </summary>
	public GameObject[] m_map_object_root;
	/// <summary>
	/// Per-area parents for cloud instances, indexed like m_area; DestroyCloud removes every child
	/// of one of them.
	/// </summary>
	public GameObject[] m_cloud_object_root;
	public GameObject m_ui_prefab = null;

	[HideInInspector] public MapMain m_map_main = null;
	[HideInInspector] public MapShip m_map_ship = null;

	/// <summary>
	/// Areas in series order: m_area[i] is the table row for m_series.GetIds()[i]. Several methods
	/// treat an area id as index + 1 (GetNextAreaId, OpenFirstHub, ChangeAreaTitle,
	/// DrawCourseEndCheck).
	/// </summary>
	protected MapArea[] m_area = null;
	protected MapSeries m_series = null;
	protected GameObject m_map_cloud = null;
	protected GameObject m_map_cloud_open = null;
	/// <summary>
	/// Index into the current area's hubs, not a hub id; ids are turned into indexes with
	/// GetHubIndexFromID.
	/// </summary>
	protected int m_current_hub_index = 0;
	protected MapCourse m_current_course = null;
	protected int m_current_area_index = 0;
	/// <summary>
	/// Progress of the course line being drawn, from 0 to 1.
	/// </summary>
	protected float m_course_rate = 0;
	/// <summary>
	/// Which of the last quest's three cultivate ids (0 to 2) is being drawn as a course.
	/// </summary>
	protected int m_cultivate_step = 0;
	/// <summary>
	/// Sum of GetWidth over the open areas loaded so far; multiplied by 2272 it gives the next
	/// root's local x.
	/// </summary>
	protected float m_map_total_width = 0.0f;
	/// <summary>
	/// Count of open areas loaded by LoadArea. It also serves as the index of the next area to open
	/// and as the id of the last open area: with areas 1 and 2 open it is 2, so GetNextAreaId gives
	/// 3 and IsLastArea tests index 1.
	/// </summary>
	protected int m_area_open_step = 0;
	protected Animation m_area_open_animation;
	/// <summary>
	/// Area id whose prologue drama is still pending, or 0 when none; stored under "prologue_story"
	/// plus the series number.
	/// </summary>
	protected int m_prologue_story = 0;
	protected string m_current_bgm = string.Empty;
	/// <summary>
	/// When false, PlayAreaBGM does nothing; AreaMoveNextArea clears it and only SetAutoChangeBGM
	/// sets it again.
	/// </summary>
	protected bool m_auto_change_bgm = true;
	/// <summary>
	/// Series id for the table lookup and the suffix of every PlayerPrefs key, so each series keeps
	/// its own saved state; subclasses override it.
	/// </summary>
	protected virtual int m_map_series { get { return 1; } }

	/// <summary>
	/// Caller's callback from ItemDetailDialog; ItemClosed runs it once and clears it.
	/// </summary>
	private Action<WindowResponse.Reply> m_item_closed_delegate = null;
	
	public void InitLoad()
	{
		// The UI comes first so m_map_ui exists, and the clouds come before the areas because
		// LoadArea may call ArrangeCloud, which instantiates m_map_cloud. The total width is reset
		// so the first open area sits at x 0.
		m_current_hub_index = 0;
		LoadUI();
		LoadCloud();
		m_map_total_width = 0;
		for(int i = 0; i < m_area.Length; ++i)
		{
			LoadArea(i);
		}
		// Runs once all area backgrounds have been registered through AddWidgets in LoadArea.
		m_map_main.m_map_camera.CalculateWidgets();
		LoadMapShip();
		LoadEffect();
	}

	public void LoadCloud()
	{
		m_map_cloud = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/_m_right_cloud.prefab") as GameObject;
		m_map_cloud_open = ResourceLoader.Load("Assets/Download/Prefabs/Models/Map/_m_cloud_open.prefab") as GameObject;
	}

	public virtual void LoadEffect()
	{

	}

	private void InstantiateCloud(int area, GameObject prefab)
	{
		// Parents a new cloud under the given area's cloud root with a fixed local offset, a half
		// turn about Y and unit scale.
		GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
		Transform trans = obj.transform;
		trans.parent = m_cloud_object_root[area].transform;
		trans.localPosition = new Vector3(-1136, 0, 0);
		trans.localRotation = Quaternion.Euler(0, 180, 0);
		trans.localScale = new Vector3(1, 1, 1);
	}

	private void DestroyCloud(int area)
	{
		Transform trans = m_cloud_object_root[area].transform;
		// Destroying children here leaves childCount unchanged during the loop, because Unity
		// destroys objects at the end of the frame.
		for(int i = 0; i < trans.childCount; ++i)
		{
			Transform child = trans.GetChild(i);
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Removes the previous area's clouds and puts the closed-area cloud on this one, so the cloud
	/// follows the first closed area as areas open.
	/// </summary>
	public void ArrangeCloud(int area)
	{
		if(area != 0)
		{
			DestroyCloud(area - 1);
		}
		InstantiateCloud(area, m_map_cloud);
	}

	public void DestroyOpenCloud()
	{
		// OpenArea puts the opening cloud under root m_area_open_step - 1, the area it just
		// opened, so this takes it away. It needs at least one open area.
		DestroyCloud(m_area_open_step - 1);
	}

	public void LoadMapShip()
	{
		m_map_ship = new MapShip();
		m_map_ship.Load();
	}

	private void LoadUI()
	{
		UIManager.BeginGroup("map");
		GameObject map_ui_obj = UIManager.Create(m_ui_prefab, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);

		m_map_main.m_map_ui = map_ui_obj.GetComponent<MapUI>();
		m_map_main.m_map_ui.m_map_main = m_map_main;

		UIManager.EndGroup();
	}

	/// <summary>
	/// Destroys only the 2D hub icons; it skips null icons and does nothing if the areas were never
	/// set.
	/// </summary>
	public void DestroyHub()
	{
		if(m_area != null)
		{
			for(int a = 0; a < m_area.Length; ++a)
			{
				for(int h = 0; h < m_area[a].GetHubsCount(); ++h)
				{
					if(m_area[a].GetHub(h).m_gameobject_2d)
                    {
						GameObject.Destroy(m_area[a].GetHub(h).m_gameobject_2d);
					}
				}
			}
		}
	}

	public bool CheckBackFromRTS()
	{
		// One-shot check: the return flag is cleared, so a second call gives false until another
		// cleared battle sets it again.
		if(GameWork.s_map_start_data.m_is_battle_return && GameWork.s_map_start_data.m_is_battle_cleared)
		{
			GameWork.s_map_start_data.m_is_battle_return = false;
			return true;
		}
		return false;
	}

	public virtual void CheckIngameTutorial()
	{

	}

	public int GetJoinInHeroId()
	{
		// Any entry for the next area in Areas, true or false, yields 0. Otherwise the next area's
		// hero is returned, so that id must belong to the series.
		if(UserDataManager.Areas.ContainsKey(GetNextAreaId()))
		{
			return 0;
		}
		return GetArea(GetNextAreaId()).GetHeroId();
	}

	public int GetCurrentAreaId()
	{
		// Gives 0 before SetAreaData has built the areas.
		if(m_area == null)
		{
			return 0;
		}
		return m_area[m_current_area_index].GetId();
	}

	protected int GetNextAreaId()
	{
		return m_area_open_step + 1;//area_id起算のインデックス
	}
		
	protected MapArea GetArea(int id)
	{
		// Linear search by id that gives null when the id is not in the series. Most callers
		// dereference the result at once.
		for(int i = 0; i < m_area.Length; ++i)
		{
			if(m_area[i].GetId() == id)
			{
				return m_area[i];
			}
		}
		return null;
	}

	protected int GetAreaIDToIndex(int id)
	{
		for(int i = 0; i < m_area.Length; ++i)
		{
			if(m_area[i].GetId() == id)
			{
				return i;
			}
		}
		// An unknown id falls back to 0, the first area's index.
		return 0;
	}

	protected void CourseEnable(int area, int hub)
	{
		// A hub id of 0 means the cultivate slot is empty. The course found is the one whose start
		// or end is that hub's index.
		if(hub != 0)
		{
			MapCourse course = GetArea(area).GetCourseFromStartEnd(GetArea(area).GetHubIndexFromID(hub));
			if(course != null)
			{
				course.Enable();
			}
		}
	}

	protected void HubEnable(int area, int hub)
	{
		// A hub id of 0 means an empty cultivate slot, so nothing is enabled.
		if(hub != 0)
		{
			MapHub mapHub = GetArea(area).GetHubFromID(hub);
			mapHub.Enable();
		}
	}

	protected void HubInvisible(int area, int hub)
	{
		// A hub id of 0 means an empty cultivate slot and is skipped.
		if(hub != 0)
		{
			MapHub mapHub = GetArea(area).GetHubFromID(hub);
			mapHub.Invisible();
		}
	}

	protected void HubSetDisabledColor(int area, int hub)
	{
		// A hub id of 0 means an empty cultivate slot and is skipped.
		if(hub != 0)
		{
			MapHub mapHub = GetArea(area).GetHubFromID(hub);
			mapHub.SetDisabledColor();
		}
	}

	public bool IsHubEnable(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).GetActive();
	}

	public Vector3 GetHubPosition(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).m_gameobject_3d.transform.position;
	}

	public int GetAreaMax()
	{
		return m_area.Length;
	}

	public GameObject GetHubIconObject(int area_id, int hub_id)
	{
		return GetArea(area_id).GetHubFromID(hub_id).m_gameobject_2d;
	}

	public bool IsEpilogue(SvQuestData detail)
	{
		// With five areas in the series the bound is 4, so a cultivate_map_id of 5 counts as
		// epilogue and 4 does not.
		return detail.cultivate_map_id > (m_series.GetIds().Length - 1);
	}

	public virtual bool GetHubProductResourse()
	{
		return false;
	}

	public bool IsTresureIconPlaying()
	{	
		return m_area[m_current_area_index].GetHub(m_current_hub_index).IsTresureIconPlaying();
	}

	public bool IsLastArea()
	{
		// True when the current area is the last one opened, the index m_area_open_step - 1.
		return m_current_area_index == (m_area_open_step - 1);
	}

	public void SetAreaData()
	{
		// Reads any pending prologue area id, loads the series and builds m_area in id order.
		// Areas whose flag in Areas is true are then opened, and the subclass hook can enable
		// their first hub. An entry holding false leaves the area closed.
		m_prologue_story = PlayerPrefs.GetInt("prologue_story" + m_map_series, 0);
		m_series = DataTableManager.GetData<MapSeries>(m_map_series);
		m_area = new MapArea[m_series.GetIds().Length];
		for(int ii = 0; ii < m_area.Length; ++ii)
		{
			m_area[ii] = DataTableManager.GetData<MapArea>(m_series.GetIds()[ii]);
		}


		foreach(int i in m_series.GetIds())
		{
			if(UserDataManager.Areas.ContainsKey(i) && UserDataManager.Areas[i])
			{
				GetArea(i).Open();
				FirstHubEnable(i);
			}
		}

		if(!m_area[0].IsOpen())
		{

		}
	}

	/// <summary>
	/// Hook for subclasses that runs for each area opened in SetAreaData; it does nothing here.
	/// </summary>
	protected virtual void FirstHubEnable(int area)
	{
	}

	public void ClearAreaData()
	{
		// Clears every area's data and throws if m_area is still null.
		foreach(MapArea a in m_area)
		{
			a.Clear();
		}
	}

	/// <summary>
	/// Handles three cases. An open area gets its background at x = total width × 2272, its objects
	/// and click handler, then adds its width and bumps the open count. The closed area right after
	/// an open one has its root moved to that edge and gets a cloud. Other closed areas are left
	/// alone. Example: a first area of width 1 is placed at 0, then the closed second root moves to
	/// x 2272.
	/// </summary>
	private void LoadArea(int area_index)
	{
		if(area_index >= m_area.Length)
		{
			return;
		}

		if(m_area[area_index].IsOpen())
		{
			UIWidget bg = m_area[area_index].LoadBG(m_map_object_root[area_index].transform, m_map_total_width * 2272f);
			m_map_main.m_map_camera.AddWidgets(bg);
			m_area[area_index].LoadObjects(m_map_object_root[area_index].transform, OnClickMapButton);

			// The terminate course joins this area to the next one and is shown only when the next
			// area is open too.
			if(area_index < (m_area.Length - 1))
			{
				if(m_area[area_index + 1].IsOpen())
				{
					MapCourse course = m_area[area_index].GetTerminateCourse();
					if(course != null)
					{
						course.Enable();
					}
				}
			}
			m_map_total_width += m_area[area_index].GetWidth();
			m_area_open_step++;
		}
		else if(area_index != 0 && m_area[area_index - 1].IsOpen())
		{
			// The last area of the series gets neither a root move nor a cloud.
			if(area_index < (m_area.Length - 1))
			{
				m_map_object_root[area_index].transform.localPosition = new Vector3((m_map_total_width * 2272f), 0, 0);
				ArrangeCloud(area_index);
			}
		}
	}

	public void TresureIconDisable(SvQuestData detail)
	{
		MapHub hub = GetArea(detail.area_id).GetHubFromID(detail.position_id);
		// Only treasure hubs carry the icon, so other hub types are left unchanged.
		if(MapHub.IsTreasure(hub.GetHubType()))
		{
			hub.DisableTresureIcon();
		}
	}

	public void CheckMapState()
	{
		// Badges are cleared first because IncrementBadge adds up. Hubs run before courses, so a
		// "next" mark that CheckHubOpen clears can be set again by an uncleared quest in
		// CheckCourseOpen. CheckAreaState then recalculates the badges.
		foreach(MapArea ma in m_area)
		{
			ma.BadgeClear();
		}
		m_map_main.m_map_ui.SetAreaOpenButton(false, false);
		CheckHubOpen();
		CheckCourseOpen();
		CheckAreaState();
	}

	public void CheckAreaState()
	{
		foreach(MapArea ma in m_area)
		{
			// Recomputes each area's produced resources and then its badge.
			ma.CalcProductResources();
			ma.SetBadge();
		}
	}

	public MapSeries GetSeries()
	{
		return m_series;
	}

	private void CheckCourseOpen()
	{
		// For a cleared quest: hide its treasure icon, then enable its up to three cultivate
		// courses, the area-open button and any map object. The last quest played skips these
		// steps, because they are animated through CourseOpen. An uncleared quest adds to its
		// hub's badge, and types 1 and 9 also mark the hub as next.
		var listQuest = QuestUtil.GetUserQuestBySeries(m_series.GetIds());

		foreach(SvQuestAllData quest in listQuest)
		{
			SvQuestData detail = QuestUtil.GetBaseQuestByID(quest.quest_id);
			if(quest.is_cleared == 1)
			{
				TresureIconDisable(detail);
				if(QuestUtil.GetLastQuestId() == quest.quest_id)
				{
					continue;
				}
				CourseEnable(detail.area_id, detail.cultivate_id1);
				CourseEnable(detail.area_id, detail.cultivate_id2);
				CourseEnable(detail.area_id, detail.cultivate_id3);
				CheckAreaOpenButton(detail);
				if(detail.enable_map_object != 0)
				{
					GetArea(detail.area_id).EnableDisabledMapObject(detail.enable_map_object);
				}
			}
			else
			{
				IncrementBadge(detail);
				if(detail.type == 1 || detail.type == 9)
				{
					SetNextIcon(detail, true);
				}
			}
		}
	}

	private void IncrementBadge(SvQuestData detail)
	{
		MapHub hub = GetArea(detail.area_id).GetHubFromID(detail.position_id);
		hub.IncrementBadge();
	}

	private void SetNextIcon(SvQuestData detail, bool b)
	{
		MapHub hub = GetArea(detail.area_id).GetHubFromID(detail.position_id);
		hub.SetNext(b);
	}

	private void CheckAreaOpenButton(SvQuestData detail)
	{
		// Shows the button when the quest unlocks an area that is past the epilogue bound or whose
		// id has no entry in Areas yet. It never hides the button.
		if(detail.cultivate_map_id != 0)
		{
			bool b = true;
			bool is_eps = IsEpilogue(detail);

			if(!is_eps)
			{
				foreach(int a in m_series.GetIds())
				{
					if(UserDataManager.Areas.ContainsKey(a) && (detail.cultivate_map_id == a))
					{
						b = false;
					}
				}
			}

			if(b)
			{
				m_map_main.m_map_ui.SetAreaOpenButton(true, is_eps);
			}
		}
	}

	protected virtual void CheckHubOpen()
	{
		// A cleared type 9 quest greys out its hub. All cleared quests except the last one played
		// enable their cultivate hubs and clear the hub's "next" mark.
		var listQuest = QuestUtil.GetUserQuestBySeries(m_series.GetIds());

		foreach(SvQuestAllData quest in listQuest)
		{
			SvQuestData detail = QuestUtil.GetBaseQuestByID(quest.quest_id);
			if(quest.is_cleared == 1)
			{
				if(detail.type == 9)
				{
					HubSetDisabledColor(detail.area_id, detail.position_id);
				}

				if(QuestUtil.GetLastQuestId() == quest.quest_id)
				{
					continue;
				}
				HubEnable(detail.area_id, detail.cultivate_id1);
				HubEnable(detail.area_id, detail.cultivate_id2);
				HubEnable(detail.area_id, detail.cultivate_id3);
				SetNextIcon(detail, false);
			}
		}
	}

	public void OpenArea()
	{
		// Nothing opens once the open count reaches the id count minus one; with five areas that
		// is at 4 open areas.
		if(m_area_open_step >= m_series.GetIds().Length - 1)
		{
			return;
		}

		// The first LoadArea loads the newly opened area and raises m_area_open_step. The second
		// call, using the new value, places the following closed area and moves the cloud onto it.
		// The opening cloud then goes under the area just opened, and that area's id is saved as
		// the pending prologue.
		UserDataManager.Areas[m_area_open_step + 1] = true;
		m_area[m_area_open_step].Open();

		LoadArea(m_area_open_step);
		LoadArea(m_area_open_step);
		InstantiateCloud(m_area_open_step - 1, m_map_cloud_open);

		m_map_main.m_map_camera.CalculateWidgets();
		m_map_main.SetAreaOpenAnimationStart();
		m_prologue_story = m_area_open_step;
		PlayerPrefs.SetInt("prologue_story" + m_map_series, m_prologue_story);
	}

	public void OpenFirstHub()
	{
		// Needs a current index of 1 or more, since the course and ship move start from the
		// previous area.
		MapCourse course = m_area[m_current_area_index - 1].GetTerminateCourse();
		if(course != null)
		{
			course.Activate();
		}
		MapHub hub = m_area[m_current_area_index].GetHub(0);
		hub.Activate();
		// Area id is taken as index + 1, and hub id 1 as the area's first hub. Each quest there
		// adds one badge, and type 1 quests also set the "next" mark.
		var listQuest = QuestUtil.GetUserQuestsByAreaAndHub(m_current_area_index + 1, 1, false);
		foreach(SvQuestAllData quest in listQuest)
		{
			hub.IncrementBadge();
			SvQuestData detail = QuestUtil.GetBaseQuestByID(quest.quest_id);
			if(detail.type == 1)
			{
				hub.SetNext(true);
			}
		}
		hub.SetBadge();
		m_map_ship.MoveToHub(m_area[m_current_area_index],
							 m_area[m_current_area_index - 1],
							 hub.GetID(),
							 m_map_object_root[m_current_area_index].transform,
							 m_map_object_root[m_current_area_index - 1].transform,
							 false, null, 5f);
	}

	public void PlayAreaBGM()
	{
		if(!m_auto_change_bgm)
		{
			return;
		}
		// Uses the current area's track and records it in m_current_bgm.
		m_current_bgm = m_area[m_current_area_index].GetBGM();
		BgmManager.StartBGM(m_current_bgm);
	}

	public void SetAutoChangeBGM(bool b)
	{
		m_auto_change_bgm = b;
	}

	//*****************************************************
	// 報酬アイテムダイアログ
	//*****************************************************
	protected virtual void ItemClosed(WindowResponse.Reply rep)
	{
		// Runs the caller's callback if one was given, otherwise the default after-quest flow. It
		// then clears the callback so it fires only once.
		if(m_item_closed_delegate == null)
		{
			ItemGotDialogClosed(rep);
		}
		else
		{
			m_item_closed_delegate(rep);
		}
		m_item_closed_delegate = null;
		TutorialManager.RequestIngameTutorial_QuestEnd();
	}

	public void ItemDetailDialog(Action<WindowResponse.Reply> closed = null, bool treasure = false)
	{
		// The windows chain as ship window, then landmark window, then ItemClosed, with the
		// windows that have nothing to show skipped. Without battle result data, ItemClosed runs
		// at once with Accept.
		m_item_closed_delegate = closed;

		Action<WindowResponse.Reply> all_closed = ItemClosed;

		if(GameWork.s_btl_result_data == null || GameWork.s_btl_result_data.result_data == null)
		{
			all_closed(WindowResponse.Reply.Accept);
			return;
		}

		SeManager.PlayJingle("ME_03", false);

		if(GameWork.s_btl_result_data.result_data.win_ship_list != null && GameWork.s_btl_result_data.result_data.win_ship_list.Length > 0)
		{
			all_closed = ItemShipGotDialog;
		}
		else if(GameWork.s_btl_result_data.result_data.win_landmark != 0)
		{
			all_closed = ItemLandmarkGotDialog;
		}

		if(treasure)
		{
			SvItemData[] result_data = GameWork.s_btl_result_data.result_data.reward_list;
			long[] result_crew = GameWork.s_btl_result_data.result_data.crew_list;
			// Three fixed slots for gold, food and coin come first; reward entries of those
			// categories add to the slots, and the rest fill from index 3. Example: rewards [gold
			// 10, item X] give length 5, gold raised by 10, X at 3 and slot 4 null.
			SvItemData[] itemList = new SvItemData[(result_data == null ? 0 : result_data.Length) + 3];
			itemList[0] = new SvItemData();
			itemList[0].category = (int)CATEGORY.GOLD;
			itemList[0].num = GameWork.s_btl_result_data.result_data.win_gold;
			itemList[1] = new SvItemData();
			itemList[1].category = (int)CATEGORY.FOOD;
			itemList[1].num = GameWork.s_btl_result_data.result_data.win_food;
			itemList[2] = new SvItemData();
			itemList[2].category = (int)CATEGORY.COIN;
			itemList[2].num = GameWork.s_btl_result_data.result_data.win_cp;

			int idx = 0;
			if(result_data != null && result_data.Length > 0)
			{
				foreach(SvItemData item in result_data)
				{
					switch(item.category)
					{
						case (int)CATEGORY.GOLD:
							itemList[0].num += item.num;
							break;
						case (int)CATEGORY.FOOD:
							itemList[1].num += item.num;
							break;
						case (int)CATEGORY.COIN:
							itemList[2].num += item.num;
							break;
						default:
							itemList[3 + idx] = item;
							++idx;
							break;
					}
				}
			}

			// Null slots are skipped. The dialog shows when the counts sum to nonzero or crew
			// exist; otherwise the chain goes on with Accept.
			int item_num = 0;
			foreach(SvItemData item in itemList)
			{
				if(item != null)
				{
					item_num += item.num;
				}
			}
			if(item_num != 0 || (result_crew != null && result_crew.Length > 0))
			{
				ItemUtil.ShowItemGetDialog(itemList, result_crew, all_closed);
				return;
			}
			all_closed(WindowResponse.Reply.Accept);
		}
		else
		{
			// Non-treasure results go to the quest-clear screen, which is told whether the last
			// quest's area is a travel event area.
			bool tea = QuestUtil.IsTravelEventArea(QuestUtil.GetLastBaseQuest().area_id);

			MapQuestClearDirection.Open(	true,
											tea,
											GameWork.s_btl_result_data.result_data.win_gold,
											GameWork.s_btl_result_data.result_data.win_food,
											all_closed,
											Localization.Get("QUEST_CLEAR"),
											GameWork.s_btl_result_data.result_data.win_cp);
		}
	}

	private void ItemShipGotDialog(WindowResponse.Reply closed)
	{
		// After the ship window, the landmark window follows if a landmark was won.
		Action<WindowResponse.Reply> all_closed = ItemClosed;
		if(GameWork.s_btl_result_data.result_data.win_landmark != 0)
		{
			all_closed = ItemLandmarkGotDialog;
		}
		MapShipGotWindow.Open(GameWork.s_btl_result_data.result_data.win_ship_list, all_closed);
	}

	private void ItemLandmarkGotDialog(WindowResponse.Reply closed)
	{
		Action<WindowResponse.Reply> all_closed = ItemClosed;
		MapLandmarkGotWindow.Open(GameWork.s_btl_result_data.result_data.win_landmark, all_closed);
	}

	public void ItemGotDialogClosed(WindowResponse.Reply rep)
	{
		// After any next-quest introduction, one of two paths runs. If the last quest unlocks a
		// hub, course drawing starts from its first cultivate id. Otherwise the area-open button
		// shows for an unlocked area that has no entry in Areas, the treasure icon is hidden and
		// the map returns to normal.
		IntroductionNextQuest(() =>
			{
				if(QuestUtil.GetLastCultivateId(0) != 0)
				{
					m_cultivate_step = 0;
					// Sets the current area from the last quest's area id; an unknown id falls
					// back to index 0.
					m_current_area_index = GetAreaIDToIndex(QuestUtil.GetLastAreaId());

					CourseOpen(m_current_area_index, m_area[m_current_area_index].GetHubIndexFromID(QuestUtil.GetLastCultivateId(0)));
					PlayAreaBGM();
				}
				else
				{
					if(QuestUtil.GetLastBaseQuest().cultivate_map_id != 0 && !UserDataManager.Areas.ContainsKey(QuestUtil.GetLastBaseQuest().cultivate_map_id))
					{
						m_map_main.m_map_ui.SetAreaOpenButton(true, IsEpilogue(QuestUtil.GetLastBaseQuest()));
                    }
                    var baseQuest = QuestUtil.GetLastBaseQuest();
                    TresureIconDisable(baseQuest);
					SetNomalState();
				}
			});
	}

	private void IntroductionNextQuest(Action callback)
	{
		// Only type 4 quests look ahead. The first base quest whose activate_parameter equals the
		// last quest id is used, so with several matches the dictionary's order decides.
		SvQuestData detail = QuestUtil.GetLastBaseQuest();
		int open_quest_id = 0;
		if(detail.type == 4)
		{
			foreach(SvQuestData d in BaseDataManager.GetBaseData().questList.Values)
			{
				if(d.activate_parameter == detail.id)
				{
					open_quest_id = d.id;
					break;
				}
			}
		}

		if(open_quest_id > 0)
		{
			SvQuestData openQuest = QuestUtil.GetBaseQuestByID(open_quest_id);
			MapArea area = DataTableManager.GetData<MapArea>(openQuest.area_id);
			// A playable quest gets a yes/no dialog that jumps to it on accept; otherwise a notice
			// is shown. Each branch runs the callback after its dialog closes, and the callback
			// runs at once when no quest was found.
			if(QuestUtil.CanPlayQuest(open_quest_id))
			{
				UIDialogData data = new UIDialogData(Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_TITLE"),
														string.Format(Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_CONTEXT"), area.GetTitle(), openQuest.title_text),
														DialogBase.Type.NoYes,
														Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_GO"),
														Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_NO"));
				Action<WindowResponse.Reply> confim_closed = (rep) =>
				{
					if(rep == WindowResponse.Reply.Accept)
					{
						QuestUtil.JumpQuestMap(open_quest_id, false, DIALOG_KIND.NONE);
					}
					callback();
				};
				DialogMessage.Open(data, null, confim_closed);
			}
			else
			{
				UIDialogData data = new UIDialogData(Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_TITLE"),
														Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_NOT_OPEN"),
														DialogBase.Type.Confirm,
														Localization.Get("INTRODUCTION_NEXT_AWAKENING_QUEST_OK"),
														null);
				Action<WindowResponse.Reply> confim_closed = (rep) =>
				{
					callback();
				};
				DialogMessage.Open(data, null, confim_closed);
			}
		}
		else
		{
			callback();
		}
	}

	private void CourseOpen(int area_index, int hub_index)
	{
		// Drawing starts only for a course that exists and is not yet active; otherwise the map
		// returns to the normal state.
		m_current_course = m_area[area_index].GetCourseFromStartEnd(hub_index);
		if(m_current_course != null && !m_current_course.GetActive())
		{
			m_current_area_index = area_index;
			m_current_hub_index = hub_index;
			m_course_rate = 0;
			m_map_main.SetDrawCourseInit();
		}
		else
		{
			SetNomalState();
		}
	}

	public void CourseInit()
	{
		// Touch stays locked until DrawCourseEndCheck finds no further course to draw.
		UIManager.LockTouch();
		m_current_course.EnableLine();
		m_current_course.SetLineRate(m_course_rate);
	}

	public bool DrawCourseProcess()
	{
		// Adds deltaTime / 3 each frame, so a course takes about three seconds; at 60 fps each
		// frame adds about 0.0056. Returns true once the rate reaches 1, after saving the camera.
		m_course_rate += Time.deltaTime / 3f;
		if(m_course_rate >= 1)
		{
			SaveCameraPosition();
			return true;
		}
		m_current_course.SetLineRate(m_course_rate);
		Vector2 course_end = m_current_course.GetLineEnd();
		// The line end is 2D in the area's plane, so its y becomes world z, offset by the area
		// root's position.
		Vector3 main_camera_pos = new Vector3(course_end.x, 0.0f, course_end.y);
		SetCameraPosition(m_map_object_root[m_current_area_index].transform.position + main_camera_pos);
		return false;
	}

	/// <summary>
	/// Finishes the line, opens its hub and course and enables any map object. It then moves to the
	/// next cultivate id. If one exists, another course starts and false is returned; otherwise
	/// touch unlocks and true is returned.
	/// </summary>
	public bool DrawCourseEndCheck()
	{
		//ライン終了演出
		m_course_rate = 0;
		m_current_course.SetLineRate(1);

		m_area[m_current_area_index].GetHub(m_current_hub_index).Activate();//HUBを開く

		m_current_course.Activate();


		SvQuestData detail = QuestUtil.GetLastBaseQuest();
		if(detail.enable_map_object != 0)
		{
			m_area[m_current_area_index].EnableDisabledMapObject(detail.enable_map_object);
		}

		m_cultivate_step++;
		if(m_cultivate_step < 3 && QuestUtil.GetLastCultivateId(m_cultivate_step) != 0)
		{
			// The area index is the last area id minus 1, while the hub index is looked up in the
			// current area.
			CourseOpen(QuestUtil.GetLastAreaId() - 1, m_area[m_current_area_index].GetHubIndexFromID(QuestUtil.GetLastCultivateId(m_cultivate_step)));

			return false;
		}
		else
		{
			UIManager.UnlockTouch();
		}
		return true;
	}

	public virtual bool GetUserQuest(int area_id, int hub_id)
	{
		// Subclasses may add quests to the list before the empty check. An empty list returns
		// false and opens nothing.
		var listQuest = QuestUtil.GetUserQuestsByAreaAndHub(area_id, hub_id, false);

		GetUserQuestAdditve(area_id, hub_id, listQuest);

		if(listQuest.Count == 0)
		{
			return false;
		}

		listQuest.Sort(QuestListSort);

		m_map_main.m_map_quest_list.SetQuestList(listQuest.ToArray());
		m_map_main.m_map_quest_list.Open();
		return true;
	}

	protected virtual int QuestListSort(SvQuestAllData a, SvQuestAllData b)
	{
		// Quests with a user record come first, then those with the higher is_new value. Uncleared
		// come before cleared, then lower type, then lower id. Example: a new uncleared quest
		// sorts before an old cleared one.
		int a_id = (QuestUtil.GetUserQuestByID(a.quest_id) != null ? 1 : 0);
		int b_id = (QuestUtil.GetUserQuestByID(b.quest_id) != null ? 1 : 0);


		if(a_id == b_id)
		{
			if(a.is_new == b.is_new)
			{
				if(a.is_cleared == b.is_cleared)
				{
					SvQuestData a_base = QuestUtil.GetBaseQuestByID(a.quest_id);
					SvQuestData b_base = QuestUtil.GetBaseQuestByID(b.quest_id);
					if(a_base.type == b_base.type)
					{
						return a.quest_id - b.quest_id;
					}
					return a_base.type - b_base.type;
				}
				return a.is_cleared - b.is_cleared;
			}
			return b.is_new - a.is_new;
		}
		return (b_id - a_id);
	}

	protected virtual void GetUserQuestAdditve(int area_id, int hub_id, List<SvQuestAllData> quests)
	{

	}

	public string GetPrologueDrama()
	{
		// m_prologue_story is an area id, so the index is one less; it must be nonzero here.
		return m_area[m_prologue_story - 1].GetPrologue();
	}

	public void FinishPrologueDrama()
	{
		PlayAreaBGM();
		// The pending prologue is cleared and saved before the click, so OnClickMapButton opens
		// hub 1 of that area instead of starting the drama again.
		int hub_id = m_prologue_story;
		m_prologue_story = 0;
		PlayerPrefs.SetInt("prologue_story" + m_map_series, m_prologue_story);
		OnClickMapButton(hub_id, 1);
	}

	public string GetEpilogueDrama()
	{
		// Epilogue of the last area opened.
		return m_area[m_area_open_step - 1].GetEpilogue();
	}

	public void FinishEpilogueDrama()
	{
		// Once the open count reaches the limit for this series, the coming-soon animation plays
		// with the area music. Otherwise the music stops and the owner asks for the next area id
		// to open.
		if(m_area_open_step >= QuestUtil.GetLimitArea(m_series.GetIds()))
		{
			PlayAreaBGM();
			StartToBeContinued();
		}
		else
		{
			BgmManager.StopBGM();
			m_map_main.m_map_communication.OpenArea(m_area_open_step + 1);
		}
	}

	private void StartToBeContinued()
	{
		UIManager.BeginGroup("tobe_continue");
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/anim_coming_soon.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_area_open_animation = obj.GetComponent<Animation>();
		UIManager.EndGroup();
	}

	public void StartAreaOpenAnimation()
	{
		UIManager.BeginGroup("area_open");
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/next_area_open.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_area_open_animation = obj.GetComponent<Animation>();
		MapOpenAnimation open_ani = obj.GetComponent<MapOpenAnimation>();
		// The title is that of the newest open area, and the number shown is the open count.
		open_ani.SetAreaName(m_area[m_area_open_step - 1].GetTitle(), m_area_open_step);
		UIManager.EndGroup();
	}

	public bool IsPlayingStartAreaAnimation()
	{
		// Needs m_area_open_step's animation to exist, as created by StartAreaOpenAnimation or
		// StartToBeContinued.
		return m_area_open_animation.IsPlaying("AreaOpen");
	}

	public void ClearStartAreaAnimation()
	{
		UIManager.ClearGroup("area_open");
	}

	public void AreaMoveNextArea()
	{
		// Turns automatic music off, makes the newest area's first hub current and saves it, then
		// scrolls the camera to that area over 3 seconds.
		SeManager.PlayJingle("ME_04", false);
		m_current_bgm = string.Empty;
		SetAutoChangeBGM(false);
		m_current_area_index = m_area_open_step - 1;
		m_current_hub_index = 0;
		SaveCameraPosition();
		m_map_main.m_map_camera.SetMapBlock(m_current_area_index, 3f);
		m_area[m_current_area_index].SetTreasure(false);
	}

	public void SetTreasure()
	{
		m_area[m_current_area_index].SetTreasure(true);
	}

	public void LookAtHub(int area_id, int hub_id, Vector3 offset)
	{
		Vector3 look_at = GetArea(area_id).GetHubFromID(hub_id).m_gameobject_3d.transform.position;
		look_at += offset;
		m_map_main.m_map_camera.MoveHorizontal(	look_at,
													m_map_main.m_map_camera.gameObject.transform.rotation,
													m_map_main.m_map_camera.m_min_camera_size,
													0.2f,
													UITweener.Method.EaseInOut);
	}

	private void SaveCameraPosition()
	{
		// Clamps the area index to the last index, then saves area index, hub index and zoom under
		// this series' keys.
		if(m_current_area_index > m_series.GetIds().Length - 1)
		{
			m_current_area_index = m_series.GetIds().Length - 1;
		}
		PlayerPrefs.SetInt("MAP_LAST_AREA_ID" + m_map_series, m_current_area_index);
		PlayerPrefs.SetInt("MAP_LAST_HUB_ID" + m_map_series, m_current_hub_index);
		PlayerPrefs.SetFloat("MAP_SIZE" + m_map_series, m_map_main.m_map_camera.camera.orthographicSize);
	}

	public void SetInitCameraPosition()
	{
		// A requested quest gives an area id, turned into an index, plus an optional hub;
		// otherwise the saved place and zoom are used. The index is clamped, and an inactive hub
		// falls back to the first hub of the first area.
		if(GameWork.s_map_start_data.m_is_open_quest)
		{
			m_current_area_index = GameWork.s_map_start_data.m_open_quest_area - 1;
            if(GameWork.s_map_start_data.m_open_quest_hub != 0 && m_current_area_index < m_area.Length)
            {
				m_current_hub_index = m_area[m_current_area_index].GetHubIndexFromID(GameWork.s_map_start_data.m_open_quest_hub);
			}
			else
			{
				m_current_hub_index = 0;
			}
		}
		else
		{
			m_current_area_index = PlayerPrefs.GetInt("MAP_LAST_AREA_ID" + m_map_series, 0);
			m_current_hub_index = PlayerPrefs.GetInt("MAP_LAST_HUB_ID" + m_map_series, 0);

			m_map_main.m_map_camera.camera.orthographicSize = PlayerPrefs.GetFloat("MAP_SIZE" + m_map_series, m_map_main.m_map_camera.m_init_camera_size);
		}

		if(m_current_area_index > m_series.GetIds().Length - 1)
		{
			m_current_area_index = m_series.GetIds().Length - 1;
		}
		ChangeAreaTitle(m_current_area_index);

		if(!m_area[m_current_area_index].GetHub(m_current_hub_index).GetActive())
		{
			m_current_area_index = 0;
			m_current_hub_index = 0;
		}

		Vector3 init_pos = m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position;
		SetCameraPosition(init_pos);
		// The ship is placed at once, with no previous area.
		m_map_ship.MoveToHub(m_area[m_current_area_index],
							 null,
							 m_area[m_current_area_index].GetHub(m_current_hub_index).GetID(),
							 m_map_object_root[m_current_area_index].transform,
							 null,
							 true, null, 5f);
		UpdateHubPosition(true);
		// A requested hub is opened through OnClickMapButton and the request flag is left set;
		// without a hub the flag is cleared.
		if(GameWork.s_map_start_data.m_is_open_quest)
        {
            if (GameWork.s_map_start_data.m_open_quest_hub != 0)
			{
				OnClickMapButton(GameWork.s_map_start_data.m_open_quest_area, GameWork.s_map_start_data.m_open_quest_hub);
				return;
			}
			else
			{
				GameWork.s_map_start_data.m_is_open_quest = false;
			}
		}
	}

	public void SetNextStartCameraPosition()
	{
		// Eases the camera to the current hub over 3 seconds at the present zoom.
		Vector3 init_pos = m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position;
		m_map_main.m_map_camera.MoveHorizontal(	init_pos,
													m_map_main.m_map_camera.gameObject.transform.rotation,
													m_map_main.m_map_camera.m_camera.orthographicSize,
													3f,
													UITweener.Method.EaseOut);
	}

	public void SetCameraPosition(Vector3 pos, bool smooth = false)
	{
		// Smooth mode eases over 0.2 seconds at the present zoom; otherwise the camera jumps.
		if(smooth)
		{
			m_map_main.m_map_camera.MoveHorizontal(	pos,
														m_map_main.m_map_camera.gameObject.transform.rotation,
														m_map_main.m_map_camera.m_camera.orthographicSize,
														0.2f,
														UITweener.Method.EaseOut);
		}
		else
		{
			m_map_main.m_map_camera.SetPosition(pos);
		}
	}

	public void AreaMove(int area)
	{
		m_map_main.m_map_camera.SetMapBlock(area, 0.2f);
	}

	public void ChangeAreaTitle(int area_index)
	{
		// Sets the current area as a side effect. Completion is asked for the area id, index + 1.
		m_current_area_index = area_index;
		m_map_main.m_map_ui.SetAreaTitle(m_area[area_index].GetTitle(),	QuestUtil.IsAreaComplete(area_index + 1));
	}

	public void OpenAreaSelectWindow()
	{
		MapAreaSelectWindow win = null;
		// The callback uses win, which is assigned from Open's return value. It closes the window
		// and moves the camera to the chosen index.
		win = MapAreaSelectWindow.Open(m_area,
		   (rep, index) =>
		   {
			   win.Close();
			   AreaMove(index);
		   },
		   null,
		   null);
	}

	public virtual void OnClickMapButton(int area_id, int hub_id)
	{
		// Clicks are ignored while the main procedure runs. Hub 1 of the area with a pending
		// prologue starts the drama instead.
		if(m_map_main.IsProcExec())
		{
			return;
		}

		if(area_id == m_prologue_story && hub_id == 1)
		{
			m_map_main.SetDramaStartPrologue();
			return;
		}
		m_current_area_index = GetAreaIDToIndex(area_id);
		m_current_hub_index = GetArea(area_id).GetHubIndexFromID(hub_id);

		// A treasure hub centres the camera and locks touch, then sails the ship over 3 seconds.
		// On arrival it unlocks touch, opens the icon and asks for the treasure quest. Area id - 1
		// gives no previous area for the first area.
		if(MapHub.IsTreasure(GetArea(area_id).GetHub(m_current_hub_index).GetHubType()))
		{
			SetCameraPosition(m_area[m_current_area_index].GetHub(m_current_hub_index).m_gameobject_3d.transform.position, true);
			UIManager.LockTouch();
			MapArea prev_area = GetArea(area_id - 1);
			m_map_ship.MoveToHub(GetArea(area_id),
								 prev_area,
								 hub_id,
								 m_map_object_root[GetAreaIDToIndex(area_id)].transform,
								 (prev_area == null) ? null : m_map_object_root[GetAreaIDToIndex(area_id - 1)].transform,
								 false,
								 delegate()
			{
				UIManager.UnlockTouch();
				GetArea(area_id).GetHub(m_current_hub_index).TresureIconOpen();
				m_map_main.m_map_communication.TresureQuest(area_id, hub_id);
			},
								 3f);
		}
		else
		{
			// Other hubs move the ship and camera only when a quest list was opened. The camera is
			// offset by half the aspect so the hub clears the list.
			if(GetUserQuest(area_id, hub_id))
			{
				MapArea prev_area = GetArea(area_id - 1);
				m_map_ship.MoveToHub(GetArea(area_id),
									 prev_area,
									 hub_id,
									 m_map_object_root[GetAreaIDToIndex(area_id)].transform,
									 (prev_area == null) ? null : m_map_object_root[GetAreaIDToIndex(area_id - 1)].transform,
									 false, null, 5f);
				LookAtHub(area_id, hub_id, new Vector3(m_map_main.m_map_camera.GetAspect() / 2.0f, 0, 0));
				SaveCameraPosition();
			}
		}
	}

	public void UpdateHubPosition(bool all = false)
	{
		if(m_area != null)
		{
			// Updates every area's positions and does nothing before SetAreaData.
			for(int i = 0; i < m_area.Length; ++i)
			{
				m_area[i].UpdatePosition();
			}
		}
	}

	public void SetNomalState()
	{
		// Clears the last-quest record that CheckHubOpen, CheckCourseOpen and the course drawing
		// read, ends the main procedure and restarts the area music.
		QuestUtil.ClearLastQuest();
		m_map_main.SetProcNull();
		PlayAreaBGM();
	}
}
