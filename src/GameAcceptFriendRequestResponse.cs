/*
 * Reply to an acceptance, with no fields of its own, parsed step by step by
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameAcceptFriendRequestResponse : ServerWebResponse
{
	public GameAcceptFriendRequestResponse() : base()
	{
		__type="GameAcceptFriendRequest";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameAcceptFriendRequestResponse( dictionary , this);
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
