/*
 * Has no payload fields of its own: it only sets __type and runs the helper's parser step by step,
 * storing any exception through SetException rather than letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameReceiveUserAchievementItemResponse : ServerWebResponse
{
	public GameReceiveUserAchievementItemResponse()
	{
		this.__type = "GameReceiveUserAchievementItem";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameReceiveUserAchievementItemResponse(dictionary, this);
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
