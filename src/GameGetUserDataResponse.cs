/*
 * Holds the user data reply, which is user_id, friend_code, server_time and an SvGameFunctionData,
 * all filled by ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserDataResponse : ServerWebResponse
{
	public int user_id;
	public int friend_code;
	public long server_time;
	public SvGameFunctionData functions;
	public GameGetUserDataResponse() : base()
	{
		this.user_id = 0;
		this.friend_code = 0;
		this.server_time = 0;
		// Created up front so functions is not null before or without a parse, while the numeric
		// fields start at 0.
		this.functions = new SvGameFunctionData();
		__type="GameGetUserData";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse( dictionary , this);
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
