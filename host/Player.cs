using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	// What a player presses on the way home, once per dialog: accept the terms, log in without SNS,
	// start the download. The game's checks still run: consent is sent, the download is confirmed.
	public static class Player
	{
		static readonly HashSet<object> s_pressed = new HashSet<object>();

		// Presses the open boot dialog, if any, and returns its name.
		public static string PressDialog()
		{
			var policy = Object.FindObjectOfType<PolicyDialog>();
			if (policy != null && Press(policy, policy.m_button_accept)) return nameof(PolicyDialog);
			var login = Object.FindObjectOfType<TitleLoginDialog>();
			if (login != null && Press(login, (UIEventListener)typeof(TitleLoginDialog).GetField("m_normal_login", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(login)))
				return nameof(TitleLoginDialog);
			var dialog = Object.FindObjectOfType<DialogMessage>();
			if (dialog != null && Press(dialog, dialog.m_confirm.m_button_confirm)) return nameof(DialogMessage);
			return null;
		}

		static bool Press(WindowContentBase dialog, UIEventListener button)
		{
			if (dialog.m_window == null || dialog.m_window.IsOpening || !s_pressed.Add(dialog)) return false;
			button.onClick(button.gameObject);
			return true;
		}
	}
}
