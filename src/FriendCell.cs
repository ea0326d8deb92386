/*
 * Drives one row of a friend list. SetFrinedData stores a profile and a tab type, then fills in
 * the wanted-count labels, the three action buttons, the name plate and a hero icon, in that
 * order. Init must run before each reuse: it clears the labels, the subscriber events, CanRequest
 * and every button's click list, and buttons only ever gain handlers by adding them. Button clicks
 * go through private handlers that play a select sound and raise eventVisitAction, eventMainAction
 * or eventSubAction with the stored profile. The release button first asks for confirmation in a
 * dialog.
 */
using System;
using UnityEngine;

// フレンドのセル制御
public class FriendCell : MonoBehaviour
{
	// ボタンボタンの構造体
	[Serializable]
	private class FriendCellButton
	{
		[SerializeField] private UIButton m_button;
		[SerializeField] private UILabel m_label;
		[SerializeField] private UISprite m_bg;

		/// <summary>
		/// Resets the button for reuse by removing every handler added through SetEventDelegate,
		/// hiding it and enabling it again. A layout in SetButtons that leaves this button out
		/// therefore keeps it hidden.
		/// </summary>
		public void Init()
		{
			m_button.onClick.Clear();
			SetActive(false);
			SetEnable(true);
		}

		public void SetActive(bool is_active) { m_button.gameObject.SetActive(is_active); }

		public void SetEnable(bool is_enable) { m_button.isEnabled = is_enable; }

		public void SetLabelText(string text) { m_label.text = text; }

		public void SetEventDelegate(EventDelegate.Callback event_delegate)
		{
			EventDelegate.Add(m_button.onClick, event_delegate);
		}

		/// <summary>
		/// The background and the button's normal-state sprite get the same name, so the idle
		/// button matches its background.
		/// </summary>
		public void SetSpriteName(string sprite_name)
		{
			m_bg.spriteName        = sprite_name;
			m_button.normalSprite = sprite_name;
		}
	}

	private const string BTN_SPRITE_NAME_YES   = "common_button_yes";
	private const string BTN_SPRITE_NAME_NO    = "common_button_no";
	private const string BTM_SPRITE_NAME_ENTER = "common_button_enter";
	private const string BTM_SPRITE_SHARE_QUEST = "common_button_friendquest";

	// -------------------------------------------------------------------
	// メンバ変数
	[SerializeField] private FriendCellButton[] m_buttons;
	[SerializeField] private UILabel m_friend_name;
	[SerializeField] private UILabel m_friend_level;
	[SerializeField] private UILabel m_last_login_date;
	[SerializeField] private GameObject m_attension;
	[SerializeField] private UISprite m_bg;

	[SerializeField] private Transform m_icon_node;
	[SerializeField] private UILabel   m_share_quest;

	[SerializeField] private UILabel m_wanted_total;
	[SerializeField] private UILabel m_wanted;
	[SerializeField] private UILabel m_wanted_my;
	[SerializeField] private UIEventListener                  m_jump_button;

	public event Action<SvFriendProfileData> eventVisitAction;   // 訪問実行イベント
	public event Action<SvFriendProfileData> eventMainAction;    // メインアクション実行イベント
	public event Action<SvFriendProfileData> eventSubAction;     // サブアクション実行イベント

	private SvFriendProfileData m_friend_data;  // フレンドのプロフィール情報
	private int                 m_tab_type;     // フレンドのタブのタイプ
	private HeroIcon            m_hero_icon;    // アイコン
	private bool                m_my_profile;   // 自信の情報表示かどうか
	private bool				m_event_open_flag;
	/// <summary>
	/// SetWantedTotal reads this value, so the caller sets it before SetFrinedData.
	/// </summary>
	public int m_total_wanted_count;    // 総獲得数
	/// <summary>
	/// Only tab type 2 calls this, with the friend's user_id, to decide whether the first button is
	/// enabled. Init resets it to null, so it has to be assigned after Init and before
	/// SetFrinedData on that tab.
	/// </summary>
	public Func<int,bool> CanRequest;    // リクエストボタンをクリック出来るかどうか

	private void Awake()
	{
	}

	// -------------------------------------------------------------------
	// publicメソッド

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init( bool my_profile )
	{
		m_friend_data    = null;
		m_friend_name.text       = string.Empty;
		m_friend_level.text      = string.Empty;
		m_last_login_date.text   = string.Empty;
		m_share_quest.text = string.Empty;
		m_share_quest.gameObject.SetActive(false);

		// Subscribers are dropped on every Init, so a reused cell raises nothing until its owner
		// subscribes again.
		eventVisitAction = null;
		eventMainAction  = null;
		eventSubAction   = null;
		CanRequest       = null;
		// m_my_profile follows the argument only while m_event_open_flag is set. Otherwise it is
		// false, and SetButtons uses the tab layouts instead of the profile layout.
		if (m_event_open_flag)
		{
			m_my_profile = my_profile;
		}
		else
		{
			m_my_profile = false;
		}

		foreach ( FriendCellButton cell_button in m_buttons ) {
			cell_button.Init();
		}
	}

	public void Dispose(){
	}

	/// <summary>
	/// フレンドの情報を登録し、情報を設定
	/// </summary>
	public void SetFrinedData( SvFriendProfileData data, int tab_type )
	{
		// SetWanted and SetWantedTotal run before SetButtons because SetButtons hides the wanted
		// labels again on tab type 1. In the reverse order they would stay visible there.
		m_friend_data = data;
		m_tab_type    = tab_type;

		SetWanted();
		SetWantedTotal();
		SetButtons();
		SetFriendContents();
		SetIcon();
	}

	public void SetActive( bool is_active ) { this.gameObject.SetActive( is_active ); }

	public void UpdateButtonState( int button_index, bool is_enable ) { m_buttons[button_index].SetEnable( is_enable ); }


	/// <summary>
	/// ボタンの設定を行う
	/// </summary>
	private void SetButtons()
	{
		bool is_attention = false;
		// Profile mode hides all three buttons and shows only the jump button. is_attention stays
		// false, so the last-login text remains visible.
		if ( m_my_profile ) {
			is_attention = false;

			// プロフィール情報を見るときは全て非有効化
			m_buttons[0].SetActive( false );
			m_buttons[1].SetActive( false );
			m_buttons[2].SetActive( false );
			m_jump_button.gameObject.SetActive(true);
			m_jump_button.onClick = OnClicked_EventJump;
		}
		else {
			m_jump_button.gameObject.SetActive(false);
			switch ( m_tab_type ) {
			// Any tab type other than 1 or 2 falls through to the tab 0 layout. That layout has
			// release and visit buttons, plus a share-quest button when
			// FriendUtil.CanPlayShareQuest allows it; otherwise button 2 stays hidden from Init.
			default:
			case 0:
				is_attention = false;
				m_buttons[0].SetActive ( true );
				m_buttons[0].SetEnable( true );
				m_buttons[0].SetEventDelegate( OnClicked_Relase );
				m_buttons[0].SetLabelText( Localization.Get( "FRIEND_RELEASE_BTN" ) );
				m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_NO );

				m_buttons[1].SetActive ( true );
				m_buttons[1].SetEnable( true );
				m_buttons[1].SetEventDelegate( OnClicked_Visit );
				m_buttons[1].SetLabelText( Localization.Get( "FRIEND_VISIT_BTN" ) );
				m_buttons[1].SetSpriteName( BTM_SPRITE_NAME_ENTER );

				if ( FriendUtil.CanPlayShareQuest( m_friend_data ) ) {
					m_buttons[2].SetActive( true );
					m_buttons[2].SetEnable( true );
					m_buttons[2].SetEventDelegate( OnCliced_ShareQuest );
					m_buttons[2].SetLabelText( Localization.Get( "FRIEND_SHARE_QUSET_BTN") );
					m_buttons[2].SetSpriteName( BTM_SPRITE_SHARE_QUEST );
					SetShareQuetText();
				}
			break;

			case 1:
				// Tab 1 is the only case that sets is_attention. Its buttons are approve, deny and
				// visit.
				is_attention = true;
				m_buttons[0].SetActive ( true );
				m_buttons[0].SetEnable( true );
				m_buttons[0].SetEventDelegate( OnClicked_Approve );
				m_buttons[0].SetLabelText( Localization.Get( "FRIEND_ACCEPT_BTN" ) );
				m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_YES );

				m_buttons[1].SetActive ( true );
				m_buttons[1].SetEnable( true );
				m_buttons[1].SetEventDelegate( OnClicked_Deny );
				m_buttons[1].SetLabelText( Localization.Get( "FRIEND_DENY_BTN" ) );
				m_buttons[1].SetSpriteName( BTN_SPRITE_NAME_NO );

				m_buttons[2].SetActive ( true );
				m_buttons[2].SetEnable( true );
				m_buttons[2].SetEventDelegate( OnClicked_Visit );
				m_buttons[2].SetLabelText( Localization.Get( "FRIEND_VISIT_BTN" ) );
				m_buttons[2].SetSpriteName( BTM_SPRITE_NAME_ENTER );

				// On this tab only the remaining-time label is shown; no share-quest button is
				// added.
				if (FriendUtil.CanPlayShareQuest(m_friend_data))
				{
					SetShareQuetText();
				}
			break;

			case 2:
				is_attention = false;
				m_buttons[0].SetActive ( true );
				// Tab 2 offers request and visit. The request button's enabled state is
				// CanRequest's answer for this friend's user_id.
				m_buttons[0].SetEnable( CanRequest( m_friend_data.user_id ) );
				m_buttons[0].SetEventDelegate( OnClicked_Request );
				m_buttons[0].SetLabelText( Localization.Get( "FRIEND_REQUEST_BTN" ) );
				m_buttons[0].SetSpriteName( BTN_SPRITE_NAME_YES );

				m_buttons[1].SetActive ( true );
				m_buttons[1].SetEnable( true );
				m_buttons[1].SetEventDelegate( OnClicked_Visit );
				m_buttons[1].SetLabelText( Localization.Get( "FRIEND_VISIT_BTN" ) );
				m_buttons[1].SetSpriteName( BTM_SPRITE_NAME_ENTER );
			break;

			}	
		}

		// 注意書き文言を上書き
		m_attension.SetActive( is_attention );

		// 最終ログイン時間は注意書きを表示していないときのみ表示する
		m_last_login_date.gameObject.SetActive( !is_attention );

		// 申請タブの場合
		if( is_attention )
		{
			// On tab 1 the jump button and all three wanted labels are hidden, which overrides
			// whatever SetWanted and SetWantedTotal turned on.
			m_jump_button.gameObject.SetActive( false );
			m_wanted_my.gameObject.SetActive( false );
			m_wanted.gameObject.SetActive( false );
			m_wanted_total.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// ネームプレートの内容を設定
	/// </summary>
	private void SetFriendContents()
	{
		m_friend_name.text = m_friend_data.name;
		m_friend_level.text = string.Format( "Lv.{0}", m_friend_data.level );
		m_last_login_date.text = GetLastPlayTimeText( m_friend_data.last_play_time );
	}

	/// <summary>
	/// Icon 表示設定
	/// </summary>
	private void SetIcon()
	{
		// The HeroIcon is created once per cell, then refilled and reparented on every later
		// SetFrinedData.
		if ( m_hero_icon == null ) {
			// ヒーローアイコン
			m_hero_icon = HeroIcon.Create();
		}

		m_hero_icon.SetFriendHero( m_friend_data,false );
		m_hero_icon.SetActiveHeroFrame( true );

		// 親設定
		SetIconParent( m_hero_icon );
	}

	/// <summary>
	/// アイコンの親設定
	/// </summary>
	private void SetIconParent( IconBase icon )
	{
		// Puts the icon at the origin of m_icon_node with unit scale, then sets its draw depth
		// relative to the background sprite.
		icon.gameObject.transform.parent        = m_icon_node;
		icon.gameObject.transform.localPosition = Vector3.zero;
		icon.gameObject.transform.localScale    = Vector3.one;
		icon.SetDepth( m_bg );
	}

	private void SetShareQuetText()
	{
		m_share_quest.text = GetShareQuestRemainTimeText(m_friend_data.share_quest_limit_time);
		m_share_quest.gameObject.SetActive(true);
	}

	/// <summary>
	/// 解除ボタンの確認ダイアログを開く
	/// </summary>
	private void OpenRelaseConfirmDialog()
	{
		// This is a NoYes dialog whose body formats the friend's name into the localized text. The
		// reply is routed to CloseRelaseConfirmDialog.
		UIDialogData uiDialogData = new UIDialogData(
			Localization.Get( "FRIEND_RELEASE_DIALOG_TITLE" ),
			string.Format( Localization.Get( "FRIEND_RELEASE_DIALOG__CONTEXT" ), m_friend_data.name ),
			DialogBase.Type.NoYes,
			Localization.Get( "FRIEND_RELEASE_DIALOG_RELEASE_BTN" ),
			Localization.Get( "FRIEND_RELEASE_DIALOG_CANCEL_BTN" )
			);

		DialogMessage.Open( 
			uiDialogData, 
			(Action)null, 
			CloseRelaseConfirmDialog,
			false,
			UIAnchor.Side.Center,
			PANEL_TYPE.UI_DIALOG,
			true
			);
	}

	/// <summary>
	/// 解除ボタンの確認ダイアログのボタン処理
	/// </summary>
	/// <param name="reply">応答パラメータ</param>
	private void CloseRelaseConfirmDialog( WindowResponse.Reply reply )
	{
		// Only a YES reply raises eventMainAction; any other reply does nothing. Release shares
		// eventMainAction with approve and request, so subscribers tell them apart by the tab they
		// set up.
		if( reply == WindowResponse.Reply.YES )
		{
			// 解除のボタン処理を実行
			if( eventMainAction != null )
			{
				eventMainAction( m_friend_data );
			}
		}
	}

	/// <summary>
	/// 最終ログイン時間の表示文字列を取得
	/// </summary>
	private static string GetLastPlayTimeText( long last_play_time )
	{
		DateTime now_date_time         = TimeUtil.Now;
		DateTime last_play_date_time = TimeUtil.GetDateTime(last_play_time,true);
		TimeSpan time_span             = now_date_time.Subtract( last_play_date_time );

		string text = Localization.Get( "FRIEND_LAST_PLAY_TIME" );
		// Picks one unit for the time elapsed since last_play_time and appends it to the localized
		// prefix: days if there is at least one, else hours if there is at least one, else
		// minutes. For example, 1 day 5 hours prints days with 1, 3 hours 40 minutes prints hours
		// with 3, and 12 minutes prints minutes with 12.
		if( time_span.Days > 0 )
		{
			// 日付以上前は日数で記載
			text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_DAYS" ), time_span.Days );
		}
		else if( time_span.Hours > 0 )
		{
			// 日間は時間
			text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_HOURS" ), time_span.Hours );
		}
		else
		{
			// 上記以外は分
			text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_MINUTES" ), time_span.Minutes );
		}

		return text;
	}

	private static string GetShareQuestRemainTimeText(long share_quest_limit_time)
	{
		DateTime now_date_time = TimeUtil.Now;
		DateTime share_quest_limit_date_time = TimeUtil.GetDateTime(share_quest_limit_time, true);
		// The remaining time is the limit minus now. The Hours and Minutes parts are appended
		// independently, each only when positive. So 2 h 30 min adds both, exactly 3 h adds only
		// hours, and under a minute or a passed limit leaves only the prefix.
		TimeSpan time_span = share_quest_limit_date_time.Subtract(now_date_time);

		string text = Localization.Get( "FRIEND_SHARE_QUEST_TIME" );
		if (time_span.Hours > 0)
		{
			text += string.Format(Localization.Get("FRIEND_SHARE_QUEST_TIME_HOURS"), time_span.Hours);
		}
		if (time_span.Minutes > 0)
		{
			text += string.Format(Localization.Get("FRIEND_SHARE_QUEST_TIME_MINUTES"), time_span.Minutes);
		}

		return text;
	}
	#region 通常クリック時処理

	private void OnClicked_Relase()
	{
		// 解除はダイアログで確認
		this.OpenRelaseConfirmDialog();
	}

	private void OnClicked_Approve()
	{
		// Approve, request and a confirmed release all raise eventMainAction, and deny and share
		// quest both raise eventSubAction. The sound plays only when someone is subscribed.
		if( eventMainAction != null )
		{
			SeManager.PlaySelect();
			eventMainAction( m_friend_data );
		}
	}

	private void OnClicked_Deny()
	{
		if( eventSubAction != null )
		{
			SeManager.PlaySelect();
			eventSubAction( this.m_friend_data );
		}
	}

	private void OnClicked_Request()
	{
		if( eventMainAction != null )
		{
			SeManager.PlaySelect();
			eventMainAction( m_friend_data );
		}
	}
	private void OnClicked_Visit()
	{
		if (eventVisitAction != null)
		{
			SeManager.PlaySelect();
			eventVisitAction(m_friend_data);
		}
	}

	private void OnCliced_ShareQuest()
	{
		if( eventSubAction != null )
		{
			SeManager.PlaySelect();
			eventSubAction( this.m_friend_data );
		}
	}

	private void OnClicked_EventJump(GameObject go)
	{
		SeManager.PlaySelect();
		// A fixed dungeon id is passed to the area-map jump. This handler is attached only in
		// profile mode.
		int gw_ev_dungeon_id = 101;
		QuestUtil.JumpAreaMap(gw_ev_dungeon_id, false, DIALOG_KIND.NONE);
	}
	#endregion


	private void SetWanted()
	{
		if(m_event_open_flag)
		{
			string wanted_text = Localization.Get("FRIEND_WANTED_COUNT");
			// The {0} in the localized pattern is replaced as plain text with the count string
			// from SimFunc.GetResourcesStr. With m_event_open_flag off, both labels are hidden.
			string total_text = SimFunc.GetResourcesStr(m_friend_data.wanted_count);
			wanted_text = wanted_text.Replace("{0}",total_text);
			
			// Profile mode writes to m_wanted_my and other rows write to m_wanted; one of the two
			// is active at a time.
			if ( m_my_profile )
			{
				m_wanted_my.gameObject.SetActive( true );
				m_wanted.gameObject.SetActive( false );
				m_wanted_my.text = wanted_text;
			}
			else
			{
				m_wanted_my.gameObject.SetActive( false );
				m_wanted.gameObject.SetActive( true );
				m_wanted.text = wanted_text;
			}
		}
		else
		{
			m_wanted_my.gameObject.SetActive( false );
			m_wanted.gameObject.SetActive( false );
		}
	}

	private void SetWantedTotal()
	{
		// The total shows only in profile mode with the event flag set, and it uses
		// m_total_wanted_count rather than the friend's data.
		if(m_event_open_flag && m_my_profile)
		{
			string wanted_text = Localization.Get("FRIEND_WANTED_COUNT_TOTAL");
			string total_text = SimFunc.GetResourcesStr(m_total_wanted_count);
			wanted_text = wanted_text.Replace("{0}",total_text);
			m_wanted_total.gameObject.SetActive( true );
			m_wanted_total.text = wanted_text;
		}
		else
		{
			m_wanted_total.gameObject.SetActive( false );
		}
	}
}
