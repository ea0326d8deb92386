/*
 * Holds the player's id, invite state and pending popup messages as statics. It calls
 * popupMessageDelegate when a new non-empty list is assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#pragma warning disable 1591

public class PlayerContext
{
	// ユーザーID
	public static int userID = 0;
	
	// 招待コード
	public static string inviteInputCode = string.Empty;
	
	// 招待コードの入力制限
	public static bool inviteInputEnabled = false;

	// 招待ページ
	public static string invitePageURL = string.Empty;
	
	private static List<string> _popupMessage;
	public static List<string> popupMessage
	{
		get
		{
			return _popupMessage;
		}
		set
		{
			// Only a different list reference fires the delegate, so adding to the current list
			// does not.
			if(_popupMessage != value)
			{
				_popupMessage = value;
				if(_popupMessage != null && _popupMessage.Count > 0)
					if(popupMessageDelegate != null)
						popupMessageDelegate();
			}
		}
	}
	public static Action popupMessageDelegate = null;
}
