/*
 * Web view that shows the terms page from NetworkContext.tokushouWebURL and hides its own object
 * when closed. Any message from the page first runs the close delegate and then raises eventClose.
 * Visibility set with SetVisible is remembered and re-applied each time the object is enabled.
 */
using UnityEngine;
using System;

public class TokushouhouWebView : ActionWebView
{
	/// <summary>
	/// 貴止ボタン押したときに呼ばれるデリゲート
	/// </summary>
	public Action eventClose;

    private bool is_visible = true;

	protected override void Start()
	{
		m_URL = NetworkContext.tokushouWebURL;

		base.Start();

		m_webViewObject.SetTransparentBackground(false);

        ButtonCloseDelegate += () =>
        {
            gameObject.SetActive(false);
        };
	}

	public override void OnClickWebView(string msg)
	{
		if( ButtonCloseDelegate != null )
		{
			// 戻る
			ButtonCloseDelegate();
		}
		if (eventClose != null)
		{
			// イベント呼ぶ
			eventClose();
		}
	}

    public void SetVisible(bool b)
    {
        m_webViewObject.SetVisibility(b);
        is_visible = b;
    }

    void OnEnable()
    {
        if (m_webViewObject != null)
        {
            m_webViewObject.SetVisibility(true && is_visible);
        }
    }
}
