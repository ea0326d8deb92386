// =====================================================
// include
// =====================================================

using System;
using UnityEngine;


// =====================================================
// クラス
// =====================================================
/// <summary>
/// 編集メインシーンのUI
/// </summary>
public class EditMainUI : MonoBehaviour
{
	#region private Variable

	// 内容 :データタイプ
	// 備考 :エディターとかで区別をつける用のラベル
	[SerializeField]
	private	UILabel		m_data_type;

	// 内容 :メッセージ
	[SerializeField]
	private	UILabel		m_message;

	// 内容 :勝利条件ボタンのラベル
	[SerializeField]
	private UILabel		m_victory_btn_label;

	// 内容 :現在の陣形リスト
	[SerializeField]
	private EditFormationListPart	m_current_formation;

	
	// 以下、各ボタン
	[SerializeField]
	private UIEventListener	m_new_butotn;
	
	[SerializeField]
	private UIEventListener	m_load_butotn;
	
	[SerializeField]
	private UIEventListener	m_save_butotn;
	
	[SerializeField]
	private UIEventListener	m_btl_butotn;

	[SerializeField]
	private UIEventListener	m_reload_butotn;
	
	[SerializeField]
	private UIEventListener	m_copy_butotn;
	
	[SerializeField]
	private UIEventListener	m_paste_butotn;
	
	[SerializeField]
	private UIEventListener	m_next_butotn;
	
	[SerializeField]
	private UIEventListener	m_prev_butotn;

	[SerializeField]
	private UIEventListener m_align_butotn;


	// 内容 :表示・編集用リスト
	[SerializeField]
	private EditList		m_formation_list;
	[SerializeField]
	private EditList		m_placement_list;
	[SerializeField]
	private EditList		m_victory_cond_list;

	// 内容 :クエストID入力用のUI
	[SerializeField]
	private UIInput			m_quest_input;

	// 内容 :陣形名入力用のUI
	[SerializeField]
	private UIInput			m_new_formation_input;

	// 内容 :検索用文字列UI
	[SerializeField]
	private UIInput			m_serach_input;

	// 内容 :ユニット配置表示用
	[SerializeField]
	private	EditBG			m_bg;

	// 内容 :船の設定・情報編集用のUI
	[SerializeField]
	private EditShipUI		m_ship_ui;
	[SerializeField]
	private EditVictoryCondUI	m_victory_cond_ui;

	// 以下、各ボタン
	[SerializeField]
	private UIEventListener	m_atk_butotn;

	[SerializeField]
	private UIEventListener	m_def_butotn;

	[SerializeField]
	private UIEventListener	m_del_button;

	[SerializeField]
	private UIEventListener m_rename_button;

	[SerializeField]
	private UIEventListener	m_mode_switch_butotn;

	[SerializeField]
	private UIEventListener	m_victory_cond_change_butotn;

	[SerializeField]
	private	UIPopupList		m_sort_popup_list;

	[SerializeField]
	private EditDialog		m_dialog;

	[SerializeField]
	private UIToggle		m_taparea_toggle;

	/// <summary>
	/// Indexed by (int)AD_TYPE, so the ATTACK and DEFENSE entries must both be present.
	/// </summary>
	[SerializeField]
	private UIToggle[]		m_ad_toggle;

	/// <summary>
	/// Element 0 selects the NONE victory condition and element 1 selects CHARA_ALL in
	/// OnVictoryCondeChange.
	/// </summary>
	[SerializeField]
	private	UIToggle[]		m_vict_toggle;

	/// <summary>
	/// The value runs from 0 to 1 and stands for a direction divided by 360.
	/// </summary>
	[SerializeField]
	private UISlider		m_dir_slider;

	[SerializeField]
	private UIToggle		m_auto_align_toggle;

	/// <summary>
	/// Shown only in ship placement mode, and hidden by OnSwitchMode in victory condition mode.
	/// </summary>
	[SerializeField]
	private GameObject[]	m_ship_set_mode_objs;

	/// <summary>
	/// Shown only in victory condition mode, the mirror of m_ship_set_mode_objs.
	/// </summary>
	[SerializeField]
	private GameObject[]	m_vict_cont_mode_objs;

	#endregion





	#region property

	public EditFormationListPart	CurrentFormation	{ get { return m_current_formation; } }
	public EditList				FormationList		{ get { return m_formation_list; } }
	public EditList				PlacementList		{ get { return m_placement_list; } }
	public EditList				VictoryCondList		{ get { return m_victory_cond_list; } }
	public UIInput				QuestInput			{ get { return m_quest_input; } }
	public UIInput				NewFormationInput	{ get { return m_new_formation_input; } }
	public UIInput				SearchInput			{ get { return m_serach_input; } }
	public UIPopupList			SortPopupLost		{ get { return m_sort_popup_list; } }
	
	#endregion




	/// <summary>
	/// Must run before any button or toggle responds, because every handler is attached here.
	/// </summary>
	public void Init()
	{
		// データタイプをラベルに表示
		string	text;
		Color	color;
		// The label tells which data set EditMain is using: yellow for product data, blue for
		// debug data.
		if (EditMain.s_use_product_data)
		{
			text = "本番用データ";
			color = Color.yellow;
		}
		else
		{
			text = "デバッグ用データ";
			color = Color.blue;
		}

		m_data_type.text = text;
		m_data_type.color = color;



		// 各ボタンにアクションを登録
		m_new_butotn.onClick	= OnNew;
		// Assigning onClick replaces any earlier handler, so each button has exactly one action.
		m_load_butotn.onClick	= OnLoad;
		m_save_butotn.onClick	= OnSave;
		m_btl_butotn.onClick	= OnBattle;
		m_reload_butotn.onClick	= OnReload;
		m_atk_butotn.onClick	= OnMarkAtk;
		m_def_butotn.onClick	= OnMarkDef;
		m_del_button.onClick	= OnDelete;
		m_rename_button.onClick = OnRename;
		m_copy_butotn.onClick	= OnCopy;
		m_paste_butotn.onClick	= OnPaste;
		m_next_butotn.onClick	= OnNext;
		m_prev_butotn.onClick	= OnPrev;
		m_align_butotn.onClick	= OnAlign;

		m_mode_switch_butotn.onClick		= OnSwitchMode;
		m_victory_cond_change_butotn.onClick	= OnVictoryCondeChange;



		// 各トグルにアクションを登録
		EventDelegate.Add( m_taparea_toggle.onChange, delegate()
		{
			EditMain.Instance.SetActiveBtlSortieArea( m_taparea_toggle.value );
		} );
		// onChange fires both when a toggle is checked and when it is unchecked, so only the
		// toggle that became checked switches the anchor.
		EventDelegate.Add( m_ad_toggle[(int)AD_TYPE.ATTACK].onChange, delegate()
		{
			if ( m_ad_toggle[(int)AD_TYPE.ATTACK].value )
			{
				EditMain.Instance.FleetSetMng.SwitchAnchor( AD_TYPE.ATTACK );
			}
		} );
		EventDelegate.Add( m_ad_toggle[(int)AD_TYPE.DEFENSE].onChange, delegate()
		{
			if ( m_ad_toggle[(int)AD_TYPE.DEFENSE].value )
			{
				EditMain.Instance.FleetSetMng.SwitchAnchor( AD_TYPE.DEFENSE );
			}
		} );
		EventDelegate.Add( m_auto_align_toggle.onChange, delegate()
		{
			EditMain.s_auto_align_on = m_auto_align_toggle.value;
		} );
		// The raw slider value (0 to 1) is passed to ChangeDirection, not a degree value.
		EventDelegate.Add( m_dir_slider.onChange, delegate()
		{
			EditMain.Instance.FleetSetMng.ChangeDirection( m_dir_slider.value );
		} );



		// The collider is turned off as well as the UIButton, because clicks reach UIEventListener
		// through the collider; Disabled is applied at once so the button looks inactive.
		if ( EditMain.IsBootScene )
		{
			// バトルボタン使えるのはエディターを表示しているところからだけ
			UIButton	btn = m_btl_butotn.GetComponent<UIButton>();
			btn.enabled = false;
			btn.collider.enabled = false;
			btn.SetState( UIButtonColor.State.Disabled, true );
		}


		// Copies the toggle's starting value so the static flag is correct before the user ever
		// changes it.
		EditMain.s_auto_align_on = m_auto_align_toggle.value;
	}





	#region public method

	/// <summary>
	/// メッセージを表示
	/// </summary>
	/// <param name="msg">メッセージ内容</param>
	/// <param name="type">メッセージタイプ( 警告とか通常とか )</param>
	public void ShowMsg( string msg, EditMsgType type )
	{
		// とりあえず無理やり表示
		m_message.gameObject.SetActive( true );
		m_message.text = msg;

		// Any type other than Warn or Error keeps white text.
		Color	msg_color = Color.white;
		switch ( type )
		{
		case EditMsgType.Warn:
			msg_color = Color.yellow;
			break;

		case EditMsgType.Error:
			msg_color = Color.red;
			break;
		}

		m_message.color = msg_color;
	}


	/// <summary>
	/// メッセージを非表示
	/// </summary>
	public void HideMsg()	{ m_message.gameObject.SetActive( false ); }
	

	/// <summary>
	/// ユニット選択用の背景を表示
	/// </summary>
	public void ShowBG()	{ m_bg.Show(); }

	/// <summary>
	/// ユニット選択用の背景を非表示
	/// </summary>
	public void HideBG()	{ m_bg.Hide(); }

	/// <summary>
	/// ユニット選択用の背景のタッチ時のアクション登録
	/// </summary>
	/// <param name="touch_action">タッチ時の動作</param>
	public void RegistBgAction( Action touch_action )
	{
		// Delegates run in subscription order, so touch_action runs before the background hides
		// itself.
		m_bg.Init();
		m_bg.touch_event += touch_action;
		m_bg.touch_event += ( ) => { HideBG(); };
	}


	/// <summary>
	/// ダイアログ( マウス入力用のOKかキャンセルかを選ぶ)の表示
	/// </summary>
	/// <param name="msg">ダイアログ内容</param>
	/// <param name="ok_action">OK時の動作</param>
	/// <param name="no_action">NO時の動作</param>
	public void ShowDialog( string msg, Action ok_action, Action no_action )
	{
		// One hide action is shared by OK, NO and a background touch, and it closes the dialog and
		// the background together.
		Action	dialog_hide_action	= () =>
		{
			m_dialog.Hide();
			m_bg.Hide();
		};


		// Init runs before the events are added; the caller's action is added first, so it runs
		// before the dialog closes.
		m_dialog.Init();
		m_dialog.SetMsg( msg );
		m_dialog.ok_event += ok_action;
		m_dialog.ok_event += dialog_hide_action;
		m_dialog.no_event += no_action;
		m_dialog.no_event += dialog_hide_action;

		m_bg.Init();
		// Touching the background outside the dialog counts as NO and runs no_action.
		m_bg.touch_event += no_action;
		m_bg.touch_event += dialog_hide_action;


		m_dialog.Show();
		m_bg.Show();
	}
	

	/// <summary>
	/// 攻撃か防御に対応したトグルを選択状態にする
	/// </summary>
	/// <param name="ad_type">攻撃、防御の種類</param>
	public void CheckedAdToggle( AD_TYPE ad_type )
	{
		// Only ATTACK and DEFENSE have toggles, so ad_type must be one of them.
		m_ad_toggle[(int)ad_type].value = true;
	}


	/// <summary>
	/// 方角設定スライダーを動かす
	/// </summary>
	/// <param name="dir">動かす方角</param>
	public void SetDirection( float dir )
	{
		// Turns degrees into the slider's 0 to 1 range; for example, 90 gives 0.25 and 360 gives
		// 1.
		m_dir_slider.value = dir / 360.0f;
	}
	
	
	#endregion


	// 以下、各ボタンを押した時の動作
	private void OnNew( GameObject obj )
	{
		// Each handler ignores the clicked object and passes the click to EditMain's fleet
		// manager; only OnReload calls EditMain.Reload instead.
		EditMain.Instance.FleetSetMng.OnClick_NEW();
	}

	private void OnLoad( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_LOAD();
	}

	private void OnSave( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_SAVE();
	}

	private void OnBattle( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_BATTLE();
	}

	private void OnReload( GameObject obj )
	{
		EditMain.Instance.Reload();
	}

	private void OnMarkAtk( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_MARK_ATK();
	}

	private void OnMarkDef( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_MARK_DEF();
	}

	private void OnDelete( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_DELETE();
	}

	private void OnRename( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_RENAME();
	}

	private void OnCopy( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_COPY();
	}

	private void OnPaste( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_PASTE();
	}

	private void OnNext( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_NEXT();
	}

	private void OnPrev( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_PREV();
	}

	private void OnAlign( GameObject obj )
	{
		EditMain.Instance.FleetSetMng.OnClick_ALIGN();
	}

	/// <summary>
	/// Only this method changes m_victory_mode_on, so the shown UI and the flag stay in step.
	/// </summary>
	private void OnSwitchMode(GameObject obj)
	{
		// このメソッドのみでモード切り変えを行う
		// FleetSetMngで毎回モードの型が合ってるかの確認を行うために、それを解散させるて管理をこちらで行う

		// ボタンを押す前のモードを反転させる
		bool	victory_mode = !EditMain.Instance.m_victory_mode_on;

		// UIを切り替える
		string	text;
		// The label names the mode the button will switch to next, which is the opposite of the
		// mode being entered.
		if ( victory_mode )
		{
			text = "船配置モードへ";

			// 勝利条件側のモードのみを表示
			m_placement_list.Hide();
			// Entering victory mode hides the placement list and the ship panel, then shows the
			// victory condition list.
			EditMain.Instance.EditUI.Ship.Hide();
			EditMain.Instance.FleetSetMng.ShowVictoryConditionList();
		}
		else
		{
			text = "勝利条件モードへ";

			// 勝利条件側のUIを非表示
			EditMain.Instance.EditUI.VictoryCond.Hide();
			// Leaving victory mode hides only the victory condition panel and list.
			m_victory_cond_list.Hide();
		}


		// ラベル名を変更
		m_victory_btn_label.text = text;

		// 各モード用オブジェクトを切り替えて表示
		foreach ( var mode_obj in m_ship_set_mode_objs )	{ mode_obj.SetActive( !victory_mode ); }
		// The two object groups always get opposite active states.
		foreach ( var mode_obj in m_vict_cont_mode_objs )	{ mode_obj.SetActive( victory_mode ); }
		


		// モードを設定
		EditMain.Instance.m_victory_mode_on = victory_mode;
	}

	/// <summary>
	/// If neither toggle is checked, nothing is set or refreshed.
	/// </summary>
	private void OnVictoryCondeChange(GameObject obj)
	{
		// 選択された勝利条件を設定
		if ( m_vict_toggle[0].value )
		{
			// The target arguments are -1, -1 and null; the list is shown again after each change
			// so it displays the new condition.
			EditMain.Instance.FleetSetMng.SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE.NONE, -1, -1, null );
			EditMain.Instance.FleetSetMng.ShowVictoryConditionList();
		}
		else if ( m_vict_toggle[1].value )
		{
			EditMain.Instance.FleetSetMng.SetVictoryCondition( VICTORY_CONDITION_TGT_TYPE.CHARA_ALL, -1, -1, null );
			EditMain.Instance.FleetSetMng.ShowVictoryConditionList();
		}
	}
}
