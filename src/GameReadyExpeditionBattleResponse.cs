/*
 * Holds the expedition battle ready reply: enemy_ships and helper_list start null while save_data
 * starts as a new object, and ParseResponse steps the shared helper, storing any exception it
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameReadyExpeditionBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	public SvFriendProfileData[] helper_list;

	public SvExpeditionSaveData save_data;

	public GameReadyExpeditionBattleResponse()
	{
		enemy_ships = null;
		helper_list = null;
		save_data = new SvExpeditionSaveData();
		__type = "GameReadyExpeditionBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameReadyExpeditionBattleResponse(dictionary, this);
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
			// Yields the helper enumerator itself, once per step it takes.
			yield return e;
		}
	}
}
