/*
 * Receives the reply to opening a unit communication. hero starts as an empty SvUserHeroData, and
 * ParseResponse wraps the shared parse helper so that a failure ends iteration and is kept through
 * SetException rather than reaching the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameOpenUnitCommunicationResponse : ServerWebResponse {
	public SvUserHeroData hero;

	public GameOpenUnitCommunicationResponse() {
		hero = new SvUserHeroData();
		__type = "GameOpenUnitCommunication";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameOpenUnitCommunicationResponse(dictionary, this);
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
