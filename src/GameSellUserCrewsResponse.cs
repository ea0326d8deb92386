/*
 * Holds total_price from a crew sale, which is zero until parsing sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameSellUserCrewsResponse : ServerWebResponse {
	public int total_price;

	public GameSellUserCrewsResponse() {
		total_price = 0;
		__type = "GameSellUserCrews";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameSellUserCrewsResponse(dictionary, this);
		while(true){
			// Only MoveNext is inside the try, since C# forbids yield return in a try block that
			// has a catch clause.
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
