/*
 * Builds a scrollable list of the player's crew that are not assigned to a hero, and tracks which
 * entries are selected. ListCrew wraps each such crew record in a CrewListIcon entry, sorts the
 * entries and tells the dynamic scroll how many rows exist. ScrollInEvent binds a reused CrewIcon
 * to an entry as its row appears, and ScrollOutEvent unbinds it. Because of this, the entry holds
 * the selection mode, number and frame, and its setters pass them to the icon only while one is
 * bound. A click goes from the icon to OnIconClicked, then to the entry's eventClicked and
 * OnCrewClicked, which updates CrewSelectOption and then calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrewSettingCrewList : MonoBehaviour
{
	[SerializeField] CrewSelectOption m_select_opt;

	[SerializeField]
	private UIScrollView m_scroll;

	[SerializeField]
	private UIDynamicContent m_dynamic_scroll;

	private System.Action<CrewListIcon> IconClicked;

	private List<CrewListIcon> m_crews = null;

	private SortListCrew m_sort_list;

	private int m_sort_condition;

	public List<CrewListIcon> Crews
	{
		get { return m_crews; }
	}

	public CrewSelectOption SelectOpt
	{
		get { return m_select_opt; }
	}

	private void Awake()
	{
		// OnAwake must come first, because Initialize clears the list that OnAwake creates.
		m_select_opt.OnAwake();
		Initialize();
	}

	public void Initialize()
	{
		m_select_opt.Initialize();
	}

	private void RemoveItem(CrewIcon icon)
	{
		icon.SelectedNum = 0;
		icon.gameObject.SetActive(false);
		icon.transform.parent = m_scroll.transform;
	}

	public void Setup(System.Action<CrewListIcon> icon_clicked = null)
	{
		Initialize();
		ListCrew();
		// Setup always starts in single-select mode with a maximum of 1; ChangeSelectMax switches
		// to multi-select.
		m_select_opt.SetSelectOpt(m_crews, 1);
		// A null argument keeps any callback set earlier instead of clearing it.
		if (icon_clicked != null) IconClicked = icon_clicked;
	}

	public void ResetCrewList()
	{
		Initialize();
		ListCrew();
	}

	private void ListCrew()
	{
		m_crews = new List<CrewListIcon>();

		foreach (var crew in UserDataManager.Crews.Values)
		{
			// A nonzero user_hero_id means the crew is assigned to a hero, so only unassigned crew
			// are listed.
			if (crew.user_hero_id != 0) continue;

			CrewListIcon c = new CrewListIcon();
			c.UserData = crew;
			c.eventClicked = OnCrewClicked;
			m_crews.Add(c);
		}

		// Sorting with the stored m_sort_condition keeps the last chosen order when the list is
		// rebuilt.
		m_sort_list = new SortListCrew();
		m_dynamic_scroll.Initialize(m_crews.Count, ScrollInEvent, ScrollOutEvent);
		Sort(m_sort_condition);
	}

	private void ScrollInEvent(int index, Transform parent)
	{
		// The binding is cleared first, so if the row holds no CrewIcon the entry stays unbound
		// and its setters leave the icon alone.
		m_crews[index].icon = null;
		if (parent.childCount > 0) {
			CrewIcon icon = parent.GetComponent<CrewIcon>();
			if (icon != null) {
				// A reused icon may still show another crew, so all of the entry's state is copied
				// onto it.
				icon.SetCrew(m_crews[index].UserData, true);
				icon.SelectMode = m_crews[index].SelectMode;
				icon.SelectedNum = m_crews[index].SelectedNum;
				icon.SetSelectFrame(m_crews[index].SelectedFrame);
				icon.eventClicked = OnIconClicked;
				m_crews[index].icon = icon;
			}
		}
	}

	private void ScrollOutEvent(int index, Transform parent)
	{
		// Unbinding stops the entry's setters from writing to an icon that the scroll may now use
		// for another row.
		m_crews[index].icon = null;
	}

	public void ChangeSelectMax(bool is_max)
	{
		if (is_max){
			// The multi-select limit is the CREW_SELLING_MAX define value cast to int.
			// OnClearClicked then drops any current selection in either mode.
			int num = (int)BaseDataManager.GetDefineData(DefineDataType.CREW_SELLING_MAX);
			m_select_opt.SetSelectOpt(m_crews, num);
		} else {
			m_select_opt.SetSelectOpt(m_crews, 1);
		}
		m_select_opt.OnClearClicked(null);
	}

	private void OnIconClicked(IconBase icon)
	{
		CrewIcon crew_icon = (CrewIcon)icon;
		// The entry is found by user_crew_id, not by icon, because icons are reused across rows.
		// If no entry matches, the click is ignored.
		CrewListIcon list_crew = m_crews.Find(a => a.UserData.user_crew_id == crew_icon.UserData.user_crew_id);
		if (list_crew != null && list_crew.eventClicked != null)
			list_crew.eventClicked(list_crew);
	}

	private void OnCrewClicked(CrewListIcon crew)
	{
		SeManager.PlaySelect();
		m_select_opt.OnIconClicked(crew);
		if (IconClicked != null) IconClicked(crew);
	}

	public void Sort(int sort_value)
	{
		m_sort_condition = sort_value;
		m_sort_list.Sort(sort_value);
		m_crews.Sort((a, b) => m_sort_list.CompareFunc(a.UserData, b.UserData));
		// Resetting the scroll with the same count rebuilds the visible rows, so ScrollInEvent
		// rebinds icons in the new order.
		m_dynamic_scroll.Reset(m_crews.Count);
	}

	[System.Serializable]
	public class CrewSelectOption
	{
		[HideInInspector]
		public List<CrewListIcon> m_crews = null;

		[HideInInspector]
		public List<CrewListIcon> m_selected_crews;

		public System.Action eventAccept;

		private Vector3 m_btn_center;

		public int m_select_max;

		public void OnAwake()
		{
			m_crews = new List<CrewListIcon>();
			m_selected_crews = new List<CrewListIcon>();
		}

		public void Initialize()
		{
			m_crews.Clear();
		}

		/// <summary>
		/// The given list is stored by reference, so later calls to Initialize clear that same
		/// list.
		/// </summary>
		public void SetSelectOpt(List<CrewListIcon> crews, int select_max)
		{
			m_crews = crews;
			m_select_max = select_max;
			foreach (var crew in m_crews) {
				// A maximum of exactly 1 gives the Single marker; any other value, including 0,
				// gives Multi.
				if (select_max == 1) {
					crew.SelectMode = CrewIcon.Marker.Single;
				} else {
					crew.SelectMode = CrewIcon.Marker.Multi;
				}
			}
		}

		public void OnClearClicked(GameObject go)
		{
			SeManager.PlayCancel();
			foreach (var crew in m_selected_crews) {
				crew.SelectedNum = 0;
			}
			m_selected_crews.Clear();
		}

		public void OnOkClicked(GameObject go)
		{
			if (eventAccept != null) {
				SeManager.PlaySelect();
				eventAccept();
			}
		}

		public void OnIconClicked(CrewListIcon crew)
		{
			// A maximum of 0 ignores every click.
			if (m_select_max == 0) {
				return;
			}
			// Deselecting renumbers the rest in order. Example: A=1, B=2, C=3; clicking B leaves
			// A=1, C=2.
			if (0 < crew.SelectedNum) {
				crew.SelectedNum = 0;
				m_selected_crews.Remove(crew);
				for (int i = 0; i < m_selected_crews.Count; i++) {
					m_selected_crews[i].SelectedNum = i + 1;
				}
			} else {
				// When the selection is full, the most recently added entry is dropped to make
				// room. Example: max 3 with A, B, C; clicking D clears C, and D becomes 3. In
				// single mode a new click replaces the old one.
				if (m_select_max <= m_selected_crews.Count) {
					CrewListIcon first = m_selected_crews[m_selected_crews.Count - 1];
					first.SelectedNum = 0;
					m_selected_crews.RemoveAt(m_selected_crews.Count - 1);
				}
				m_selected_crews.Add(crew);
				crew.SelectedNum = m_selected_crews.Count;
			}
		}
	}

	/// <summary>
	/// Holds one crew's selection state apart from any visual icon, so the state survives while its
	/// row is scrolled out.
	/// </summary>
	public class CrewListIcon
	{
		public System.Action<CrewListIcon> eventClicked;

		public SvUserCrewData UserData;

		public CrewIcon icon;

		private CrewIcon.Marker _select_mode;
		public CrewIcon.Marker SelectMode
		{
			get { return _select_mode; }
			set {
				_select_mode = value;
				if (icon != null) icon.SelectMode = _select_mode;
			}
		}
		private int _selected_num;
		public int SelectedNum
		{
			get { return _selected_num; }
			set {
				_selected_num = value;
				if (icon != null) icon.SelectedNum = _selected_num;
			}
		}
		private bool _selected_frame;
		public bool SelectedFrame {
			get { return _selected_frame; }
			set {
				_selected_frame = value;
				if (icon != null) icon.SetSelectFrame(_selected_frame);
			}
		}
	}
}
