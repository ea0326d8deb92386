/*
 * Holds the scout lineup reply, with every field starting at null or zero and the type tag set,
 * and ParseResponse advancing the shared helper that fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetUserScoutLineupResponse : ServerWebResponse
{
	public long refresh_unix_time;

	public SvUserScoutItemData[] scout_items;

	public SvUserCrewData[] scout_crew_datas;

	public SvUserPremiumItemData[] premium_items;

	public int is_renewed;

	public int reset_cp;

	public GameGetUserScoutLineupResponse()
	{
		refresh_unix_time = 0L;
		scout_items = null;
		scout_crew_datas = null;
		premium_items = null;
		is_renewed = 0;
		reset_cp = 0;
		__type = "GameGetUserScoutLineup";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserScoutLineupResponse(dictionary, this);
		while (true)
		{
			try
			{
				// MoveNext runs inside the try while the yield stays outside it, since C# does not
				// allow yield return in a try that has a catch.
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
