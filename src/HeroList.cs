/*
 * Scrolling list of every hero the user owns. Each hero is held in a HeroListIcon record that
 * keeps its data and selection state, while pooled HeroIcon widgets are bound to records as rows
 * scroll in and unbound as they scroll out. SelectOption tracks the selected records up to a cap,
 * and Sort reorders the records and resets the scroll. A click on a widget is traced back to its
 * record by user hero ID. It is then passed to the caller's callback unless the hero is already
 * selected, or always while a crew-treatment tutorial step is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroList : MonoBehaviour
{
	/// 選択肢
	[Serializable]
	public class SelectOption
	{
		public	enum	Filter
		{
			None,
			Lock,
		}

		public
		System.Action eventAccept;

		[HideInInspector]	public	List<HeroListIcon>	m_heros;
		[HideInInspector]	public	List<HeroListIcon>	m_selected_heros;

		UnityEngine.Vector3	m_btn_center;
		int					m_select_max;


		public void OnAwake()
		{
			m_heros			= new List<HeroListIcon>();
			m_selected_heros	= new List<HeroListIcon>();
		}

		// 全部初期化
		public void Initialize()
		{
			m_heros.Clear();
			m_selected_heros.Clear();
		}

		// 表示設定
		public void SetSelectOpt(List<HeroListIcon> heros, int select_max)
		{
			m_heros			= heros;
			m_select_max	= select_max;

			foreach (var h in m_heros)
			{
				// A cap of exactly one gives single-select markers; any other cap, including zero,
				// gives numbered multi-select markers.
				if (select_max == 1)
					h.SelectMode	= HeroIcon.Marker.Single;
				else
					h.SelectMode	= HeroIcon.Marker.Multi;
			}
		}

		// 選択解除
		public void OnClearClicked(GameObject go)
		{
			SeManager.PlayCancel();

			// Only the selected records are cleared; a record's widget, if one is bound, is
			// updated through the SelectedNum setter.
			foreach (var h in m_selected_heros)
			{
				h.SelectedNum	= 0;
			}
			m_selected_heros.Clear();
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

		public void OnIconClicked(HeroIcon icon)
		{
			// The widget is matched to its record by user hero ID, not by reference, because
			// widgets are reused between rows.
			HeroListIcon	hero	= m_heros.Find((HeroListIcon a)=>{return a.UserData.user_hero_id == icon.UserData.user_hero_id;});
			OnIconClicked(hero);
		}

		public
		void OnIconClicked(HeroListIcon hero)
		{
			if (m_select_max == 0)
				return ;

			// 選択解除
			if (0 < hero.SelectedNum)
				return ;

			// When the cap is reached, the most recently added hero is replaced. With a cap of 1,
			// if A is selected and B is clicked, A's number becomes 0, A is removed, and B gets
			// number 1.
			if (m_select_max <= m_selected_heros.Count)
			{
				HeroListIcon	selected	= m_selected_heros[m_selected_heros.Count - 1];
				selected.SelectedNum		= 0;
				m_selected_heros.RemoveAt(m_selected_heros.Count-1);
			}

			// 選択追加
			m_selected_heros.Add(hero);
			hero.SelectedNum	= m_selected_heros.Count;
		}
	}

	/// <summary>
	/// Holds each hero's state apart from any widget, so selection survives while the row is
	/// scrolled out and is reapplied when it scrolls back in.
	/// </summary>
	public class HeroListIcon
	{
		public System.Action<HeroListIcon>	eventClicked;

		public
		SvUserHeroData UserData;

		public
		HeroIcon	icon;

		HeroIcon.Marker	_select_mode;
		int _selected_num;

		public
		bool	IsAwoken
		{
			get	{ return UserData != null ? HeroUtil.IsAwoken( UserData.hero_id ) : false; }
		}

		public
		HeroIcon.Marker SelectMode
		{
			get { return _select_mode; }
			set
			{
				_select_mode = value;
				// The setter writes to the bound widget only when one is attached; otherwise the
				// value waits in the field.
				if ( icon != null )
				{
					icon.SelectMode = _select_mode;
				}
			}
		}

		public
		int SelectedNum
		{
			get { return _selected_num; }
			set
			{
				_selected_num = value;
				if ( icon != null )
				{
					icon.SelectedNum = _selected_num;
				}
			}
		}
	}

	private	int	m_sort_condition = -1;

	/// <summary>
	/// Stays null until ListHero runs, and is replaced by a new list on each Setup or Reset.
	/// </summary>
	List<HeroListIcon>	m_heros = null;
	SortListHero		m_sort_list = null;

	public List<HeroListIcon>	ListingIcons { get { return m_heros; } }
	public SelectOption SelectOpt { get { return m_select_opt; } }
	public GameObject SelectFrame { get { return m_select_frame; } }
	// Iconクリック時のコールバック
	private System.Action< HeroIcon >	IconClicked;

	[SerializeField] SelectOption	m_select_opt;

	[SerializeField] UIDynamicContent m_dynamic_scroll;
	[SerializeField] SortButton	m_sort_button;
	[SerializeField] UILabel	m_hero_count;
	[SerializeField] GameObject	m_select_frame;

	void Awake()
	{
		// 選択肢初期化
		m_select_opt.OnAwake();

		Initialize();
	}

	public void Initialize()
	{
		m_select_opt.Initialize();
		m_sort_condition = -1;
	}

	public void Setup(System.Action<HeroIcon> icon_clicked = null)
	{
		Initialize();
		// The sort helper is created here, so Setup must run before Reset or any sort.
		m_sort_list = new SortListHero();
		if ( icon_clicked != null )
		{
			IconClicked = icon_clicked;
		}
		SetHeroCount();
		ListHero();
		// This list always uses single selection, with a cap of one.
		m_select_opt.SetSelectOpt( m_heros, 1 );
		m_sort_button.CreateSortList( onSortChange, Enum.GetNames( typeof( SortListHero.HeroSortCondition ) ) );
	}

	public void Reset()
	{
		// 総数設定
		SetHeroCount();

		// リスト設定
		ListHero();


		// 選択肢
		m_select_opt.SetSelectOpt( m_heros, 1 );

		// ソート
		Sort( m_sort_condition );
	}

	/// <summary>
	/// Returns the first record in sorted order that is bound to a widget, or null if none is.
	/// </summary>
	public HeroListIcon GetFirstHero()
	{
		foreach( var icon in m_heros )
		{
			if ( icon.icon != null )
				return icon;
		}
		return null;
	}

	private void ListHero()
	{
		HeroListIcon	hico;
		m_heros = new List<HeroListIcon>();
		foreach ( SvUserHeroData user_data in UserDataManager.Heroes.Values )
		{
			hico = new HeroListIcon();
			hico.UserData = user_data;
			hico.eventClicked = OnHeroClicked;
			m_heros.Add( hico );
		}

		// The sort runs before the scroll is initialised, so the rows bind to records in sorted
		// order.
		Sort(m_sort_condition);

		m_dynamic_scroll.Initialize( m_heros.Count, ScrollInEvent, ScrollOutEvent );
	}

	void ScrollInEvent(int index, Transform parent)
	{
		// The reference is cleared first, so a row without a HeroIcon leaves the record unbound.
		m_heros[index].icon = null;

		if ( 0 < parent.childCount )
		{
			// The HeroIcon is taken from the parent transform itself, and only when that transform
			// has at least one child.
			HeroIcon	obj	= parent.GetComponent<HeroIcon>();

			if (obj != null)
			{
				// CrewSlotEffect対策
				obj.gameObject.SetActive(false);
				// Turning the object off and on makes Unity run its disable and enable handlers
				// again before the new hero is bound.
				obj.gameObject.SetActive(true);

				obj.SetHero(m_heros[index].UserData, m_heros[index].IsAwoken, true);
				obj.SelectMode = m_heros[index].SelectMode;
				obj.SelectedNum = m_heros[index].SelectedNum;
				obj.eventClicked = OnIconClicked;
				m_heros[index].icon = obj;
			}
		}
	}

	void ScrollOutEvent(int index, Transform parent)
	{
		m_heros[index].icon = null;
	}

	private void SetHeroCount()
	{
		string fmt = Localization.Get("HERO_LIST_HERO_COUNT");
		// The label shows the owned hero count against the hero cap, in the order the localised
		// format expects.
		m_hero_count.text = string.Format( fmt, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
	}

	private void onSortChange( int i )
	{
		// Choosing the condition that is already active does not sort again.
		if ( m_sort_condition != i )
		{
			Sort( i );
		}
	}

	private void Sort( int sort_condition )
	{
		// The condition is stored so that Reset can sort again with the same choice.
		m_sort_condition = sort_condition;
		m_sort_list.SortContidition( sort_condition );
		m_heros.Sort( ( HeroListIcon a,HeroListIcon b ) =>
		{
			return m_sort_list.CompareFunc( a.UserData, b.UserData );
		} );
		m_dynamic_scroll.Reset( m_heros.Count, 0 );
	}

	private void OnIconClicked( IconBase icon_base )
	{
		HeroIcon hero_icon = ( HeroIcon )icon_base;
		HeroListIcon hero = m_heros.Find( ( HeroListIcon a ) => { return a.UserData.user_hero_id == hero_icon.UserData.user_hero_id; } );
		if ( hero != null && hero.eventClicked != null )
		{
			hero.eventClicked( hero );
		}
	}

	private void OnHeroClicked( HeroListIcon hero )
	{
		// During either crew-treatment tutorial step, every click is passed on; outside them, only
		// clicks on unselected heroes are passed on.
		if (	TutorialManager.IsIngameTutorialPlaying( TutorialIngameDef.SIM_TreatCrew ) ||
				TutorialManager.IsIngameTutorialPlaying( TutorialIngameDef.SIM_TreatCrew2 ) )
		{
			SeManager.PlaySelect();
			if ( IconClicked != null && hero.icon != null )
			{
				IconClicked( hero.icon );
			}
		}
		else
		if ( hero.SelectedNum == 0 )
		{
			SeManager.PlaySelect();
			if ( IconClicked != null && hero.icon != null )
			{
				IconClicked( hero.icon );
			}
		}
	}
}
