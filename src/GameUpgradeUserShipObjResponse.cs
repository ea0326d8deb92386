/*
 * Receives the UpgradeUserShipObj reply and declares no fields. ParseResponse drives
 * ServerResponseParseHelper step by step. If the helper throws, the exception is recorded with
 * SetException and iteration stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 艦倉建造
/// </summary>
public class GameUpgradeUserShipObjResponse : ServerWebResponse
{
	public GameUpgradeUserShipObjResponse()
	{
		__type = "GameUpgradeUserShipObj";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameUpgradeUserShipObjResponse(dictionary, this);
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
