/*
 * Receives the AtomReward reply: prizepack_id starts at 0 and info_msg starts empty until
 * ServerResponseParseHelper fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtomAtomRewardResponse : ServerWebResponse
{
	public int prizepack_id;
	public string info_msg;
	public AtomAtomRewardResponse()
	{
		this.prizepack_id = 0;
		this.info_msg = string.Empty;
		this.__type = "AtomAtomReward";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomRewardResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is guarded, because C# does not allow yield return inside a try block
			// that has a catch clause.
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
