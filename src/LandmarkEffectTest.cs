/*
 * Measures how the landmark with id 16 scales the hero exp earned from a quest battle. After
 * adding gems and stamina, it clears the first quest once. If the landmark is not in
 * UserDataManager.Landmarks, that check stores the exp gained as base_exp. It then upgrades the
 * landmark ten times, clearing the quest and checking again after each upgrade. BattleSkip records
 * the first hero's exp, runs the battle and reloads user data. CheckUpgrateEffect compares the new
 * gain with base_exp times the level coefficient, and OutLog prints the collected rows at the end.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
///  建物効果量確認テスト
/// </summary>
public class LandmarkEffectTest : MonoBehaviour 
{
	bool test_finish;
	bool connect_ok;
	bool test_result = true;
	int LANDMARK_ID_OBSERVATORY = 16;
	ConnectBase m_Connector = new ConnectBase();
	List<string[]> message = new List<string[]>();
	SvUserHeroData target_user_hero_data;
	/// <summary>
	/// Exp of the recorded hero before the latest battle. CheckUpgrateEffect fails the test unless
	/// the hero's exp has risen above this value.
	/// </summary>
	int target_user_hero_data_exp;
	SvLandmarkAllData target_landmark_all_data;
	/// <summary>
	/// Exp gained while the landmark is absent. Every later expected gain is this value times the
	/// level coefficient.
	/// </summary>
	int base_exp;

	private void Start()
	{
		// Started by name so that Update can stop it with StopCoroutine using the same name.
		StartCoroutine("TestMethod");
	}

	private void Update()
	{
		// Runs every frame once test_finish is set, so the log line and the assertion repeat until
		// the runner stops the test.
		if (test_finish) {
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}



	/// <summary>
	/// メインテストメソッド
	/// </summary>
	IEnumerator TestMethod()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}

		//ジェム多め
		TestUserDataUpdateUtil util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		util.AddGem(100000);
		while (!util.isDone) {
			yield return null;
		}

		//スタミナ多め
		util.UpdateStamina(100000);
		while (!util.isDone) {
			yield return null;
		}

		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);

		SvQuestAllData quest = UserDataManager.Quests.First().Value;
		
		// This first clear runs before any upgrade, so its check fills base_exp if the landmark
		// isn't built yet.
		yield return StartCoroutine(BattleSkip(quest));
		
		CheckUpgrateEffect();
		
		//レベルを10に上げて検査（NGになると下がるので必要最低限の10にしています）
		for(int i=0; i<10;++i) {
			// A new upgrade component is added on each pass, so ten of them accumulate on the
			// GameObject.
			TestLandmarkUpgradeUtil land_util = gameObject.AddComponent<TestLandmarkUpgradeUtil>();
			connect_ok = false;
			land_util.UpGradeLandmark(LANDMARK_ID_OBSERVATORY);

			while (!land_util.isDone) {
				yield return new WaitForSeconds(0.3f);
			}
			
			yield return StartCoroutine(BattleSkip(quest));
			CheckUpgrateEffect();
		}
		OutLog ();
		test_finish = true;
	}


	// <summary>
	// クエストクリア処理
	// </summary>
	IEnumerator BattleSkip(SvQuestAllData quest)
	{
		SvShipAllData[] ships = new SvShipAllData[1];
		ships[0] = UserDataManager.Ships.First().Value;
		target_user_hero_data = ships[0].soldiers[0].hero;
		target_user_hero_data_exp = target_user_hero_data.exp;
		TestQuickQuestBattleUtil quick_battle_util = gameObject.AddComponent<TestQuickQuestBattleUtil>();
		quick_battle_util.StartQuestBattle(quest.quest_id, ships);
		while (!quick_battle_util.get_responsed) {
			yield return new WaitForSeconds(0.3f);
		}
		quick_battle_util.EndQuestBattle ();
		while (!quick_battle_util.get_responsed) {
			yield return new WaitForSeconds(0.3f);
		}
		
		connect_ok = false;
		// Reloads user data so that Heroes and Ships hold the exp after the battle. The loop below
		// ends only after CallbackUserData succeeds.
		RequestUserData();
		
		while (!connect_ok) {
			yield return null;
		}
		
		while (!UserDataManager.IsReady) {
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// ユーザーデータの取得
	/// </summary>
	void RequestUserData()
	{
		connect_ok = false;
		m_Connector.Request(
			GameGetUserDataRequest.Create(),
			CallbackUserData,
			true,
			true);
	}

	/// <summary>
	/// コールバック
	/// </summary>
	void CallbackUserData(bool success, ServerWebResponse response)
	{
		// A failed request leaves connect_ok false, so BattleSkip keeps waiting.
		if (success) {
			GameGetUserDataResponse res = (GameGetUserDataResponse)response;
			UserDataManager.SetUserData(res.user_data,true);
			TimeManager.ServerTime = res.server_time;
			connect_ok = true;
		}
	}

	/// <summary>
	/// 建物効果の確認
	/// </summary>
	void CheckUpgrateEffect()
	{
		string[] result_string = new string[3];
		SvLandmarkAllData target_landmark_all_data = null;
		foreach(var dat in UserDataManager.Landmarks.Values) {
			if(dat.landmark_id == LANDMARK_ID_OBSERVATORY) {
				target_landmark_all_data = dat;
				break;
			}
		}

		int current_exp;
		if (target_landmark_all_data != null) {
			// The gain is the hero's current exp minus the value held in target_user_hero_data
			// from before the battle.
			current_exp = UserDataManager.Heroes [target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;

			result_string [0] = "" + target_landmark_all_data.level;
			SvLandmarkData baselandmark_data = BaseDataManager.GetBaseData (
				).landmarkList [target_landmark_all_data.landmark_id];
			// Level entries are zero-based, so level 1 reads index 0.
			float coefficient = baselandmark_data.level [target_landmark_all_data.level - 1].coefficient;
			result_string [1] = "" + coefficient;

			result_string [2] = "" + current_exp;

			float expect_exp = base_exp * coefficient; 
			// Example: base_exp 100 with coefficient 1.1 expects 110. A gain of 110 passes, and
			// 109 fails because the difference reaches 1.
			if (Mathf.Abs(current_exp - expect_exp) >= 1) {
				IntegrationTest.Fail (gameObject);
			}
		} else {
			base_exp = UserDataManager.Heroes [target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;

			result_string [0] = "なし";
			result_string [1] = "0";
			result_string [2] = "" + base_exp;
		}



		message.Add (result_string);
		Debug.Log ("HeroExp is :"+base_exp);

		SvShipAllData[] ship_list_result = new SvShipAllData[1];
		foreach(SvShipAllData data in UserDataManager.Ships.Values) {
			ship_list_result[0] = data;
			break;
		}
		SvUserHeroData UserHeroData_result = ship_list_result[0].soldiers[0].hero;

		// Fails unless the first ship's first hero ended the battle with more exp than it had
		// before.
		if(target_user_hero_data_exp >= UserHeroData_result.exp) {
			IntegrationTest.Fail(gameObject);
		}
	}

	/// <summary>
	/// 出力
	/// </summary>
	void OutLog()
	{
		// Prints a tab-separated table with one row per check: landmark level, coefficient and
		// gained exp.
		string text = "天文台Lv\t効果率\t経験値\n";
		foreach (string[] dat in message) {
			text = text + dat[0] + "\t" + dat[1] + "\t" + dat[2] + "\t\n"; 
		}
		Debug.Log (text);
	}
}

/// <summary>
/// 確認用クラス
/// </summary>
public class ResultOutData
{
	public string level;
	public string effect_value;
}
