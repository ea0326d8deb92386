/*
 * Battle pause menu window. CreateAndOpen builds it from a prefab, wires its buttons, opens it and
 * enables the continue button as requested; closing it lifts the battle stop through BtlMain and
 * destroys the window. The end button switches the battle to the result mode with give-up flags,
 * while OpenEndButtonDialog asks for confirmation first and allows only one dialog at a time.
 */
using System;
using UnityEngine;

public class UIBattleMenu : WindowContentBase 
{
	[SerializeField] public UIEventListener m_continue_button;		// コンティニューボタン
	[SerializeField] public UIEventListener m_battle_end_button;	// 戦闘終了ボタン
	[SerializeField] public UIEventListener m_battle_return_button;	// 戦闘メニューを閉じるボタン
	[SerializeField] public UILabel m_continue_cost;	// コンティニューする際のサファイア、金額
	[SerializeField] public DialogBase m_currentOpenDialog;
	[SerializeField] public UIButton m_continue_btn;	// コンティニューボタンの状態
	
	//----------------------------------------
	
	/// <summary>
	/// インスタンス化して表示
	/// </summary>
	public static UIBattleMenu CreateAndOpen(bool continue_ok)
	{
		UIBattleMenu instance = WindowBase.Create<UIBattleMenu>(
			"Assets/Resources/Prefabs/Interfaces/Battle/battle_menu.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center
		);
		instance.Set();
		instance.Open();
		instance.SetButton(continue_ok);		
		return instance;
	}
	
	public static void CloseWindow()
	{
		if( BtlUI.Instance.battle_menu == null ){
			return;
		}
		BtlUI.Instance.battle_menu.Close();
	}
		
	/// <summary>
	/// データセット
	/// </summary>
	protected void Set()
	{
		// Only the end and return buttons get click handlers here.
		m_battle_end_button.onClick = this.OnClickBattleEndButton;
		m_battle_return_button.onClick = this.OnClickBattleReturnButton;
		m_window.TitleText = Localization.Get( "BTL_BTN_BATTLE_MENU" );
	}
	
	protected override void OnClosed()
	{
		// The battle stop is lifted before the base close handling and the window's destruction.
		BtlMain.GetBtlMain().ResetStop();

		base.OnClosed();
		DestroyWindow();
	}	
	
	public void OnClickContinueButton(GameObject go)
	{
		Close ();
		BtlUI.Instance.OpenContinueDialog( false );
	}
	
	public void OnClickBattleEndButton(GameObject go)
	{
		BtlMain.GetBtlMain().m_game_param.m_is_give_up_end = true;
		BtlMain.GetBtlMain().m_game_param.m_is_give_up_end_menu = true;
		// All three flags are set before the mode changes to RESULT, then the menu closes.
		BtlMain.GetBtlMain().m_game_param.m_clicked_btl_end_btn = true;
		BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
		Close();
	}

	public void OpenEndButtonDialog(){
		// A call while a dialog is still open does nothing.
		if ( m_currentOpenDialog == null ) {

			Action<WindowResponse.Reply> act = (rep) =>
			{
				if (rep == WindowResponse.Reply.YES)
				{
                    //結果に影響させるため、BATTLE_MODE.END以外のみ
                    if ( BtlMain.GetBtlMain().m_mode <= BATTLE_MODE.RESULT ) {
                        BtlMain.GetBtlMain().m_game_param.m_is_give_up_end = true;
    					BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
                    }
					Close();
				};

				// Cleared after any reply, YES or not, so the dialog can be opened again.
				m_currentOpenDialog = null;
			};

			m_currentOpenDialog = DialogMessage.Open( 
					DIALOG_KIND.BATTLE_QUIT,
					null,
					act);
            
            BtlMain.GetBtlMain().m_ui_anim_time_scale.CalcAnimationList();
		}
	}
	
	public void OnClickBattleReturnButton(GameObject go)
	{
		Close();
	}
	
	public void SetButton(bool flag)
	{
		m_battle_end_button.gameObject.SetActive(true);
		m_battle_return_button.gameObject.SetActive(true);
		// Only the continue button's enabled state depends on flag.
		m_continue_btn.isEnabled = flag;
	}
}
