/*
 * Runs the same dialog flow as the generic message, on a prefab with an extra label showing a
 * resource icon and amount. The three Open overloads mirror the generic ones and add an item type
 * and an amount. The string-based overload writes the resource line after the main texts are laid
 * out.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class DialogPossessResource : DialogBase
{
	public UICustomLabel textResource;

	public DialogPossessResource()
	{
	}

	public void SetResourceText(int item_type, int amount)
	{
		// The localized template takes the item's icon tag as argument {0}. The amount, formatted
		// by SimFunc, is appended after a single space.
		string text = Localization.Get("DIALOG_RESOURCE_POSSESS");
		text = string.Format(text, IconTagDef.Get_24(item_type));
		text = text + " " + SimFunc.GetResourcesStr(amount);
		textResource.SetTagText(text);
	}

	public static DialogPossessResource Open(DIALOG_KIND kind, System.Action opened, System.Action<WindowResponse.Reply> closed, int item_type, int amount)
	{
		UIDialogData data = DataTableManager.GetData<UIDialogData>((int)kind);
		if (data == null)
		{
			return null;
		}
		return Open(data, opened, closed, item_type, amount, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	public static DialogPossessResource Open(UIDialogData dialog_data, System.Action opened, System.Action<WindowResponse.Reply> closed, int item_type, int amount, [Optional][DefaultParameterValue(true)] bool localize, [Optional][DefaultParameterValue(UIAnchor.Side.Center)] UIAnchor.Side side, [Optional][DefaultParameterValue(PANEL_TYPE.UI_DIALOG)] PANEL_TYPE panel, bool open_default = true)
	{
		string btn_deny = string.Empty;
		// As in the generic dialog, a non-empty deny label is localized even when localize is
		// false.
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
		return Open(dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, item_type, amount, dialog_data.alignment, side, panel, open_default);
	}

	public static DialogPossessResource Open(DialogBase.Type dialog_type, string context, string title, string btn_accept, string btn_deny, System.Action opened, System.Action<WindowResponse.Reply> closed, int item_type, int amount, [Optional][DefaultParameterValue(NGUIText.Alignment.Left)] NGUIText.Alignment alignment, [Optional][DefaultParameterValue(UIAnchor.Side.Center)] UIAnchor.Side side, [Optional][DefaultParameterValue(PANEL_TYPE.UI_DIALOG)] PANEL_TYPE panel, bool open_default = true)
	{
		// The object name ends with the current clock millisecond, a value from 0 to 999.
		DialogPossessResource dialogPossessResource = Create<DialogPossessResource>("Assets/Resources/Prefabs/Interfaces/Common/dialog_parameter.prefab", panel, side, "dialog_" + DateTime.Now.Millisecond);
		dialogPossessResource.SetDelegate(opened, closed);
		dialogPossessResource.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// This runs after SetTexts, whose sizing measured only the main context label, so the
		// resource label does not affect the window size.
		dialogPossessResource.SetResourceText(item_type, amount);
		// With open_default false, the caller must open the returned dialog.
		if (open_default)
		{
			dialogPossessResource.Open();
		}
		return dialogPossessResource;
	}
}
