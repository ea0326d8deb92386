/*
 * Opens a No/Yes dialog with localized texts and calls Application.Quit only when the reply is
 * Accept; any other reply just closes the dialog.
 */
using System;
using UnityEngine;

public class ApplicationQuitConfirmDialog : MonoBehaviour
{
	public static DialogBase Open()
	{
		DialogBase dialog = DialogMessage.Open(DialogBase.Type.NoYes, Localization.Get("APPLICATION_QUIT_CONFIRM"), Localization.Get("APPLICATION_QUIT_TITLE"), Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"), null, delegate(WindowResponse.Reply rep)
		{
			if (rep == WindowResponse.Reply.Accept)
			{
				Application.Quit();
			}
		}, NGUIText.Alignment.Left, UIAnchor.Side.Center, PANEL_TYPE.UI_SYSTEM, true);
		// The back key sends OnClickClose to the window, and a missing receiver is not an error.
		dialog.m_window.AndroidBackKeyDelegate = delegate
		{
			dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver);
		};
		return dialog;
	}
}
