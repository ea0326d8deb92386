/*
 * Holds the reply's user_id and server_time, filled by ServerResponseParseHelper through a
 * step-by-step parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserDataOthersResponse : ServerWebResponse
{
	public int user_id;
	public long server_time;
	public GameGetUserDataOthersResponse() : base()
	{
		this.user_id = 0;
		// Both start at 0, so a 0 after parsing may also mean the field was never set.
		this.server_time = 0;
		__type="GameGetUserDataOthers";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserDataOthersResponse( dictionary , this);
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
