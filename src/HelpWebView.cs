/*
 * Shows the help page in a web view, with the URL taken from NetworkContext.helpWebURL before the
 * base Start runs, on an opaque background. The close button hides this object and then raises
 * eventClose, and each re-enable reloads the page.
 */
using UnityEngine;

public class HelpWebView : ActionWebView
{
	public System.Action eventClose;
	bool is_visible = true;

	override protected void Start()
	{
		m_URL = NetworkContext.helpWebURL;
		base.Start();
		m_webViewObject.SetTransparentBackground(false);
		ButtonCloseDelegate += () => {
			gameObject.SetActive(false);
			if(eventClose != null){
				eventClose();
			}
		};
	}
	
	public override void OnClickWebView(string msg)
	{
		// The else keeps eventClose from firing twice, because the handler added in Start already
		// calls it.
		if(ButtonCloseDelegate != null){
			ButtonCloseDelegate();
		}
		
		else if(eventClose != null){
			eventClose();
		}
	}
	
	
	public void SetVisible(bool b){
		m_webViewObject.SetVisibility(b);
		is_visible = b;
	}
	
	void OnEnable(){
		// On first activation this runs before Start, when the web view may still be null.
		if(m_webViewObject != null && is_visible){
			// 反映
			m_webViewObject.SetVisibility(true);
			m_webViewObject.LoadURL(m_URL);
		}
	}

}
