/*
 * A dialog that links the current account to Facebook or Google Play. Each button builds a
 * transfer action that captures the stored account_id. If the user is not yet logged in, login
 * runs first and the action follows it; otherwise the action runs at once. When the transfer
 * callback finds that the stored account_id has changed, it records which SNS was used and calls
 * SceneManager.ReDownload. The dialog closes right after the click, without waiting for login or
 * transfer, and OnClosed destroys it, so each OpenDialog builds a fresh window.
 */
using System;
using UnityEngine;

public class OptionLoginDialog : WindowContentBase
{
	[SerializeField] UIEventListener m_facebook;
	[SerializeField] UIEventListener m_google_plus;
	[SerializeField] UIButton m_google_btn;

	public void Setup()
	{
		// Window
		SetTitle(Localization.Get("OPTION_LOGIN_TITLE"));
		
		m_facebook.onClick = OnClickFacebookLogin;

		m_google_plus.onClick = OnClickGooglePlusLogin;

		m_google_btn.normalSprite = "icon_google_play";
	}
	
	protected override void OnOpend()
	{
		base.OnOpend();
	}
	
	protected override void OnClosed()
	{
		base.OnClosed();
		// Destroying the window on close means Setup must run on every OpenDialog call.
		DestroyWindow();
	}
	
	public static OptionLoginDialog OpenDialog()
	{
		OptionLoginDialog window = OptionLoginDialog.Create<OptionLoginDialog>("Assets/Resources/Prefabs/Interfaces/Option/login_window_02.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_option_login");
		window.Setup();
		window.Open();
		return window;
	}

	void OnClickFacebookLogin( GameObject go )
	{
		System.Action transferWithFB = () => {
			// The ID is captured before the transfer, so the callback can tell whether the
			// transfer replaced the stored account.
			string account_id = PlayerPrefs.GetString("account_id");
			DataTransferUtil.AccountTransferWithFacebookID(account_id, SingletonBase<FacebookManager>.Instance.UserIdHashed, () =>{
				// If the stored ID is unchanged, the account was not switched, and nothing
				// restarts.
				if(String.Equals(PlayerPrefs.GetString("account_id"), account_id) == false){
					BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.FACEBOOK;
					SceneManager.ReDownload();
				}
			});
		};

		if(SingletonBase<FacebookManager>.Instance.IsLoggedIn == false) {
			// Only a Success result continues to the transfer; other results end silently.
			SingletonBase<FacebookManager>.Instance.Login(new FacebookManager.LoginCallback((resultID, resultStruct) => {
				if(resultID == FacebookManager.LoginResult.Success){
					transferWithFB();
				}
			}));
		}
		else {
			transferWithFB();
		}

		// Close runs at once, so the login and transfer callbacks fire after this dialog is gone.
		Close();
	}

	void OnClickGooglePlusLogin( GameObject go )
	{
		System.Action transferWithGP = () => {
			string account_id = PlayerPrefs.GetString("account_id");
			DataTransferUtil.AccountTransferWithGoogleID(account_id, GooglePlayGameServiceUtil.UserIdHashed, () =>{
				if(String.Equals(PlayerPrefs.GetString("account_id"), account_id) == false){
					BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.GOOGLE;
					SceneManager.ReDownload();
				}
			});
		};
		
		if(GooglePlayGameServiceUtil.IsSignIn() == false) {
			// transferWithGP is passed as the sign-in callback, so the transfer follows a
			// completed sign-in.
			GooglePlayGameServiceUtil.SignIn(transferWithGP );
		}
		else {
			transferWithGP();
		}

		Close();
	}
}
