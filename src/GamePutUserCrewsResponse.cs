/*
 * Receives the team returned after a crew change. team is created empty in the constructor, and
 * ParseResponse drives the shared helper step by step, recording an exception with SetException
 * and ending instead of rethrowing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GamePutUserCrewsResponse : ServerWebResponse {
	public SvSoldierTeamObj team;

	public GamePutUserCrewsResponse() {
		team = new SvSoldierTeamObj();
		__type = "GamePutUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GamePutUserCrewsResponse(dictionary, this);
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
