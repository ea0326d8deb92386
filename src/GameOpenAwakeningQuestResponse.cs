/*
 * Holds the reply to opening an awakening quest: quest_id starts at 0 until the shared parse
 * helper, driven step by step from ParseResponse, fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOpenAwakeningQuestResponse : ServerWebResponse
{
	public int quest_id;

	public GameOpenAwakeningQuestResponse()
	{
		quest_id = 0;
		__type = "GameOpenAwakeningQuest";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameOpenAwakeningQuestResponse(dictionary, this);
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
				// Errors are kept via SetException and stop the loop.
				SetException(exp);
				break;
			}
			yield return e;
		}
	}
}
