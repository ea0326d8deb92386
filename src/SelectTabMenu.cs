/*
 * Shows a slide-in menu with an item list, a back button, an optional sort button and a
 * screen-covering wall collider. CreateTabMenu instantiates the prefab under a UI anchor and
 * leaves it inactive. SetShipList, SetOnBoardHeroList or SetCrewSettingHeroList then resets the
 * controls, hands callbacks to the list, activates the menu and fills the list. Awake stores the
 * instance statically and pushes it onto StaticManager. CloseAndDestroy reverses the tweens, pops
 * the menu and destroys it when the hooked tween finishes; back button, wall and SendMessageBack
 * all route through OnClickClose.
 */
using System;
using UnityEngine;

public class SelectTabMenu : MonoBehaviour
{
	/// <summary>
	/// Holds the instance that ran Awake most recently.
	/// </summary>
	public static SelectTabMenu s_select_tab_menu;

	[SerializeField]
	private UIEventListener m_back_button;

	[SerializeField]
	private GameObject m_back_button_root;

	[SerializeField]
	private UIGrid m_ui_grid;

	/// <summary>
	/// Slide tweens played forward by OpenAnim and backward by CloseAndDestroy.
	/// </summary>
	[SerializeField]
	private TweenPosition[] m_tween_pos;

	[SerializeField]
	private UISprite m_sort_button_bg;

	[SerializeField]
	private SortButton m_sort_button;

	[SerializeField]
	private BoxCollider m_wall_col;

	[SerializeField]
	public SelectTabMenuList m_list;

	/// <summary>
	/// Background widths for the sort bar: wide when a sort button shows, narrow otherwise.
	/// </summary>
	[SerializeField]
	private int m_bg_size_can_sort = 240;

	[SerializeField]
	private int m_bg_size_can_not_sort = 80;

	private System.Action<GameObject> m_CloseButtonDelegate;

	private UIWidget[] m_widgets;

	private SortWorkHeroTablist m_sort_work;

	public bool IsTweenPlaying
	{
		get
		{
			foreach (TweenPosition tweenPosition in m_tween_pos)
			{
				// NGUI tweeners disable themselves when finished, so an enabled tween means one is
				// still running.
				if (tweenPosition.enabled)
				{
					return true;
				}
			}
			return false;
		}
	}

	public static SelectTabMenu CreateTabMenu(GameObject parent, PANEL_TYPE panel = PANEL_TYPE.UI_MAIN)
	{
		GameObject original = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/select_tab_item.prefab") as GameObject;
		GameObject menuObject = UnityEngine.Object.Instantiate(original) as GameObject;
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		menuObject.transform.parent = anchorTransform;
		menuObject.transform.localScale = Vector3.one;
		menuObject.name = parent.name + "_tab_menu";
		UIManager.Manage(menuObject, true);
		SelectTabMenu menu = menuObject.GetComponent<SelectTabMenu>();
		// Starts inactive; one of the Set…List methods activates it.
		menuObject.SetActive(false);
		return menu;
	}

	public void SetDepth(UIWidget bg)
	{
		if (bg != null)
		{
			SetDepth(bg.depth);
		}
	}

	public void SetDepth(int depth)
	{
		foreach (UIWidget widget in m_widgets)
		{
			// Adds an offset to each widget's depth, so repeated calls accumulate.
			widget.depth += depth;
		}
	}

	private void Awake()
	{
		s_select_tab_menu = this;
		m_widgets = GetComponentsInChildren<UIWidget>();
		// Paired with the Pop in CloseAndDestroy.
		StaticManager.Push(base.gameObject);
	}

	public System.Action<GameObject> CloseButtonDelegate
	{
		get
		{
			return m_CloseButtonDelegate;
		}
		set
		{
			m_CloseButtonDelegate = value;
		}
	}

	private void SetActiveCloseButotn(bool is_active)
	{
		m_back_button.gameObject.SetActive(is_active);
		// The click handler is attached only when the button is shown.
		if (is_active)
		{
			m_back_button.onClick = OnClickClose;
		}
	}

	private void Init()
	{
		SetActiveCloseButotn(true);
		m_sort_button.gameObject.SetActive(false);
		// Each setup starts with the narrow background; the hero lists widen it.
		SetBgDimension(false);
	}

	private void SetDelegate(System.Action<SelectTabItemPart> selectItem = null, System.Action<SelectTabItemPart> selectInfo = null, System.Action<GameObject> close = null, System.Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		// Only non-null arguments replace a delegate, so passing null keeps the one set earlier.
		if (selectItem != null)
		{
			m_list.SelectItem = selectItem;
		}
		if (selectInfo != null)
		{
			m_list.SelectInfo = selectInfo;
		}
		if (close != null)
		{
			CloseButtonDelegate = close;
		}
		if (dragOut != null)
		{
			m_list.DragOutItem = dragOut;
		}
	}

	public void SetShipList(System.Action<SelectTabItemPart> selectItem = null, System.Action<SelectTabItemPart> selectInfo = null, System.Action<GameObject> close = null, System.Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		Init();
		SetDelegate(selectItem, selectInfo, close, dragOut);
		base.gameObject.SetActive(true);
		m_list.SetShipList();
	}

	public void SetOnBoardHeroList(long user_ship_id, System.Action<SelectTabItemPart> selectItem = null, System.Action<SelectTabItemPart> selectInfo = null, System.Action<GameObject> close = null, System.Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		Init();
		SetDelegate(selectItem, selectInfo, close, dragOut);
		// Disabled tweens make IsTweenPlaying report false after setup.
		foreach (TweenPosition tweenPosition in m_tween_pos)
		{
			tweenPosition.enabled = false;
		}
		base.gameObject.SetActive(true);
		SetBgDimension(true);
		m_list.SetOnboardHeroList(user_ship_id);
		SetSortHero();
		SetWall(true);
	}

	public void SetCrewSettingHeroList(long now_user_hero_id, System.Action<SelectTabItemPart> selectItem = null, System.Action<SelectTabItemPart> selectInfo = null, System.Action<GameObject> close = null, System.Action<SelectTabItemPart, Vector2> dragOut = null)
	{
		Init();
		SetDelegate(selectItem, selectInfo, close, dragOut);
		foreach (TweenPosition tweenPosition in m_tween_pos)
		{
			tweenPosition.enabled = false;
		}
		base.gameObject.SetActive(true);
		SetBgDimension(true);
		m_list.SetupHeroList(now_user_hero_id);
		SetSortHero();
		SetWall(true);
	}

	private void SetSortHero()
	{
		m_sort_button.gameObject.SetActive(true);
		// Sort options are the names of the hero sort condition enum; changes go to the list's
		// OnSortChange.
		m_sort_button.CreateSortList(m_list.OnSortChange, Enum.GetNames(typeof(SortListHero.HeroSortCondition)));
		SetBgDimension(true);
	}

	private void SetBgDimension(bool sort)
	{
		if (sort)
		{
			m_sort_button_bg.width = m_bg_size_can_sort;
		}
		else
		{
			m_sort_button_bg.width = m_bg_size_can_not_sort;
		}
	}

	private void SetWall(bool active)
	{
		if (active)
		{
			// A 1800 by 1200 collider catches taps around the menu, and tapping it closes the menu
			// like the back button; passing false changes nothing.
			m_wall_col.size = new Vector3(1800f, 1200f);
			UIEventListener.Get(m_wall_col.gameObject).onClick = OnWall;
		}
	}

	private void OnClickClose(GameObject go)
	{
		if (m_CloseButtonDelegate != null)
		{
			SeManager.PlayCancel();
			m_CloseButtonDelegate(go);
		}
	}

	private void OnWall(GameObject go)
	{
		OnClickClose(go);
	}

	public void CloseAndDestroy()
	{
		bool finishHooked = false;
		foreach (TweenPosition tweenPosition in m_tween_pos)
		{
			tweenPosition.enabled = true;
			tweenPosition.PlayReverse();
			// Only the first active tween gets the finish hook, so the destroy runs once.
			if (!finishHooked && tweenPosition.gameObject.activeSelf)
			{
				tweenPosition.AddOnFinished(new EventDelegate(OnFinishCloseAnim));
				finishHooked = true;
			}
		}
		// The menu is popped at once, before the close animation finishes.
		StaticManager.Pop(base.gameObject);
	}

	private void OnFinishCloseAnim()
	{
		UIManager.DestroyUIObject(base.gameObject);
	}

	public void OpenAnim()
	{
		foreach (TweenPosition tweenPosition in m_tween_pos)
		{
			tweenPosition.enabled = true;
			tweenPosition.PlayForward();
		}
	}

	private void SendMessageBack()
	{
		// During the tutorial, back opens the quit confirmation instead of closing the menu.
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			OnClickClose(base.gameObject);
		}
	}
}
