/*
 * Represents the reply to a leader change, which has no data fields. ParseResponse yields the
 * helper enumerator itself, not its Current, once per successful MoveNext.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameSetLeaderResponse : ServerWebResponse {
	/** レスポンスデータ無し */

	public GameSetLeaderResponse() {
		__type = "GameSetLeader";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameSetLeaderResponse(dictionary, this);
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
