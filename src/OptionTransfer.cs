/*
 * A dialog that registers a password for the account transfer code. It shows the stored
 * account_id, copies it to the clipboard on request, and enables OK only when both password fields
 * hold at least 6 characters. OK compares the two fields, hashes the password with
 * LoginUtil.CreateHash and sends the transfer ID, device UUID and hash to the server. A mismatch
 * shows a warning and clears the confirmation field. Open stores the close callback, wires the
 * fields and opens the window; OnClosed invokes that callback and then destroys the window.
 */
using UnityEngine;

public class OptionTransfer : WindowContentBase
{
	/**
	* テキスト
	*/
	[SerializeField]UILabel m_transfer_id;
	[SerializeField]UIInput m_password;
	[SerializeField]UIInput m_password_confirm;
	[SerializeField]UIEventListener m_ok_button;
	[SerializeField]UIEventListener m_copy_clip_board_button;

	ConnectBase m_connecter = new ConnectBase();
	System.Action m_closed;
	
	void OnChangedPassword()
	{
		// Only lengths are checked here; for example, "abcde" and "abcdef" leave OK disabled.
		// Equality is checked on click.
		if(m_password.value.Length >= 6 && m_password_confirm.value.Length >= 6){
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = true;
		}
		else{
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}
	
	void OnClickSetting( GameObject go )
	{
		if(m_password.value == m_password_confirm.value){
			// The request carries the hash from CreateHash, not the typed password.
			string sec_lock_key = LoginUtil.CreateHash(m_password.value);
			m_connecter.Request(CommonAccountTransferPasswordRegistRequest.Create(m_transfer_id.text, BundleInfo.GetUUID(), sec_lock_key), 
			(bool success, ServerWebResponse response)=>{
				// A failed request shows no message here.
				if(success == true){
					SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("OPTION_TRANSFER_COMPLETE"), ColorType.InstMessage_Accept);
				}
			}, false, true, null, null);
		}
		else{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("OPTION_TRANSFER_WARNING_PASSWORD"));
			// Only the confirmation is cleared, so the first password stays for another try.
			m_password_confirm.value = string.Empty;
		}
	}
	
	void OnClickCopyClipBoard( GameObject go )
	{
		Clipboard.SetTextToClipboard(m_transfer_id.text);
	}
	
	protected override void OnOpend()
	{
		base.OnOpend();
	}
	
	protected override void OnClosed()
	{
		base.OnClosed();
		// The caller's callback runs before the window is destroyed.
		if(m_closed != null){
			m_closed();
		}
		DestroyWindow();
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}
	
	void Set()
	{
		// Window
		m_window.TitleText = Localization.Get("OPTION_TRANSFER_CODE");
		
		//コピーボタン
		m_copy_clip_board_button.onClick = OnClickCopyClipBoard;
		
		// OKボタン
		m_ok_button.onClick = OnClickSetting;

		// OK starts disabled until OnChangedPassword sees both fields at 6 or more characters.
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		
		// 引継ぎID
		m_transfer_id.text = PlayerPrefs.GetString("account_id");
		
		// 入力欄
		EventDelegate.Add(m_password.onChange, OnChangedPassword);
		EventDelegate.Add(m_password_confirm.onChange, OnChangedPassword);
	}
	
	public static OptionTransfer Open(System.Action closed)
	{
		OptionTransfer window = OptionTransfer.Create<OptionTransfer>("Assets/Resources/Prefabs/Interfaces/Option/option_04.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		// m_closed is set before Set and Open, so closing at any point reaches the caller.
		window.m_closed = closed;
		window.Set();
		window.Open();
		return window;
	}

}
