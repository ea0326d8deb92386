/*
 * Holds the expedition battle start reply: quest_battle_id is 0 and enemy_ships null until filled,
 * friend_hero starts as a new object, and ParseResponse steps the shared parse helper, keeping any
 * exception it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartExpeditionBattleResponse : ServerWebResponse
{
	public long quest_battle_id;

	public SvShipAllData[] enemy_ships;

	public SvSoldierTeamObj friend_hero;

	public GameStartExpeditionBattleResponse()
	{
		quest_battle_id = 0L;
		enemy_ships = null;
		friend_hero = new SvSoldierTeamObj();
		__type = "GameStartExpeditionBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartExpeditionBattleResponse(dictionary, this);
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
