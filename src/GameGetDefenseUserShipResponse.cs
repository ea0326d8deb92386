/*
 * Holds the reply to the GetDefenseUserShip call. Ships and soldiers start null and are filled
 * only through ServerResponseParseHelper, which ParseResponse drives one step at a time. Any
 * exception from the helper goes to SetException and ends parsing instead of escaping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 防衛艦船取得部隊リストを取得する
/// </summary>
public class GameGetDefenseUserShipResponse : ServerWebResponse
{

	public SvShipAllData[]  ships;
	public SvSoldierTeamObj[]  soldiers;

	public GameGetDefenseUserShipResponse()
	{
		ships = null;
		soldiers = null;
		__type = "GameGetDefenseUserShip";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameGetDefenseUserShipResponse(dictionary, this);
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
