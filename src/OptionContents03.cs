/*
 * Wires the "other" tab buttons in Start to handlers that open external URLs, dialogs, web-view
 * windows, the opening scene, the account transfer window or the SNS login dialog. The invite-code
 * button is shown only when the INVITE function is enabled. The credit, help and policy windows
 * are each created inside a named UI group, and their eventClose clears that group. The invite
 * button asks the server for a URL and opens it on success.
 */
using UnityEngine;

public class OptionContents03 : MonoBehaviour
{
	[SerializeField]UIScrollView m_scroll_view;
	[SerializeField]UIEventListener m_inquiry;
	[SerializeField]UIEventListener m_copyright;
	[SerializeField]UIEventListener m_information;
	[SerializeField]UIEventListener m_opening;
	[SerializeField]UIEventListener m_credit;
	[SerializeField]UIEventListener m_help;
	[SerializeField]UIEventListener m_invite_code;
	[SerializeField]UIEventListener m_policy;
	[SerializeField]UIEventListener m_transfer_code;
	[SerializeField]UIEventListener m_transfer;

	[SerializeField]UIEventListener m_sns;
	
	/// <summary>
	/// OptionWindow passes its scroll view panel depth here so this tab's scroll panel draws at the
	/// same depth.
	/// </summary>
	public void SetPanelDepth(int depth)
	{
		if(m_scroll_view != null)
		{
			m_scroll_view.panel.depth = depth;
		}
	}

	void Start()
	{
		// 問い合わせ
		m_inquiry.onClick = OnClickInquiry;

		// 著作権
		m_copyright.onClick = OnClickCopyRight;

		// 情報
		m_information.onClick = OnClickInformation;

		// OP絵
		m_opening.onClick = OnClickOpening;

		// クレジット
		m_credit.onClick = OnClickCredit;

		m_help.onClick = OnClickHelp;

		// 招待コード
		m_invite_code.onClick = OnClickInviteCode;

		// 約款
		m_policy.onClick = OnClickPolicy;

		m_transfer_code.onClick = OnClickTransferCode;

		m_transfer.onClick = OnClickTransfer;

		m_sns.onClick = OnClickSnsLogin;

		// The invite handler stays wired even when the button is hidden.
		m_invite_code.gameObject.SetActive(GameFunction.IsEnabled(GameFunction.EnableType.INVITE));
	}
	
	 /**
	 * 問い合わせ
	 */
	 void OnClickInquiry( GameObject go )
	 {
	 	OpenURL(NetworkContext.contactURL);
	 }
	
	 /**
	 * 著作権
	 */
	void OnClickCopyRight( GameObject go )
	{
	  CopyRightDialog.OpenDialog();
	}
	
	 /**
	 * 情報
	 */
	void OnClickInformation( GameObject go )
	{
	  InfoWindow.Open( null, null );
	}

	/**
	* OP絵
	*/
	void OnClickOpening( GameObject go )
	{
		// Changes the whole scene to the opening rather than opening a window over the option
		// screen.
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.opening));
	}

	/**
	* クレジット
	*/
	void OnClickCredit( GameObject go )
	{
		// The window is created inside the "credit" group, so clearing that group on close removes
		// it.
		UIManager.BeginGroup("credit");

		UIAnchor.Side side = UIAnchor.Side.Center;
		string uc = "Assets/Resources/Prefabs/Interfaces/Common/credit.prefab";
		GameObject window = UIManager.Create(uc, PANEL_TYPE.UI_DIALOG, side, null);

		UIManager.EndGroup();
		CreditWebView webview = window.GetComponent<CreditWebView>();
		webview.eventClose = () => {
			UIManager.ClearGroup("credit");
		};
	}

	void OnClickHelp( GameObject go )
	{
		UIManager.BeginGroup("help");
		
		UIAnchor.Side side = UIAnchor.Side.Center;
		string uc = "Assets/Resources/Prefabs/Interfaces/Common/help.prefab";
		GameObject window = UIManager.Create(uc, PANEL_TYPE.UI_DIALOG, side, null);
		
		UIManager.EndGroup();
		HelpWebView webview = window.GetComponent<HelpWebView>();
		webview.eventClose = () => {
			UIManager.ClearGroup("help");
		};
	}

	/**
	* 招待コード
	*/
	void OnClickInviteCode( GameObject go )
	{
		string platform_key = "sennoka_zh_hant_invite";
		// login_info is used only for its platform_id in the request.
		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo(string.Empty, 1);
		ConnectBase connect = new ConnectBase();
		connect.Request(AtomAtomInviteRequest.Create(platform_key, login_info.platform_id),
		(bool success, ServerWebResponse resp)=>{
			// A failed request does nothing here; on success the returned invite_url goes through
			// OpenURL, which ignores a null or empty URL.
			if(success == true){
				AtomAtomInviteResponse response = (AtomAtomInviteResponse)resp;
				OpenURL(response.invite_url);
			}
		}, false, true, null, null);
	}

	/**
	* 約款
	*/
	void OnClickPolicy( GameObject go )
	{
		UIManager.BeginGroup("policy");
		
		UIAnchor.Side side = UIAnchor.Side.Center;
		string uc = "Assets/Resources/Prefabs/Interfaces/Common/policy.prefab";
		GameObject window = UIManager.Create(uc, PANEL_TYPE.UI_DIALOG, side, null);
		
		UIManager.EndGroup();
		PolicyWebView webview = window.GetComponent<PolicyWebView>();
		webview.eventClose = () => {
			UIManager.ClearGroup("policy");
		};
	}


	/**
	* 引き継ぎコードの発行
	*/
	void OnClickTransferCode( GameObject go )
	{
		OptionTransfer.Open(null);
	}

	/**
	* 引き継ぎ
	*/
	void OnClickTransfer( GameObject go )
	{
		// The tab stays hidden while the transfer window is open. The callback shows it again and
		// calls ReDownload when the result is true.
		gameObject.SetActive(false);
		DataTransferWindow.Open((b) => {
			gameObject.SetActive(true);
			if(b)
			{
				SceneManager.ReDownload();
			}
		});

	}

	static void OpenURL( string url )
	{
		// Empty or null URLs are skipped, so the handlers can pass server or config values
		// unchecked.
		if(string.IsNullOrEmpty(url) == true) return;
		Application.OpenURL(url);
	}

	/**
	* ログイン切り替え
	*/
	void OnClickSnsLogin( GameObject go )
	{
		OptionLoginDialog.OpenDialog();
	}
}
