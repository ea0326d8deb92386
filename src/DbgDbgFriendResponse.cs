/*
 * Reply object for the debug friend command, with no fields of its own; ServerResponseParseHelper
 * does the parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgFriendResponse : ServerWebResponse
{
	public DbgDbgFriendResponse() : base()
	{
		__type="DbgDbgFriend";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgFriendResponse( dictionary , this);
		// The yield sits outside the try because C# forbids yield return inside a try block that
		// has a catch clause.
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
