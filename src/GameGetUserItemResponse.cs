/*
 * Holds the item reply as an array of SvItemData, filled step by step by
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserItemResponse : ServerWebResponse
{
	public SvItemData[] items;
	public GameGetUserItemResponse() : base()
	{
		// Null until the helper assigns it, so check for null before iterating.
		this.items = null;
		__type="GameGetUserItem";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserItemResponse( dictionary , this);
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
