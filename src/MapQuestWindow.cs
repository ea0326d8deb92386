/*
 * Builds the quest list dialog. Open creates the window prefab anchored top-right, replaces the
 * no-op open and close callbacks when given, and calls Set before showing the window. Set builds
 * one QuestCell per quest and then binds each cell's start button to MapQuestInfo. The binding
 * must come after CreateCell, because Initialize hooks the button array that CreateCell fills. A
 * start click is mapped back to its cell position and reported as StartRTS with that index.
 * Closing fires eventClosed with m_reply and destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapQuestWindowResponse
{
	/// <summary>
	/// No-op defaults let OnOpend and OnClosed invoke both events without null checks when Open
	/// receives null callbacks.
	/// </summary>
	public Action eventOpend = delegate
	{
	};

	public Action<Reply> eventClosed = delegate
	{
	};

	public enum Reply
	{
		Close,
		StartRTS,
		ItemDetail
	}
}

public class MapQuestWindow : WindowContentBase
{
	protected MapQuestWindowResponse m_response = new MapQuestWindowResponse();

	protected MapQuestWindowResponse.Reply m_reply;

	public MapQuestInfo map_quest_info;

	/// <summary>
	/// Base for detail handlers that report a reply together with a cell index through eventReply.
	/// </summary>
	public abstract class MapQuestWindowDetail
	{
		protected Action<MapQuestWindowResponse.Reply, int> eventReply;

		public abstract void Initialize(Action<MapQuestWindowResponse.Reply, int> callback);

		protected abstract void OnClicked(GameObject go);
	}

	[Serializable]
	public class MapQuestInfo : MapQuestWindowDetail
	{
		public UIEventListener[] m_button_start;

		public override void Initialize(Action<MapQuestWindowResponse.Reply, int> callback)
		{
			eventReply = callback;

			foreach(UIEventListener it in m_button_start)
			{
				it.onClick = OnClicked;
			}
		}

		/// <summary>
		/// Finds the clicked button by comparing instance ids. cnt advances for every button, so
		/// the reported index is the array position; for example, the third button reports 2.
		/// </summary>
		protected override void OnClicked(GameObject go)
		{

			int cnt = 0;
			foreach (UIEventListener it in m_button_start)
			{
				if (go.GetInstanceID() == it.gameObject.GetInstanceID())
				{
					SeManager.PlaySelect();
					
					eventReply(MapQuestWindowResponse.Reply.StartRTS, cnt);
				}
				++cnt;
			}
		}
	}

	public GameObject m_scroll_list;
	public List<QuestCell> m_quest_cell;

	private void CreateCell(SvQuestAllData[] quest_list, Action<string> cell_open)
	{
		int cell_num = quest_list.Length;
		// The button array is sized to the quest count, and each slot is filled at its quest's
		// index, which keeps click indices aligned with quest_list.
		map_quest_info.m_button_start = new UIEventListener[cell_num];


		Transform parent = m_scroll_list.transform;
		GameObject base_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/quest_cell.prefab") as GameObject;

		// The first cell sits at local y 218 and each later one 160 lower, giving 218, 58, -102
		// and so on.
		float cell_pos_y = 218;
		Transform anchor = null;

		m_quest_cell = new List<QuestCell>(); 

		for (int i = 0; i < cell_num; ++i)
		{
			GameObject cell = SceneManager.Instantiate(base_cell_prefab) as GameObject;
			Transform cell_trans = cell.transform;
			cell_trans.parent = parent;
			cell_trans.localPosition = new Vector3(0, cell_pos_y, 0);
			cell_trans.localScale = new Vector3(1f, 1f, 1f);

			QuestCell quest_cell = cell.GetComponent<QuestCell>();
			// Each cell is anchored to the previous cell's m_next_anchor; the first cell gets
			// null.
			quest_cell.SetAnchor(anchor);
			anchor = quest_cell.m_next_anchor;

			SvQuestAllData sv_quest = quest_list[i];
			SvQuestData sv_base_quest = QuestUtil.GetBaseQuestByID(quest_list[i].quest_id);
			bool user_quest_exist = QuestUtil.GetUserQuestByID(quest_list[i].quest_id) != null;

			// The start button is active only when the user has this quest. A locked quest with
			// non-empty serif text is also shown as disabled with that text.
			quest_cell.SetButtonActive(user_quest_exist);

			if (!user_quest_exist && !string.IsNullOrEmpty(sv_base_quest.serif_text))
			{
				quest_cell.SetDisable(sv_base_quest.serif_text);
			}
			quest_cell.SetBG(sv_base_quest.type,sv_base_quest.id);

			quest_cell.SetTitleAndDetail(sv_base_quest.title_text, sv_base_quest.detail_text, sv_base_quest.serif_text, sv_base_quest.achive_condition, quest_list[i].general_text);
			quest_cell.SetBadge(sv_quest.is_new == 1, false, sv_quest.is_cleared == 1);

			quest_cell.SetMedals(sv_quest.best_point);

			// With a win ship list, kind 4 and the list are shown only until the quest is cleared.
			// Otherwise the single special item is wrapped in a one-element array with its own
			// kind.
			if (sv_base_quest.win_ship_list != null && sv_base_quest.win_ship_list.Length > 0)
			{
				// クリアしたことがあるか
				if (sv_quest.is_cleared == 1)
				{
					quest_cell.SetItemIcon(0, null);
				}
				else
				{
					// クリアしていないのでアイコン表示
					quest_cell.SetItemIcon(4, sv_base_quest.win_ship_list);
				}
			}
			else
			{
				int[] arr = new int[1];
				arr[0] = sv_base_quest.win_sp_item_id;
				quest_cell.SetItemIcon(sv_base_quest.win_sp_item_kind, arr);
			}

			quest_cell.SetCultivate(sv_base_quest.cultivate_id1 != 0 || sv_base_quest.cultivate_map_id != 0);
			quest_cell.SetExpendStamina(sv_base_quest.stamina_cost, sv_base_quest.area_id);
			quest_cell.SetPotentialNum(sv_base_quest.potential);

			quest_cell.SetResouce(sv_base_quest.win_gold, sv_base_quest.win_food,
				sv_base_quest.gold_ship_num, sv_base_quest.food_ship_num, sv_base_quest.win_gem,
				sv_quest.is_cleared == 0 ? sv_base_quest.win_ship : 0);
			quest_cell.SetMaxSortie(sv_base_quest.max_sortie);
			quest_cell.SetDropItemList(sv_base_quest.reward_list);
			quest_cell.SetFriendShare(
				sv_base_quest.type == (int)QuestType.FRIEND,
				TimeUtil.GetDateTime(quest_list[i].expiration_time, true));
			quest_cell.SetCellOpenDelegate(cell_open);


			// The quest requested in the start data is opened once, and the flag is cleared so
			// later cells do not reopen it.
			if(GameWork.s_map_start_data.m_is_open_quest && GameWork.s_map_start_data.m_open_quest_id == sv_base_quest.id)
			{
				quest_cell.Open();
				GameWork.s_map_start_data.m_is_open_quest = false;
			}

			m_quest_cell.Add(quest_cell);

			map_quest_info.m_button_start[i] = quest_cell.m_button_start.GetComponent<UIEventListener>();
			cell_pos_y -= 160;
		}
		// The flag is cleared even if no cell matched, so an unmatched request does not carry over
		// to a later list.
		GameWork.s_map_start_data.m_is_open_quest = false;
	}

	public void Set(SvQuestAllData[] quest_list, Action<MapQuestWindowResponse.Reply, int> selected, Action<string> cell_open)
	{
		MapQuestWindowDetail detail = map_quest_info as MapQuestWindowDetail;

		CreateCell(quest_list, cell_open);

		detail.Initialize(selected);
	}

	protected override void OnOpend()
	{
		base.OnOpend();

		m_response.eventOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		// m_reply is passed as stored on this window; it starts as the enum default, Close.
		m_response.eventClosed(m_reply);

		DestroyWindow();
	}

	public static MapQuestWindow Open(SvQuestAllData[] quest_list, Action<MapQuestWindowResponse.Reply, int> selected , Action<string> cell_open, Action opend, Action<MapQuestWindowResponse.Reply> closed)
	{
		MapQuestWindow win = WindowBase.Create<MapQuestWindow>("Assets/Resources/Prefabs/Interfaces/Map/map_quest_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.TopRight);

		if (opend != null)
		{
			win.m_response.eventOpend = opend;
		}

		if (closed != null)
		{
			win.m_response.eventClosed = closed;
		}

		win.Set(quest_list, selected, cell_open);

		// The window is shown only after Set, so the cells and button bindings exist when it
		// appears.
		win.Open();

		return win;
	}
};
