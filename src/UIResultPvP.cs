/*
 * Shows the PvP battle result screen: the win or lose title, the player's rank and points before
 * and after, the opponent's card, and buttons to send a friend request or visit the opponent. Open
 * stores the owner screen, connector and server result data in fields, fills every label at once,
 * then starts a coroutine. The coroutine reveals the stars, shows the damage ratio and then counts
 * the rank number from the old value to the new one. The two friend buttons share one handler
 * pattern: after either press, both buttons are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIResultPvP : MonoBehaviour
{
	[SerializeField]
	private UILabel m_title_win_label;
	[SerializeField]
	private UILabel m_title_lose_label;

	[SerializeField]
	private UILabel m_name_label;
	[SerializeField]
	private UILabel m_rank_label;
	[SerializeField]
	private UILabel m_rank_num_label;
	[SerializeField]
	private UICustomLabel m_rank_up_label;
	[SerializeField]
	private UICustomLabel m_rank_point_label;
	[SerializeField]
	private UICustomLabel m_decoration_point_label;
	[SerializeField]
	private Color m_rankup_color = Color.green;
	[SerializeField]
	private Color m_rankdown_color = Color.red;
	[SerializeField]
	private Color m_rankequal_color = Color.white;

	[SerializeField]
	private GameObject m_win_ballon_obj;
	[SerializeField]
	private UILabel m_win_ballon_label;

	[SerializeField]
	private GameObject[] m_star_obj;
	[SerializeField]
	private float[] m_star_anim_wait_time;

	[SerializeField]
	private UILabel m_damage_ratio;

	[SerializeField]
	private Transform m_enemy_icon_root;
	[SerializeField]
	private UISprite m_enemy_bg;
	[SerializeField]
	private UILabel m_enemy_info_title_label;
	[SerializeField]
	private UILabel m_enemy_name_label;
	[SerializeField]
	private UILabel m_enemy_rank_label;
	[SerializeField]
	private UILabel m_enemy_rank_num_label;
	[SerializeField]
	private UILabel m_enemy_rank_point_num_label;
	[SerializeField]
	private UIEventListener m_request_button;
	[SerializeField]
	private UIEventListener m_visit_button;

	[SerializeField]
	private UILabel m_request_button_label;
	[SerializeField]
	private UILabel m_visit_button_label;

	[SerializeField]
	private UIButton 					m_visit_ui_button		= null;
	[SerializeField]
	private UIButton 					m_request_ui_button		= null;
	
	[SerializeField]
	private int m_rank_anim_play_frame;
	[SerializeField]
	private AnimationCurve m_rank_anim_curve;

	[SerializeField]
	private GameObject m_campaign_obj;
	[SerializeField]
	private UILabel m_campaign_label;

    /// <summary>
    /// Owner result screen, read for the win flag and star count and told to move on after a friend
    /// request succeeds.
    /// </summary>
    private UIResult m_owner;
    private ConnectBase m_Connector;
    private SvPvPResultData m_pvp_result_data;
    private SvOpponentParam m_opponet_param;

	/// <summary>
	/// Sets the fixed localized texts and wires the buttons once. The damage ratio stays hidden
	/// here and is shown by SetDamageRatio only after the star animation.
	/// </summary>
	private void Awake()
	{
		m_rank_label.text = string.Format( Localization.Get( "RESULT_PVP_RANK" ) );

		m_enemy_info_title_label.text = Localization.Get( "RESULT_PVP_FRIEND_TITLE" );
		m_request_button_label.text = Localization.Get( "RESULT_PVP_FRIEND_REQUEST_BTN" );
		m_visit_button_label.text = Localization.Get( "RESULT_PVP_FRIEND_VISIT_BTN" );
		m_enemy_rank_label.text = Localization.Get( "RESULT_PVP_FRIEND_RANK" );

		m_damage_ratio.gameObject.SetActive( false );

		m_request_button.onClick = OnClicked_Request;
		m_visit_button.onClick = OnClicked_Visit;
	}
	
	/// <summary>
	/// Every Set step reads the fields assigned just above, so these assignments must come first.
	/// SetMyInfo writes the old rank into m_rank_num_label, and PlayRankAnimation then overwrites
	/// it frame by frame.
	/// </summary>
	public void Open( UIResult ui_result, ConnectBase connector, SvPvPResultData pvp_result_data, SvOpponentParam opponet_param )
	{
		m_owner = ui_result;
		m_Connector = connector;
        m_pvp_result_data = pvp_result_data;
        m_opponet_param = opponet_param;

		SetWinLoseLabel();

		SetMyInfo();

		SetOpponentInfo();

		SetCampaign();

		StartCoroutine( PlayAnimation() );
	}

	private void SetWinLoseLabel()
	{
		if( m_owner.IsWin() ){
			m_title_win_label.gameObject.SetActive( true );
			m_title_lose_label.gameObject.SetActive( false );
			m_title_win_label.text = Localization.Get( "RESULT_PVP_WIN" );

		}else{
			m_title_win_label.gameObject.SetActive( false );
			m_title_lose_label.gameObject.SetActive( true );
			m_title_lose_label.text = Localization.Get( "RESULT_PVP_LOSE" );
		}
	}

	private void SetMyInfo()
	{
		// A smaller rank number is the better place, so a drop from old 50 to new 42 counts as a
		// rise of 8 (RANK_UP, up colour). A value of 0 or less for the old rank means the player
		// had no rank before.
		int old_rank = m_pvp_result_data.my_rank_before;
		int new_rank = m_pvp_result_data.my_rank;

		int old_rank_point = m_pvp_result_data.my_rank_point_before;
		int new_rank_point = m_pvp_result_data.my_rank_point;

		int old_deco_point = m_pvp_result_data.my_deco_point_before;
		int new_deco_point = m_pvp_result_data.my_deco_point;

		string rank = "";
		string rank_diff = "";
		Color rank_color;
		if( old_rank > 0 ){
			int diff = Mathf.Abs( old_rank - new_rank );
			rank = old_rank.ToString();
			if( old_rank == new_rank ){
				rank_diff = Localization.Get( "RESULT_PVP_RANK_EQUAL" );
				rank_color = m_rankequal_color;
			}else if( old_rank > new_rank ){
				rank_diff = string.Format( Localization.Get( "RESULT_PVP_RANK_UP" ), diff );
				rank_color = m_rankup_color;
			}else{
				rank_diff = string.Format( Localization.Get( "RESULT_PVP_RANK_DOWN" ), diff );
				rank_color = m_rankdown_color;
			}
		}else{
			// With no earlier rank, the rank label and the bracketed diff both show the RANK_IN
			// text, in the rank-up colour.
			rank = Localization.Get( "RESULT_PVP_RANK_IN" );
			rank_diff = string.Format( "({0})", rank ); 
			rank_color = m_rankup_color;
		}

		m_name_label.text = UserDataManager.Param.name;

		m_rank_num_label.text = rank;

		m_rank_up_label.SetTagText( rank_diff );
		m_rank_up_label.color = rank_color;

		// Points are shown as the new value followed by the signed change, e.g. before 1200 and
		// after 1230 gives "1230(+30)".
		m_rank_point_label.SetTagText( CreatePointText( old_rank_point, new_rank_point ) );
		m_decoration_point_label.SetTagText( CreatePointText( old_deco_point, new_deco_point ) );
		
		int win_streak_count = 0;
		m_win_ballon_label.text = string.Format( Localization.Get( "RESULT_PVP_WINNING_STREAK" ), win_streak_count );
	}

	private void SetOpponentInfo()
	{
		// Only the opponent's points get a before/after diff; the opponent's rank is shown as a
		// plain number.
		int rank = m_pvp_result_data.opponent_rank;
		int old_rank_point = m_pvp_result_data.opponent_rank_point_before;
		int new_rank_point = m_pvp_result_data.opponent_rank_point;

		m_enemy_name_label.text = m_opponet_param.user_name;
		m_enemy_rank_num_label.text = rank.ToString();
		m_enemy_rank_point_num_label.text = CreatePointText( old_rank_point, new_rank_point );
		
		SetEnemyHeroIcon();
	}

	/// <summary>
	/// Runs only on a win. It reads the ratio of entry 1 in the battle's ship HP list and shows one
	/// minus that value, e.g. a ratio of 0.25 displays 0.75.
	/// </summary>
	private void SetDamageRatio()
	{
		if( m_owner.IsWin() ){
			float my_hp = BtlMain.GetBtlMain().m_game_param.m_ship_hps[ 1 ].GetRatio();
			float enemy_hp = 1f - my_hp;
			m_damage_ratio.text = string.Format( Localization.Get( "RESULT_PVP_DAMAGE_RATIO" ), enemy_hp );
			m_damage_ratio.gameObject.SetActive( true );
		}
	}

	private void SetEnemyHeroIcon()
	{
		// The hero comes from the battle start data, not from m_opponet_param. Its four fields are
		// copied into a friend profile so the friend-hero icon setup can draw it.
		SvPvPLeaderData leader_data = GameWork.s_btl_start_data.pvp_leader_data;
		SvFriendProfileData profile_data = new SvFriendProfileData();
		profile_data.hero_id = leader_data.hero_id;
		profile_data.hero_level = leader_data.hero_level;
		profile_data.hero_rarity = leader_data.hero_rarity;
		profile_data.hero_awakening = leader_data.hero_awakening;

		HeroIcon icon = HeroIcon.Create();
		icon.SetFriendHero( profile_data, false );
		icon.SetActiveHeroFrame( true );
		SetIconParent( icon );
	}

	/// <summary>
	/// Places the icon at the origin of the enemy icon root at unit scale, with a draw depth set
	/// relative to the enemy background sprite.
	/// </summary>
	private void SetIconParent( IconBase icon )
	{
		icon.gameObject.transform.parent = m_enemy_icon_root;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.SetDepth( m_enemy_bg );
	}

	private string CreatePointText( int before, int after )
	{
		return string.Format( "{0}{1}", after, CreateDiffText( before, after ) );
	}

	private string CreateDiffText( int before, int after )
	{
		// Mathf.Sign returns 1 for zero too, so no change shows "(+0)". A negative diff already
		// carries its own minus sign from ToString, e.g. -20 gives "(-20)".
		int diff = after - before;
		string head = Mathf.Sign( diff ) == 1f ? "+" : string.Empty;
		return string.Format( "({0})", head + diff.ToString() );
	}

	/// <summary>
	/// The steps run in sequence: each yield waits for the nested coroutine to finish before the
	/// next step starts.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
		yield return StartCoroutine( PlayStarAnimation() );

		SetDamageRatio();

		int rank_before = m_pvp_result_data.my_rank_before;
		int rank_new = m_pvp_result_data.my_rank;
		yield return StartCoroutine( PlayRankAnimation( rank_before, rank_new ) );

		int win_streak_count = 0;
		m_win_ballon_obj.SetActive( win_streak_count > 0 );
	}

	private IEnumerator PlayStarAnimation()
	{
		// Activates the first count star objects and hides the rest. The wait time is then looked
		// up by star count, so m_star_anim_wait_time needs an entry for every count from zero to
		// the number of stars.
		int count = m_owner.m_result_data.m_got_star_count;
		int i = 0;
		while( i < m_star_obj.Length ){
			if( i < count ){
				m_star_obj[ i ].SetActive( true );
			}else{
				m_star_obj[ i ].SetActive( false );
			}
			++i;
		}
		yield return new WaitForSeconds( m_star_anim_wait_time[ count ] );
	}

	private IEnumerator PlayRankAnimation( int from, int to )
	{
		// The loop covers frames 0 through m_rank_anim_play_frame inclusive and yields once per
		// frame, so the last pass evaluates the curve at 1.
		int frame = 0;

		if( from < 1 ){
			// With no earlier rank, the count starts from 9999999 and falls to the new rank.
			from = 9999999;
		}

		while( frame <= m_rank_anim_play_frame ){

			float t = m_rank_anim_curve.Evaluate( 1f * frame / m_rank_anim_play_frame );

			// Lerp between the two ranks by the curve value, rounded up. For example, from 50 to
			// 42 at t 0.5 gives 46.
			int count = Mathf.CeilToInt( Mathf.Lerp( from, to, t) );

			m_rank_num_label.text = count.ToString();

			++frame;

			yield return null;
		}
	}

	private void OnClicked_Request( GameObject obj )
	{
        // Disabling both buttons right after the send stops a second request or a visit from the
        // same result screen.
        FriendUtil.CreateRequestFriend( m_Connector, CallbackRequestFriend ).SendRequest( m_opponet_param.user_id );
		m_request_ui_button.isEnabled = false;
		m_visit_ui_button.isEnabled = false;
	}

	private void OnClicked_Visit( GameObject obj )
	{
		FriendUtil.VisitFriend( m_opponet_param.user_id, m_opponet_param.user_name, m_opponet_param.level, m_Connector );
		m_request_ui_button.isEnabled = false;
		m_visit_ui_button.isEnabled = false;
	}

	/// <summary>
	/// Only a successful request opens the completion dialog, and closing it advances the owner
	/// screen. On failure nothing happens here, and the buttons stay disabled.
	/// </summary>
	private void CallbackRequestFriend( bool success, ServerWebResponse response )
	{
		if( success ) {
			System.Action<WindowResponse.Reply> clk_next = ( WindowResponse.Reply reply ) => {
				m_owner.Next();
			};
			FriendUtil.OpenRequestedCompleteDialog( m_opponet_param.user_name, null, clk_next );
		}
	}
	
	private void SetCampaign()
	{
		SvCampaignData camp_data;
        // The campaign banner is switched on only while a PvP deco-point-rate battle campaign is
        // active; otherwise it keeps its scene state.
        bool ret = CampaignUtil.IsBattleCampaign( out camp_data, CampaignTypeDef.QUEST_PVP_DECO_POINT_RATE );
		if( ret ){
			m_campaign_obj.SetActive( true );
			m_campaign_label.text = camp_data.text;
		}
	}

	private void OnDestroy()
	{
		// Stops the star and rank coroutines so they do not keep writing to labels after this
		// object is destroyed.
		StopAllCoroutines();
	}
}
