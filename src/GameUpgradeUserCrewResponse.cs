/*
 * Holds the upgraded crew, which is created empty so it is non-null from construction.
 * ParseResponse runs the shared helper and yields after each step; a helper that throws on its
 * third step leaves two yields and a recorded exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameUpgradeUserCrewResponse : ServerWebResponse {
	public SvUserCrewData crew;

	public GameUpgradeUserCrewResponse() {
		crew = new SvUserCrewData();
		__type = "GameUpgradeUserCrew";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameUpgradeUserCrewResponse(dictionary, this);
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
