/*
 * A web view that loads the policy URL and hides itself when closed, raising eventClose. Start
 * sets m_URL, runs the base setup, turns off the transparent background and adds a close handler.
 * Re-enabling the object shows the page and reloads the URL, unless SetVisible(false) hid it.
 */
using System;
using UnityEngine;
public class PolicyWebView : ActionWebView
{
    // 規約画面を閉じたとき
    public Action eventClose;
    private bool is_visible = true;

	protected override void Start ()
	{
		m_URL = NetworkContext.policyWebURL;

		base.Start ();

        m_webViewObject.SetTransparentBackground(false);

        ButtonCloseDelegate += () =>
        {
            gameObject.SetActive(false);
            if (eventClose != null)
            {
                eventClose();
            }
        };
	}

    public override void OnClickWebView(string msg)
    {
        // 戻るボタンが押された時の挙動
        if (ButtonCloseDelegate != null)
        {
            // The delegate from Start raises eventClose itself.
            ButtonCloseDelegate();
        }
        else if (eventClose != null)
        {
            eventClose();
        }
    }

    public void SetVisible(bool b)
    {
        m_webViewObject.SetVisibility(b);
        is_visible = b;
    }

    private void OnEnable()
    {
        // Skipped while the web view object is missing or after SetVisible(false); otherwise every
        // re-enable shows the view and reloads m_URL.
        if (m_webViewObject != null && is_visible)
        {
            m_webViewObject.SetVisibility(true);
            m_webViewObject.LoadURL(m_URL);
        }
    }

}
