/*
 * Hero list combined with a HeroInfoContent panel. OpenWindow creates the info content once, sets
 * up the list, wires the arrow, lock and sale callbacks, then selects and shows the first hero
 * bound to a widget. Icon clicks and the close button are ignored while the model preview is
 * fading, and closing destroys the preview and sends a null favourite request. Update runs the
 * base update and then steps m_hero_proc every frame.
 */
using UnityEngine;

public class HeroListWindowNew : FullWindowBase
{
	public	HeroList	UseHeroList	{ get { return m_hero_list; } }
	public	HeroInfoContent	HeroInfo	{ get { return m_hero_info; } }
	public	System.Action m_hero_selected_callback;
	[SerializeField]
	HeroList	m_hero_list;
	HeroInfoContent	m_hero_info;

	Procedure	m_hero_proc = new Procedure();

	/// wait not transition
	protected	override	void	OnFullWindowCloseButton(GameObject go)
	{
		if (m_hero_info.Param.IsPreviewFading)
			return ;

		base.OnFullWindowCloseButton(go);
	}

	// 閉じた後の処理
	protected	override	void	OnClose()
	{
		// モデルプレビューを削除
		m_hero_info.Param.DestroyModelPreview();
		m_hero_info.FavoriteHerorequest(null);

		base.OnClose();
	}

	protected override void Update()
	{
		base.Update();
		m_hero_proc.Execute();
	}

	// 入れ物
	public	static	HeroListWindowNew	Create()
	{
		HeroListWindowNew	window	= (HeroListWindowNew)CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/hero_list_part.prefab", PANEL_TYPE.UI_DIALOG);
		return window;
	}

	public	void	OpenWindow()
	{
		SetDelegate();
		SetActiveFullWindow(true);
		Open();

		if (m_hero_info == null)
		{
			m_hero_info = HeroInfoContent.Create(transform);
			// The depth is set only when the info content is first created, so a later open keeps
			// the same layering.
			SetDepth(gameObject, m_full_window.m_bg);
		}
		m_hero_list.Setup(OnHeroIconClicked);
		m_hero_info.SetArrowButton(m_hero_list, OnArrowButton);
		m_hero_info.mLockButtonDelegate	= OnLockButton;
		m_hero_info.mSellCompleteDelegate = OnSellComp;

		HeroList.HeroListIcon	first	= m_hero_list.GetFirstHero();
		m_hero_list.SelectOpt.OnIconClicked(first);
		// The first widget-bound hero is both selected in the list and shown in the info panel, so
		// the two start out in step.
		m_hero_info.Setup(first.UserData.user_hero_id, true, false, false, CrewSlotClosed);

		if (m_hero_selected_callback != null)
			m_hero_selected_callback();
	}

	// アイコンの選択
	void	OnHeroIconClicked(HeroIcon icon)
	{
		if (m_hero_info.Param.IsPreviewFading)
			return ;

		m_hero_list.SelectOpt.OnIconClicked(icon);
		m_hero_info.Setup(icon.UserData.user_hero_id, true, false, false, CrewSlotClosed);

		if (m_hero_selected_callback != null)
			m_hero_selected_callback();
	}

	void	CrewSlotClosed(long id)
	{
		foreach (HeroList.HeroListIcon h in m_hero_list.ListingIcons)
		{
			if (h.UserData.user_hero_id == id)
			{
				// The hero that matches the closed crew slot is selected in the list again before
				// the info panel is refreshed.
				m_hero_list.SelectOpt.OnIconClicked(h);
				break ;
			}
		}

		// Reset is used here, not Setup, so the panel is refreshed for this hero instead of being
		// built again.
		m_hero_info.Reset(id, false);	// さすがに再生成はやめて

		// 広げたのになぜかOnHeroIconClickedにいっていたので挟んだ為いくつか余分な処理が見られると思いますので削る場合は注意
	}

	void OnArrowButton(HeroList.HeroListIcon hero)
	{
		m_hero_list.SelectOpt.OnIconClicked(hero);
	}

	void	OnLockButton(long user_hero_id)
	{
		foreach (HeroList.HeroListIcon h in m_hero_list.ListingIcons)
		{
			// Only heroes bound to a widget get their lock mark updated, based on the current user
			// data for that ID.
			if (h.UserData.user_hero_id == user_hero_id && h.icon != null)
				h.icon.m_lock.gameObject.SetActive(UserDataManager.Heroes[user_hero_id].is_locked == 1);
		}
	}

	void	OnSellComp()
	{
		// After a sale the list is built again from user data, and the first bound hero is
		// selected and shown.
		m_hero_list.Reset();
		HeroList.HeroListIcon first = m_hero_list.GetFirstHero();
		m_hero_list.SelectOpt.OnIconClicked(first);
		m_hero_info.Reset(first.UserData.user_hero_id);
	}
}
