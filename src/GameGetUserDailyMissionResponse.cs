/*
 * Holds the daily mission reply as an array of SvDailyMission, filled step by step by
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserDailyMissionResponse : ServerWebResponse
{
	public SvDailyMission[] missions;
	public GameGetUserDailyMissionResponse() : base()
	{
		// Null until the helper sets it, so a failed parse can leave it null.
		this.missions = null;
		__type="GameGetUserDailyMission";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserDailyMissionResponse( dictionary , this);
		while(true){
			try{
				if(!en.MoveNext()) break;
			}catch(Exception ex){
				SetException(ex);
				break;
			}
			yield return en;
		}
	}
}
