/*
 * Receives the achievement list from a GetUserAchievement reply. achievements starts as null, not
 * as an empty array, so readers must check for null when parsing has not filled it; any parse
 * exception is kept through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetUserAchievementResponse : ServerWebResponse
{
	public SvAchievement[] achievements;
	public GameGetUserAchievementResponse()
	{
		this.achievements = null;
		this.__type = "GameGetUserAchievement";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserAchievementResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return en;
		}
	}

}
