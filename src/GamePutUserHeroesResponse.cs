/*
 * Represents the reply to the multi-ship swap, which carries no data. ParseResponse still steps
 * the shared helper, yielding once per step and storing any thrown exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GamePutUserHeroesResponse : ServerWebResponse {
	/** レスポンスデータ無し */

	public GamePutUserHeroesResponse() {
		__type = "GamePutUserHeroes";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GamePutUserHeroesResponse(dictionary, this);
		while(true){
			try {
				if(!wfs.MoveNext())
					break;
			}
			catch(Exception e) {
				SetException(e);
				break;
			}
			yield return wfs;
		}
	}
}
