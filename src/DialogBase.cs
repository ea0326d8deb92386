/*
 * Builds a modal message dialog. The subclasses' static Open helpers create it and SetDelegate
 * stores the open and close callbacks. SetTexts then picks one of the embedded button layouts,
 * fills in the text, sizes the scroll panel, frame and window to fit the message, and wires the
 * layout's buttons to OnReplied. A button press records the reply and closes the window. OnClosed
 * then passes that reply to the stored closed callback and destroys the window. Format arguments
 * given to the static setters apply only to the next SetTexts call, which clears them.
 */
using UnityEngine;

public abstract class DialogBase : WindowContentBase
{
	/// <summary>
	/// Selects the layout in SetTexts. Any value other than NoYes, YesNo and Confirm, including
	/// NoCancel, falls through to the single-button system layout.
	/// </summary>
	public enum Type
	{
		YesNo,
		NoYes,
		Confirm,
		NoCancel
	}

	/// <summary>
	/// One button layout. Initialize stores the reply callback and wires the buttons, and OnClicked
	/// turns a click into a reply.
	/// </summary>
	public abstract class DialogDetail
	{
		/// <summary>
		/// SetTexts copies this into the window's close-button flag, so each layout decides whether
		/// the X button is offered.
		/// </summary>
		public bool m_enable_cancel = true;

		protected System.Action<WindowResponse.Reply> eventReply;

		public abstract void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny = "");

		protected abstract void OnClicked(GameObject go);
	}

	[System.Serializable]
	public class NoYesDialog : DialogDetail
	{
		public UIEventListener m_button_accept;

		public UICustomLabel m_text_accept;

		public UIEventListener m_button_deny;

		public UICustomLabel m_text_deny;

		/// <summary>
		/// The buttons keep their prefab positions here. YesNoDialog swaps them.
		/// </summary>
		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}

		protected override void OnClicked(GameObject go)
		{
			// The pressed button is matched by instance ID. A click from any other object produces
			// no reply.
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}

	[System.Serializable]
	public class YesNoDialog : DialogDetail
	{
		public UIEventListener m_button_accept;

		public UICustomLabel m_text_accept;

		public UIEventListener m_button_deny;

		public UICustomLabel m_text_deny;

		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			// Swaps the accept and deny positions, so the same prefab shows the opposite order to
			// NoYesDialog. Each call swaps again, so initializing one instance twice restores the
			// prefab order.
			Vector3 deny_pos = m_button_deny.transform.localPosition;
			Vector3 accept_pos = m_button_accept.transform.localPosition;
			m_button_accept.transform.localPosition = deny_pos;
			m_button_deny.transform.localPosition = accept_pos;
			m_button_accept.onClick = OnClicked;
			m_button_deny.onClick = OnClicked;
			m_button_accept.gameObject.SetActive(true);
			m_button_deny.gameObject.SetActive(true);
			m_text_accept.SetTagText(btn_accept);
			m_text_deny.SetTagText(btn_deny);
		}

		protected override void OnClicked(GameObject go)
		{
			if (go.GetInstanceID() == m_button_accept.gameObject.GetInstanceID())
			{
				SeManager.PlaySelect();
				eventReply(WindowResponse.Reply.Accept);
			}
			else if (go.GetInstanceID() == m_button_deny.gameObject.GetInstanceID())
			{
				SeManager.PlayCancel();
				eventReply(WindowResponse.Reply.Deny);
			}
		}
	}

	[System.Serializable]
	public class ConfirmDialog : DialogDetail
	{
		public UIEventListener m_button_confirm;

		public UICustomLabel m_text_confirm;

		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			m_button_confirm.gameObject.SetActive(true);
			m_text_confirm.SetTagText(btn_accept);
		}

		/// <summary>
		/// Only one button is wired, so every click counts as Accept.
		/// </summary>
		protected override void OnClicked(GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}
	}

	[System.Serializable]
	public class SystemDialog : DialogDetail
	{
		public UIEventListener m_button_confirm;

		public UICustomLabel m_text_confirm;

		public override void Initialize(System.Action<WindowResponse.Reply> callback, string btn_accept, string btn_deny)
		{
			eventReply = callback;
			m_button_confirm.onClick = OnClicked;
			m_button_confirm.gameObject.SetActive(true);
			m_text_confirm.SetTagText(btn_accept);
		}

		protected override void OnClicked(GameObject go)
		{
			SeManager.PlaySelect();
			eventReply(WindowResponse.Reply.Accept);
		}
	}

	public NoYesDialog m_noYes;

	public YesNoDialog m_yesNo;

	public ConfirmDialog m_confirm;

	public SystemDialog m_system;

	public UICustomLabel m_text;

	public Transform m_buttons;

	public Transform m_position_node;

	public UISprite m_text_frame;

	[SerializeField]
	protected UIScrollView m_scroll_view;

	private static string[] s_context_args = null;

	private static string[] s_btn_accept_args = null;

	public Vector2 scroll_panel_size_min = new Vector2(350f, 170f);

	public Vector2 spacing_between_panel_frame = new Vector2(24f, 24f);

	public float spacing_between_panel_window = 106f;

	protected WindowResponse m_response = new WindowResponse();

	protected WindowResponse.Reply m_reply = WindowResponse.Reply.Cancel;

	protected DialogBase()
	{
	}

	/// <summary>
	/// The stored arguments are consumed and cleared by the next SetTexts call, so they must be set
	/// just before laying out the dialog they belong to.
	/// </summary>
	public static void SetContextFormatStrings(params string[] args)
	{
		s_context_args = args;
	}

	public static void SetButtonAcceptFormatString(params string[] args)
	{
		s_btn_accept_args = args;
	}

	public void SetTexts(Type dialog_type, string context, string title, string btn_accept, string btn_deny = "", NGUIText.Alignment alignment = NGUIText.Alignment.Left)
	{
		// Hides every button child first, so only the layout initialized at the end becomes
		// visible.
		NGUITools.SetActiveChildren(m_buttons.gameObject, false);
		DialogDetail dialogDetail = null;
		switch (dialog_type)
		{
		case Type.NoYes:
			dialogDetail = m_noYes;
			break;
		case Type.YesNo:
			dialogDetail = m_yesNo;
			break;
		case Type.Confirm:
			dialogDetail = m_confirm;
			break;
		default:
			dialogDetail = m_system;
			break;
		}
		m_text.alignment = alignment;
		if (s_context_args != null)
		{
			// context acts as a composite format string here. For example, "{0} left" with
			// arguments ["3"] becomes "3 left".
			context = string.Format(context, s_context_args);
			s_context_args = null;
		}
		if (s_btn_accept_args != null)
		{
			btn_accept = string.Format(btn_accept, s_btn_accept_args);
			s_btn_accept_args = null;
		}
		ColorCode.ApplyColor_String(ref context, ColorType.JackBlack);
		m_window_title = title;
		m_text.SetTagText(context);
		Vector2 printed_size = NGUIText.CalculatePrintedSize(m_text.text);
		// The width is the measured text width clamped between the minimum and the panel's current
		// width. For example, text 200 wide gives the minimum 350, and text 900 wide in a 600-wide
		// panel gives 600.
		float panel_width = Mathf.Clamp(printed_size.x, scroll_panel_size_min.x, m_scroll_view.panel.width);
		float panel_height = Mathf.Clamp(m_text.height, scroll_panel_size_min.y, m_scroll_view.panel.height);
		// This is measured before SetRect, so it is how much shorter the panel becomes than its
		// prefab height. For example, a 400-high panel with text 250 high shrinks by 150.
		float shrink = m_scroll_view.panel.height - panel_height;
		m_text.width = (int)panel_width;
		// With icons, the text is applied again once the label has its new width.
		if (m_text.m_icons != null && 0 < m_text.m_icons.Length)
		{
			m_text.SetTagText(context);
		}
		int padding = 5;
		// The clip region keeps its y offset, moves to x 0 and gets 5 extra units of width beyond
		// the text.
		m_scroll_view.panel.SetRect(0f, m_scroll_view.panel.baseClipRegion.y, panel_width + (float)padding, panel_height);
		m_text_frame.width = (int)(m_scroll_view.panel.width + spacing_between_panel_frame.x);
		m_text_frame.height = (int)(m_scroll_view.panel.height + spacing_between_panel_frame.y);
		// The window width is the frame width plus the window spacing. Its height only loses the
		// shrink and is never widened.
		m_window_size.x = (float)m_text_frame.width + spacing_between_panel_window;
		m_window_size.y = m_window_size.y - shrink;
		m_window.SetSize(this);
		// The panel and frame move down by half the shrink while the position node moves up by
		// half, keeping the shortened content centered. A shrink of 150 moves each by 75.
		m_scroll_view.transform.localPosition += Vector3.up * (0f - shrink) * 0.5f;
		m_text_frame.transform.localPosition += Vector3.up * (0f - shrink) * 0.5f;
		m_position_node.transform.localPosition += Vector3.up * shrink * 0.5f;
		// Text taller than the clamped panel scrolls, so the view is pinned to the top of the
		// text.
		if (m_scroll_view.panel.height < (float)m_text.height)
		{
			m_scroll_view.contentPivot = UIWidget.Pivot.Top;
			m_scroll_view.ResetPosition();
		}
		m_enable_x_button = dialogDetail.m_enable_cancel;
		SetWindow(m_window);
		// Initialize runs last, after the window is set, and routes every button reply into
		// OnReplied.
		dialogDetail.Initialize(OnReplied, btn_accept, btn_deny);
	}

	public void SetDelegate(System.Action opened, System.Action<WindowResponse.Reply> closed)
	{
		// A null argument leaves any earlier callback in place.
		if (opened != null)
		{
			m_response.eventOpend = opened;
		}
		if (closed != null)
		{
			m_response.eventClosed = closed;
		}
	}

	protected override void OnReplied(WindowResponse.Reply rep)
	{
		// The reply is stored before Close so OnClosed can pass it on. If no button reply arrives,
		// the initial Cancel is passed instead.
		m_reply = rep;
		Close();
		base.OnReplied(rep);
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		m_response.eventOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		m_response.eventClosed(m_reply);
		// The window is destroyed after the callback runs, so each instance delivers one reply.
		DestroyWindow();
	}
}
