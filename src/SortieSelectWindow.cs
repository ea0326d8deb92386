/*
 * Runs the pre-battle formation screen. The player moves ships from a pool into back, middle and
 * front rows, boards heroes onto them and sees the enemy lineup. The screen then starts a quest,
 * expedition or PvP battle, or saves a defence formation. SetupInfo builds all state from the
 * caller's pool and selection. Open shows the window after a delay and, once the tutorial intro is
 * done, asks the server for enemies and helpers. Click handlers edit the three row lists, the icon
 * lists and the hero assignments in UserDataManager, then call the Update methods to redraw.
 * m_selected_ship acts as a cursor that hero clicks board onto. Starting or leaving sends, through
 * PutUserHeroes, only the ships whose hero or sortie index differs from the SetupInfo snapshot,
 * and reports Accept or Deny to eventWindowResponse.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortieSelectWindow : WindowContentBase 
{
	/// <summary>
	/// Multiplier from the sortie scrollbar value (0 to 1) to the ocean material's _ScrollPos; it
	/// is applied in OnChangeSortieScroll.
	/// </summary>
	private const float OCEAN_SCROLL_VALUE = 5.76f;
	/// <summary>
	/// Every user hero, sorted by the current hero sort condition. UIDynamicContent items map their
	/// index straight into this list, so reordering it reorders the display.
	/// </summary>
	private List<SvUserHeroData> m_hero_pool = new List<SvUserHeroData>();
	/// <summary>
	/// Selected ships per row, kept in slot order: index i in a list is the ship parented to slot i
	/// of the matching m_player_ array. GetSelectedList picks the list by the ship's line type.
	/// </summary>
	private List<SvShipAllData> m_selected_front = new List<SvShipAllData>();
	private List<SvShipAllData> m_selected_center = new List<SvShipAllData>();
	private List<SvShipAllData> m_selected_back = new List<SvShipAllData>();
	/// <summary>
	/// One pool icon per m_ship_pool entry, created in the same order, so several methods use one
	/// index for both lists.
	/// </summary>
	private List<ShipIcon> m_ship_pool_object_list = new List<ShipIcon>();
	/// <summary>
	/// Sortie icons for selected player ships, matched to ships by key rather than by position.
	/// </summary>
	private List<SortieShip> m_selected_object_list = new List<SortieShip>();
	private List<SortieShip> m_enemy_object_list = new List<SortieShip>();
	/// <summary>
	/// Snapshot taken in SetupInfo of each pool ship's hero id (0 for none) and sortie index.
	/// PutUserHeroes diffs against these so that only changed ships are sent.
	/// </summary>
	private Dictionary<long, long> m_backup_ship_heroes = new Dictionary<long, long>();
	private Dictionary<long, int> m_backup_ship_sortie = new Dictionary<long, int>();
	/// <summary>
	/// Shared by all server requests; DestroyWindow aborts whatever request is in flight.
	/// </summary>
	private ConnectBase m_connector = new ConnectBase();
	/// <summary>
	/// Helper picked in the quest start path and passed on to SetSortiePlayerData.
	/// </summary>
	private SvFriendProfileData m_friend_selected;

	[SerializeField] protected UIGrid m_ship_pool_grid;
	[SerializeField] protected Transform m_friend_icon_root;
	[SerializeField] protected UILabel m_friend_name;
	[SerializeField] protected UILabel m_friend_level;
	[SerializeField] protected UISprite m_friend_bg;
	[SerializeField] protected Transform[] m_player_front;
	[SerializeField] protected Transform[] m_player_center;
	[SerializeField] protected Transform[] m_player_back;
	[SerializeField] protected Transform[] m_enemy_front;
	[SerializeField] protected Transform[] m_enemy_center;
	[SerializeField] protected Transform[] m_enemy_back;
	/// <summary>
	/// Layout sets per row: entry n-1 holds the slot positions used when the row has n ships.
	/// </summary>
	[SerializeField] protected ShipPosition[] m_player_front_null_pos;
	[SerializeField] protected ShipPosition[] m_player_center_null_pos;
	[SerializeField] protected ShipPosition[] m_player_back_null_pos;
	[SerializeField] protected ShipPosition[] m_enemy_front_null_pos;
	[SerializeField] protected ShipPosition[] m_enemy_center_null_pos;
	[SerializeField] protected ShipPosition[] m_enemy_back_null_pos;
	[SerializeField] protected UILabel m_sortie_max_num;
	[SerializeField] protected UILabel m_power;
	[SerializeField] protected UILabel m_sortie_num_caption;
	[SerializeField] protected UILabel m_power_caption;
	[SerializeField] protected UILabel m_start_button_caption;
	[SerializeField] protected UICustomLabel m_start_button_stamina;
	[SerializeField] public UIEventListener m_start_button;
	[SerializeField] protected UIScrollView m_sortie_scroll_view;
	[SerializeField] protected UIScrollBar m_sortie_scroll;
	[SerializeField] protected GameObject m_bg_ocean;
	[SerializeField] protected Transform m_ship_sort_root;
	[SerializeField] protected Transform m_hero_sort_root;
	[SerializeField] protected GameObject m_filter_type;
	[SerializeField] protected UIEventListener m_ship_sort_close_button;
	[SerializeField] protected UIEventListener m_hero_sort_close_button;
	[SerializeField] protected UIButton m_ship_sort_button;
	[SerializeField] protected UIButton m_hero_sort_button;
	[SerializeField] protected UIScrollView m_ship_scroll_view;
	[SerializeField] protected UIScrollBar m_ship_scroll;
	[SerializeField] protected GameObject m_pvp_menu;
	[SerializeField] protected GameObject m_defense_menu;
	[SerializeField] protected GameObject[] m_enemy_normal_root;
	[SerializeField] protected GameObject m_enemy_huge_root;
	[SerializeField] protected AsyncTexture m_enemy_huge_texture;
	[SerializeField] protected UILabel m_enemy_label;
	[SerializeField] protected UIEventListener m_auto_select_button;
	[SerializeField] protected CampaignPartsPercentQuest m_campaign_parts;
	[SerializeField] protected GameObject m_diagram;
	[SerializeField] protected UIDynamicContent m_hero_content;
	[SerializeField] protected ScrollArrow m_scroll_arrow;

	/// <summary>
	/// Cursor ship, the target for the next hero clicked in the hero list; null when nothing is
	/// selected.
	/// </summary>
	SvShipAllData m_selected_ship;
	public event System.Action<WindowResponse.Reply> eventWindowResponse;

	/// <summary>
	/// Helper candidates from the battle-ready response. m_friend_index is the one last picked in
	/// SortieHelperWindow, which reopens at that index.
	/// </summary>
	SvFriendProfileData[] m_friend = null;
	int m_friend_index = 0;
	HeroIcon m_friend_object = null;
	/// <summary>
	/// Maximum number of ships allowed to sortie.
	/// </summary>
	int m_max;
	/// <summary>
	/// Enemy power shown while the sortie view is scrolled to the enemy side.
	/// </summary>
	int m_enemy_power;
	/// <summary>
	/// The caller's pool list, held by reference; sortie_index on its ships is changed in place.
	/// </summary>
	List<SvShipAllData> m_ship_pool;


	SortWorkShip.ShipSortCondition m_ship_sort_condition;
	SortListHero.HeroSortCondition m_hero_sort_condition;
	SortWorkShip m_ship_sort_work;
	SortListHeroSortieSelect m_hero_sort_list;

	/// <summary>
	/// Serializable so the layout arrays can be filled in the Inspector; pos[i] is where slot i is
	/// placed.
	/// </summary>
	[System.Serializable]
	public class ShipPosition
	{
		public Transform[] pos;
	}

	/// <summary>
	/// 0 while the view shows the player's formation, 1 when it shows the enemy.
	/// m_sortie_force_scroll is true while UpdateSortieScroll is easing the bar to an end.
	/// </summary>
	int m_current_sortie = 0;
	bool m_sortie_force_scroll = false;
	SortieSelectWindowBase m_window_base;
	/// <summary>
	/// Set by Open and cleared by Close; the static helpers read it.
	/// </summary>
	public static SortieSelectWindow Instance;

	/// <summary>
	/// In defence mode the defence formation is edited: hero ship ids are swapped to
	/// defense_user_ship_id and no battle starts. m_is_expedition is set when the battle-ready
	/// request goes out for an expedition quest.
	/// </summary>
	bool m_is_defence = false;
	bool m_is_expedition = false;

	/// <summary>
	/// GetPvPMenu and GetSortieMaxLabel dereference Instance directly, so they need an open window;
	/// only CloseWindow checks for null.
	/// </summary>
	public static GameObject GetPvPMenu()
	{
		return Instance.m_pvp_menu;
	}

	public static void CloseWindow()
	{
		if (Instance != null)
		{
			Instance.Close();
		}
	}

	public static UILabel GetSortieMaxLabel()
	{
		return Instance.m_sortie_max_num;
	}

	/// <summary>
	/// Stores the formation in PlayerPrefs under a key per mode: one for PvP, one for the
	/// expedition quest type, otherwise one per quest id.
	/// </summary>
	void SaveShips(SvShipAllData[] ships)
	{
		string save_key = string.Empty;

		if (GameWork.s_map_start_data.m_is_pvp_battle)
		{
			save_key = "SORTIE_PVP";
		}
		else if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == 9)
		{
			save_key = "SORTIE_EXPEDITION";
		}
		else
		{
			save_key = "SORTIE_QUEST_" + QuestUtil.GetLastQuestId();
		}

		// Each ship contributes its key, sortie index and hero id (0 without a hero), each
		// followed by an underscore. For example, ship 12 at index 201 with hero 7 writes
		// 12_201_7_. Callers must assign sortie_index before this runs.
		string save_string = string.Empty;
		foreach (SvShipAllData ship in ships)
		{
			save_string += ship.key + "_" + ship.sortie_index + "_" + (IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0) + "_";
		}
		PlayerPrefs.SetString(save_key, save_string);
	}

	/// <summary>
	/// Builds player 0 of the battle start data from the chosen ships. Every user ship is first
	/// reset to sortie_index -1 so that ships left out keep no old index. The static
	/// SortSelectedShips then numbers and orders the chosen ones.
	/// </summary>
	public static void SetSortiePlayerData(List<SvShipAllData> selected_ships, SvFriendProfileData helper_data = null)
	{
		foreach (SvShipAllData value in UserDataManager.Ships.Values)
		{
			value.sortie_index = -1;
		}
		SortSelectedShips(selected_ships);

		SvShipAllData[] selected_ship_array = selected_ships.ToArray();
		// The display name is the user name followed by a localized suffix.
		string user_name = UserDataManager.Param.name + Localization.Get("BTL_LBL_PIRATES");
		BtlStart.SetPlayerData(out GameWork.s_btl_start_data.player_data[0], selected_ship_array, user_name, Vector3.zero, 0f, helper_data);
	}

	public List<ShipIcon> GetPoolShipIcon()
	{
		return m_ship_pool_object_list;
	}

	public List<SvUserHeroData> GetPoolHero()
	{
		return m_hero_pool;
	}

	/// <summary>
	/// Searches only the hero icons the dynamic content has instantiated, so a hero scrolled out of
	/// view returns null. Every child is expected to carry a HeroIcon.
	/// </summary>
	public HeroIcon GetHeroIcon(SvUserHeroData hero)
	{
		BetterList<UIDynamicContent.Child> childs = m_hero_content.GetChildren();
		foreach (UIDynamicContent.Child child in childs)
		{
			HeroIcon hero_icon = child.transform.GetComponent<HeroIcon>();
			if (hero_icon.UserData.user_hero_id == hero.user_hero_id)
			{
				return hero_icon;
			}
		}
		return null;
	}

	/// <summary>
	/// 出撃船座標をスクロールさせる
	/// </summary>
	public void SetShipScrollPosition(int index)
	{
		// Refreshes the bars first so that barSize and alpha match the current content, and moves
		// only while the bar is visible. Each index step is 1 / (count * (1 - barSize)). With 20
		// ships and barSize 0.5 that is 0.1, so index 4 gives 0.4; anything past the end clamps to
		// 1.
		m_ship_scroll_view.UpdateScrollbars();
		if (m_ship_scroll.alpha > 0f)
		{
			float scroll_pos = (1.0f / (m_ship_pool.Count * (1.0f - m_ship_scroll.barSize))) * index;
			if (scroll_pos > 1.0f)
			{
				scroll_pos = 1.0f;
			}
			m_ship_scroll.value = scroll_pos;
		}
	}

	// 開く
	public static SortieSelectWindow Open(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, System.Action<WindowResponse.Reply> closed, bool is_defence)
	{
		// The content is set up at once, but OpenWindow waits 0.5 seconds before showing it. The
		// battle-ready request that fetches enemies and helpers is skipped until the tutorial
		// intro is done.
		SortieSelectWindow window = SortieSelectWindowBase.Create<SortieSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window.prefab", PANEL_TYPE.UI_DIALOG);
		window.SetupInfo(pool, selected, max_sortie, is_defence);
		if (closed != null)
		{
			// With a null callback, eventWindowResponse stays unset. The start button then never
			// reaches StartBattle, and Close only clears Instance.
			window.eventWindowResponse = closed;
		}
		window.StartCoroutine(window.OpenWindow());

		if (TutorialManager.IsIntroDone)
		{
			window.GetBattleReadyData();
		}
		Instance = window;
		return window;
	}

	private System.Collections.IEnumerator OpenWindow()
	{
		yield return new WaitForSeconds(0.5f);
		this.Open();
	}
	/// <summary>
	/// The sort panel close buttons send OnClick to the sort toggle buttons, so closing a panel
	/// goes through the same handler as the toggle.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (m_start_button != null)
		{
			m_start_button.onClick += OnClickStartBtn;
		}

		if (m_auto_select_button != null)
		{
			m_auto_select_button.onClick = OnClickAutoSelect;
		}

		m_ship_sort_close_button.onClick = go =>
		{
			m_ship_sort_button.gameObject.SendMessage("OnClick");
		};

		m_hero_sort_close_button.onClick = go =>
		{
			m_hero_sort_button.gameObject.SendMessage("OnClick");
		};
	}

	/// <summary>
	/// Enables the sortie scrollbar, including in defence and PvP where SetupInfo turned it off.
	/// The scroll view itself stays as SetupInfo left it.
	/// </summary>
	protected override void OnOpend()
	{
		m_sortie_scroll.enabled = true;
		base.OnOpend();
	}

	/// <summary>
	/// Closing tears the window down through DestroyWindow.
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	/// <summary>
	/// Destroys the base window object, aborts any pending request and drops the listener, so later
	/// callbacks have nothing to call.
	/// </summary>
	public override void DestroyWindow()
	{
		SortieSelectWindowBase.Destroy(m_window_base.gameObject);
		if (m_connector.IsConnecting)
		{
			m_connector.Abort();
		}
		eventWindowResponse = null;
	}

	/// <summary>
	/// Links the base window's open, close and close-button events back to this content. The close
	/// button answers Cancel through OnReplied.
	/// </summary>
	public void SetWindow(SortieSelectWindowBase window)
	{
		m_window_base = window;
		m_window_base.OpenedDelegate = this.OnOpend;
		m_window_base.ClosedDelegate = this.OnClosed;
		m_window_base.EnableCloseButton = m_enable_x_button;
		if (m_open_default)
		{
			m_window_base.Open();
		}
		else
		{
			m_window_base.Close();
		}
		m_window_base.CloseButtonDelegate = go =>
		{
			OnReplied(WindowResponse.Reply.Cancel);
		};
	}

	/// <summary>
	/// 開始ボタンを押した際に致命的ではない状況でエラーを出す
	/// </summary>
	protected void OnClickStartBtn(GameObject go)
	{
		// This lambda returns true for mother ships; below it is used to find out whether any
		// selected ship is one.
		System.Func<SvShipAllData, bool> isNotMother = ship =>
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
			return ship_data.ship_type == BTL_SHIP_TYPE.MOTHER;
		};

		// The checks run in a fixed order and stop at the first message: every ship must carry a
		// hero, at least one ship is selected, no more than m_max, no hero used twice, and at
		// least one mother ship. With zero ships the hero loop checks nothing, so the no-ship
		// message appears.
		List<SvShipAllData> ships = GetSelectedAllShips();

		foreach (SvShipAllData ship in ships)
		{
			if (ship.soldiers == null || ship.soldiers.Length < 1 || ship.soldiers[0].hero.hero_id == 0)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_HERO"));
				return;
			}
		}
		if (ships.Count == 0)
		{
			// エラー：船が１隻も選択されていない
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_SHIP"));
		}
		else if (ships.Count > m_max)
		{
			// エラー：まだ出撃ステータスの船が残っている
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_OVER_REMAIN"));
		}
		else if (SortieSelect.HasSameHeroAll(ships))
		{
			// エラー：同じ提督が２隻以上選択されている
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO_START"));
		}
		else if (ships.Find(ship => isNotMother(ship)) == null)
		{
			// エラー：母艦が１隻も選択されていない
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_MOTHER_SHIP"));
		}
		else
		{
			// After the intro, starting below the limit while some pool ship is still unselected
			// asks for confirmation first; ConfirmStart continues only on Accept.
			if (TutorialManager.IsIntroDone && ships.Count < m_max)	// チュートリアルは　スルー
			{
				//艦がまだセット出来る場合
				
				// エラー：船が選択できるのに選択してない
				if (m_ship_pool_object_list.Find(o => !o.Selected) != null)
				{
					var d = new UIDialogData(
						Localization.Get("SORTIE_SELECT_ERROR_NOT_FULL_CAPTION"),
						m_is_defence ? Localization.Get("SORTIE_SELECT_ERROR_DEFENCE_NOT_FULL") : Localization.Get("SORTIE_SELECT_ERROR_NOT_FULL"),
						DialogBase.Type.NoYes,
						Localization.Get("DIALOG_BUTTON_YES"),
						Localization.Get("DIALOG_BUTTON_NO")
						);
					DialogMessage.Open(d, null, ConfirmStart, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
					return;
				}
			}
			if (eventWindowResponse != null)
			{
				// 出撃を開始
				StartBattle();
			}
		}
	}

	// 危険ではないエラーを無視して進む場合
	void ConfirmStart(WindowResponse.Reply rep)
	{
		// Accept from the not-full dialog goes on to StartBattle, and still only when a listener
		// exists.
		if (rep == WindowResponse.Reply.Accept && eventWindowResponse != null)
		{
			// 出撃を開始
			StartBattle();
		}
	}

	/// <summary>
	/// Gives each selected ship a sortie_index whose hundreds place marks its row (100 back, 200
	/// middle, 300 front), then sorts the list ascending, so back ships come first. The first pass
	/// counts middle and front ships to choose the table row.
	/// </summary>
	static void SortSelectedShips(List<SvShipAllData> selected_ships)
	{
		int center_count = 0;
		int front_count = 0;
		for (int i = 0; i < selected_ships.Count; i++)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(selected_ships[i].ship_id);
			switch (ship_data.sortie_line_type)
			{
				case BTL_SORTIE_LINE_TYPE.MIDDLE:
					++center_count;
					break;
				case BTL_SORTIE_LINE_TYPE.FRONT:
					++front_count;
					break;
			}
		}
		// Row n lists the slot offset for each ship of a row holding n ships, for zero to five
		// ships. For three middle ships in list order A, B, C, the offsets 1, 0, 2 give A 201, B
		// 200 and C 202, so after sorting B comes before A. Back ships take 100, 101 and so on in
		// list order.
		int[][] sort_tbl = new int[6][]{
			new int[0],
			new int[1]{0},
			new int[2]{0,1},
			new int[3]{1,0,2},
			new int[4]{2,0,1,3},
			new int[5]{1,0,2,3,4},
		};
		int back_index = 0;
		int center_index = 0;
		int front_index = 0;
		for (int i = 0; i < selected_ships.Count; i++)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(selected_ships[i].ship_id);
			switch (ship_data.sortie_line_type)
			{
				case BTL_SORTIE_LINE_TYPE.BACK:
					selected_ships[i].sortie_index = 100 + back_index;
					++back_index;
					break;
				case BTL_SORTIE_LINE_TYPE.MIDDLE:
					selected_ships[i].sortie_index = 200 + sort_tbl[center_count][center_index];
					++center_index;
					break;
				case BTL_SORTIE_LINE_TYPE.FRONT:
					selected_ships[i].sortie_index = 300 + sort_tbl[front_count][front_index];
					++front_index;
					break;
			}
		}
		selected_ships.Sort((a, b) => a.sortie_index - b.sortie_index);
	}

	/// <summary>
	/// Compares each pool ship with the SetupInfo snapshot. A ship is gathered when its hero
	/// changed, including a removed hero (sent as 0), or when its sortie index changed. A hero
	/// change already records the current sortie index, so continue stops the same ship being added
	/// twice.
	/// </summary>
	void PutUserHeroes(System.Action callback)
	{
		List<long> ship_keys = new List<long>();
		List<long> hero_ids = new List<long>();
		List<int> sortie_indices = new List<int>();
		foreach (SvShipAllData ship in m_ship_pool)
		{
			if (m_backup_ship_heroes.ContainsKey(ship.key))
			{
				if (IsHeroSet(ship))
				{
					if (m_backup_ship_heroes[ship.key] != ship.soldiers[0].hero.user_hero_id)
					{
						ship_keys.Add(ship.key);
						hero_ids.Add(ship.soldiers[0].hero.user_hero_id);
						sortie_indices.Add(ship.sortie_index);
						continue;
					}
				}
				else
				{
					if (m_backup_ship_heroes[ship.key] != 0L)
					{
						ship_keys.Add(ship.key);
						hero_ids.Add(0L);
						sortie_indices.Add(ship.sortie_index);
						continue;
					}
				}
			}
			if (m_backup_ship_sortie.ContainsKey(ship.key) && m_backup_ship_sortie[ship.key] != ship.sortie_index)
			{
				ship_keys.Add(ship.key);
				hero_ids.Add(IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0L);
				sortie_indices.Add(ship.sortie_index);
			}
		}
		// The three lists are parallel and go in one request, each joined by underscores, with 1
		// for defence and 0 otherwise. The callback runs only on success, so a failed request
		// leaves the window open. With nothing changed, the callback runs at once.
		if (ship_keys.Count > 0)
		{
			m_connector.Request(GameSetUserFormationRequest.Create(m_connector.GetUnderScoreString(ship_keys.ToArray()), m_connector.GetUnderScoreString(hero_ids.ToArray()), m_connector.GetUnderScoreString(sortie_indices.ToArray()), m_is_defence ? 1 : 0), (success, resp) =>
			{
				// this == null uses Unity's comparison, which is true once the component is
				// destroyed, so a late reply after closing does nothing.
				if (this == null)
				{
					return;
				}
				if (success)
				{
					callback.Invoke();
				}
			});
		}
		else
		{
			callback.Invoke();
		}
	}

	/// <summary>
	/// Defence resets and renumbers sortie indices, saves, then answers Accept. PvP and quest
	/// battles first run a consumption prompt and save the formation; only then do they fill the
	/// battle data and answer Accept. A cancelled prompt or a failed request therefore leaves the
	/// window as it is.
	/// </summary>
	private void StartBattle()
	{
		SeManager.PlaySE("SIM_15");
		if (m_is_defence)
		{
			// Ships left out go back to -1 before the static sort numbers the selected ones, so
			// the diff in PutUserHeroes sees the removals.
			foreach (SvShipAllData ship in m_ship_pool)
			{
				ship.sortie_index = -1;
			}
			SortSelectedShips(GetSelectedAllShips());
			PutUserHeroes(() =>
			{
				if (this == null)
				{
					return;
				}
				this.eventWindowResponse(WindowResponse.Reply.Accept);
				this.m_window_base.Close();
			});
		}
		else
		{
			if (GameWork.s_map_start_data.m_is_pvp_battle)
			{
				// Consumes one PvP cost; the flag says whether the player went ahead.
				ResourceConsumeManager.PlayInstruction(ConsumeType.PvPCost, 1, (bool b) =>
				{
					if (b)
					{
						PutUserHeroes(() =>
						{
							if (this == null)
							{
								return;
							}
							// The PvP cost is spent on the server only after the formation save
							// has succeeded.
							m_connector.Request(GameConsumePvPCostRequest.Create(), (success, resp) =>
							{
								if (this == null)
								{
									return;
								}
								if (!success)
								{
									return;
								}
								List<SvShipAllData> SelectShipsList = GetSelectedAllShips();

								// m_friend_selected is only assigned in the quest path below.
								SortieSelect.RestrictOneHero(SelectShipsList);

								SetSortiePlayerData(SelectShipsList, m_friend_selected);
								// SetSortiePlayerData rewrites sortie_index on these ships, and
								// SaveShips then records those values, so this order matters.
								SaveShips(SelectShipsList.ToArray());	// StartBattleより前に呼ぶこと
								this.eventWindowResponse(WindowResponse.Reply.Accept);
								this.m_window_base.Close();
							});
						});
					}
				}, null);
			}
			else
			{
				// The stamina cost is the quest's cost adjusted by CampaignUtil for the campaign
				// rate and the area.
				ResourceConsumeManager.PlayInstruction(ConsumeType.Stamina, CampaignUtil.GetCost(QuestUtil.GetLastBaseQuest().stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, QuestUtil.GetLastAreaId()), b =>
				{
					if (!b)
					{
						return;
					}
					// The helper window opens at the last chosen helper. -1 means it was
					// dismissed, and nothing starts.
					SortieHelperWindow.Open(m_friend, m_friend_index, index =>
					{
						if (index == -1)
						{
							return;
						}
						m_friend_index = index;
						SvFriendProfileData friend = m_friend[index];
						m_friend_selected = friend;

						PutUserHeroes(() =>
						{
							if (this == null)
							{
								return;
							}
							List<SvShipAllData> SelectShipsList = GetSelectedAllShips();
							SortieSelect.RestrictOneHero(SelectShipsList);
							SetSortiePlayerData(SelectShipsList, m_friend_selected);
							SaveShips(SelectShipsList.ToArray());	// StartBattleより前に呼ぶこと
							this.eventWindowResponse(WindowResponse.Reply.Accept);
							this.m_window_base.Close();
						});
					});
				}, null);
			}
		}
	}

	/// <summary>
	/// Copies the saved expedition state into the battle start dictionaries, keyed by user ship and
	/// hero id; for a repeated id the last record wins.
	/// </summary>
	public static void SetExpeditionSaveData(SvExpeditionSaveData save_data)
	{
		foreach (SvExpeditionSaveShip save_ship in save_data.my_ships) 
		{
			GameWork.s_btl_start_data.expedition_my_ship[save_ship.user_ship_id] = save_ship;
		}
		foreach (SvExpeditionSaveHero save_hero in save_data.my_heroes) 
		{
			GameWork.s_btl_start_data.expedition_my_hero[save_hero.user_hero_id] = save_hero;
		}
		foreach (SvExpeditionSaveShip save_ship in save_data.enemy_ships) 
		{
			GameWork.s_btl_start_data.expedition_enemy_ship[save_ship.user_ship_id] = save_ship;
		}
		foreach (SvExpeditionSaveHero save_hero in save_data.enemy_heroes) 
		{
			GameWork.s_btl_start_data.expedition_enemy_hero[save_hero.user_hero_id]	= save_hero;
		}
	}

	/// <summary>
	/// Paints saved expedition damage onto the pool, sortie and enemy icons. Ships with no saved
	/// record show full HP.
	/// </summary>
	private void SetExpeditionIcon()
	{
		foreach (ShipIcon icon in m_ship_pool_object_list) 
		{
			if (GameWork.s_btl_start_data.expedition_my_ship.ContainsKey(icon.m_sv_ship_all_data.key)) 
			{
				SvShipAllData pool_ship = icon.m_sv_ship_all_data;

				SvExpeditionSaveShip save = GameWork.s_btl_start_data.expedition_my_ship[pool_ship.key];
				SortieShip selected_ship = m_selected_object_list.Find(a => a.m_sv_ship_all_data.key == icon.m_sv_ship_all_data.key);
				int hp = ShipUtil.CalcHP(icon.m_sv_ship_all_data, save);
				// A sunk ship is marked defeated and, if selected, dropped from the sortie.
				// RemoveSelectedShip refuses mother ships and shows a message instead.
				if (hp == 0)
				{
					icon.SetDefeat();
					if (selected_ship)
					{
						int index = GetSelectedList(pool_ship).FindIndex(o => o == pool_ship);
						RemoveSelectedShip(index, icon);
					}
				}
				else
				{
					int max_hp = ShipUtil.CalcMaxHP(icon.m_sv_ship_all_data);
					// The HP fraction is current over maximum; for example, 300 of 1200 gives
					// 0.25.
					float hp_par = (float)hp / (float)max_hp;
					icon.SetHP(hp_par);
					if (selected_ship) 
					{
						selected_ship.SetHP(hp_par);
					}
				}
			}
			else
			{
				icon.SetHP(1.0f);
			}
		}
		foreach (SvUserHeroData hero in m_hero_pool) 
		{
			if (GameWork.s_btl_start_data.expedition_my_hero.ContainsKey(hero.user_hero_id)) 
			{
				SvExpeditionSaveHero save = GameWork.s_btl_start_data.expedition_my_hero[hero.user_hero_id];
				SortieShip selected_ship = m_selected_object_list.Find(a => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
				ShipIcon ship_icon = m_ship_pool_object_list.Find(a => a.m_hero_icon != null && a.m_hero_icon.UserData.user_hero_id == hero.user_hero_id);
				// A hero whose saved HP is 0 is taken off its ship in user data, and its pool and
				// sortie icons are cleared.
				if (save.hp == 0) 
				{
					if (ship_icon) 
					{
						UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
						ship_icon.SetHeroIcon();
					}
					if (selected_ship)
					{
						selected_ship.SetHero(null);
					}
				}
				else 
				{
					SvHeroData base_data = BaseDataManager.GetBaseData().heroList[hero.hero_id];
					ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(base_data.skill_data[0].skill_id);

					float total = (float)skill_data.interval;
					// Saved hp and skill are in thousandths: hp 750 gives 0.75. With a skill
					// interval of 10, skill 4000 becomes 4, giving (10 - 4) / 10 = 0.6 of the
					// gauge.
					float skill_par = ((total - ((float)save.skill / 1000.0f)) / total);

					float hp_par = (float)save.hp / 1000.0f;

					if (ship_icon)
					{
						ship_icon.m_hero_icon.SetHPSkill(hp_par, skill_par);
					}
					if (selected_ship) 
					{
						selected_ship.m_hero_icon.SetHPSkill(hp_par, skill_par);
					}
				}
			}
		}
		// Redraws after the removals above; positions snap instead of tweening.
		UpdatePoolHeroIcon();
		UpdatePoolShipIcon();
		UpdateRemainCount();
		UpdateSelectedIcon(true);

		// Enemy icons get the same HP treatment, plus a defeat or HP and skill state for the hero
		// they carry.
		foreach (SortieShip selected_ship in m_enemy_object_list) 
		{
			if (GameWork.s_btl_start_data.expedition_enemy_ship.ContainsKey(selected_ship.m_sv_ship_all_data.key)) 
			{
				SvExpeditionSaveShip save = GameWork.s_btl_start_data.expedition_enemy_ship[selected_ship.m_sv_ship_all_data.key];
				int hp = ShipUtil.CalcHP(selected_ship.m_sv_ship_all_data, save);
				if (hp == 0)
				{
					selected_ship.SetDefeat();
				}
				else
				{
					int max_hp = ShipUtil.CalcMaxHP(selected_ship.m_sv_ship_all_data);
					float hp_par = (float)hp / (float)max_hp;
					selected_ship.SetHP(hp_par);
				}

				if (selected_ship.m_hero_icon && GameWork.s_btl_start_data.expedition_enemy_hero.ContainsKey(selected_ship.m_hero_icon.UserData.user_hero_id))
				{
					SvExpeditionSaveHero heroSafeData = GameWork.s_btl_start_data.expedition_enemy_hero[selected_ship.m_hero_icon.UserData.user_hero_id];
					if (heroSafeData.hp == 0)
					{
						selected_ship.m_hero_icon.SetDefeat();
					}
					else
					{
						ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>(selected_ship.m_hero_icon.SvData.skill_data[0].skill_id);
						float skill_total = (float)skillData.interval;
						float skill_par = ((skill_total - ((float)heroSafeData.skill / 1000.0f)) / skill_total);
						float hp_par = (float)heroSafeData.hp / 1000.0f;
						selected_ship.m_hero_icon.SetHPSkill(hp_par, skill_par);
					}
				}
			}
		}
	}

	/// <summary>
	/// Empties the four expedition dictionaries before anything else, so defence, PvP and normal
	/// quests see no saved damage. SetHeroToShip relies on an empty expedition_my_hero to skip the
	/// HP display.
	/// </summary>
	private void GetBattleReadyData()
	{
		GameWork.s_btl_start_data.expedition_my_ship = new Dictionary<long, SvExpeditionSaveShip>();
		GameWork.s_btl_start_data.expedition_my_hero = new Dictionary<long, SvExpeditionSaveHero>();
		GameWork.s_btl_start_data.expedition_enemy_ship = new Dictionary<long, SvExpeditionSaveShip>();
		GameWork.s_btl_start_data.expedition_enemy_hero = new Dictionary<long, SvExpeditionSaveHero>();

		//防衛時は何もしない
		if (m_is_defence)
		{
			return;
		}

		//PVPなら何もしない
		if (GameWork.s_map_start_data.m_is_pvp_battle)
		{
			return;
		}

		m_friend_level.text = string.Empty;
		m_friend_name.text = string.Empty;

		// The same quest type test as in SaveShips picks the expedition request. Its reply
		// supplies helpers, enemy ships and saved damage, and enemy power is computed from those
		// ships.
		if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == 9)
		{
			m_is_expedition = true;
			m_connector.Request(GameReadyExpeditionBattleRequest.Create(QuestUtil.GetLastQuestId()), (success, r) =>
			{
				if (this == null)
				{
					return;
				}
				if (success)
				{
					GameReadyExpeditionBattleResponse expedition_result = r as GameReadyExpeditionBattleResponse;

					m_friend = expedition_result.helper_list;

					//敵艦生成
					SetEnemyIcon(expedition_result.enemy_ships);
					//HPをセット
					SetExpeditionSaveData(expedition_result.save_data);
					//ヒットポイントアイコンを更新
					SetExpeditionIcon();

					m_scroll_arrow.OnChangeScroll();

					m_enemy_power = FightingPower.CalcFightingPowerShipAll(expedition_result.enemy_ships);
				}
			});
		}
		else
		{
			// A normal quest uses the huge-enemy display when IsHugeEnemy says so, and takes enemy
			// power from the quest's potential value.
			m_connector.Request(GameReadyQuestBattleRequest.Create(QuestUtil.GetLastQuestId()), (success, r) =>
			{
				if (this == null)
				{
					return;
				}
				if (success)
				{
					GameReadyQuestBattleResponse quest_result = r as GameReadyQuestBattleResponse;

					m_friend = quest_result.helper_list;
					// 敵艦生成
					if (IsHugeEnemy(quest_result.enemy_ships))
					{
						// 巨大化したやつらの場合
						SetHugeEnemyIcon(quest_result.enemy_ships);
					}
					else
					{
						SetEnemyIcon(quest_result.enemy_ships);
					}
					m_scroll_arrow.OnChangeScroll();
					// 敵の戦力表示用
					m_enemy_power = QuestUtil.GetLastBaseQuest().potential;
				}
			});
		}
	}

	/// <summary>
	/// Clears Instance first; without a listener nothing else happens. Defence answers Deny at once
	/// without sending the formation. Other modes clear sortie indices, renumber the selected
	/// ships, send any changes, and answer Deny only after that request succeeds.
	/// </summary>
	public override void Close()
	{
		Instance = null;
		if (eventWindowResponse != null)
		{
			if (m_is_defence)
			{
				eventWindowResponse(WindowResponse.Reply.Deny);
				m_window_base.Close();
				return;
			}

			//出撃しないで終了
			//出撃ステータスをクリアにする
			foreach (SvShipAllData ship in m_ship_pool)
			{
				ship.sortie_index = -1;
			}
			SortSelectedShips(GetSelectedAllShips());
			PutUserHeroes(() =>
			{
				if (this == null)
				{
					return;
				}
				this.eventWindowResponse(WindowResponse.Reply.Deny);
				this.m_window_base.Close();    
			});			

			// The hero reload runs right away, before the formation request completes.
			if (SimMain.GetSimMain() != null)
			{
				SimMain.GetSimMain().GetCharaManager.AllReloadHero();
			}
		}
	}

	/// <summary>
	/// Each frame the forced scroll is advanced before the base update.
	/// </summary>
	public void Update()
	{
		UpdateSortieScroll();
		base.Update();
	}

	/// <summary>
	/// While snapping, moves the bar 0.05 per frame toward one end, judged from the current side.
	/// From the player side it must pass 0.3 to go to the enemy; from the enemy side it returns
	/// once at or below 0.7. Released at 0.4 from the player side, it reaches 1 after about twelve
	/// frames, then flips to the enemy side and refreshes the power label.
	/// </summary>
	public void UpdateSortieScroll()
	{
		if (m_sortie_force_scroll)
		{
			if (m_current_sortie == 0)
			{
				if (m_sortie_scroll.value > 0.3f)
				{
					m_sortie_scroll.value = m_sortie_scroll.value + 0.05f;
				}
				else
				{
					m_sortie_scroll.value = m_sortie_scroll.value - 0.05f;
				}
			}
			else if (m_current_sortie == 1)
			{
				if (m_sortie_scroll.value > 0.7f)
				{
					m_sortie_scroll.value = m_sortie_scroll.value + 0.05f;
				}
				else
				{
					m_sortie_scroll.value = m_sortie_scroll.value - 0.05f;
				}
			}
			if (m_sortie_scroll.value >= 1.0f)
			{
				m_sortie_scroll.value = 1.0f;
				m_current_sortie = 1;
				m_sortie_force_scroll = false;
				UpdateFightingPower();
			}
			else if (m_sortie_scroll.value <= 0.0f)
			{
				m_sortie_scroll.value = 0.0f;
				m_current_sortie = 0;
				m_sortie_force_scroll = false;
				UpdateFightingPower();
			}
		}
	}

	/// <summary>
	/// Besides choosing a row list, raises a front ship's sortie_index to at least 300 and a middle
	/// ship's to at least 200, so later sorts by index stay within the row. Back ships keep their
	/// index, and other line types give null.
	/// </summary>
	private List<SvShipAllData> GetSelectedList(SvShipAllData ship)
	{
		ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
		switch (ship_data.sortie_line_type)
		{
			case BTL_SORTIE_LINE_TYPE.FRONT:
				if (ship.sortie_index < 300)
				{
					ship.sortie_index = 300;
				}
				return m_selected_front;

			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				if (ship.sortie_index < 200)
				{
					ship.sortie_index = 200;
				}
				return m_selected_center;

			case BTL_SORTIE_LINE_TYPE.BACK:
				return m_selected_back;
		}
		return null;
	}

	/** 出撃艦船一覧からクリックされた時送られるメッセージの処理 */
	private void OnClickPoolShipIcon(IconBase icon_base)
	{
		ShipIcon icon = (ShipIcon)icon_base;
		SvShipAllData pool_ship = icon.m_sv_ship_all_data;
		// Toggles a pool ship. A ship not yet in its row is added with a new sortie icon that
		// starts at the pool icon's world position and tweens into its slot; otherwise the ship is
		// removed. Row capacity is not checked here; UpdatePoolShipIcon marks the icons that
		// cannot be added.
		if (GetSelectedList(pool_ship).Contains(pool_ship) == false)
		{
			// 艦船選択エリアにない場合
			if (IsHeroSet(pool_ship))
			{
				HeroUtil.PlayHeroVoice(pool_ship.soldiers[0].hero.hero_id, HERO_VOICE_ID.BOARDING);
			}
			else
			{
				SeManager.PlaySelect();
			}
			GetSelectedList(pool_ship).Add(pool_ship);
			SortieShip select_icon = CreateIcon(pool_ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon);
			select_icon.transform.position = icon.transform.position;
			m_selected_object_list.Add(select_icon);
			icon.Selected = true;
			// A newly added ship without a hero takes the cursor, so the next hero picked boards
			// it.
			if (!IsHeroSet(pool_ship))
			{
				SetSelectedCursor(pool_ship, false);
			}
			UpdateSelectedIcon(false);
		}
		else
		{
			// 艦船選択エリアにある場合
			int index = GetSelectedList(pool_ship).FindIndex(o => o == pool_ship);
			RemoveSelectedShip(index, icon);
		}

		UpdatePoolHeroIcon();
		UpdatePoolShipIcon();
		UpdateRemainCount();
	}

	/** 提督アイコンがクリックされた時送られるメッセージの処理 */
	private void OnClickPoolHeroIcon(IconBase icon_base)
	{
		// Boards or unboards the clicked hero through SetHeroToShip, then refreshes the count and
		// power.
		HeroIcon hero_icon = (HeroIcon)icon_base;
		SetHeroToShip(hero_icon.UserData);
		UpdateRemainCount();
	}

	// 出撃中の艦船がクリックされた際の処理
	private void OnClickSelectedIcon(SortieShip icon)
	{
		// Clicking the cursor ship removes it from the sortie. Clicking another ship that carries
		// a hero makes it the cursor and passes its own hero to SetHeroToShip, which then takes
		// that hero off. A ship without a hero just takes the cursor.
		if (icon.Selected)
		{
			// 既に選択されている状態でクリックされた時は解除
			int pool_index = m_ship_pool.FindIndex(a => icon.m_sv_ship_all_data.key == a.key);
			int index = GetSelectedList(icon.m_sv_ship_all_data).FindIndex(a => icon.m_sv_ship_all_data.key == a.key);
			RemoveSelectedShip(index, m_ship_pool_object_list[pool_index]);
			UpdatePoolShipIcon();
			UpdateRemainCount();
		}
		else
		{
			// 指定
			if (IsHeroSet(icon.m_sv_ship_all_data))
			{
				// 提督が設定されている場合は提督を操作する
				m_selected_ship = icon.m_sv_ship_all_data;
				int index = m_hero_pool.FindIndex(o => o.user_hero_id == icon.m_sv_ship_all_data.soldiers[0].hero.user_hero_id);
				if (index != -1)
				{
					SetHeroToShip(m_hero_pool[index]);
					UpdateRemainCount();
				}
			}
			else
			{
				SeManager.PlaySelect();
				SetSelectedCursor(icon.m_sv_ship_all_data, false);
			}
		}
	}

	// 出撃中の艦船に付けている提督がクリックされた際の処理
	private void OnClickSelectedHeroIcon(HeroIcon icon)
	{
		// Points the cursor at the ship carrying this hero first, so SetHeroToShip takes its
		// unboard branch for that ship.
		m_selected_ship = m_ship_pool.Find(o => o.key == icon.UserData.user_ship_id);
		int index = m_hero_pool.FindIndex(o => o.user_hero_id == icon.UserData.user_hero_id);
		if (index != -1)
		{
			SetHeroToShip(m_hero_pool[index]);
			UpdateRemainCount();
		}
	}

	// 範囲内から艦船の自動選択
	public void OnClickAutoSelect(GameObject go)
	{
		// After confirmation, discards every sortie icon at once without tweens and rebuilds the
		// three rows from SortieSelect.AutoSelect(m_max).
		SeManager.PlaySelect();
		var d = new UIDialogData(
			Localization.Get("SORTIE_SELECT_CAPTION_AUTO_SELECT"),
			Localization.Get("SORTIE_SELECT_CONFIRM_AUTO_SELECT"),
			DialogBase.Type.NoYes,
			Localization.Get("DIALOG_BUTTON_YES"),
			Localization.Get("DIALOG_BUTTON_NO")
			);
		DialogMessage.Open(d, null, (WindowResponse.Reply rep) =>
		{
			if (rep == WindowResponse.Reply.Accept)
			{
				// イベントも何もいらないのも全て破棄
				foreach (SortieShip icon in m_selected_object_list)
				{
					GameObject.Destroy(icon.gameObject);
				}
				m_selected_object_list.Clear();
				m_selected_front.Clear();
				m_selected_center.Clear();
				m_selected_back.Clear();
				// 自動選択
				foreach (SvShipAllData ship in SortieSelect.AutoSelect(m_max))
				{
					GetSelectedList(ship).Add(ship);
					m_selected_object_list.Add(CreateIcon(ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon));
				}
				// Rows are put in sortie_index order, including the floors GetSelectedList
				// applies, before the icons snap to their slots.
				m_selected_front.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
				m_selected_center.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
				m_selected_back.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
				// アイコン再配置
				UpdateSelectedIcon(true);
				List<SvShipAllData> selected_all_ships = GetSelectedAllShips();
				// The cursor starts from the first selected ship and moves on to the first one
				// without a hero. Pool icons then recompute their Selected flag by key.
				SetSelectedCursor(selected_all_ships.Count > 0 ? selected_all_ships[0] : null, false);
				foreach (ShipIcon ship_icon in m_ship_pool_object_list)
				{
					ship_icon.SetHeroIcon();
					ship_icon.Selected = selected_all_ships.FindIndex(a => a.key == ship_icon.m_sv_ship_all_data.key) >= 0;
				}
				UpdatePoolShipIcon();
				UpdatePoolHeroIcon();
				UpdateRemainCount();
			}
		}, false);
	}

	/// <summary>
	/// Runs on every scrollbar change. A change not caused by dragging starts the snap in
	/// UpdateSortieScroll. Reaching either end switches the side and refreshes the power label, and
	/// the bar value also drives the ocean background offset.
	/// </summary>
	void OnChangeSortieScroll()
	{
		if (!m_sortie_force_scroll && !m_sortie_scroll_view.isDragging)
		{
			m_sortie_force_scroll = true;
		}
		if (m_sortie_scroll.value >= 1.0f)
		{
			m_sortie_scroll.value = 1.0f;
			if (m_current_sortie == 0)
			{
				m_current_sortie = 1;
				UpdateFightingPower();
			}
		}
		else if (m_sortie_scroll.value <= 0.0f)
		{
			m_sortie_scroll.value = 0.0f;
			if (m_current_sortie == 1)
			{
				m_current_sortie = 0;
				UpdateFightingPower();
			}
		}
		float pos = m_sortie_scroll.value;
		m_bg_ocean.renderer.material.SetVector("_ScrollPos", new Vector4(pos * OCEAN_SCROLL_VALUE, 0, 0, 0));
	}

	/// <summary>
	/// Shows selected/max, red through NGUI color tags from the limit onward. For example, 5/5 is
	/// red but steady, while 6/5 also pulses between 1.2 and 1.5 scale.
	/// </summary>
	private void UpdateRemainCount()
	{
		// 残り数表示
		int current = GetSelectedShipCount();
		if (current >= m_max)
		{
			m_sortie_max_num.text = "[ff0000]" + current + "/" + m_max + "[-]";
		}
		else
		{
			m_sortie_max_num.text = current + "/" + m_max;
		}
		if (current > m_max)
		{	// ボタンアニメ
			TweenScale ts = TweenScale.Begin(m_sortie_max_num.gameObject, 0.5f, Vector3.one * 1.5f);
			ts.value = Vector3.one * 1.2f;
			ts.SetStartToCurrentValue();
			ts.style = UITweener.Style.PingPong;
		}
		else
		{
			// Back within the limit, any running pulse is stopped and the scale is reset.
			TweenScale ts = m_sortie_max_num.gameObject.GetComponent<TweenScale>();
			if (ts != null)
			{
				ts.enabled = false;
				m_sortie_max_num.transform.localScale = Vector3.one;
			}
		}

		UpdateFightingPower();
	}

	/// <summary>
	/// The player side shows the combined power of the selected ships; the enemy side shows
	/// m_enemy_power in red.
	/// </summary>
	private void UpdateFightingPower()
	{
		if (m_current_sortie == 0)
		{
			m_power_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_POWER");
			m_power.text = FightingPower.CalcFightingPowerShipAll(GetSelectedAllShips().ToArray()).ToString();
		}
		else
		{
			m_power_caption.text = "[ff0000]" + Localization.Get("SORTIE_SELECT_CAPTION_POWER_ENEMY") + "[-]";
			m_power.text = "[ff0000]" + m_enemy_power + "[-]";
		}
	}

	private int GetSelectedShipCount()
	{
		return m_selected_front.Count + m_selected_center.Count + m_selected_back.Count;
	}

	/// <summary>
	/// Returns a new list in front, middle, back order. Sorting it leaves the row lists alone, but
	/// the ship objects are shared, so sortie_index changes reach them.
	/// </summary>
	private List<SvShipAllData> GetSelectedAllShips()
	{
		List<SvShipAllData> result = new List<SvShipAllData>();
		result.AddRange(m_selected_front);
		result.AddRange(m_selected_center);
		result.AddRange(m_selected_back);
		return result;
	}

	/// <summary>
	/// Moves the cursor to the first ship without a hero, searching selected ships in front,
	/// middle, back order and wrapping from the given ship. With remove set, the given ship is
	/// skipped. Example: for ships A (with hero), B, C and ship_data C, remove false picks C;
	/// remove true wraps to A, which has a hero, and stops at B. If none qualifies, the first
	/// sortie icon gets the cursor; null clears it.
	/// </summary>
	private void SetSelectedCursor(SvShipAllData ship_data, bool remove = false)
	{
		// With no selected ships the call does nothing, and m_selected_ship keeps its old value.
		if (GetSelectedShipCount() == 0)
		{
			return;
		}
		if (ship_data != null)
		{
			List<SvShipAllData> ships = GetSelectedAllShips();
			bool hitFlag = false;
			for (int i = 0; i < ships.Count; ++i)
			{
				if (ships[i].key == ship_data.key)
				{
					for (int k = 0; k < ships.Count; ++k)
					{
						int no = 0;
						no = (i+k)%ships.Count;
						if ((!remove || ships[no] != ship_data)	&& (!IsHeroSet(ships[no])))
						{
							ship_data = ships[no];
							hitFlag = true;
							break;
						}
					}
				}
				if (hitFlag)
				{
					break;
				}
			}

			if (!hitFlag && m_selected_object_list.Count > 0)
			{
				ship_data = m_selected_object_list[0].m_sv_ship_all_data;
			}
		}
		for (int i = 0; i < m_selected_object_list.Count; ++i)
		{
			// Only the icon whose key matches is marked, and the hero list is tinted for that
			// ship.
			m_selected_object_list[i].Selected = ship_data != null && m_selected_object_list[i].m_sv_ship_all_data.key == ship_data.key;
			if (m_selected_object_list[i].Selected)
			{
				// 選ばれた船の後に変更が掛かったヒーローリストの列で背景変更をする
				m_hero_sort_list.SetShipColor(m_selected_object_list[i].m_sv_ship_all_data);
			}
		}
		// 色が変わった後に並べ変えてみる
		HeroSortConditionChanged((int)m_hero_sort_condition);
		// The hero list is re-sorted after tinting. m_selected_ship is set before the icons
		// refresh, so UpdatePoolHeroIconOne sees the new cursor.
		m_selected_ship = ship_data;
		UpdatePoolHeroIcon();
	}

	/// <summary>
	/// RefreshItem runs HeroRefresh again on each hero item the dynamic content has instantiated.
	/// </summary>
	private void UpdatePoolHeroIcon()
	{
		m_hero_content.RefreshItem();
	}

	/// <summary>
	/// Picks one state per hero. On a selected ship, the hero counts as chosen. With no cursor
	/// ship, it is unselectable. If SortieSelect.HasSameHero reports it already used among the
	/// selected ships, it is unselectable for that reason. Otherwise it is selectable and labelled
	/// when it sits on a pool ship.
	/// </summary>
	private void UpdatePoolHeroIconOne(HeroIcon hero_icon)
	{
		List<SvShipAllData> ships = GetSelectedAllShips();
		// アイコンの色を変える
		if (ships.Find(a => a.key == hero_icon.UserData.user_ship_id) != null)
		{
			hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.None);
			hero_icon.SelectedNum = 1;
			hero_icon.SetGeneralCaption(string.Empty);
		}
		else if (m_selected_ship == null)
		{
			hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.SortieSelect);
			hero_icon.SelectedNum = 0;
			hero_icon.SetGeneralCaption(string.Empty);
		}
		else if (SortieSelect.HasSameHero(ships, hero_icon.UserData))
		{
			// 同じ提督が２隻以上選択されている
			hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.SortieSelectSameHero);
			hero_icon.SelectedNum = 0;
			hero_icon.SetGeneralCaption(string.Empty);
		}
		else
		{
			hero_icon.Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation.None);
			hero_icon.SelectedNum = 0;
			if (hero_icon.UserData.user_ship_id != 0)
			{
				SvShipAllData ship_data = m_ship_pool.Find(a => a.key == hero_icon.UserData.user_ship_id);
				if (ship_data != null)
				{
					hero_icon.SetGeneralCaption(Localization.Get("HERO_ICON_ON_SHIP"));
				}
				else
				{
					// 母港で外されてから、また付けたものだとここに入ってくる
					hero_icon.UserData.user_ship_id = 0;
					hero_icon.SetGeneralCaption(string.Empty);
				}
			}
			else
			{
				hero_icon.SetGeneralCaption(string.Empty);
			}
		}

		// 遠征の場合
		if (m_is_expedition)
		{
			// In an expedition the saved HP and skill gauge are shown; heroes without a record
			// show full HP and an empty gauge.
			if (GameWork.s_btl_start_data.expedition_my_hero.ContainsKey(hero_icon.UserData.user_hero_id))
			{
				SvExpeditionSaveHero heroSafeData = GameWork.s_btl_start_data.expedition_my_hero[hero_icon.UserData.user_hero_id];
				if (heroSafeData.hp == 0)
				{
					hero_icon.SetDefeat();
				}
				else
				{
					ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>(hero_icon.SvData.skill_data[0].skill_id);
					float skill_total = (float)skillData.interval;
					float skill_par = ((skill_total - ((float)heroSafeData.skill / 1000.0f)) / skill_total);
					float hp_par = (float)heroSafeData.hp / 1000.0f;
					hero_icon.SetHPSkill(hp_par, skill_par);
				}
			}
			else
			{
				hero_icon.SetHPSkill(1.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Once the total reaches m_max, every unselected ship is marked unavailable. Below that, an
	/// unselected ship whose row has no free slot gets the row-specific mark. Selected ships stay
	/// normal.
	/// </summary>
	private void UpdatePoolShipIcon()
	{
		bool no_empty_line = false;
		if (GetSelectedShipCount() >= m_max)
		{
			no_empty_line = true;
		}
		foreach (ShipIcon ship_icon in m_ship_pool_object_list)
		{
			ShipIconExtend_UnableSelect.Situation situation = ShipIconExtend_UnableSelect.Situation.None;
			if (no_empty_line && !ship_icon.Selected)
			{
				situation = ShipIconExtend_UnableSelect.Situation.SortieSelectNoMore;
			}
			else if (!ship_icon.Selected && !CheckSelectAdd(ship_icon.m_sv_ship_all_data))
			{
				situation = ShipIconExtend_UnableSelect.Situation.SortieSelectNoMoreType;
			}
			ship_icon.Extend_UnableSelect(situation);
			ship_icon.SetHeroIcon();
		}
	}

	/// <summary>
	/// Places the transform at once, or tweens it in world space over 0.25 seconds with ease-in-out
	/// from where it is now.
	/// </summary>
	private void MovePositionSmooth(Transform t, Vector3 target, bool immediate)
	{
		if (immediate)
		{
			t.position = target;
		}
		else
		{
			TweenPosition tp = TweenPosition.Begin(t.gameObject, 0.25f, target);
			tp.worldSpace = true;
			tp.value = t.position;
			tp.SetStartToCurrentValue();
			tp.method = UITweener.Method.EaseInOut;
		}
	}

	/// <summary>
	/// Lays out the back, middle and front rows in that order.
	/// </summary>
	private void UpdateSelectedIcon(bool immediate)
	{
		UpdateSelectedIcon(m_selected_back, m_player_back, m_player_back_null_pos, immediate);
		UpdateSelectedIcon(m_selected_center, m_player_center, m_player_center_null_pos, immediate);
		UpdateSelectedIcon(m_selected_front, m_player_front, m_player_front_null_pos, immediate);
	}

	/// <summary>
	/// Ship i goes under slot i, and the slot itself moves to positions[count - 1].pos[i]. With two
	/// front ships, slots 0 and 1 move to m_player_front_null_pos[1].pos[0] and pos[1]. Slots past
	/// the count are not moved. The icon tweens its local position to zero so it slides into its
	/// slot.
	/// </summary>
	private void UpdateSelectedIcon(List<SvShipAllData> ships, Transform[] parents, ShipPosition[] positions, bool immediate)
	{
		for (int i = 0; i < ships.Count; ++i)
		{
			// Every ship in the row must have an icon in m_selected_object_list.
			SortieShip icon = m_selected_object_list.Find(a => ships[i].key == a.m_sv_ship_all_data.key);
			Transform t = icon.transform;
			t.parent = parents[i];
			t.localScale = Vector3.one;

			// スムーズに動かすように
			if (immediate)
			{
				t.localPosition = Vector3.zero;
			}
			else
			{
				TweenPosition tp = TweenPosition.Begin(t.gameObject, 0.25f, Vector3.zero);
				tp.worldSpace = false;
				tp.value = t.localPosition;
				tp.SetStartToCurrentValue();
				tp.method = UITweener.Method.EaseInOut;
			}
			MovePositionSmooth(parents[i], positions[ships.Count - 1].pos[i].position, immediate);
		}
	}

	// 敵が巨大タイプの場合
	private bool IsHugeEnemy(SvShipAllData[] enemies)
	{
		// Because && binds tighter than ||, any monster or fort makes this true, while a mother
		// ship counts only when it is the sole enemy.
		foreach (SvShipAllData enemy in enemies)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(enemy.ship_id);
			// 古い巨大戦なら 
			if (ship_data.ship_type == BTL_SHIP_TYPE.MONSTER || ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship_data.ship_type == BTL_SHIP_TYPE.MOTHER && enemies.Length == 1)
			{
				return true;
			}
		}
		return false;
	}

	// 敵が巨大だった場合は巨大化キャラで登録
	private void SetHugeEnemyIcon(SvShipAllData[] enemies)
	{
		// 普通の敵船無効化
		foreach (GameObject obj in m_enemy_normal_root)
		{
			// Hides the normal enemy rows and shows the name and texture of the first monster,
			// fort or mother ship; any later ones are ignored.
			obj.SetActive(false);
		}

		foreach (SvShipAllData enemy in enemies)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(enemy.ship_id);
			if (ship_data.ship_type == BTL_SHIP_TYPE.MONSTER || ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				m_enemy_label.text = BaseDataManager.GetBaseData().shipList[enemy.ship_id].ship_name;	// 敵の名前
				m_enemy_huge_texture.SetTexture(ShipBase.GetShipTexturePath(enemy.ship_id, enemy.level));	// 敵表示
				return;	// 1隻しかいない前提
			}
		}
	}

	/// <summary>
	/// 敵船のアイコンを生成する
	/// ※使用しているアイコンが敵用アイコンのため
	/// 　艦船出撃AIでは自分の船と敵船を同列に扱っている関係でこのような処理となっている
	/// </summary>
	private void SetEnemyIcon(SvShipAllData[] enemies)
	{
		// 巨大敵表示を非表示
		m_enemy_label.text = Localization.Get("SORTIE_SELECT_CAPTION_ENEMY_SHIPS");
		// Enemy icons are mirrored and have no click handlers. Each takes the next free slot of
		// its row. One past the slot count is parked in slot 0 with an error log, and the back row
		// also pauses the editor through Debug.Break.
		m_enemy_huge_root.SetActive(false);

		int back_index = 0;
		int center_index = 0;
		int front_index = 0;
		for (int i = 0; i < enemies.Length; ++i)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(enemies[i].ship_id);
			SortieShip enemy_icon = CreateIcon(enemies[i], true, null, null);
			m_enemy_object_list.Add(enemy_icon);
			Transform t = enemy_icon.transform;

			switch (ship_data.sortie_line_type)
			{
				case BTL_SORTIE_LINE_TYPE.BACK:
					if (back_index < m_enemy_back.Length)
					{
						t.parent = m_enemy_back[back_index];
						++back_index;
					}
					else
					{
						t.parent = m_enemy_back[0];
						Debug.LogError("規定数以上の船が設定されています");
						Debug.Break();
					}
					break;

				case BTL_SORTIE_LINE_TYPE.MIDDLE:
					if (center_index < m_enemy_center.Length)
					{
						t.parent = m_enemy_center[center_index];
						++center_index;
					}
					else
					{
						t.parent = m_enemy_center[0];
						Debug.LogError("規定数以上の船が設定されています");
					}
					break;

				case BTL_SORTIE_LINE_TYPE.FRONT:
					if (front_index < m_enemy_front.Length)
					{
						t.parent = m_enemy_front[front_index];
						++front_index;
					}
					else
					{
						t.parent = m_enemy_front[0];
						Debug.LogError("規定数以上の船が設定されています");
					}
					break;
			}
			t.localScale = Vector3.one;

			t.localPosition = Vector3.zero;
		}

		// Slots are then placed with the layout for the row's final count, as in
		// UpdateSelectedIcon.
		for (int i = 0; i < back_index; ++i)
		{
			m_enemy_back[i].position = m_enemy_back_null_pos[back_index - 1].pos[i].position;
		}
		for (int i = 0; i < center_index; ++i)
		{
			m_enemy_center[i].position = m_enemy_center_null_pos[center_index - 1].pos[i].position;
		}
		for (int i = 0; i < front_index; ++i)
		{
			m_enemy_front[i].position = m_enemy_front_null_pos[front_index - 1].pos[i].position;
		}
	}

	private bool CheckSelectAdd(SvShipAllData ship)
	{
		// Counts the row slots that currently hold a child instead of the row list. Removed ships
		// free their slot at once because DestroyAfterTween unparents their icons immediately.
		// Unknown line types cannot be added.
		ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
		Transform[] parents = null;
		int max = 0;
		switch (ship_data.sortie_line_type)
		{
			case BTL_SORTIE_LINE_TYPE.BACK:
				parents = m_player_back;
				max = m_player_back.Length;
				break;

			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				parents = m_player_center;
				max = m_player_center.Length;
				break;

			case BTL_SORTIE_LINE_TYPE.FRONT:
				parents = m_player_front;
				max = m_player_front.Length;
				break;
		}

		if (parents != null)
		{
			int now = 0;
			foreach (Transform p in parents)
			{
				if (p.childCount != 0)
				{
					++now;
				}
			}
			return (now < max);
		}
		return false;
	}

	private bool IsHeroSet(SvShipAllData ship)
	{
		// A ship has a hero when its first soldier carries a non-zero hero_id; user_hero_id is not
		// checked.
		return (ship.soldiers != null && ship.soldiers.Length > 0 && ship.soldiers[0].hero.hero_id != 0);
	}

	private void DestroyAfterTween(GameObject go, Vector3 pos)
	{
		// 削除するときのアニメーション
		UIButtonScale uibuttonscale = go.GetComponent<UIButtonScale>();
		if (uibuttonscale != null)
		{
			uibuttonscale.enabled = false;
		}
		go.transform.parent = null;
		TweenPosition tp = TweenPosition.Begin(go, 0.25f, pos);
		tp.worldSpace = true;
		tp.value = go.transform.position;
		tp.SetStartToCurrentValue();
		tp.SetOnFinished(new EventDelegate(() =>
		{
			UnityEngine.GameObject.Destroy(go);
		}));

		TweenAlpha tween_alpha = TweenAlpha.Begin(go, 0.2f, 0.0f);
		tween_alpha.value = 1.0f;
		tween_alpha.SetStartToCurrentValue();
	}

	private void RemoveSelectedShip(int index, ShipIcon icon)
	{
		// index is the position of icon's ship inside its row list. Mother ships stay in the
		// sortie, and a message is shown instead.
		List<SvShipAllData> select_ships = GetSelectedList(icon.m_sv_ship_all_data);
		ClShipData ship_data = DataTableManager.GetData<ClShipData>(select_ships[index].ship_id);
		if (ship_data.ship_type != BTL_SHIP_TYPE.MOTHER)
		{
			SeManager.PlayCancel();
			// The cursor moves off this ship while it is still in the list, so the wraparound
			// search starts from its position.
			SetSelectedCursor(select_ships[index], true);

			int index2 = m_selected_object_list.FindIndex(a => a.m_sv_ship_all_data.key == select_ships[index].key);
			// The sortie icon flies back to the pool icon's position before it is destroyed.
			DestroyAfterTween(m_selected_object_list[index2].gameObject, icon.transform.position);

			m_selected_object_list.RemoveAt(index2);
			select_ships.RemoveAt(index);

			icon.Selected = false;

			// アイコン位置調整
			UpdateSelectedIcon(false);
		}
		else
		{// 母艦は外せない
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NO_MOTHER_SHIP"));
		}
	}

	/// <summary>
	/// 船に提督をセットする
	/// </summary>
	/// <param name="hero"></param>
	private void SetHeroToShip(SvUserHeroData hero)
	{
		// A hero already on a ship is first taken off in user data, then one of three cases
		// applies. If its ship is not in the sortie, only that pool icon updates and the method
		// ends. If there is no cursor or the cursor is that ship, the sortie icon is cleared, the
		// cursor settles and the method ends. Otherwise the other sortie ship's icon is cleared
		// and the hero boards the cursor ship below.
		int index = -1;
		SvShipAllData selected_ship = null;
		if (hero.user_ship_id != 0)
		{
			// The hero's ship is expected to be in the pool; index is used directly.
			index = m_ship_pool.FindIndex(o => o.key == hero.user_ship_id);	// 提督が乗っている船を取得
			selected_ship = GetSelectedList(m_ship_pool[index]).Find(o => o.key == hero.user_ship_id);	// 船が選択されているか
			// 一旦提督を下す
			UserDataManager.RemoveHeroFromShip(hero.user_ship_id, hero);
			if (selected_ship == null)
			{	// アイコン操作
				m_ship_pool_object_list[index].SetHeroIcon();
				UpdatePoolHeroIcon();
				SeManager.PlayCancel();
				return;	// ほか的処理飛ばして終了
			}
			else if (m_selected_ship == null || selected_ship == m_selected_ship)
			{
				// 揃えている船と同じならば
				SortieShip sortie_ship = m_selected_object_list.Find(o => o.m_sv_ship_all_data.key == selected_ship.key);	// 編成船
				sortie_ship.SetHero(null);	// 編成船から外す
				int pool_index = m_ship_pool.FindIndex(o => o.key == selected_ship.key);
				m_ship_pool_object_list[pool_index].SetHeroIcon();
				// The cursor stays on a ship that now has no hero; otherwise it moves from the
				// ship just emptied.
				if (m_selected_ship != null)
				{
					if (!IsHeroSet(m_selected_ship))
					{
						SetSelectedCursor(m_selected_ship, false);
					}
					else
					{
						SetSelectedCursor(selected_ship, false);
					}
				}
				else
				{
					SetSelectedCursor(selected_ship, false);
				}
				SeManager.PlayCancel();
				return;	// ほか的処理飛ばして終了
			}
			else
			{
				//	外したのが編成艦ならば外した提督の港に繋がる艦であるので、それを変更させる
				if (selected_ship != null)
				{
					SortieShip sortie_ship = m_selected_object_list.Find(o => o.m_sv_ship_all_data.key == selected_ship.key);
					sortie_ship.SetHero(null);
					int pool_index = m_ship_pool.FindIndex(o => o.key == selected_ship.key);
					m_ship_pool_object_list[pool_index].SetHeroIcon();
				}
				else if (index != -1)
				{
					m_ship_pool_object_list[index].SetHeroIcon();
				}
			}
		}

		// Boarding needs a cursor ship and approval from SimFunc.IsPossibleHeroSetShip. The cursor
		// ship's current hero is unboarded first, and DropSameHero clears this hero from other
		// pool ships.
		if (m_selected_ship != null && SimFunc.IsPossibleHeroSetShip(hero.user_hero_id, m_selected_ship.key))
		{
			if (IsHeroSet(m_selected_ship))
			{
				int old_hero_index = m_hero_pool.FindIndex(o => m_selected_ship.soldiers[0].hero.user_hero_id == o.user_hero_id);
				if (old_hero_index != -1)
				{
					int pool_index = m_ship_pool.FindIndex(o => o.key == m_hero_pool[old_hero_index].user_ship_id);
					UserDataManager.RemoveHeroFromShip(m_hero_pool[old_hero_index].user_ship_id, m_hero_pool[old_hero_index]);
					if (pool_index != -1)
					{
						m_ship_pool_object_list[pool_index].SetHeroIcon();
						m_selected_object_list.Find(o => o.m_sv_ship_all_data.key == m_selected_ship.key).SetHero(null);
					}
				}
			}

			SortieSelect.DropSameHero(m_ship_pool, hero);	// ここまでに船に入れていた提督を下させる
			UserDataManager.InsertHeroToShip(m_selected_ship.key, hero, null);

			SortieShip sortie_ship = m_selected_object_list.Find(o => o.m_sv_ship_all_data.key == m_selected_ship.key);	// 船が選択されているか
			if (sortie_ship != null)
			{
				sortie_ship.SetHero(m_selected_ship.soldiers);

				// HP and skill from the expedition save are shown only when that data is non-empty
				// and the window is not in defence mode.
				if (GameWork.s_btl_start_data != null && !m_is_defence && GameWork.s_btl_start_data.expedition_my_hero.Count != 0)
				{
					if (GameWork.s_btl_start_data.expedition_my_hero.ContainsKey(hero.user_hero_id))
					{
						SvExpeditionSaveHero heroSafeData = GameWork.s_btl_start_data.expedition_my_hero[hero.user_hero_id];
						ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>(sortie_ship.m_hero_icon.SvData.skill_data[0].skill_id);
						float skill_total = (float)skillData.interval;
						float skill_par = ((skill_total - ((float)heroSafeData.skill / 1000.0f)) / skill_total);
						float hp_par = (float)heroSafeData.hp / 1000.0f;
						sortie_ship.m_hero_icon.SetHPSkill(hp_par, skill_par);
					}
					else
					{
						sortie_ship.m_hero_icon.SetHPSkill(1.0f, 0.0f);
					}
				}
			}
			UpdatePoolShipIcon();
			HeroUtil.PlayHeroVoice(hero.hero_id, HERO_VOICE_ID.BOARDING);
			// The cursor ship now has a hero, so SetSelectedCursor moves on to the next ship
			// without one. For ships A, B, C with the cursor on A, boarding A moves the cursor to
			// B.
			SetSelectedCursor(m_selected_ship, false);
		}
		else
		{
			// When nothing is boarded, the cursor goes back to the ship the hero left, if there is
			// one.
			if (selected_ship != null)
			{
				m_selected_ship = selected_ship;
			}
			// ここを通るのは外した時の挙動を行わせる時のみので毎回カーソルを編成下の船に合わせるようにカーソルの位置を動かす。
			SetSelectedCursor(m_selected_ship, false);
			SeManager.PlayCancel();
		}
	}

	private SortieShip CreateIcon(SvShipAllData ship, bool reverse, System.Action<SortieShip> click, System.Action<HeroIcon> click_hero)
	{
		// reverse mirrors the icon for the enemy side.
		SortieShip icon = SortieShip.Create();
		icon.SetData(ship, click, null, click_hero);
		icon.SetReverse(reverse);
		return icon;
	}

	private ShipIcon CreateShipIcon(SvShipAllData ship, bool selected, Transform parent, System.Action<IconBase> click)
	{
		// Builds a pool icon and, when a parent is given, parents it with a reset local transform
		// so the grid can position it.
		ShipIcon icon = ShipIcon.Create();
		icon.SetShip(ship, true);
		icon.SetHeroIcon();
		icon.Selected = selected;
		icon.eventClicked = click;
		icon.Extend_TouchInfoFrame();
		if (parent != null)
		{
			GameObject obj = icon.gameObject;
			Transform t = obj.transform;
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return icon;
	}

	/** 提督をスクロールで表示する時のイベントリスト */
	private void HeroScrollIn(int index, Transform t)
	{
		// UIDynamicContent reuses item transforms, so each one is bound to m_hero_pool[index].
		// Turning the object off and on again resets state left from the previous hero.
		HeroIcon icon = t.GetComponent<HeroIcon>();
		SvUserHeroData userHeroData = m_hero_pool[index];
		icon.gameObject.SetActive(false);
		icon.gameObject.SetActive(true);
		icon.SetHero(userHeroData, HeroUtil.IsAwoken(userHeroData.hero_id), true);
		icon.SelectMode = HeroIcon.Marker.Single;
		icon.eventClicked = OnClickPoolHeroIcon;
		icon.Extend_TouchInfoFrame();
		UpdatePoolHeroIconOne(icon);
	}

	/** 提督をスクロールで非表示にする時のイベントリスト */
	private void HeroScrollOut(int index, Transform t)
	{
	}

	/** 提督の表示を更新する時のイベントリスト */
	private void HeroRefresh(int index, Transform t)
	{
		// Rebinds only when the item now shows a different hero, but always recomputes its
		// selectable state.
		HeroIcon icon = t.GetComponent<HeroIcon>();
		SvUserHeroData userHeroData = m_hero_pool[index];	// 表示するデータが同一でなかったら
		if (icon.UserData.user_hero_id != userHeroData.user_hero_id)
		{
			icon.gameObject.SetActive(false);
			icon.gameObject.SetActive(true);	// 選択状態が引き継がれないように
			icon.SetHero(userHeroData, HeroUtil.IsAwoken(userHeroData.hero_id), true);
		}
		UpdatePoolHeroIconOne(icon);
	}

	// ソート条件ボタンの作成
	private void CreateSortList(System.Type type, Transform root, int group, System.Action<int> changed)
	{
		// Makes one FilterTypeButton per enum name, using the name as the localization key and its
		// position as the value passed to changed; the first button starts on.
		int index = 0;
		foreach (string name in System.Enum.GetNames(type))
		{
			GameObject obj = SceneManager.Instantiate(m_filter_type) as GameObject;
			Transform t = obj.transform;
			t.parent = root;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			FilterTypeButton button = obj.GetComponent<FilterTypeButton>();
			button.Set(Localization.Get(name), group, index, index == 0, changed);
			++index;
		}
	}

	public void SetupInfo(List<SvShipAllData> pool, List<SvShipAllData> selected, int max_sortie, bool is_defence)
	{
		// Must run before the window is used. It sets the mode, snapshots the pool for
		// PutUserHeroes, builds pool and sortie icons, the hero list and sort buttons, and lays
		// everything out.
		m_is_defence = is_defence;

		m_friend_level.text = string.Empty;
		m_friend_name.text = string.Empty;

		m_sortie_num_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_SORTIE_NUM");

		// 防衛の場合は分岐
		if (m_is_defence)
		{
			// Defence hides the stamina cost and campaign display, and locks the sortie scroll on
			// the player side.
			m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_DEFENCE_SETTING_BUTTON");
			m_start_button_stamina.gameObject.SetActive(false);
			m_sortie_scroll_view.enabled = false;
			m_sortie_scroll.enabled = false;
			m_defense_menu.SetActive(true);

			m_campaign_parts.gameObject.SetActive(false);
		}
		else
		{
			// 開始ボタン用
			m_start_button_caption.text = Localization.Get("SORTIE_SELECT_CAPTION_START_BUTTON");

			// 消費スタミナの表示
			if (!GameWork.s_map_start_data.m_is_pvp_battle)
			{
				m_campaign_parts.SetNumber("<icon=font_stamina_icon_32>{0}", QuestUtil.GetLastBaseQuest().stamina_cost, QuestUtil.GetLastAreaId());
				m_diagram.SetActive(true);
			}
			else
			{
				// PvP shows a fixed cost of one and also locks the scroll.
				m_campaign_parts.gameObject.SetActive(false);
				m_start_button_stamina.SetTagText("<icon=font_pvp_icon_32>1");
				// スクロールが不要と判断して常時OFFに
				m_sortie_scroll_view.enabled = false;
				m_sortie_scroll.enabled = false;
				m_pvp_menu.SetActive(true);
			}
		}

		// プール艦船設定
		m_ship_pool = pool;
		m_max = max_sortie;
		// 登録時に船の出撃ステータスをリセットさせる
		m_current_sortie = 0;
		m_sortie_force_scroll = false;
		// The snapshot is taken after the defence swap, so PutUserHeroes compares against the
		// defence assignment.
		foreach (SvShipAllData ship in pool)
		{
			if (m_is_defence && IsHeroSet(ship))
			{
				ship.soldiers[0].hero.user_ship_id = ship.soldiers[0].hero.defense_user_ship_id;
			}
			m_backup_ship_heroes[ship.key] = IsHeroSet(ship) ? ship.soldiers[0].hero.user_hero_id : 0L;
			m_backup_ship_sortie[ship.key] = ship.sortie_index;
		}

		// When SortieSelect.LoadShips returns true outside defence, the caller's selected list is
		// cleared and rebuilt. It takes every ship in UserDataManager.Ships with a non-zero level
		// that has a sortie index or is a mother ship; a mother ship at -1 is placed at back index
		// 100.
		if (!m_is_defence && SortieSelect.LoadShips())
		{
			//プレイヤを見直してメニューを選択状態にする
			selected.Clear();
			foreach (SvShipAllData ship in UserDataManager.Ships.Values)
			{
				if (ship.level != 0)
				{
					// 母艦船（人）を強制的に入れる
					ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
					if (ship.sortie_index != -1 || ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)	// 出撃時に乗せたい船　または　母艦ならば
					{
						if (ship.sortie_index == -1)
						{
							ship.sortie_index = 100;
						}

						selected.Add(ship);
					}
				}
			}
		}

		// プール艦船作成
		foreach (SvShipAllData ship in pool)
		{
			// Pool icons are created in pool order, matching the indices of m_ship_pool.
			m_ship_pool_object_list.Add(CreateShipIcon(ship, selected.Contains(ship), m_ship_pool_grid.transform, OnClickPoolShipIcon));
		}
		
		if (m_ship_sort_work == null)
		{
			m_ship_sort_work = new SortWorkShip(m_ship_pool_grid);
		}
		m_ship_sort_work.Sort((int)m_ship_sort_condition);


		// プール提督設定
		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			// Every user hero enters the pool. In defence its user_ship_id is replaced by the
			// defence assignment for the whole window.
			if (m_is_defence)
			{
				hero.user_ship_id = hero.defense_user_ship_id;
			}
			m_hero_pool.Add(hero);
		}
		// The hero sort list must exist before SetSelectedCursor below, which tints and re-sorts
		// through it.
		if (m_hero_sort_list == null)
		{
			m_hero_sort_list = new SortListHeroSortieSelect();
		}
		// プール提督作成
		m_hero_content.Initialize(m_hero_pool.Count, HeroScrollIn, HeroScrollOut, 0, HeroRefresh);

		// 出撃船初期化
		foreach (SvShipAllData ship in selected)
		{
			if (m_is_defence && IsHeroSet(ship))
			{
				ship.soldiers[0].hero.user_ship_id = ship.soldiers[0].hero.defense_user_ship_id;
			}
			GetSelectedList(ship).Add(ship);
			m_selected_object_list.Add(CreateIcon(ship, false, OnClickSelectedIcon, OnClickSelectedHeroIcon));
		}
		// The front and middle rows get slot order from the instance SortSelectedShips; the back
		// row is only sorted by index.
		SortSelectedShips(m_selected_front, 300);
		SortSelectedShips(m_selected_center, 200);
		m_selected_back.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);

		// アイコンの配置を行う
		UpdateSelectedIcon(true);
		List<SvShipAllData> selected_all_ships = GetSelectedAllShips();
		SetSelectedCursor(selected_all_ships.Count > 0 ? selected_all_ships[0] : null, false);

		UpdatePoolShipIcon();
		UpdateRemainCount();

		EventDelegate.Add(m_sortie_scroll.onChange, OnChangeSortieScroll);

		CreateSortList(typeof(SortWorkShip.ShipSortCondition), m_ship_sort_root, 1, ShipSortConditionChanged);
		CreateSortList(typeof(SortListHero.HeroSortCondition), m_hero_sort_root, 1, HeroSortConditionChanged);
		// Applies the first sort condition to both lists, matching the buttons created switched
		// on.
		ShipSortConditionChanged(0);
		HeroSortConditionChanged(0);
		// Each grid reposition returns the ship list to its start.
		m_ship_pool_grid.onReposition = () =>
		{
			m_ship_scroll.value = 0.0f;
			m_ship_scroll_view.UpdateScrollbars();
			m_ship_scroll_view.ResetPosition();  // 一行目の位置を修正しアイコンをセンタリング
		};
		m_scroll_arrow.OnChangeScroll();
	}

	private void SortSelectedShips(List<SvShipAllData> ships, int base_index)
	{
		// Renumbers the row base, base+1, and so on in current sortie_index order, then reorders
		// the list by the table key for each offset. For four front ships at 300 to 303, the keys
		// 1, 2, 0, 3 give the order 302, 300, 301, 303. Since list position is the slot, the ship
		// at 302 takes slot 0 while sortie_index keeps the renumbered values. The table covers
		// rows of up to five ships.
		int[][] sort_tbl = new int[6][]
		{
			new int[0],
			new int[1]{0},
			new int[2]{0,1},
			new int[3]{1,0,2},
			new int[4]{1,2,0,3},
			new int[5]{1,0,2,3,4},
		};
		ships.Sort((SvShipAllData a, SvShipAllData b) => a.sortie_index - b.sortie_index);
		int i = 0;
		foreach (SvShipAllData ship in ships)
		{
			ship.sortie_index = base_index + i;
			++i;
		}
		ships.Sort((SvShipAllData a, SvShipAllData b) => sort_tbl[ships.Count][a.sortie_index - base_index] - sort_tbl[ships.Count][b.sortie_index - base_index]);
	}

	/// <summary>
	/// Stores the condition and re-sorts the pool grid.
	/// </summary>
	private void ShipSortConditionChanged(int i)
	{
		m_ship_sort_condition = (SortWorkShip.ShipSortCondition)i;
		m_ship_sort_work.Sort(i);
	}

	/// <summary>
	/// Re-sorts m_hero_pool and redraws, so dynamic content indices map to the new order.
	/// </summary>
	private void HeroSortConditionChanged(int i)
	{
		m_hero_sort_condition = (SortListHero.HeroSortCondition)i;
		m_hero_sort_list.SortContidition(i);
		m_hero_pool.Sort(m_hero_sort_list.CompareFunc);
		m_hero_content.RefreshItem();
	}
}
