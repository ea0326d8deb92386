/*
 * Drives the map screen's button bar and area title. Start wires click handlers and localized
 * captions for each button that is assigned, and builds the expedition reset button's label and
 * next-reset time. SetAreaOpenButton stores the flags that Update checks every frame, together
 * with the map's last-area test, to show or hide the area open button. AvoidAreaTitle slides the
 * title and plays the button tweens in either direction. Most scene-changing handlers first check
 * MapMain.IsProcExec, so they do nothing while a map process is running.
 */
using UnityEngine;
using System;

public class MapUI : MonoBehaviour {

	public GameObject m_obj_sim_button;
	public GameObject m_obj_area_button;
	public GameObject m_obj_area_open_button;
	public GameObject m_obj_event_button;
	public GameObject m_obj_friene_share;
	public PvPButton m_obj_pvp_button;
	public GameObject m_obj_map_button;
	public GameObject m_obj_expedition_reset_button;
	public UICustomLabel m_expedition_reset_label;
	public UILabel m_expedition_next_reset_date;
	public GameObject m_obj_area_title;
	public UILabel m_area_title;
	public UILabel m_event_area_caption;
	public UILabel m_change_area_caption;
	public UILabel m_to_home_port_caption;
	public UILabel m_map_caption;
	public UILabel m_open_area_caption;
	public GameObject m_clear_crown;
	public UIEventListener m_deco_shop_button;
	public TweenPosition[] m_button_tween;

	public MapMain m_map_main;

	/// <summary>
	/// Set by SetAreaOpenButton and cleared when the open button is pressed; Update reads it every
	/// frame.
	/// </summary>
	bool m_is_area_open_button_active;
	/// <summary>
	/// True when the open button stands for the epilogue rather than opening an area.
	/// </summary>
	bool m_is_epirogue_button_active;

	void Start () {
		// build event button
		if(m_obj_event_button != null) {
			UIEventListener.Get(m_obj_event_button).onClick += OnClickEventButton;

			m_event_area_caption.text = Localization.Get( "MAP_UI_EVENT_AREA" );

			m_obj_friene_share.SetActive(QuestUtil.HasFriendShare());
		}

		// sim button
		if(m_obj_sim_button != null) {
			UIEventListener.Get(m_obj_sim_button).onClick += OnClickSimButton;

			m_to_home_port_caption.text = Localization.Get( "MAP_UI_TO_HOME_PORT" );
		}

		// change area button
		if (m_obj_area_button != null) {
			UIEventListener.Get(m_obj_area_button).onClick += OnClickAreaButton;

			m_change_area_caption.text = Localization.Get( "MAP_UI_CHANGE_AREA" );
		}

		// area open button
		if (m_obj_area_open_button != null) {
			UIEventListener.Get(m_obj_area_open_button).onClick += OnClickAreaOpenButton;
		}

		// show map button
		if(m_obj_map_button != null) {
			UIEventListener.Get(m_obj_map_button).onClick += OnClickMapButton;

			m_map_caption.text = Localization.Get( "SIM_UI_MAP" );
		}

		//遠征情報再編成
		if(m_obj_expedition_reset_button != null)
		{
			SvCampaignData data;
			// The count is turned to a string first so that color tags can be wrapped around it in
			// place.
			string num = UserDataManager.Expedition.available_reset_num.ToString();
			
			// During an expedition reset count campaign, the number is shown in the campaign
			// color.
			if ( CampaignUtil.HasCampaign( out data, CampaignTypeDef.EXPEDITION_RESET_COUNT ) )
			{
				ColorCode.ApplyColor_String( ref num, ColorType.CampaignNo );
			}

			UIEventListener.Get(m_obj_expedition_reset_button).onClick += OnClickExpeditionResetButton;
			m_expedition_reset_label.SetTagText( String.Format(Localization.Get("MAP_UI_EXPEDITION_RESET_BUTTON"), num) );

			// With no resets left, the button is disabled and the next reset time is shown
			// instead.
			if(UserDataManager.Expedition.available_reset_num == 0){
				m_obj_expedition_reset_button.GetComponent<UIButton>().isEnabled = false;
				m_expedition_next_reset_date.gameObject.SetActive( true );

				//毎日5:00にリセットするとして次のリセット日時を計算する
				DateTime Now = TimeUtil.Now;
				// Example: at 14:00 on day D this gives D+1 05:00; at 03:00 on day D it gives D+1
				// 05:00, and the next line moves it back to D 05:00.
				DateTime NextReset = Now.Date.AddHours(5.0f).AddDays(1.0f);
				if(Now.Hour < 5){ NextReset = NextReset.AddDays(-1.0f); }

				// "h" is the 12-hour hour, so a 05:00 reset prints as "5:00".
				m_expedition_next_reset_date.text = Localization.Get("MAP_UI_EXPEDITION_RESET_DATE") + NextReset.ToString("M/d h:mm");
			}else{
				m_expedition_next_reset_date.gameObject.SetActive( false );
			}
		}

		// point shop button
		if(m_deco_shop_button)
		{
			// Unlike the other buttons, this replaces any existing handler instead of adding to
			// it.
			m_deco_shop_button.onClick = OnPointShopButton;
		}
	}

	void Update () {
		// オープンボタンは常に監視する（WorldMapState.NormalStayの中でもオープンボタンは出す＝画面移動してもオープンボタンは殺さない対応）
		if(m_obj_area_open_button != null) {
			// Checked every frame so the button stays correct as the view moves; it shows only
			// when the flag is set and the map's last-area check passes.
			m_obj_area_open_button.SetActive( m_is_area_open_button_active && m_map_main.m_map_func.IsLastArea() );
		}
	}

	public void SetAreaOpenButton( bool active, bool epilogue ) {
		m_is_area_open_button_active = active;
		m_is_epirogue_button_active = epilogue;
		if (m_open_area_caption != null) {
			m_open_area_caption.text = Localization.Get( epilogue ? "MAP_UI_EPILOGUE": "MAP_UI_OPEN_AREA" );
		}
	}
	public bool GetIsAreaOpenButtonEnable ()
	{
		// The epilogue variant does not count as an enabled area open button.
		return m_is_area_open_button_active && m_is_epirogue_button_active == false;
	}

	public void AvoidAreaTitle( bool avoid ) {
		if ( avoid ) {
			// The x offset scales with the camera aspect relative to 16:9: at 16:9 it is -284, and
			// at an aspect of 4/3 it is -284 × 0.75 = -213.
			Vector3 pos = new Vector3(-284 *m_map_main.m_map_camera.GetAspect()/(16.0f/9.0f), m_obj_area_title.transform.localPosition.y, 0);
			TweenPosition.Begin( m_obj_area_title, 0.2f, pos );

			// Reverse playback on every button tween while the title is moved aside; the else
			// branch plays them forward again.
			foreach( TweenPosition tween in m_button_tween ) {
				tween.PlayReverse();
			}
		} else {
			Vector3 pos = new Vector3(0, m_obj_area_title.transform.localPosition.y, 0);
			TweenPosition.Begin( m_obj_area_title, 0.2f, pos );

			foreach( TweenPosition tween in m_button_tween ) {
				tween.PlayForward();
			}
		}
	}

	public void SetAreaTitle( string title, bool is_clear ) {
		m_area_title.text = title;
		m_clear_crown.SetActive( is_clear );
	}

	private void OnClickSimButton( GameObject go ) {
		// Ignored while a map process is running, so the scene is not changed mid-process.
		if ( m_map_main.IsProcExec() == false ) {
			// 効果音
			SeManager.PlaySelect();

			// サーバーとの通信とか余計なことしないで普通に出航選択画面に戻る
			SceneManager.ChangeScene("sim", SceneManager.Type.Object, true, true, true);
		}
	}

	private void OnClickAreaButton( GameObject go ) {
		// Unlike the other scene buttons, this has no IsProcExec check.
		m_map_main.m_map_func.OpenAreaSelectWindow();
	}

	private void OnClickAreaOpenButton( GameObject go ) {
		SeManager.PlaySpecialSelect();
		m_map_main.MapOpen();
		
		// Cleared after the map opens, so Update hides the button from the next frame on.
		m_is_area_open_button_active = false;
	}

	private void OnClickEventButton( GameObject go ) {
		if ( m_map_main.IsProcExec() == false ) {
			// エリア選択ウインドウを開く
			MapEventAreaSelectWindow.Open( null );
		}
	}
	
	private void OnClickMapButton( GameObject go ) {
		if ( m_map_main.IsProcExec() == false ) {
			// 効果音
			SeManager.PlaySelect();

			// サーバーとの通信とか余計なことしないで普通にマップ選択画面に戻る
			SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true);
		}
	}
	
	private void OnClickExpeditionResetButton( GameObject go ) {
		UIDialogData dialog_data = new UIDialogData(Localization.Get("MAP_UI_EXPEDITION_RESET_CONFIRM_CAPTION"),
		                                            Localization.Get("MAP_UI_EXPEDITION_RESET_CONFIRM"), DialogBase.Type.YesNo,
		                                            Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO") );
		// The reset request is sent only on a YES reply; any other reply does nothing.
		DialogMessage.Open( dialog_data, null,
			( WindowResponse.Reply r ) => {
				if ( r == WindowResponse.Reply.YES )
				{
					m_map_main.m_map_communication.ResetExpedition();
				}
			}
			, true );
	}

	private void OnPointShopButton( GameObject go ) {
		// The shop type is a static value set before the scene change, so the scout scene can read
		// it when it starts.
		ScoutMain.s_shoptype = ScoutMain.ShopType.DecoPointShop;
		SceneManager.ChangeScene("scout");
	}
}
