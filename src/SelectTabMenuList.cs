/*
 * Builds the data behind a horizontally scrolling tab list of heroes or ships and feeds it to a
 * UIDynamicContent. Each Set method rebuilds m_items from UserDataManager and hands the count to
 * the scroll. The scroll then calls ScrollInEvent and ScrollOutEvent per slot index, which bind or
 * drop the SelectTabItemPart shown for that entry. Hero lists are sorted through SortListHero,
 * keyed by the personal_id that GetHeroData fills with the user hero id. A drag on a visible item
 * that leaves the UI in a roughly vertical direction is reported through DragOutItem.
 */
using UnityEngine;
using System.Collections.Generic;

// リストで使っているTabMenuクラス
public class SelectTabMenuList : MonoBehaviour
{
    // 横スクロール
    [SerializeField]
    UIDynamicContent m_dynamic_scroll = null;

	// タブが選択された際のイベント
	public System.Action<SelectTabItemPart> SelectItem;
	public System.Action<SelectTabItemPart> SelectInfo;
	/// <summary>
	/// Raised by OnDragItem with the dragged item part and the current mouse position when a drag
	/// leaves the list.
	/// </summary>
	public System.Action<SelectTabItemPart, Vector2> DragOutItem;

	/// <summary>
	/// Rebuilt from scratch by each Set method; slot indices coming from the scroll are used
	/// directly as indices into this list, so reordering it must be followed by a scroll reset.
	/// </summary>
	public List<SelectTabMenuListItem> m_items ; 

	// ソートのクラス
	private SortListHero m_sort_list_hero = null ;

	// ドラッグ開始角(上基準に縦何度か)
	private float m_dragout_angle = 60.0f;

	/// <summary>
	/// Starts at -1 so the first OnSortChange call after construction is never skipped, whatever
	/// condition it asks for.
	/// </summary>
	private int m_sort_condition =  -1;	// 初期状態を作る

	/// <summary>
	/// Lists every owned hero except now_user_hero_id, then applies sort condition 0. ListItems
	/// runs before sorting, so the scroll starts with the unsorted list and OnSortChange resets it
	/// after reordering when the condition changes.
	/// </summary>
	public void SetupHeroList(long now_user_hero_id)
	{
        m_sort_list_hero = new SortListHero();

		m_items = new List<SelectTabMenuListItem> (); 

		foreach (SvUserHeroData heroData in UserDataManager.Heroes.Values) {
			if (heroData.user_hero_id != now_user_hero_id) { 
				SelectTabMenuListItem item = new SelectTabMenuListItem ();
				item.ItemData = GetHeroData(heroData.user_hero_id);
				m_items.Add (item);
			}
		}
		ListItems (m_items);

        OnSortChange(0);
	}


    /// <summary>
    /// 同じHeroが搭乗中かどうかで変える
    /// C_BET02_CB-1062(IngameFixed)
    /// </summary>
    public void SetOnboardHeroList(long user_ship_id)
    {
        m_sort_list_hero = new SortListHero();

        m_items = new List<SelectTabMenuListItem>();

        // Example: with user_ship_id 7, a hero on ship 7 and a hero on ship 3 are both skipped by
        // the two checks below, and only heroes whose user_ship_id is 0 become items.
        foreach (SvUserHeroData heroData in UserDataManager.Heroes.Values)
        {
            // 現状搭載しているキャラは出さない
            if (heroData.user_ship_id == user_ship_id) continue;

            //搭乗していないキャラではないなら(ユーザーが所有していて搭乗していないキャラ以外は出さない)
            if (heroData.user_ship_id != 0) continue;

            SelectTabMenuListItem item = new SelectTabMenuListItem();

            item.ItemData = GetHeroData(heroData.user_hero_id);

            // 同じキャラが乗船している場合は選択できない旨を表示する
            if (IsSameHeroOnboard(heroData.user_hero_id))
            {
                item.ItemData.none_text = Localization.Get("CANT_SET_SAME_HERO");
            }

            m_items.Add(item);
        }

        ListItems(m_items);

        OnSortChange(0);
    }


    /// <summary>
    /// 同じキャラが乗船しているか(trueで乗船している)
    /// </summary>
    bool IsSameHeroOnboard(long user_hero_id)
    {
        // Takes the hero's personal_id, then scans all heroes for a different entry with the same
        // personal_id that is on any ship. Example: heroes 1 and 2 share personal_id 5 and hero 2
        // is on ship 9, so asking about 1 returns true, while asking about 2 returns false unless
        // a third copy is aboard.
        int personal_id = UserDataManager.Heroes[user_hero_id].personal_id;

        foreach (SvUserHeroData heroData in UserDataManager.Heroes.Values)
        {
            if (heroData.user_hero_id != user_hero_id
                && heroData.personal_id == personal_id
                && heroData.user_ship_id != 0)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Lists only ships at level 0, and hides food and gold resource ships until the
    /// MAP_ResourceShip tutorial is done.
    /// </summary>
    public void SetShipList()
	{
		m_items = new List<SelectTabMenuListItem> (); 

		foreach (SvShipAllData shipData in UserDataManager.Ships.Values) {
			// LV0船のみ
			if (shipData.level == 0) {
				ClShipData shipParam = DataTableManager.GetData<ClShipData>(shipData.ship_id);

				if( ( shipParam.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD 
					|| shipParam.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD) 
				&& !TutorialManager.IsIngameTutorialDone( TutorialIngameDef.MAP_ResourceShip  )  ){
					// 資源船はチュートリアル後
					continue;
				}

				SelectTabMenuListItem item = new SelectTabMenuListItem ();
				item.ItemData = GetShipData(shipData.key);
				m_items.Add (item);
			} 
		}
		ListItems (m_items);
	}

	// 人を取得
	private TabItemData GetHeroData(long user_hero_id) {
		// An unknown hero id yields a default TabItemData; otherwise personal_id carries the user
		// hero id, which OnSortChange later uses as the Heroes key.
		TabItemData data = new TabItemData ();


		if (UserDataManager.Heroes.ContainsKey (user_hero_id)) {
			HeroWork work = new HeroWork(user_hero_id);
			data.personal_id = user_hero_id;
            data.texture_path = work.GetTexturePath(CharacterData.CHARA_TEX_SIZE.M_SIZE) ;
			data.unit_type = work.UnitType;
			data.level = (int)work.Level;
			data.crew_num = HeroUtil.GetCrewNum(user_hero_id);
			data.crew_capacity = HeroUtil.GetCrewCapacity(user_hero_id);
            data.rarity = UserDataManager.Heroes[user_hero_id].rarity;
			data.is_info_button = true;
			data.is_leader = work.IsLeader;
			data.is_awoken = work.IsAwoken;
			data.id = work.HeroId;	// 名前設定用
		}
		
		return data;
	}

	// 船を取得
	private TabItemData GetShipData(long user_ship_id) {
		// Same pattern for ships: an unknown user_ship_id yields a default TabItemData, and
		// personal_id holds the user ship id.
		TabItemData data = new TabItemData ();

		if (UserDataManager.Ships.ContainsKey (user_ship_id)) {
			data.personal_id = user_ship_id;

			SvShipAllData shipWork = UserDataManager.Ships[user_ship_id];
			string textrue_path = ShipBase.GetShipTexturePath( shipWork.ship_id, shipWork.level	);
			data.texture_path = textrue_path;
			data.name = ShipBase.GetName(shipWork.ship_id);
			data.id = shipWork.ship_id;
		}
		return data;
	}

	// タブ設定
	private void ListItems(List<SelectTabMenuListItem> items)
	{
        // Tells the scroll how many slots exist and which callbacks fill or empty a slot by index.
        m_dynamic_scroll.Initialize(items.Count, ScrollInEvent, ScrollOutEvent);
	}


    // スクロール時に選ばれた
    private void ScrollInEvent(int index, Transform parent) {

        // Cleared first so an entry whose slot has no usable SelectTabItemPart keeps no stale icon
        // from an earlier bind.
        m_items[index].icon = null;

        if (parent.childCount > 0) {
            SelectTabItemPart tab_item = parent.GetComponent<SelectTabItemPart>();

            if ( tab_item != null ) {
                tab_item.Setup(m_items[index].ItemData, SelectItem, SelectInfo);
                // The drag handler is attached per bound item so OnDragItem can later identify the
                // item by its button object.
                tab_item.m_item_button.onDrag = OnDragItem;
                m_items[index].icon = tab_item;
            }
        }
    }


    // スクロール時にスクロールではずれた
    private void ScrollOutEvent(int index, Transform parent) {
        // An entry scrolled out of view loses its icon, which also removes it from the drag lookup
        // in OnDragItem.
        m_items[index].icon = null;
    }

    /// <summary>
    /// Does nothing when i equals the current condition. Otherwise it records i and, when a
    /// SortListHero exists, sorts m_items by comparing the hero records looked up through each
    /// item's personal_id. The scroll is reset either way, so visible slots are bound again in the
    /// new order.
    /// </summary>
    public void OnSortChange(int i)
    {

		if (m_sort_condition != i)
		{
			m_sort_condition = i;
			if (m_sort_list_hero != null) {
				m_sort_list_hero.SortContidition (i);
				m_items.Sort ((a,b) => {
					SvUserHeroData aHero = UserDataManager.Heroes [a.ItemData.personal_id];
					SvUserHeroData bHero = UserDataManager.Heroes [b.ItemData.personal_id];
					return m_sort_list_hero.CompareFunc (aHero, bHero);
				});
			}

            m_dynamic_scroll.Reset(m_items.Count);
		}
    }


	/// <summary>
	/// Treats delta as the movement since the last drag event, so work_start_pos is the previous
	/// pointer position. The drag counts as leaving the list only when that previous position hit
	/// UI, the current one hits nothing, and the direction angle lies strictly between 30 and 150
	/// degrees (90 plus or minus m_dragout_angle).
	/// </summary>
	private void OnDragItem(GameObject go, Vector2 delta) 
	{
		if (DragOutItem != null) 
		{
			Vector2 start_pos =  Input.mousePosition;

			Vector2 end_pos = start_pos;
			Vector2 work_start_pos = start_pos - delta;
			RaycastHit? hit;

			if( UIManager.TryGetHit(ref work_start_pos, out hit) )
			{
				// スクロールバーは除外
				if( !UIManager.TryGetHit(ref end_pos, out hit) )
				{
					// カーソルのドラッグ角
					float angle_rad = BtlFunc.BtlATan2 (delta.y, delta.x);	

					// ラジアンから角度
					float angle_deg = BtlFunc.RADtoDEG (angle_rad); 

					// マウスの縦ベース角度
					float base_angle_deg = 90.0f;

					if (angle_deg > base_angle_deg - m_dragout_angle
						&& angle_deg < base_angle_deg + m_dragout_angle ) {
						// Only items with a bound icon are checked, and the loop stops at the
						// first button match, so an event is raised at most once per drag step.
						foreach (SelectTabMenuListItem item in m_items) {
							if (item.icon != null) {
								if (item.icon.m_item_button.gameObject == go) {
									DragOutItem (item.icon, start_pos);
									break;
								}
							}
						}
					}
				}
			}
		}
	}



}
