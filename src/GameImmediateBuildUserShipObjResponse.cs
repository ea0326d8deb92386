/*
 * Receives the ImmediateBuildUserShipObj reply and declares no data fields. ParseResponse only
 * runs ServerResponseParseHelper against this object, and each yield hands back the helper's
 * enumerator itself. A helper exception is stored through SetException and ends iteration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 艦倉建造即時完了
/// </summary>
public class GameImmediateBuildUserShipObjResponse : ServerWebResponse
{
	public GameImmediateBuildUserShipObjResponse()
	{
		__type = "GameImmediateBuildUserShipObj";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator iterator = ServerResponseParseHelper.ParseClass_GameImmediateBuildUserShipObjResponse(dictionary, this);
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
