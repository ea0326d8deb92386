/*
 * Opens a web view prefab showing a URL under a title, grouped so its close button can remove
 * everything it created.
 */
using UnityEngine;

/* webviewのwrapper */
public class CommonWebView : ActionWebView {

	//---------------------------------------
	// serialized field
	//---------------------------------------

	[SerializeField] UILabel m_LabelTitle;

	//---------------------------------------
	// public static method
	//---------------------------------------

	public static void Create(string url,string title,string layer, System.Action close_dlgt) {
		// Fade color is applied by default.
		Create (url,title,layer,true,close_dlgt);
	}

	public static void Create(string url,string title,string layer,bool apply_fade_color, System.Action close_dlgt) {

		// grouping
		UIManager.BeginGroup("common_webview");

		CommonWebView webview = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Common/webview.prefab",
			PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center
		).GetComponentInChildren<CommonWebView>();

		// initialize
		webview.SetUrl(url);
		webview.SetTitle(title);
		webview.SetApplyFadeColor(apply_fade_color);

		// close event
		webview.ButtonCloseDelegate += delegate() {
			if (close_dlgt != null) {
				close_dlgt.Invoke();
			}
			// delete group
			UIManager.ClearGroup("common_webview");
		};

		// group close
		UIManager.EndGroup();
	}

	//---------------------------------------
	// public method
	//---------------------------------------

	public void SetTitle(string title) {
		m_LabelTitle.text = title;
	}

	public void SetUrl(string url) {
		m_URL = url;
	}

	public void SetApplyFadeColor(bool apply_fade_color) {
		m_ApplyFadeColor = apply_fade_color;
	}

}
