/*
 * Receives the SetDefenseFormation reply and declares no fields. ParseResponse wraps
 * ServerResponseParseHelper's enumerator, moving it inside a try and yielding outside it. An
 * exception ends parsing after SetException records it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 防衛艦船取得部隊リストを変更する
/// </summary>
public class GameSetDefenseFormationResponse : ServerWebResponse
{
	public GameSetDefenseFormationResponse()
	{
		__type = "GameSetDefenseFormation";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameSetDefenseFormationResponse(dictionary, this);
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
