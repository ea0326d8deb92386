/*
 * Represents the reply to releasing crew, which has no data fields. ParseResponse pulls from the
 * shared helper one MoveNext at a time and ends quietly after passing any exception to
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameReleaseUserCrewsResponse : ServerWebResponse {
	/** レスポンスデータ無し */

	public GameReleaseUserCrewsResponse() {
		__type = "GameReleaseUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameReleaseUserCrewsResponse(dictionary, this);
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
