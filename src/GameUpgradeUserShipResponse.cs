/*
 * Receives the UpgradeUserShip reply. Ships stays null unless ServerResponseParseHelper assigns it
 * while ParseResponse advances the helper. A helper exception is caught, stored with SetException,
 * and ends parsing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 艦倉出撃
/// </summary>
public class GameUpgradeUserShipResponse : ServerWebResponse
{

	public SvShipAllData[]  ships;

	public GameUpgradeUserShipResponse()
	{
		ships = null;
		__type = "GameUpgradeUserShip";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipResponse(dictionary, this);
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
