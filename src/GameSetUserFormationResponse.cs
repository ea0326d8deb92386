/*
 * Receives the SetUserFormation reply and has no fields of its own. ParseResponse runs
 * ServerResponseParseHelper over this object one step per yield. A thrown exception goes to
 * SetException and ends the loop without propagating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 出撃艦船部隊を設定する
/// </summary>
public class GameSetUserFormationResponse : ServerWebResponse
{
	public GameSetUserFormationResponse()
	{
		__type = "GameSetUserFormation";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameSetUserFormationResponse(dictionary, this);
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
