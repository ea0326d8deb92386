/*
 * Holds the quest battle ready reply: enemy ships, helpers and the enemy position and direction
 * floats start at null or 0 until the shared helper, driven by ParseResponse, fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameReadyQuestBattleResponse : ServerWebResponse
{
	public SvShipAllData[] enemy_ships;

	public float enemy_pos_x;

	public float enemy_pos_y;

	public float enemy_dir;

	public SvFriendProfileData[] helper_list;

	public GameReadyQuestBattleResponse()
	{
		enemy_ships = null;
		enemy_pos_x = 0f;
		enemy_pos_y = 0f;
		enemy_dir = 0f;
		helper_list = null;
		__type = "GameReadyQuestBattle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameReadyQuestBattleResponse(dictionary, this);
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
				// Keeps the exception on the response and stops stepping.
				SetException(exp);
				break;
			}
			yield return e;
		}
	}
}
