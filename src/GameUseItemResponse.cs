/*
 * Reply to an item use, with no fields of its own, parsed step by step through
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUseItemResponse : ServerWebResponse
{
	public GameUseItemResponse() : base()
	{
		__type="GameUseItem";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameUseItemResponse( dictionary , this);
		while(true){
			try{
				if(!en.MoveNext()) break;
			}catch(Exception ex){
				SetException(ex);
				break;
			}
			// Yields the inner enumerator, so the caller advances one helper step per iteration.
			yield return en;
		}
	}
}
