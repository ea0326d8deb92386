/*
 * Full-screen hero detail window that keeps one live instance. Create builds a host object with
 * this component, turns it into a full window and attaches a HeroInfoContent. Each OpenWindow
 * overload shows the window, sets its depth once, and fills the content from either a user hero ID
 * or raw hero values. Closing sends a favourite request with null, runs the static s_eventClose
 * listeners, and after the close finishes destroys the parameter part's model preview.
 */
using System;
using UnityEngine;

public class HeroInfoWindow : FullWindowBase
{
	public static HeroInfoWindow Instance
	{
		get { return instance; }
	}

	public HeroInfoContent Content
	{
		get { return m_hero_info_content; }
	}

	public HeroInfoMainPart Main
	{
		get { return Content.Main; }
	}

	public HeroInfoParameterPart Param
	{
		get { return Content.Param; }
	}

	public HeroInfoAttachmentPart Attachment
	{
		get { return Content.Attachment; }
	}

	/// 開いてる時の戦士のユニークID
	public long SelectedUserHeroID
	{
		get { return Content.SelectedUserHeroID; }
	}

	public System.Action<bool> mArrowButtonDelegate;
	public System.Action<long> mLockButtonDelegate;

	private HeroInfoContent m_hero_info_content;
	private static HeroInfoWindow	instance;
	public	static System.Action s_eventClose;
	private bool	m_set_depth	= false;

	/// <summary>
	/// Awake
	/// </summary>
	protected	override	void	Awake()
	{
		base.Awake();

		// A second instance destroys its own GameObject, so Instance keeps pointing at the first
		// window.
		if (instance == null)
			instance = this;
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	protected	override	void	OnDestroy()
	{
		if (instance == this)
		{
			// The static close listeners are cleared together with the instance, so a later window
			// starts with none.
			s_eventClose	= null;
			instance = null;
		}

		base.OnDestroy();
	}

	/// <summary>
	/// OnClose時の処理
	/// </summary>
	protected	override	void	OnClose()
	{
		Content.FavoriteHerorequest(null);

		if (s_eventClose != null)
			s_eventClose();

		base.OnClose();
	}

	/// <summary>
	/// OnClose後の処理
	/// </summary>
	protected	override	void	OnClosed()
	{
		Param.DestroyModelPreview();

		base.OnClosed();
	}

	/// <summary>
	/// 生成
	/// </summary>
	public static HeroInfoWindow Create()
	{
		GameObject set_parent	= new GameObject( typeof( HeroInfoWindow ).ToString() );
		set_parent.AddComponent<HeroInfoWindow>();

		HeroInfoWindow	hero_info	= ( HeroInfoWindow )HeroInfoWindow.CreateFullWindow( set_parent, PANEL_TYPE.UI_DIALOG );
		// CreateContent builds the content only once, so calling it again on the same window does
		// nothing.
		hero_info.CreateContent(set_parent.transform);

		return hero_info;
	}

	public void CreateContent(Transform parent)
	{
		if (m_hero_info_content == null)
		{
			m_hero_info_content = HeroInfoContent.Create(parent);
		}
	}

	/// <summary>
	/// ユニーク戦士IDから開く
	/// </summary>
	public void OpenWindow(long user_hero_id, System.Action close = null)
	{
		SetActiveFullWindow(true);
		SetDepth();
		SetDelegate();
		Open();

		Content.Setup(user_hero_id, true);
		// The callback is added to ClosedDelegate each time this overload is called with one.
		if (close != null)
			ClosedDelegate += close;
	}

	/// <summary>
	/// 戦士ID / レベル / ランクから開く
	/// </summary>
	public void OpenWindow(int hero_id, bool is_awaken, int level = 1, int rarity = -1, System.Action closed = null, bool start_voice = true)
	{
		SetActiveFullWindow(true);
		SetDepth();
		SetDelegate();
		Open();

		// The closed callback is both handed to Setup and added to ClosedDelegate.
		Content.Setup(hero_id, is_awaken, level, rarity, closed, start_voice);
		if (closed != null)
			ClosedDelegate += closed;
	}

	private void SetDepth()
	{
		if (!m_set_depth)
		{
			// The m_set_depth flag limits this depth setup to the first open of this window.
			SetDepth(gameObject, m_full_window.m_bg);
			m_set_depth	= true;
		}
	}

	public void Reset(long user_hero_id, bool start_voice = true)
	{
		m_hero_info_content.Reset(user_hero_id);
	}

	private void SendMessageBack()
	{
		// During a tutorial, back opens the quit confirmation; otherwise it acts as a tap on the
		// full window's close button.
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
			return ;
		}

		m_full_window.m_close_button.onClick.Invoke(
			m_full_window.m_close_button.gameObject
		);
	}
}
