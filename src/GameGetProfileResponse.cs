/*
 * Holds one user's profile reply as an SvFriendProfileData, filled through
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetProfileResponse : ServerWebResponse
{
	public SvFriendProfileData user;
	public GameGetProfileResponse() : base()
	{
		// Starts as an empty instance rather than null, unlike the array fields in other replies,
		// so user can be read before parsing.
		user = new SvFriendProfileData();
		__type="GameGetProfile";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetProfileResponse( dictionary , this);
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
