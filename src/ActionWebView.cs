using UnityEngine;

/// <summary>
/// Base of the game's web views. Start makes the WebViewObject and loads m_URL; the close button
/// (m_EvtListener_BtnClose) runs ButtonCloseDelegate, and a message from the page goes to
/// OnClickWebView. A disabled view (as while a system dialog is open) hides the page; with
/// m_ApplyFadeColor the page is also hidden while the screen fade covers it.
/// </summary>
public class ActionWebView : MonoBehaviour
{
	public string m_URL;
	public UIEventListener m_EvtListener_BtnClose;
	public bool m_ApplyFadeColor = false;
	public System.Action ButtonCloseDelegate;

	protected WebViewObject m_webViewObject;
	bool m_hidden_by_fade = false;

	protected virtual void Start()
	{
		m_webViewObject = gameObject.AddComponent<WebViewObject>();
		m_webViewObject.Init(OnClickWebView);
		m_webViewObject.LoadURL(m_URL);
		m_webViewObject.SetVisibility(true);

		if (m_EvtListener_BtnClose != null)
		{
			m_EvtListener_BtnClose.onClick += OnClickClose;
		}
	}

	void Update()
	{
		if (!m_ApplyFadeColor || m_webViewObject == null) { return; }
		bool fading = 0f < Fade.GetAlpha();
		if (fading != m_hidden_by_fade)
		{
			m_hidden_by_fade = fading;
			m_webViewObject.SetVisibility(!fading);
		}
	}

	void OnDisable()
	{
		if (m_webViewObject != null)
		{
			m_webViewObject.SetVisibility(false);
		}
	}

	void OnDestroy()
	{
		if (m_EvtListener_BtnClose != null)
		{
			m_EvtListener_BtnClose.onClick -= OnClickClose;
		}
	}

	void OnClickClose(GameObject go)
	{
		if (ButtonCloseDelegate != null)
		{
			ButtonCloseDelegate();
		}
	}

	/// <summary>
	/// Message sent by the page (a link the page calls back with).
	/// </summary>
	public virtual void OnClickWebView(string msg)
	{
	}
}
