/*
 * Holds the quest battle start reply: the battle id, enemy ships, enemy position and direction,
 * victory conditions and sp_ship_num start at 0 or null, friend_hero starts as a new object, and
 * ParseResponse drives the shared helper that fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartQuestBattleResponse : ServerWebResponse
{
	public long quest_battle_id;

	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvSoldierTeamObj friend_hero;

	public SvVictoryCondition[] victory_conditions;

	public int sp_ship_num;

	public GameStartQuestBattleResponse()
	{
		quest_battle_id = 0L;
		enemy_ships = null;
		enemy_pos_x = 0f;
		enemy_pos_y = 0f;
		enemy_dir = 0f;
		friend_hero = new SvSoldierTeamObj();
		victory_conditions = null;
		sp_ship_num = 0;
		__type = "GameStartQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse(dictionary, this);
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
				// Stores the helper's exception and ends parsing.
				SetException(exp);
				break;
			}
			yield return e;
		}
	}
}
