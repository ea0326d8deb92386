/*
 * Carries the purchase reply, which declares no fields of its own; the constructor only sets the
 * type tag and ParseResponse hands the dictionary to the shared helper step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePurchaseDecorationPointShopItemResponse : ServerWebResponse
{
	public GamePurchaseDecorationPointShopItemResponse()
	{
		__type = "GamePurchaseDecorationPointShopItem";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GamePurchaseDecorationPointShopItemResponse(dictionary, this);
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
				SetException(exp);
				break;
			}
			yield return e;
		}
	}
}
