/*
 * Receives the ImmediateBuildUserShip reply. Ships starts null and stays so unless
 * ServerResponseParseHelper assigns it while ParseResponse advances the helper one step per yield.
 * Any exception from the helper is caught into SetException.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 艦倉出撃即時完了
/// </summary>
public class GameImmediateBuildUserShipResponse : ServerWebResponse
{

	public SvShipAllData[]  ships;

	public GameImmediateBuildUserShipResponse()
	{
		ships = null;
		__type = "GameImmediateBuildUserShip";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipResponse(dictionary, this);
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
