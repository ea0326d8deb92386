/*
 * Holds the treasure box reply; result starts as a new object rather than null, so it exists
 * before parsing touches it, and ParseResponse steps the shared helper, keeping any exception it
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOpenTreasureBoxResponse : ServerWebResponse
{
	public SvQuestResultData result;

	public GameOpenTreasureBoxResponse()
	{
		result = new SvQuestResultData();
		__type = "GameOpenTreasureBox";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameOpenTreasureBoxResponse(dictionary, this);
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
