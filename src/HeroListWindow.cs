/*
 * Hero list window that reuses a fixed pool of HeroIcon widgets, one per hero owned when Awake
 * runs. Open fills the first icons from the given heroes, places them in a grid, and sets up
 * selection, the filter tab and a fresh grid sorter. SelectOption keeps a numbered selection order
 * and shows OK and Clear according to the cap. With the Lock filter, it drops heroes that became
 * locked while the static HeroInfoWindow close event was pending. Clicking an icon updates the
 * selection and refreshes the parameter and attachment parts when they exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroListWindow : FullWindowBase
{
	[System.Serializable]
	public class SelectOption
	{
		public	enum	Filter
		{
			None,
			Lock,
		}

		public
		System.Action eventAccept;
		public	UIEventListener	m_ok;
		public	UIEventListener	m_clear;
		public	UILabel			m_ok_label;
		public	UILabel			m_clear_label;

		[HideInInspector]	public	List<HeroIcon>	m_selected_icons;
		[HideInInspector]	public	List<HeroIcon>	m_using_icons;

		UnityEngine.Vector3	m_ok_default_pos;
		UnityEngine.Vector3	m_btn_center;
		int					m_select_max;
		Filter				m_filter;

		public void OnAwake()
		{
			m_ok_default_pos	= m_ok.transform.localPosition;
			// The midpoint between the default OK and Clear positions; OK moves there when it is
			// shown alone.
			m_btn_center		= (m_ok_default_pos + m_clear.transform.localPosition) * 0.5f;

			m_ok.onClick		= OnOkClicked;
			m_clear.onClick		= OnClearClicked;
			m_selected_icons	= new List<HeroIcon>();
		}

		// 全部初期化
		public void Initialize()
		{
			m_selected_icons.Clear();
		}

		// 表示設定
		public void SetSelectOpt(List<HeroIcon> using_icons, int select_max, Filter filter = Filter.None)
		{
			m_using_icons	= using_icons;
			m_select_max	= select_max;
			m_filter		= filter;

			foreach (HeroIcon i in m_using_icons)
			{
				if (select_max == 1)
					i.SelectMode = HeroIcon.Marker.Single;
				else
					i.SelectMode = HeroIcon.Marker.Multi;
			}

			// OKボタンの表示位置の更新
			m_ok.transform.localPosition	= m_ok_default_pos;
			// A cap of 0 hides both buttons, a cap of 1 shows only OK centred, and a larger cap
			// shows both.
			if (select_max == 0)
			{
				m_ok.gameObject.SetActive(false);
				m_clear.gameObject.SetActive(false);
			}
			else if (select_max == 1)
			{
				m_ok.transform.localPosition = m_btn_center;
				m_ok.gameObject.SetActive(true);
				m_clear.gameObject.SetActive(false);
			}
			else
			{
				m_ok.gameObject.SetActive(true);
				m_clear.gameObject.SetActive(true);
			}
		}

		public void OnClose_HeroInfoWindow()
		{
			if (m_filter == Filter.Lock)
			{
				// The loop runs backwards so that RemoveAt does not skip the entry after a removed
				// one.
				for (int i = m_selected_icons.Count - 1;0 <= i;--i)
				{
					if (m_selected_icons[i].UserData.is_locked == 1)
					{
						m_selected_icons[i].SelectedNum = 0;
						m_selected_icons.RemoveAt(i);
					}
				}
				// The remaining heroes are renumbered from 1. If A=1, B=2, C=3 and B is now
				// locked, the result is A=1 and C=2.
				for (int i = 0;i < m_selected_icons.Count;++i)
				{
					m_selected_icons[i].SelectedNum = 1 + i;
				}
			}
		}

		// 選択解除
		public void OnClearClicked(GameObject go)
		{
			SeManager.PlayCancel();

			foreach (HeroIcon i in m_selected_icons)
			{
				i.SelectedNum = 0;
			}
			m_selected_icons.Clear();
		}

		// 確認
		public void OnOkClicked(GameObject go)
		{
			if (eventAccept != null)
			{
				SeManager.PlaySelect();
				eventAccept();
			}
		}

		public
		void	OnIconClicked(HeroIcon icon)
		{
			if (m_select_max == 0)
				return ;

			// 順列入れ替え
			if (0 < icon.SelectedNum)
			{
				// Clicking a selected icon removes it and closes the gap. If A=1, B=2, C=3 and B
				// is clicked, the result is A=1 and C=2.
				icon.SelectedNum	= 0;
				m_selected_icons.Remove(icon);
				for (int i = 0;i < m_selected_icons.Count;++i)
				{
					m_selected_icons[i].SelectedNum	= i + 1;
				}
			}
			else
			{
				// At the cap, the last added icon makes way for the new one, which takes the last
				// number.
				if (m_select_max <= m_selected_icons.Count)
				{
					HeroIcon	last	= m_selected_icons[m_selected_icons.Count-1];
					last.SelectedNum		= 0;
					m_selected_icons.RemoveAt(m_selected_icons.Count-1);
				}

				// 選択追加
				m_selected_icons.Add(icon);
				icon.SelectedNum	= m_selected_icons.Count;
			}
		}
	}

	private UIScrollView m_scroller = null;
	private HeroIcon[]	m_icons;
	private List<HeroIcon>	m_using_icons;
	private HeroListFilterTab	m_filter_tab;
	private SortWorkHero	m_sort_work;
	private HeroInfoParameterPart			m_param_part;
	private HeroInfoAttachmentPart			m_attach_part;
	private int				m_select_max	= 1;

	public	List<HeroIcon>	ListingIcons	{ get { return m_using_icons; } }
	public	List<HeroIcon>	SelectedIcons	{ get { return m_select_opt.m_selected_icons; } }
	public	System.Action EventAccept	{
		set {
			// Assigning replaces any earlier handler and then adds Close, so OK runs the caller's
			// handler first and then closes the window.
			m_select_opt.eventAccept	= value;
			m_select_opt.eventAccept += Close;
		}
	}

	[SerializeField] SelectOption	m_select_opt;
	[SerializeField] UISprite		m_arrow_l;
	[SerializeField] UISprite		m_arrow_r;
	[SerializeField] GameObject		m_filter_prefab;
	[SerializeField] UIGrid			m_grid;
	[SerializeField] UIPanel		m_rect;

	// 入れ物
	public	static	HeroListWindow	Create()
	{
		string
		path	= "Assets/Resources/Prefabs/Interfaces/Common/hero_list.prefab";

		HeroListWindow
		hero_list	= (HeroListWindow) CreateContentAndFullWindow( path, PANEL_TYPE.UI_DIALOG );

		hero_list.SetDelegate();

		return hero_list;
	}

	/// <summary>
	/// AWAKE
	/// </summary>
	protected	override	void	Awake()
	{
		base.Awake();

		// 選択肢初期化
		m_select_opt.OnAwake();

		// スクロールビューの参照
		m_scroller	= m_rect.gameObject.GetComponent<UIScrollView>();

		// フィルタータブの生成
		GameObject	tab	= (GameObject)Instantiate(m_filter_prefab);
		UIManager.SetParent(tab.transform, transform);
		m_filter_tab	= tab.GetComponent<HeroListFilterTab>();

		// アイコンの生成
		m_using_icons	= new List<HeroIcon>();
		// The pool size is fixed here, so any later Open must not list more heroes than the user
		// owned at this point.
		m_icons	= new HeroIcon[UserDataManager.Heroes.Count];

		for (int i = 0;i < m_icons.Length;i++)
		{
			HeroIcon	icon	= HeroIcon.Create();
			icon.eventClicked	= OnIconClicked;
			m_icons[i]			= icon;
		}

		// リスティングされたWindowで閉じた時の処理登録
		HeroInfoWindow.s_eventClose	+= OnClose_HeroInfoWindow;

		// 初期化
		Initialize();
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	protected	override	void	OnDestroy()
	{
		// 戦士詳細Windowの終了通知解除
		HeroInfoWindow.s_eventClose	-= OnClose_HeroInfoWindow;

		if (m_param_part != null)
			m_param_part.DestroyModelPreview();

		base.OnDestroy();
	}

	/// リスティングされたWindowで閉じるタイミング
	//	戦士詳細Windowで表示に問題がないかのチェック（その他には問題ない）
	public
	void	OnClose_HeroInfoWindow()
	{
		foreach (HeroIcon h in m_using_icons)
		{
			if (h.UserData != null)
				h.m_lock.gameObject.SetActive(h.UserData.is_locked == 1);
		}

		// 選択肢
		m_select_opt.OnClose_HeroInfoWindow();
	}

	// Supportで使用している為非privateにする上に、初期化が入る
	public
	void	Initialize()
	{
		m_select_opt.Initialize();

		m_using_icons.Clear();
		foreach (HeroIcon i in m_icons)
		{
			i.SetHero(null, false);
			i.transform.parent	= transform;
			// Unused icons are parked far above the view, inactive, with no hero and no selection
			// number.
			i.transform.localPosition	= Vector3.up * 100000;
			i.SelectedNum	= 0;
			i.gameObject.SetActive(false);
		}
	}

	void PositioningArrows()
	{
		Vector3 ls	= m_arrow_l.transform.localPosition;
		Vector3 rs	= m_arrow_r.transform.localPosition;

		// With selection, the grid shows 3 per line and the arrows are raised to y 60; without it,
		// the grid shows 4 per line and the arrows sit at y 0.
		if (0 < m_select_max)
		{
			m_grid.maxPerLine	= 3;
			ls.y	= 60.0f;
			rs.y	= 60.0f;
		}
		else
		{
			m_grid.maxPerLine	= 4;
			ls.y	= 0.0f;
			rs.y	= 0.0f;
		}

		m_arrow_r.transform.localPosition = rs;
		m_arrow_l.transform.localPosition = ls;
	}

	// 開けてHeroIcon配列を返す処理。
	public
	HeroIcon[]	Open(IEnumerable<SvUserHeroData> heros, int select_num, SelectOption.Filter filter = SelectOption.Filter.None)
	{
		m_select_max	= select_num;
		// The icon pool is reset before filling, so icons left from an earlier Open are cleared.
		Initialize();

		PositioningArrows();

		m_full_window.gameObject.SetActive(true);

		// オープン
		Open();

		// アイコンへのデータの格納
		int	index		= 0;
		bool	is_first	= false;
		foreach (var hero in heros)
		{
			HeroIcon	icon	= m_icons[index];
			icon.SetHero(hero, HeroUtil.IsAwoken(hero.hero_id));
			icon.gameObject.SetActive(true);

			m_using_icons.Add(icon);
			m_grid.AddChild(icon.transform);
			index++;
			if (!is_first)
			{
				// Only the first hero in the given order fills the detail parts when the window
				// opens.
				SetHeroInfoPart(hero);
				is_first	= true;
			}
		}

		// スクロール位置を戻す
		m_scroller.ResetPosition();

		m_grid.gameObject.SetActive(false);
		m_grid.gameObject.SetActive(true);

		// 選択肢
		m_select_opt.SetSelectOpt(m_using_icons, m_select_max, filter);

		// ボタン
		m_filter_tab.SetButtons(OnSort);

		// ソートクラス生成
		m_sort_work	= new SortWorkHero(m_grid);

		// Returns the icons in use at this point as a new array.
		return m_using_icons.ToArray();
	}

	protected	override	void	OnClosed()
	{
		m_full_window.gameObject.SetActive(false);
	}

	private
	void	OnIconClicked(IconBase icon_base)
	{
		HeroIcon icon	= (HeroIcon) icon_base;

		SeManager.PlaySelect();

		// 情報取得用
		m_select_opt.OnIconClicked(icon);

		// 詳細
		SvUserHeroData data = icon.UserData;
		SetHeroInfoPart( data );
	}

	private
	void	SetHeroInfoPart(SvUserHeroData d)
	{
		if (m_param_part != null)
		{
			m_param_part.Setup(d, true);
		}

		if (m_attach_part != null)
		{
			m_attach_part.Setup(d);
		}
	}

	private
	void	SetHeroInfoPart(int hero_id, bool is_awoken, int level = 1, int rarity = -1, int cannon_skill = -1, int cannon_interval = -1, SvUserCrewData[] crews = null)
	{
		if (m_param_part != null)
		{
			m_param_part.Setup(hero_id, is_awoken, level, rarity, cannon_skill, cannon_interval, crews);
		}

		if (m_attach_part != null)
		{
			m_attach_part.Setup(hero_id, level);
		}
	}

	void OnSort(int i)
	{
		m_sort_work.Sort(i);
	}
}
