/*
 * Reply to a mission item receipt, with no fields of its own; ServerResponseParseHelper drives the
 * parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameReceiveUserDailyMissionItemResponse : ServerWebResponse
{
	public GameReceiveUserDailyMissionItemResponse() : base()
	{
		__type="GameReceiveUserDailyMissionItem";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameReceiveUserDailyMissionItemResponse( dictionary , this);
		while(true){
			try{
				// A false MoveNext ends parsing normally, while an exception ends it after
				// SetException.
				if(!en.MoveNext()) break;
			}catch(Exception ex){
				SetException(ex);
				break;
			}
			yield return en;
		}
	}
}
