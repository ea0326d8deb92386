/*
 * Represents the reply to a ship swap, which carries no data fields. Only __type is set, and
 * ParseResponse still runs the shared helper so that any parse exception is captured with
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GamePutUserHeroResponse : ServerWebResponse {
	/** レスポンスデータ無し */

	public GamePutUserHeroResponse() {
		__type = "GamePutUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GamePutUserHeroResponse(dictionary, this);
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
