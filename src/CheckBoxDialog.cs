/*
 * Opens a dialog built from a prefab that has a checkbox whose changes are passed to a caller
 * callback. The data-based Open only resolves texts and hands everything to the parameter-based
 * Open. That Open creates the window, hooks the open and close replies, sets the texts, optionally
 * shows the window, and then wires the checkbox.
 */
using System;
using UnityEngine;

public class CheckBoxDialog : DialogBase
{
	public UIToggle m_check_box;

	public UILabel m_check_box_label;

	/// <summary>
	/// Open sets this after adding the onChange hook; OnChangeCheckBox skips the call while it is
	/// null.
	/// </summary>
	private Action<bool> m_check_box_changed;

	public static CheckBoxDialog Open(UIDialogData dialog_data, Action opened, Action<WindowResponse.Reply> closed, Action<bool> checkbox_changed, string checkbox_label, bool localize = true, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		// With localize, every text is passed through Localization.Get; without it, all are used
		// as given.
		string btn_deny = dialog_data.btn_txt_deny;
		string context = dialog_data.context;
		string title = dialog_data.title;
		string btn_accept = dialog_data.btn_txt_accept;
		if (localize)
		{
			context = Localization.Get(context);
			title = Localization.Get(title);
			btn_accept = Localization.Get(btn_accept);
			btn_deny = Localization.Get(btn_deny);
		}
		return CheckBoxDialog.Open(dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, checkbox_changed, checkbox_label, dialog_data.alignment, side, panel, open_default);
	}

	/// <summary>
	/// Runs from the toggle's onChange list and passes the toggle's value at that moment.
	/// </summary>
	private void OnChangeCheckBox()
	{
		if (this.m_check_box_changed != null)
		{
			this.m_check_box_changed(this.m_check_box.value);
		}
	}

	public static CheckBoxDialog Open(DialogBase.Type dialog_type, string context, string title, string btn_accept, string btn_deny, Action opened, Action<WindowResponse.Reply> closed, Action<bool> checkbox_changed, string checkbox_label, NGUIText.Alignment alignment = NGUIText.Alignment.Center, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		// The window name suffix is the millisecond part of the current time, a number from 0 to
		// 999.
		CheckBoxDialog checkBoxDialog = WindowBase.Create<CheckBoxDialog>("Assets/Resources/Prefabs/Interfaces/Common/checkbox_dialog.prefab", panel, side, "dialog_" + DateTime.Now.Millisecond);
		if (opened != null)
		{
			checkBoxDialog.m_response.eventOpend = opened;
		}
		if (closed != null)
		{
			checkBoxDialog.m_response.eventClosed = closed;
		}
		checkBoxDialog.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// When open_default is false the caller must open the dialog itself; the checkbox label
		// and callback are still set below either way.
		if (open_default)
		{
			checkBoxDialog.Open();
		}
		checkBoxDialog.m_check_box_label.text = checkbox_label;
		EventDelegate.Add(checkBoxDialog.m_check_box.onChange, new EventDelegate.Callback(checkBoxDialog.OnChangeCheckBox));
		checkBoxDialog.m_check_box_changed = checkbox_changed;
		return checkBoxDialog;
	}
}
