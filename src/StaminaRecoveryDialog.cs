/*
 * Dialog shown when stamina, or in PvP mode the PvP cost, is short, with buttons to cancel, spend
 * CP or use a recovery item. Open creates a fresh instance from a prefab, stores the callbacks,
 * fills it with Set and opens it. Each button closes the window and reports its Reply through
 * m_closed. OnClosed then destroys the window, so each instance is used once.
 */
using UnityEngine;

public class StaminaRecoveryDialog : WindowContentBase {

	public enum Reply
	{
		Cancel,
		UseCp,
		UsePotion,
	}

	public UICustomLabel m_text;

	public UIEventListener m_cancel_button;

	public UIEventListener m_cp_button;
	public UIEventListener m_potion_button;

	public UICustomLabel m_cancel_button_text;
	public UICustomLabel m_cp_button_text;
	public UICustomLabel m_potion_button_text;
	public CampaignPartsPercent m_campain_stamina;
	public CampaignPartsPercent m_campain_pvpcost;

	public System.Action m_opened;
	/// <summary>
	/// All three buttons invoke this without a null check, so Open needs a non-null closed
	/// callback.
	/// </summary>
	public System.Action<Reply> m_closed;

	private bool	m_is_pvp = false;

	public void Set( int cp_cost, bool only_recover, bool is_pvp )
	{
		m_is_pvp = is_pvp;

		// only_recover takes precedence over is_pvp for the title, while the body text and the
		// icons still follow is_pvp.
		if(only_recover)
		{
			m_window.TitleText = Localization.Get( "DIALOG_RECOVER_STAMINA_TITLE" );
		}
		else
		{
			if(is_pvp){
				m_window.TitleText = Localization.Get( "DIALOG_LESS_PVPCOST_TITLE" );

			}else{
				m_window.TitleText = Localization.Get( "DIALOG_LESS_STAMINA_TITLE" );
			}
		}
		m_text.SetTagText( is_pvp ? Localization.Get("DIALOG_LESS_PVPCOST_CONTEXT")+"\n"+StaminaManager.s_bp_remain_text : Localization.Get("DIALOG_LESS_STAMINA_CONTEXT")+"\n"+StaminaManager.s_stamina_remain_text );
		m_cancel_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_CANCEL") );
		m_cancel_button.onClick += OnClickCancel;


		if(is_pvp){
			// The {0} in the format is filled with cp_cost, and only the campaign part that
			// matches the mode is left active.
			m_campain_pvpcost.SetNumber( Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_CP")+"\n<icon=font_gem_icon_32>{0}", cp_cost );
		}else{
			m_campain_stamina.SetNumber( Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_CP")+"\n<icon=font_gem_icon_32>{0}", cp_cost );
		}
		m_campain_pvpcost.gameObject.SetActive(is_pvp);
		m_campain_stamina.gameObject.SetActive(!is_pvp);

		m_cp_button.onClick += OnClickUseCP;

		int potion_num = 0;
		// Item 9 is read in PvP mode and item 8 otherwise, and a missing entry counts as zero.
		SvItemData item_data = UserDataManager.GetItemData( is_pvp ? 9 : 8, 0 );
		if( item_data != null ){
			potion_num = item_data.num;
		}

		m_potion_button_text.SetTagText(Localization.Get("DIALOG_LESS_STAMINA_BUTTON_USE_POTION")+ "\n" + (is_pvp ? "<icon=font_item_recovery_pvp_icon_32>" : "<icon=font_item_recovery_stamina_icon_32>") + potion_num );

		// With no items the button is disabled and gets no handler, so a UsePotion reply cannot
		// happen.
		if(potion_num > 0){
			m_potion_button.onClick += OnClickUsePotion;
		}else{
			m_potion_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// The remaining-time text is rebuilt on every update, so it stays current while the dialog is
	/// open.
	/// </summary>
	protected override void OnUpdate(){
		if(!m_is_pvp){
			m_text.SetTagText( Localization.Get("DIALOG_LESS_STAMINA_CONTEXT")+"\n"+StaminaManager.s_stamina_remain_text );
		}else{
			m_text.SetTagText( Localization.Get("DIALOG_LESS_PVPCOST_CONTEXT")+"\n"+StaminaManager.s_bp_remain_text );	
		}
		base.OnUpdate();
	}

	private void OnClickCancel( GameObject go )
	{
		SeManager.PlayCancel();
		Close();
		m_closed.Invoke( Reply.Cancel );
	}

	private void OnClickUseCP( GameObject go )
	{
		SeManager.PlaySelect();
		Close();
		m_closed.Invoke( Reply.UseCp );
	}

	private void OnClickUsePotion( GameObject go )
	{
		SeManager.PlaySelect();
		Close();
		m_closed.Invoke(Reply.UsePotion);
	}


	override protected void OnOpend()
	{
		base.OnOpend();
		if( m_opened != null ) m_opened();
	}

	override protected void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public static StaminaRecoveryDialog Open( int cp_cost, System.Action opened, bool only_recover, bool is_pvp, System.Action<Reply> closed )
	{
		var path = "Assets/Resources/Prefabs/Interfaces/Common/stamina_recovery_dialog.prefab";
		var window = WindowBase.Create<StaminaRecoveryDialog>( path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_stamina_recovery" );
		window.m_opened = opened;
		window.m_closed = closed;
		window.Set(cp_cost, only_recover, is_pvp);
		window.Open();
		return window;
	}
}
