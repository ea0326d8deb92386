/*
 * Builds ten ranked accounts and then matches one more account against them. Each of the ten
 * passes logs in, sets a level of 20 plus a random 0 to 10, plays one PvP battle and adds 900 +
 * i*10 ranking points. It then records the id, level and point read from the ranking response. A
 * final login sets a level in the 30s, adds 10000 gems, plays a battle and adds 500 points. It
 * then sends ten ready-battle requests and logs each opponent's user id. The three util components
 * are added once and reused, and every request is followed by polling its isDone flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// マッチング検査
/// </summary>
public class PvPMatchingCheck : MonoBehaviour {
	
	bool test_finish;
	bool m_done;
	bool test_result = true;
	ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Holds the last successful matching response. A failed request leaves the previous value in
	/// place.
	/// </summary>
	GameReadyPvPBattleResponse resp= null;
	
	private void Start()  {
		StartCoroutine("TestMethod");
	}
	
	private void Update() {
		if (test_finish) {
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}
	
	IEnumerator TestMethod() {
		TestNetWorkAccessor test_network_accessor = gameObject.AddComponent<TestNetWorkAccessor>();
		
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}

		TestUserDataUpdateUtil userdata_util = gameObject.AddComponent<TestUserDataUpdateUtil>();

		TestUserRankingUtil ranking_util = gameObject.AddComponent<TestUserRankingUtil>();

		TestPvPBattleUtil pvp_util = gameObject.AddComponent<TestPvPBattleUtil>();

		List <user> user_list = new List<user>();

		//レベル、戦績を変えてのユーザーを作る
		for (int i = 1; i <= 10; ++i) {
			// Logs in again on each pass. The user id recorded below is read after this login.
			yield return StartCoroutine(test_network_accessor.LoginCharenge());

			userdata_util.UpdateLevel(20 + (int)(Random.value * 10));
			while (!userdata_util.isDone) {
				yield return null;
			}

			pvp_util.PvPOneBattlePlay (1,true);
			while (!pvp_util.isDone) {
				yield return null;
			}

			// The added points run from 910 when i is 1 up to 1000 when i is 10.
			ranking_util.AddRankingPoint (UserDataManager.UserID, 900 + i * 10);
			while (!ranking_util.isDone) {
				yield return null;
			}

			ranking_util.GetRankingInfo ();

			while (!ranking_util.isDone) {
				yield return null;
			}

			GameGetUserPvPRankingResponse ranking_resp = ranking_util.ranking_resp; 
		
			// Keeps only the user's own row from near_players. The index at [0] below throws if
			// the user is not in that list.
			SvRankingPlayer[] uesr_ranking = ranking_resp.near_players.Where(j=>j.user_id == UserDataManager.UserID).ToArray();

			user u = new user();
			u.userid = UserDataManager.UserID;
			u.level = UserDataManager.Param.level;
			u.pvppoint = uesr_ranking[0].point;

			user_list.Add (u);
		}

		//pvpしてポイントを入れた後、10回マッチングする
		yield return StartCoroutine(test_network_accessor.LoginCharenge());
		
		userdata_util.UpdateLevel(30 + (int)(Random.value * 10));
		while (!userdata_util.isDone) {
			yield return null;
		}

		userdata_util.AddGem (10000);
		while (!userdata_util.isDone) {
			yield return null;
		}

		pvp_util.PvPOneBattlePlay(1,true);
		while (!pvp_util.isDone) {
			yield return null;
		}
		
		// 500 points sits below the 910 to 1000 range given to the ten earlier accounts.
		ranking_util.AddRankingPoint (UserDataManager.UserID, 500);
		while (!ranking_util.isDone) {
			yield return null;
		}
		
		ranking_util.GetRankingInfo ();
		while (!ranking_util.isDone) {
			yield return null;
		}
		
		GameGetUserPvPRankingResponse my_ranking_resp = ranking_util.ranking_resp; 
		
		SvRankingPlayer[] my_ranking = my_ranking_resp.near_players.Where(j=>j.user_id == UserDataManager.UserID).ToArray();
		
		var ranking_point = my_ranking[0].point;
		Debug.Log("ranking_point : " + ranking_point);


		// Each pass waits one 0.3 s interval, and only if m_done is still false. It then logs
		// whatever resp holds at that moment.
		for (int i=0; i<10; ++i) {
			PvpMatching (i);
			if (!m_done) {
				yield return new WaitForSeconds (0.3f);				
			}

			if (resp != null) {
				int user_id = resp.opponent_data.param.user_id;
				Debug.Log ("user_id" + user_id);
			}
		}
		
		test_finish = true;
	}

	/// <summary>
	/// マッチング依頼
	/// </summary>
	void PvpMatching(int ready_count)
	{
 		// Cleared before each request so the callback's true marks this request's reply.
 		m_done = false;
		Debug.Log("== matching ==");
		m_Connector.Request(
			GameReadyPvPBattleRequest.Create(0, ready_count),
			CallbackReadyPvPBattle,
			false,
			true);
	}

	/// <summary>
	/// On failure neither resp nor m_done changes.
	/// </summary>
	void CallbackReadyPvPBattle(bool success, ServerWebResponse response)
	{
		if (success) {
			resp = (GameReadyPvPBattleResponse)response;

			Debug.Log("opponent_data" + resp.opponent_data.param.user_id);
			m_done = true;
		}
	}
}

/// <summary>
/// One recorded account: id, level and ranking point taken after its setup.
/// </summary>
class user {
	public long userid;
	public int pvppoint;
	public int level;
}
