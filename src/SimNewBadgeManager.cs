/*
 * Keeps the badge icons on the sim screen in step with the badge bit flags held by
 * UserDataManager. Start refreshes every kind once, and Update re-applies the mission, mail and
 * shop kinds whenever the flag word differs from the one seen last frame. InvalidateBadge clears
 * bits in UserDataManager and then redraws them. Apply maps each requested bit to its icons and
 * folds mail and friend into the tab badge.
 */
using UnityEngine;

public class SimNewBadgeManager : SingletonBase<SimNewBadgeManager> 
{
	[SerializeField] private GameObject m_misison_badge;
	[SerializeField] private GameObject m_shop_badge;
	[SerializeField] private GameObject m_mail_badge;
	[SerializeField] private GameObject[] m_log_badge;

	[SerializeField] private UIEventListener m_mail_button;
	[SerializeField] private TweenPosition   m_mail_tween;
	                                   
	[SerializeField] private GameObject  m_tab_badge;
	[SerializeField] private GameObject  m_tab_friend_badge;
	[SerializeField] private GameObject  m_tab_mail_badge;

	/// <summary>
	/// Flag word from the last check; Update compares against it to detect a change.
	/// </summary>
	private int pre_new_flags;
	// Badge bits the windows clear (GameDef.BADGE_*); the mission badge stands for achievements and daily missions.
	public static class BadgeDef { public const int Achieve = GameDef.BADGE_ACHIEVEMENT | GameDef.BADGE_DAILY_MISSION; }
	public static class BadgeKind { public const int SNS = GameDef.BADGE_FRIEND; }
	public static class NEW_BADGE_TYPE { public const int MAIL = GameDef.BADGE_MAIL_BOX; }

	private void Start()
	{
		m_mail_button.onClick = this.OnClickMailBoxButton;
		m_shop_badge.SetActive(false);

		// 強制的に更新.
		this.Apply( UserDataManager.NEW_BADGE_ACHV
		          + UserDataManager.NEW_BADGE_DAILY
		          + UserDataManager.NEW_BADGE_LOG
		          + UserDataManager.NEW_BADGE_MAIL
		          + UserDataManager.NEW_BADGE_FRIEND
		          + UserDataManager.NEW_BADGE_SHOP );

		// Stored after the forced Apply so that the first Update only redraws if the flags move
		// afterwards.
		pre_new_flags = UserDataManager.NewBadgeFlags;
	}

	private void OnCloseCpShop() 
	{
	}

	/**
	 *	@brief バッジを設定して、管理. SimNewBadgeManager 経由で設定する必要有り.
	 */
	public void InvalidateBadge(int gm_def_badge)
	{
		// Clearing comes first so that the Apply below reads the already cleared state.
		UserDataManager.InvalidateBadge( gm_def_badge );

		this.Apply( gm_def_badge );
	}

	private void Update()
	{
		if(UserDataManager.NewBadgeFlags != pre_new_flags)
		{
			// 変化があったので更新.
			this.Apply(UserDataManager.NEW_BADGE_ACHV
			         + UserDataManager.NEW_BADGE_DAILY
			         + UserDataManager.NEW_BADGE_MAIL
			         + UserDataManager.NEW_BADGE_SHOP);
		}

		pre_new_flags = UserDataManager.NewBadgeFlags;
	}

	/**
	 *	@brief GM定義を反映.
	 */
	private void Apply(int gm_def_badge)
	{
		var badge_flag = false;

		// 含まれるビットだけ見る.
		for(int i = 1; i <= gm_def_badge; i <<= 1)
		{
			var bit = gm_def_badge & i;

			if((bit & UserDataManager.NEW_BADGE_ACHV ) != 0 ||
			   (bit & UserDataManager.NEW_BADGE_DAILY) != 0)
			{
				// One mission icon stands for both the achievement and daily bits, so either one
				// being valid turns it on.
				var enable = UserDataManager.IsBadgeValid(UserDataManager.NEW_BADGE_ACHV );
					 enable|= UserDataManager.IsBadgeValid(UserDataManager.NEW_BADGE_DAILY);

				m_misison_badge.SetActive(enable);
			}
			else if((bit & UserDataManager.NEW_BADGE_MAIL) != 0)
			{
				var enable = UserDataManager.IsBadgeValid(UserDataManager.NEW_BADGE_MAIL);

				m_mail_badge.SetActive(enable);

				// メールのみアニメーションする.
				if(enable)
				{
					m_mail_tween.PlayForward();
				}
				else
				{
					m_mail_tween.PlayReverse();
				}

				badge_flag|= enable;

				m_tab_mail_badge.SetActive(enable);
			}
			else if((bit & UserDataManager.NEW_BADGE_LOG) != 0)
			{
				var enable = UserDataManager.IsBadgeValid(UserDataManager.NEW_BADGE_LOG);

				foreach(var l in m_log_badge)
				{
					l.SetActive(enable);
				}
			}
			else if((bit & UserDataManager.NEW_BADGE_FRIEND) != 0)
			{
				// The friend badge comes from the friend list rather than IsBadgeValid: it is on
				// when any entry has is_new equal to 1.
				bool has_new_friend = false;

				var rival_list = UserDataManager.Friends;
				foreach(var data in rival_list.Values)
				{
					if( data.is_new == 1 )
					{
						has_new_friend = true;
						break;
					}
				}
				
				m_tab_friend_badge.SetActive(has_new_friend);

				badge_flag|= has_new_friend;

			}
			else if((bit & UserDataManager.NEW_BADGE_SHOP) != 0)
			{
				var enable = UserDataManager.IsBadgeValid(UserDataManager.NEW_BADGE_SHOP);

				m_shop_badge.SetActive(enable);
			}
		}

		// The tab badge follows the mail and friend tab badges, which keep their last state
		// when this call carries neither bit.
		m_tab_badge.SetActive( badge_flag || m_tab_mail_badge.activeSelf || m_tab_friend_badge.activeSelf );
	}

	/**
	 *	@brief 郵便ボタンのコールバック関数.
	 */
	private void OnClickMailBoxButton( GameObject go )
	{
        PresentBoxWindow.CreateAndOpen();
	}
}
