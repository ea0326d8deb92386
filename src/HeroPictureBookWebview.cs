using System;
using UnityEngine;

/// <summary>
/// Encyclopedia web view; destroys its own object when its close button fires.
/// </summary>
public class HeroPictureBookWebview : ActionWebView
{
	#region delegate ///////////////////////
	public Action eventClose = null;
	#endregion

	#region member ///////////////////////
	private bool is_visible = true;
	#endregion

	public void Open(int hero_id, int rariry)
	{
		// Must run before Start, since the base class is expected to load m_URL there.
		m_URL = NetworkContext.pictureBookURL + "?hero_id=" + hero_id.ToString() + "&rarity=" + rariry.ToString();
		this.gameObject.SetActive (true);
	}

	protected override void Start()
	{
		base.Start ();
		m_webViewObject.SetTransparentBackground (false);
		ButtonCloseDelegate += () => {
			if(eventClose != null) {
				eventClose();
			}
			Destroy(this.gameObject);
		};
	}

	/// <summary>
	/// A web-view click closes the page; eventClose runs here only when no ButtonCloseDelegate is
	/// set, since that delegate raises it itself.
	/// </summary>
	public override void OnClickWebView (string msg)
	{
		if (ButtonCloseDelegate != null) {
			ButtonCloseDelegate ();
		}
		else if (eventClose != null) {
			eventClose ();
		}
	}

	public void SetVisible(bool b) {
		m_webViewObject.SetVisibility (b);
		is_visible = b;
	}

	private void OnEnable()
	{
		if (m_webViewObject != null) {
			// Re-enabling the object restores visibility only if SetVisible has not hidden it.
			m_webViewObject.SetVisibility (true && is_visible);
		}
	}
}
