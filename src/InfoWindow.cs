/*
 * A dialog window holding an InfoWebView. Open creates it from a prefab, stores the close
 * callback, configures it through Set, then opens it. A null url shows the notice page with a "no
 * more" toggle; any other url shows that page with no title and the toggle hidden. The web view is
 * shown on open and hidden on close. When closing ends, the callback runs, then the window
 * destroys itself and drops the callback.
 */
using UnityEngine;
using System;

public class InfoWindow : WindowContentBase
{
	#region Serialize ////////////////////
	[SerializeField] protected UIEventListener m_no_more_button;
	[SerializeField] protected InfoWebView m_webview;
	[SerializeField] protected UILabel m_no_more_button_text;
	#endregion

	#region 変数宣言 /////////////////////
	
	/// <summary>
	/// Open assigns this directly, replacing any handlers already attached.
	/// </summary>
	public event Action m_closed_delegate;
	#endregion
	
	#region MonoBehaviour継承 ///////////
	protected override void Awake()
	{
		base.Awake ();
		if (m_no_more_button != null) {
			m_no_more_button.onClick += OnClickNoMoreBtn;
		}
	}
	
	protected override void OnOpend() {
		this.m_webview.SetVisible (true);
		base.OnOpend ();
	}

	protected override void OnClosed ()
	{
		// Runs before base.OnClosed and destruction, while the window still exists.
		if (m_closed_delegate != null) {
			m_closed_delegate ();
		}
		base.OnClosed ();
		DestroyWindow ();
	}

	public override void Close()
	{
		this.m_webview.SetVisible (false);
		base.Close ();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow ();
		// Cleared after destruction so the callback cannot run again.
		m_closed_delegate = null;
	}
	#endregion
	#region public method ////////////////

	public void Set(string url)
	{
		if (url == null) {
			this.m_window.TitleText = Localization.Get ("TODAY_INFO_CAPTION");
			this.m_no_more_button_text.text = Localization.Get ("TODAY_INFO_NOMORE");
			this.m_webview.m_URL = NetworkContext.noticeWebURL;
		} else {
			this.m_no_more_button.gameObject.SetActive(false);
			this.m_window.TitleText = string.Empty;
			this.m_webview.m_URL = url;
		}
		// Binds the web view's close to the window's first close button, so at least one must
		// exist.
		this.m_webview.m_EvtListener_BtnClose = m_window.m_CloseButtons[0];
	}

	public static InfoWindow Open(Action closed, string url = null)
	{
		InfoWindow window = WindowBase.Create<InfoWindow> ("Assets/Resources/Prefabs/Interfaces/Sim/info_window.prefab",
		                                          PANEL_TYPE.UI_DIALOG);
		if (closed != null) {
			window.m_closed_delegate = closed;	
		}
		window.Set (url);
		window.Open ();
		return window;
	}
	#endregion
	
	#region call back ///////////////////////
	
	protected void OnClickNoMoreBtn(GameObject go)
	{
		SeManager.PlaySelect ();
		bool isSet = go.GetComponent<UIToggle> ().value;
		// Saves the toggle's state as 1 or 0 on every click.
		PlayerPrefs.SetInt ("TODAY_INFO_NOMORE", isSet? 1 : 0);
	}
	#endregion
}
