/*
 * Holds the shop lineup reply; the constructor sets null arrays, zero numbers and the type tag,
 * and ParseResponse drives the shared parse helper one step per yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetUserDecorationPointShopLineupResponse : ServerWebResponse
{
	public SvUserDecoPointShopItem[] shop_items;

	public SvUserPremiumItemData[] premium_items;

	public long refresh_unix_time;

	public int is_renewed;

	public GameGetUserDecorationPointShopLineupResponse()
	{
		shop_items = null;
		premium_items = null;
		refresh_unix_time = 0L;
		is_renewed = 0;
		__type = "GameGetUserDecorationPointShopLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserDecorationPointShopLineupResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!e.MoveNext())
				{
					break;
				}
			}
			catch (Exception exp)
			{
				// A failure inside the helper is stored on the response and ends parsing rather
				// than escaping the coroutine.
				SetException(exp);
				break;
			}
			yield return e;
		}
	}
}
