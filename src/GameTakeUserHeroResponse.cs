/*
 * Represents the reply to taking a ship, which has no data fields. ParseResponse advances the
 * shared helper step by step, and a thrown exception is stored with SetException and ends the
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameTakeUserHeroResponse : ServerWebResponse {
	/** レスポンスデータ無し */

	public GameTakeUserHeroResponse() {
		__type = "GameTakeUserHero";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameTakeUserHeroResponse(dictionary, this);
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
