using UnityEngine;

public class PictureBookWebView : ActionWebView
{
	public System.Action eventClose;
	private bool is_visible = true;

	protected override void Start()
	{
		// The URL must be set before base.Start, which presumably opens the view with it; OnEnable
		// reloads this same URL on each re-show.
		m_URL = NetworkContext.pictureBookURL;
		base.Start();
		m_webViewObject.SetTransparentBackground(false);

		ButtonCloseDelegate += delegate{
			gameObject.SetActive(false);

			if (null != eventClose)
			{
				eventClose();
			}
		};
	}

	/* JSからの呼び出し処理 */
	public override void OnClickWebView(string msg)
	{
		// チップ画像クリック → 何もせず閉じるだけ
		if (null != ButtonCloseDelegate)
		{
			// The close delegate already raises eventClose, so it is raised here only when
			// no close delegate is set.
			ButtonCloseDelegate();
		}
		else if (null != eventClose)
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
		if( m_webViewObject != null ) {
			// A view hidden through SetVisible stays hidden and is not reloaded when the object is
			// re-enabled.
			if( is_visible ) {
				m_webViewObject.SetVisibility(true);
				m_webViewObject.LoadURL(m_URL);
			}
		}
	}
}
