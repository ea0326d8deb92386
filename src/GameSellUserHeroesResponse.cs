/*
 * Holds total_hero_price and total_crew_price from a sale of heroes with their crew. Both start at
 * zero, and ParseResponse steps the shared helper, keeping any exception through SetException and
 * stopping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Serverからのレスポンスのパース
public class GameSellUserHeroesResponse : ServerWebResponse {
	public int total_hero_price;
	public int total_crew_price;

	public GameSellUserHeroesResponse() {
		total_hero_price = 0;
		total_crew_price = 0;
		__type = "GameSellUserHeroes";
	}

	public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary){
		IEnumerator wfs = ServerResponseParseHelper.ParseClass_GameSellUserHeroesResponse(dictionary, this);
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
