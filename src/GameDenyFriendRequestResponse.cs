/*
 * Reply to a denial, with no fields. ServerResponseParseHelper fills it while ParseResponse
 * forwards each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDenyFriendRequestResponse : ServerWebResponse
{
	public GameDenyFriendRequestResponse() : base()
	{
		__type="GameDenyFriendRequest";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameDenyFriendRequestResponse( dictionary , this);
		while(true){
			try{
				if(!en.MoveNext()) break;
			}catch(Exception ex){
				SetException(ex);
				break;
			}
			// Each step yields the helper's enumerator itself, not its Current value.
			yield return en;
		}
	}
}
