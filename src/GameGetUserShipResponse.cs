/*
 * Receives the GetUserShip reply. Ships is null until ServerResponseParseHelper fills it while
 * ParseResponse steps through the helper. A helper exception is stored with SetException and stops
 * the loop rather than propagating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ユーザー艦船を取得する
/// </summary>
public class GameGetUserShipResponse : ServerWebResponse
{

	public SvShipAllData[]  ships;

	public GameGetUserShipResponse()
	{
		ships = null;
		__type = "GameGetUserShip";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameGetUserShipResponse(dictionary, this);
		while(true)
		{
			try
			{
				if (iterator.MoveNext() == false)
				{
					break;
				}
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return iterator;
		}
	}
}
