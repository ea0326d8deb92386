/*
 * Asks for a birth year and month in a dialog. When the window closes, it passes the reply and
 * both values to the caller's callback, then destroys the window.
 */
using UnityEngine;

public class RedistAgeWindow : WindowContentBase
{
	[SerializeField]
	private UIInput m_input_year;
	[SerializeField]
	private UIInput m_input_month;
	[SerializeField]
	private UIEventListener m_button;

	private System.Action<WindowResponse.Reply, int, int> m_closed;
	private WindowResponse.Reply m_response;
	
	public static RedistAgeWindow Open(System.Action<WindowResponse.Reply, int, int> closed)
	{
		RedistAgeWindow ret = WindowBase.Create<RedistAgeWindow>("Assets/Resources/Prefabs/Interfaces/Common/redist_age_window.prefab", PANEL_TYPE.UI_DIALOG);
		ret.m_input_year.value = "1995";
		ret.m_input_month.value = "7";
		ret.m_closed = closed;

		ret.m_button.onClick = ret.OnClicked;

		// Any close other than the button reports Deny.
		ret.m_response = WindowResponse.Reply.Deny;
		return ret;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}
	
	private void OnClicked(GameObject go)
	{
		m_response = WindowResponse.Reply.Accept;
		Close();
	}

	public override void Close ()
	{
		if (m_closed != null) {
			// Both fields are parsed on every close, including Deny. int.Parse throws on text that
			// is not a whole number, and then base.Close is not reached.
			m_closed(m_response, int.Parse(m_input_year.value), int.Parse(m_input_month.value));
		}
		base.Close ();
	}
}
