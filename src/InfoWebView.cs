/*
 * A web view that ignores clicks; SetVisible passes visibility straight to the underlying web view
 * object.
 */
using UnityEngine; // For logging and stuff.

public class InfoWebView : ActionWebView
{
	protected override void Start()
	{
		base.Start();
	}

	public override void OnClickWebView (string msg)
	{
	}

	public void SetVisible(bool b) {
		m_webViewObject.SetVisibility (b);
	}
}
