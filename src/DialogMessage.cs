/*
 * Opens the generic dialog prefab, either from a dialog table entry or from raw strings. The
 * kind-based overload looks up the entry and returns null when none exists. The data-based
 * overload localizes the texts and forwards to the string-based overload. That overload creates
 * the window, registers the callbacks, lays out the texts and optionally opens it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class DialogMessage : DialogBase
{
	public DialogMessage()
	{
	}

	public static DialogBase Open(DIALOG_KIND kind, System.Action opened = null, System.Action<WindowResponse.Reply> action = null)
	{
		UIDialogData data = DataTableManager.GetData<UIDialogData>((int)kind);
		if (data == null)
		{
			return null;
		}
		return Open(data, opened, action, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	public static DialogBase Open(UIDialogData dialog_data, System.Action opened, System.Action<WindowResponse.Reply> closed, [Optional][DefaultParameterValue(true)] bool localize, [Optional][DefaultParameterValue(UIAnchor.Side.Center)] UIAnchor.Side side, [Optional][DefaultParameterValue(PANEL_TYPE.UI_DIALOG)] PANEL_TYPE panel, bool open_default = true)
	{
		string btn_deny = string.Empty;
		// The deny label is localized whenever it is non-empty, even when localize is false. An
		// empty entry stays an empty string.
		if (!string.IsNullOrEmpty(dialog_data.btn_txt_deny))
		{
			btn_deny = Localization.Get(dialog_data.btn_txt_deny);
		}
		string context = dialog_data.context;
		string title = dialog_data.title;
		string btn_accept = dialog_data.btn_txt_accept;
		if (localize)
		{
			context = Localization.Get(context);
			title = Localization.Get(title);
			btn_accept = Localization.Get(btn_accept);
		}
		return Open(dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, dialog_data.alignment, side, panel, open_default);
	}

	public static DialogBase Open(DialogBase.Type dialog_type, string context, string title, string btn_accept, string btn_deny, System.Action opened, System.Action<WindowResponse.Reply> closed, [Optional][DefaultParameterValue(NGUIText.Alignment.Left)] NGUIText.Alignment alignment, [Optional][DefaultParameterValue(UIAnchor.Side.Center)] UIAnchor.Side side, [Optional][DefaultParameterValue(PANEL_TYPE.UI_DIALOG)] PANEL_TYPE panel, bool open_default = true)
	{
		DialogBase dialogBase = Create<DialogBase>("Assets/Resources/Prefabs/Interfaces/Common/dialog.prefab", panel, side, "dialog_");
		// Callbacks are stored and texts laid out on the freshly created instance before it can be
		// opened.
		dialogBase.SetDelegate(opened, closed);
		dialogBase.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// With open_default false, the caller gets a laid-out but unopened dialog and must call
		// Open itself.
		if (open_default)
		{
			dialogBase.Open();
		}
		return dialogBase;
	}
}
