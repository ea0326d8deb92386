/*
 * Shows the gacha lineup page in a transparent web view and turns a click message from that page
 * into a gacha id passed to onGachaStartDelegate.
 */
using UnityEngine;
using System;

// ガチャ：ラインナップ専用WebView.
// WEBVIEW指定：ガチャ_ラインナップ.
public class GachaWebView : ActionWebView
{
    public Action<int> onGachaStartDelegate;      //ガチャボタン操作がされた.
    private bool is_visible = true;

    protected override void Start()
    {
        m_URL = NetworkContext.bannerWebURL;
        base.Start();
        
        m_webViewObject.SetTransparentBackground(true);
        
    }


    public override void OnClickWebView(string msg)
    {
        // Parses the second '_'-separated token: "x_123" gives 123, and a message without '_'
        // keeps -1. A non-numeric token gives 0, because TryParse sets 0 on failure.
        // onGachaStartDelegate must be set before a click arrives.
        string[] splits = msg.Split('_');
        
        int gacha_id = -1;
     
        if (2 <= splits.Length)
        {
            string param = splits[1];
            int.TryParse(param, out gacha_id);
        }

        onGachaStartDelegate(gacha_id);
    }
    
    public void SetVisible( bool b )
    {
        if( m_webViewObject!=null )
        {
        	m_webViewObject.SetVisibility( b );
        }
        is_visible = b;
    }
    
    void OnEnable()
    {
        if( m_webViewObject!=null )
        {
        	// Reapplies the stored SetVisible choice each time the object is re-enabled.
        	m_webViewObject.SetVisibility( true && is_visible );
        }
    }
    
}
