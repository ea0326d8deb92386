/*
 * Holds the friend list reply, a friend code and an array of SvFriendProfileData, both filled by
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetFriendListResponse : ServerWebResponse
{
	public int friend_code;
	public SvFriendProfileData[] friend_list;
	public GameGetFriendListResponse() : base()
	{
		this.friend_code = 0;
		// friend_list stays null unless the helper assigns it, so readers must check for null as
		// well as for an empty array.
		this.friend_list = null;
		__type="GameGetFriendList";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetFriendListResponse( dictionary , this);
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
