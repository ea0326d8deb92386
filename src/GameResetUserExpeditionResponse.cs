/*
 * Carries the expedition reset reply, with no fields of its own; the constructor sets the type tag
 * and ParseResponse steps the shared helper, keeping any exception it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameResetUserExpeditionResponse : ServerWebResponse
{
	public GameResetUserExpeditionResponse()
	{
		__type = "GameResetUserExpedition";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameResetUserExpeditionResponse(dictionary, this);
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
