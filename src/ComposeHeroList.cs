/*
 * Backs the compose screen's scrolling icon list as one virtual index range: indices below
 * m_items.Count are items and the rest are heroes. CreateList builds wrappers from the user's data
 * and sizes the UIDynamicContent. Its RefreshEvent, ScrollInEvent and ScrollOutEvent callbacks
 * bind pooled icon objects to wrappers by index. SetMode rewrites each wrapper's callbacks and
 * situation for the current selection step, then redraws. Icon taps go through EventClicked and
 * EventLongPush, which locate the owning wrapper and forward to its callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComposeHeroList : MonoBehaviour
{
	#region Inspector Variables
	[SerializeField]
	private UIScrollBar m_scroll_bar;

	[SerializeField]
	private GameObject m_cursor;

	[SerializeField]
	private SortButton m_sort_button;

	[SerializeField]
	private UILabel m_hero_count;

	[SerializeField]
	private UIDynamicContent m_dynamic_scroll;
	#endregion

	#region Private Variables
	/// <summary>
	/// Stored by CreateList and reused as the long-push handler by the one-argument overload,
	/// SetMode and the rebuild after filtering.
	/// </summary>
	private Action<Compose.ComposeIconBase> m_hero_list_callback;
	private SortListHero m_sort_list;

	private List<Compose.ComposeItemIcon> m_items;
	private List<Compose.ComposeHeroIcon> m_heroes;

	/// <summary>
	/// Kept so that SetNoMoreMaterial(false) can reapply the last mode.
	/// </summary>
	private ComposeSelectMode m_mode;
	private ComposeSelectType m_type;
	/// <summary>
	/// Set by FillterEvolve. While it is true, IsEvolveUnableSelect marks nothing, and switching to
	/// Base mode rebuilds the full lists.
	/// </summary>
	private bool m_filltered;

	/// <summary>
	/// While CreateList runs, onSortChange only sorts, because Initialize sizes the scroll
	/// afterwards.
	/// </summary>
	private bool m_initializing;
	#endregion
	#region Private Methods

	void SetHeroCount()
	{
		var count_text = Localization.Get("HERO_LIST_HERO_COUNT");

		m_hero_count.text = string.Format(count_text, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
	}

	/// <summary>
	/// Skips items with num 0. Training takes categories 100 and 300; any other type takes category
	/// 200 only.
	/// </summary>
	void CreateItemList(ComposeSelectType type)
	{
		m_items = new List<Compose.ComposeItemIcon>();
		foreach (var category in UserDataManager.Items.Values)
		{
			foreach (var item in category.Values)
			{
				if (item.num == 0)
				{
					continue;
				}

				if (type == ComposeSelectType.Training)
				{
					if (item.category != 100 && item.category != 300)
					{
						continue;
					}
					var item_icon = new Compose.ComposeItemIcon();
					item_icon.SvData = item;
					m_items.Add(item_icon);
				}
				else if (item.category == 200)
				{
					var item_icon = new Compose.ComposeItemIcon();
					item_icon.SvData = item;
					m_items.Add(item_icon);
				}
			}
		}
		// 所持0は最後に
		m_items.Sort((a, b) =>
		{
			int a_flag = 0;
			if (a.SvData.num == 0)
			{
				a_flag = 1;
			}
			int b_flag = 0;
			if (b.SvData.num == 0)
			{
				b_flag = 1;
			}

			// Entries with equal flags sort by category and then id, ascending; e.g. (100,5),
			// (100,7), (300,1).
			if (a_flag == b_flag)
			{
				if (a.SvData.category == b.SvData.category)
				{
					return a.SvData.id - b.SvData.id;
				}
				else
				{
					return a.SvData.category - b.SvData.category;
				}
			}
			else
			{
				return a_flag - b_flag;
			}
			});
	}
	/// <summary>
	/// Only heroes are reordered; items keep their category and id order ahead of them.
	/// </summary>
	void onSortChange(int i)
	{
		m_sort_list.SortContidition(i);
		m_heroes.Sort((a, b) => m_sort_list.CompareFunc(a.UserData, b.UserData));
		if (!m_initializing)
		{
			m_dynamic_scroll.Reset(m_items.Count + m_heroes.Count);
		}
	}
	#endregion
	#region Public Methods

	/// <summary>
	/// Rebuilds every wrapper from scratch, so previous situations, markers and click callbacks are
	/// lost. SetMode must run afterwards to restore them.
	/// </summary>
	public void CreateList(ComposeSelectType type, Action<Compose.ComposeIconBase> hero_list_callback, bool refresh = false)
	{
		m_initializing = true;

		SetHeroCount();

		m_hero_list_callback = hero_list_callback;

		CreateItemList(type);

		m_heroes = new List<Compose.ComposeHeroIcon>();
		// hero
		foreach (var hero in UserDataManager.Heroes.Values)
		{
			var hero_icon = new Compose.ComposeHeroIcon();
			hero_icon.UserData = hero;
			m_heroes.Add(hero_icon);
		}

		m_sort_list = new SortListHero();
		if (type == ComposeSelectType.Evolve)
		{
			// In Evolve, the sort list is given the rule that marks heroes below their level cap
			// as unselectable.
			m_sort_list.UnableSelectCallback(IsEvolveUnableSelect);
		}

		m_sort_button.CreateSortList(onSortChange, Enum.GetNames(typeof(SortListHero.HeroSortCondition)));

		m_dynamic_scroll.Initialize(m_items.Count + m_heroes.Count, ScrollInEvent, ScrollOutEvent, 0, RefreshEvent);
		m_initializing = false;
	}

	/// <summary>
	/// Rebuilds the lists keeping the long-push callback given last.
	/// </summary>
	public void CreateList(ComposeSelectType type)
	{
		CreateList(type, m_hero_list_callback, true);
	}

	/// <summary>
	/// Example: levelcap 40 and level 39 mark the hero unselectable; level 40 does not. This always
	/// returns false once the list is filtered.
	/// </summary>
	bool IsEvolveUnableSelect(SvUserHeroData hero)
	{
		if (m_filltered)
			return false;

		var rarity_data = BaseDataManager.GetBaseData().heroRarityList[hero.rarity];
		if (hero.level < rarity_data.levelcap)
			return true;

		return false;
	}

	/// <summary>
	/// Redraws a visible slot. A newly created icon receives its hero data and is reparented to the
	/// slot. An existing icon only has its lock, marker, callbacks and situation updated; items are
	/// always re-set.
	/// </summary>
	private void RefreshEvent(int index, Transform parent)
	{
		if (parent == null)
		{
			return;
		}

		Transform info_parent = null;
		if (index < m_items.Count)
		{
			// Only an icon created here sets info_parent, so already-parented icons are not moved.
			if (m_items[index].icon == null)
			{
				m_items[index].icon = IconBase.Create<ItemIcon>(IconType.Item);
				info_parent = m_items[index].icon.transform;
			}

			m_items[index].icon.SetItem(m_items[index].SvData);
			m_items[index].icon.eventClicked = EventClicked;
			m_items[index].icon.eventLongPush = EventLongPush;
			m_items[index].icon.Extend_UnableSelect(m_items[index].situation);
		}
		else
		{
			index -= m_items.Count;
			if (m_heroes[index].icon == null)
			{
				m_heroes[index].icon = IconBase.Create<HeroIcon>(IconType.Hero);

				bool awaked = HeroUtil.IsAwoken(m_heroes[index].UserData.hero_id);
				m_heroes[index].icon.SetHero(m_heroes[index].UserData, awaked, true);
				info_parent = m_heroes[index].icon.transform;
			}

			m_heroes[index].icon.m_lock.gameObject.SetActive(m_heroes[index].UserData.is_locked == 1);
			m_heroes[index].icon.SelectMode = m_heroes[index].SelectMode;
			m_heroes[index].icon.SelectedNum = m_heroes[index].SelectedNum;
			m_heroes[index].icon.eventClicked = EventClicked;
			m_heroes[index].icon.eventLongPush = EventLongPush;
			m_heroes[index].icon.Extend_UnableSelect(m_heroes[index].situation);
		}

		if (info_parent != null)
		{
			info_parent.parent = parent;
			info_parent.localPosition = Vector3.zero;
			info_parent.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Binds a slot entering view. It reuses the slot's first child when that child has the
	/// matching icon component; otherwise it destroys the child and creates a fresh icon.
	/// </summary>
	private void ScrollInEvent(int index, Transform parent)
	{
		if (parent == null)
		{
			return;
		}

		Transform info_parent;
		if (index < m_items.Count)
		{
			m_items[index].icon = null;
			if (parent.childCount > 0)
			{
				Transform trans = parent.GetChild(0);
				ItemIcon icon = trans.GetComponent<ItemIcon>();
				if (icon != null)
				{
					// Deactivating and reactivating the reused icon makes Unity run its OnDisable
					// and OnEnable again.
					icon.gameObject.SetActive(false);
					icon.gameObject.SetActive(true);
					m_items[index].icon = icon;
				}
				else
				{
					UnityEngine.Object.Destroy(trans.gameObject);
				}
			}
			if (m_items[index].icon == null)
			{
				m_items[index].icon = IconBase.Create<ItemIcon>(IconType.Item);
			}

			// 別物を作っている可能生があるので
			if(m_items[index].icon.SvData == null 
			   || m_items[index].icon.SvData.category != m_items[index].SvData.category 
			   || m_items[index].icon.SvData.id != m_items[index].SvData.id)
			{
				m_items[index].icon.SetItem(m_items[index].SvData);
			}
			m_items[index].icon.eventClicked = EventClicked;
			m_items[index].icon.eventLongPush = EventLongPush;
			m_items[index].icon.Extend_UnableSelect(m_items[index].situation);
			info_parent = m_items[index].icon.transform;
		}
		else
		{
			index -= m_items.Count;
			m_heroes[index].icon = null;
			if (parent.childCount > 0)
			{
				Transform trans = parent.GetChild(0);
				HeroIcon icon = trans.GetComponent<HeroIcon>();
				if (icon != null)
				{
					icon.gameObject.SetActive(false);
					icon.gameObject.SetActive(true);
					m_heroes[index].icon = icon;
				}
				else
				{
					UnityEngine.Object.Destroy(trans.gameObject);
				}
			}
			if (m_heroes[index].icon == null)
			{
				m_heroes[index].icon = IconBase.Create<HeroIcon>(IconType.Hero);
			}

			// 別物を作っている可能生があるので
			if(m_heroes[index].icon.UserData == null || m_heroes[index].icon.UserData.user_hero_id != m_heroes[index].UserData.user_hero_id)
			{
				bool awaked = HeroUtil.IsAwoken(m_heroes[index].UserData.hero_id);
				m_heroes[index].icon.SetHero(m_heroes[index].UserData, awaked, true);
			}
			m_heroes[index].icon.SelectMode = m_heroes[index].SelectMode;
			m_heroes[index].icon.SelectedNum = m_heroes[index].SelectedNum;
			m_heroes[index].icon.eventClicked = EventClicked;
			m_heroes[index].icon.eventLongPush = EventLongPush;
			m_heroes[index].icon.Extend_UnableSelect(m_heroes[index].situation);
			info_parent = m_heroes[index].icon.transform;
		}

		// Every path reaches this point with an icon, so the slot always gets it at the local
		// origin with unit scale.
		info_parent.parent = parent;
		info_parent.localPosition = Vector3.zero;
		info_parent.localScale = Vector3.one;
	}

	/// <summary>
	/// Unbinds the wrapper but keeps child 0 in the slot for ScrollInEvent to reuse.
	/// </summary>
	private void ScrollOutEvent(int index, Transform parent)
	{
		if (index < m_items.Count)
		{
			m_items[index].icon = null;
		}
		else
		{
			index -= m_items.Count;
			m_heroes[index].icon = null;
		}

		if (parent.childCount > 1)
		{
			// Unity defers Destroy to the end of the frame, so childCount stays stable and every
			// extra child is visited.
			for (int i = 1; i < parent.childCount; ++i )
			{
				Transform trans = parent.GetChild(i);
				Destroy(trans.gameObject);
			}
		}
	}

	private void EventClicked(IconBase icon)
	{
		// The check is on the exact type; any other icon is cast to ItemIcon.
		if (icon.GetType() == typeof(HeroIcon))
		{
			var hero = (HeroIcon)icon;
			// Heroes are matched by user_hero_id and items by category and id, so the wrapper
			// found is the first with that identity.
			var eve_hero = m_heroes.Find(a => a.UserData.user_hero_id == hero.UserData.user_hero_id);
			if (eve_hero != null)
			{
				if (eve_hero.eventClicked != null)
				{
					eve_hero.eventClicked(eve_hero);
				}
			}
		}
		else
		{
			var item = (ItemIcon)icon;
			var eve_item = m_items.Find(a => a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id);
			if (eve_item != null)
			{
				if (eve_item.eventClicked != null)
				{
					eve_item.eventClicked(eve_item);
				}
			}
		}
	}

	private void EventLongPush(IconBase icon)
	{
		if (icon.GetType() == typeof(HeroIcon))
		{
			var hero = (HeroIcon)icon;
			var eve_hero = m_heroes.Find(a => a.UserData.user_hero_id == hero.UserData.user_hero_id);
			if (eve_hero != null)
			{
				if (eve_hero.eventLongPush != null)
				{
					eve_hero.eventLongPush(eve_hero);
				}
			}
		}
		else
		{
			var item = (ItemIcon)icon;
			var eve_item = m_items.Find(a => a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id);
			if (eve_item != null)
			{
				if (eve_item.eventLongPush != null)
				{
					eve_item.eventLongPush(eve_item);
				}
			}
		}
	}

	/// <summary>
	/// Builds new lists that keep only entries of the given rarity (items by their training-data
	/// rarity), then re-sorts the heroes and resets the scroll. Dropped wrappers return only when
	/// CreateList runs again.
	/// </summary>
	public void FillterEvolve(int rarity)
	{
		var items = new List<Compose.ComposeItemIcon>();
		for (int i = 0; i < m_items.Count; ++i)
		{
			var traing_data = BaseDataManager.GetItemTraningData(m_items[i].SvData.category, m_items[i].SvData.id);
			if (traing_data.rarity == rarity)
			{
				items.Add(m_items[i]);
			}
		}
		m_items = items;

		var heros = new List<Compose.ComposeHeroIcon>();
		for (int i = 0; i < m_heroes.Count; ++i)
		{
			if (m_heroes[i].UserData.rarity == rarity)
			{
				heros.Add(m_heroes[i]);
			}
		}
		m_heroes = heros;

		m_filltered = true;

		m_heroes.Sort((a, b) => m_sort_list.CompareFunc(a.UserData, b.UserData));

		m_dynamic_scroll.Reset(m_items.Count + m_heroes.Count);
	}

	/// <summary>
	/// Sets callbacks and situations for every wrapper according to the mode, then calls Refresh.
	/// </summary>
	public void SetMode(ComposeSelectType type, ComposeSelectMode mode, Action<Compose.ComposeIconBase> callback)
	{
		m_mode = mode;
		m_type = type;

		switch (mode)
		{
		case ComposeSelectMode.Base:
			{
				m_cursor.SetActive(true);

				if (m_filltered)
				{
					m_filltered = false;
					CreateList(m_type, m_hero_list_callback, true);
				}

				for (int i = 0; i < m_items.Count; ++i)
				{
					m_items[i].eventClicked = null;
					// In Base mode, items cannot be clicked and show CantCompose; they only
					// respond to long-push.
					m_items[i].eventLongPush = m_hero_list_callback;
					m_items[i].situation = ItemIconExtend_UnableSelect.Situation.CantCompose;
				}

				for (int i = 0; i < m_heroes.Count; ++i)
				{
					m_heroes[i].eventClicked = callback;
					m_heroes[i].eventLongPush = m_hero_list_callback;
					m_heroes[i].situation = m_type == ComposeSelectType.Training ? HeroIconExtend_UnableSelect.Situation.TrainingBaseSelect : HeroIconExtend_UnableSelect.Situation.EvolutionBaseSelect;
					if (m_heroes[i].SelectMode == HeroIcon.Marker.Multi)
					{
						// 配列用のベースアイコンは数量0リセット
						m_heroes[i].SelectedNum = 0;
					}
				}
			}
			break;
		case ComposeSelectMode.Material:
			{
				m_cursor.SetActive(true);

				var base_index = -1;
				// If several heroes match, the last one wins as the base.
				for (int i = 0; i < m_heroes.Count; ++i)
				{
					if (m_heroes[i].SelectMode == HeroIcon.Marker.Single && m_heroes[i].SelectedNum == 1)
					{
						base_index = i;
					}
				}

				for (int i = 0; i < m_heroes.Count; ++i)
				{
					// A null callback leaves existing click handlers in place; SetNoMoreMaterial
					// relies on this.
					if (callback != null)
					{
						m_heroes[i].eventClicked = callback;
					}
					m_heroes[i].eventLongPush = m_hero_list_callback;
					// Situation values are combined as flags, so each hero carries Locked plus the
					// consume-select flag for the current type.
					HeroIconExtend_UnableSelect.Situation situation = HeroIconExtend_UnableSelect.Situation.Locked;
					situation |= m_type == ComposeSelectType.Training ? HeroIconExtend_UnableSelect.Situation.TrainingConsumeSelect : HeroIconExtend_UnableSelect.Situation.EvolutionConsumeSelect;
					if(base_index != -1 && i != base_index && m_type == ComposeSelectType.Training)
					{
						// 入れていい素材か確認
						var base_hero = m_heroes[base_index].UserData;
						var cur_rarity = BaseDataManager.GetBaseData().heroRarityList[base_hero.rarity];
						var evo_rarity = BaseDataManager.GetBaseData().heroRarityList[base_hero.rarity - base_hero.evolve_count];
						// Example: base level 40 equals levelcap 40 and slot_num 2 is below 5.
						// Every hero whose personal_id differs from the base then gains
						// ComposeNoMoreMaterial.
						if (base_hero.level == cur_rarity.levelcap
							&& base_hero.slot_num < evo_rarity.max_slot_num)
						{
							int person_id = BaseDataManager.GetBaseData().heroList[base_hero.hero_id].personal_id;
							int person_id2 = BaseDataManager.GetBaseData().heroList[m_heroes[i].UserData.hero_id].personal_id;
							if (person_id != person_id2)
							{
								situation |= HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
							}
						}
					}
					m_heroes[i].situation = situation;
				}

				for (int i = 0; i < m_items.Count; ++i)
				{
					if (callback != null)
					{
						m_items[i].eventClicked = callback;
					}
					m_items[i].eventLongPush = m_hero_list_callback;
					ItemIconExtend_UnableSelect.Situation situation = ItemIconExtend_UnableSelect.Situation.ComposeConsumeSelect;
					// モンキーレディかつ選期対象がいる
					if(m_items[i].SvData.category == 300 && base_index != -1)
					{
						// 素材有効判定
						var traing_data = BaseDataManager.GetItemTraningData(m_items[i].SvData.category, m_items[i].SvData.id);
						var base_hero = BaseDataManager.GetBaseData().heroList[m_heroes[base_index].UserData.hero_id];
						// A category-300 item is flagged when its training rarity is below the
						// base hero's init_rarity.
						if(traing_data.rarity < base_hero.init_rarity)
						{
							situation |= ItemIconExtend_UnableSelect.Situation.ComposeMonkeyLadyRarityLow;
						}
					}
					if(base_index != -1 && m_type == ComposeSelectType.Training)
					{
						// 入れていい素材か確認
						var base_hero = m_heroes[base_index].UserData;
						var cur_rarity = BaseDataManager.GetBaseData().heroRarityList[base_hero.rarity];
						var evo_rarity = BaseDataManager.GetBaseData().heroRarityList[base_hero.rarity - base_hero.evolve_count];
						// Under the same level-cap and slot condition, every item outside category
						// 300 is flagged as no more material.
						if (base_hero.level == cur_rarity.levelcap
							&& base_hero.slot_num < evo_rarity.max_slot_num
							&& m_items[i].SvData.category != 300)
						{
							situation |= ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
						}
					}
					m_items[i].situation = situation;
				}
			}
			break;
		case ComposeSelectMode.HeroInfo:
			{
				// HeroInfo hides the cursor, sends clicks to the given callback, drops long-push
				// and clears every situation.
				m_cursor.SetActive(false);

				for (int i = 0; i < m_items.Count; ++i)
				{
					m_items[i].eventClicked = callback;
					m_items[i].eventLongPush = null;
					m_items[i].situation = ItemIconExtend_UnableSelect.Situation.None;
				}

				for (int i = 0; i < m_heroes.Count; ++i)
				{
					m_heroes[i].eventClicked = callback;
					m_heroes[i].eventLongPush = null;
					m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.None;
				}
			}
			break;
		}

		Refresh();
	}

	public void Refresh()
	{
		m_dynamic_scroll.RefreshItem();
	}

	/// <summary>
	/// Passing true flags every entry without calling Refresh, so icons update on the next refresh
	/// or scroll-in. Passing false reapplies the last mode with a null callback.
	/// </summary>
	public void SetNoMoreMaterial(bool nomore)
	{
		if (nomore)
		{
			m_cursor.SetActive(false);

			for (int i = 0; i < m_items.Count; ++i)
			{
				m_items[i].situation = ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
			}

			for (int i = 0; i < m_heroes.Count; ++i)
			{
				m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
			}
		}
		else
		{
			SetMode(m_type, m_mode, null);
		}
	}

	/// <summary>
	/// A linear search by user_hero_id over the current, possibly filtered, list; returns null when
	/// the hero is not found.
	/// </summary>
	public Compose.ComposeHeroIcon GetHeroIcon(SvUserHeroData hero)
	{
		for (int i = 0; i < m_heroes.Count; ++i)
		{
			if (m_heroes[i].UserData.user_hero_id == hero.user_hero_id)
			{
				return m_heroes[i];
			}
		}
		return null;
	}

	public Compose.ComposeHeroIcon[] GetHeroIcons()
	{
		// Returns a new array, but the wrapper objects in it are the ones the list keeps using.
		return m_heroes.ToArray();
	}

	public Compose.ComposeItemIcon[] GetItemIcons()
	{
		return m_items.ToArray();
	}

	public void Close()
	{
		m_sort_button.Close();
	}
	#endregion
}
