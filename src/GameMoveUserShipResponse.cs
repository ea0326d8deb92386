/*
 * Receives the MoveUserShip reply and holds no data of its own. ParseResponse steps
 * ServerResponseParseHelper through this object. A thrown exception is stored with SetException,
 * and parsing stops instead of rethrowing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 艦輸送
/// </summary>
public class GameMoveUserShipResponse : ServerWebResponse
{
	public GameMoveUserShipResponse()
	{
		__type = "GameMoveUserShip";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameMoveUserShipResponse(dictionary, this);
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
