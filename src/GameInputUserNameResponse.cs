/*
 * Reply to a name submission, with no fields of its own; parsing goes through
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameInputUserNameResponse : ServerWebResponse
{
	public GameInputUserNameResponse() : base()
	{
		__type="GameInputUserName";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameInputUserNameResponse( dictionary , this);
		while(true){
			try{
				if(!en.MoveNext()) break;
			}catch(Exception ex){
				// The parse error is recorded on this response instead of being thrown to the
				// caller.
				SetException(ex);
				break;
			}
			yield return en;
		}
	}
}
