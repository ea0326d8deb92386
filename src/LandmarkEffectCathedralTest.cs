/*
 * Runs an integration test that compares enemy drop counts in quest battles before and after
 * upgrading one landmark ten times. TestMethod waits for the network helper, grants gems and
 * stamina, and runs BattleSkip on the first quest. It then upgrades landmark TargetLandmarkID ten
 * times and runs BattleSkip again. DropItemMeasurement adds each battle's enemies into result_data
 * rows keyed by landmark level, so the two runs end up in separate rows that OutLog prints as a
 * table. Update watches test_finish and reports test_result to the integration test framework once
 * TestMethod has set it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ランドマーク効果テスト
/// </summary>
public class LandmarkEffectCathedralTest : MonoBehaviour {

	/// <summary>
	/// One row of the final log for a single landmark level; counts keep accumulating over every
	/// battle fought at that level.
	/// </summary>
	public class ResultData
	{
		public int	  landmark_level;
		public float  coefficient;
		/// <summary>
		/// Counts ships and their soldier heroes together, so a ship with two soldiers adds 3.
		/// </summary>
		public int	  enemy_count;
		public int    all_drop_item_cont;
		public int    sp_item;

		public Dictionary<int, int> drop_item = new Dictionary<int, int> ();
	}
	
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Keyed by landmark level, with 0 used when the player does not own the landmark.
	/// </summary>
	private Dictionary<int, ResultData> result_data = new Dictionary<int, ResultData>();


	/// <summary>
	/// 結果。
	/// </summary>
	private bool test_result = true;

	private bool test_finish = false;

	private bool connect_ok  = false;

	/// <summary>
	/// バトルを繰り返す回数。
	/// </summary>
	public int repeat_count = 10;

	/// <summary>
	/// The landmark whose level is read, upgraded and logged.
	/// </summary>
	public int TargetLandmarkID = 17;

	/// <summary>
	/// Gets one entry per CheckUpgrateEffect call, holding the level text and the coefficient text.
	/// </summary>
	private List<string[]> message = new List<string[]>{};

	// Use this for initialization
	void Start () {

		// Started by name so that Update can stop it with StopCoroutine("TestMethod").
		StartCoroutine ("TestMethod");

	}
	
	// Update is called once per frame
	void Update () {
		// Becomes true only at the end of TestMethod, after both battle runs and the log.
		if (test_finish) {
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert (gameObject, test_result, "Test is fails. check debug log. ");
		}


	}

	/// <summary>
	/// テストメソッド.
	/// </summary>
	IEnumerator TestMethod() {

		//フレーム待ち
		gameObject.AddComponent<TestNetWorkAccessor> ();
		
		// Polls every 0.2 seconds until the network helper reports it is ready.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds (0.2f);
		}

		//ユーザーデータを設定.
		TestUserDataUpdateUtil util = gameObject.AddComponent<TestUserDataUpdateUtil> ();
		
		// Both calls share one component whose isDone is reset per call, so the stamina update
		// starts only after the gem grant has finished.
		util.AddGem (100000);
		while (!util.isDone) {
			yield return null;
		} 
		
		util.UpdateStamina (100000);
		while (!util.isDone) {
			yield return null;
		}

		//反映待ち
		yield return TestNetWorkAccessor.TestWaitForSeconds (1.5f);

		// The same first quest is used for both runs, so the two rows differ only by landmark
		// level.
		SvQuestAllData quest = UserDataManager.Quests.First ().Value;

		yield return StartCoroutine (BattleSkip (quest, repeat_count));
		
		CheckUpgrateEffect ();

		// Sends one upgrade request per pass, ten in all, reusing the component if it is already
		// present and polling its isDone every 0.3 seconds.
		for (int level = 1; level <= 10; level++) {
			TestLandmarkUpgradeUtil land_util = gameObject.GetComponent<TestLandmarkUpgradeUtil> ();
			if (land_util == null) {
				land_util = gameObject.AddComponent<TestLandmarkUpgradeUtil> ();	
			}
			connect_ok = false;
			land_util.UpGradeLandmark(TargetLandmarkID);
			while(!land_util.isDone){
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		// The second run reads the new level, so its battles go into a new row of result_data.
		yield return StartCoroutine (BattleSkip (quest, repeat_count));
		
		CheckUpgrateEffect ();
		
		OutLog ();

		//Done               
		test_finish   = true;
		
	}

	/// <summary>
	/// ドロップ率計測。
	/// </summary>
	private void DropItemMeasurement(SvShipAllData[] ships)
	{

		////ResultData の取得.
		SvLandmarkAllData landmark_info = GetLandmarkInfo (TargetLandmarkID);
		// Level 0 stands for a landmark the player does not own and becomes the row key.
		int landmark_level = 0;
		if (landmark_info != null) {
			landmark_level = landmark_info.level;		
		}
		
		ResultData data = new ResultData ();
		// An existing row is reused so that counts add up across battles at the same level.
		if (result_data.ContainsKey (landmark_level)) {
			data = result_data [landmark_level];
			
		} else {
			data = new ResultData ();
			data.landmark_level = landmark_level;
		}

		if (landmark_info != null) {
			SvLandmarkData landmark_data = BaseDataManager.GetBaseData ().landmarkList [landmark_info.landmark_id];
			// The coefficient table is indexed from 0, so level 1 reads entry 0. This is only read
			// when the landmark is owned, because level 0 would give index -1.
			data.coefficient = landmark_data.level [landmark_level - 1].coefficient;
		}

		//敵艦でドロップ率を和算する.
		foreach (SvShipAllData ship in ships) {
			data.enemy_count++;
			// Only an is_drop value of 1 counts as a drop.
			if( ship.is_drop == 1){
				data.all_drop_item_cont++;
			}
			if(ship.soldiers.Length > 0)
			{
				foreach( SvSoldierTeamObj obj in ship.soldiers ){
					data.enemy_count++;
					if( obj.hero.is_drop == 1){
						data.all_drop_item_cont++;
					}
				}
			}

		}

		// The write-back is needed for rows that were newly created above.
		result_data [landmark_level] = data;


	}
	

	
	/// <summary>
	/// バトルスキップします。クエスト戦.
	/// </summary>
	private IEnumerator BattleSkip(SvQuestAllData quest, int repeat_count)
	{
		// Extends the test timeout by 5 per battle, e.g. 50 for 10 battles.
		TestNetWorkAccessor.ExtendTime (5 * repeat_count);
		
		//スタミナ回復用
		int stamina_test_base = repeat_count * 11 * 20;
		TestUserDataUpdateUtil param_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		if( UserDataManager.Param.stamina_max < stamina_test_base){
			param_util.UpdateStaminaMax( stamina_test_base );
			while (!param_util.isDone) {
				yield return new WaitForSeconds(0.3f);
			}
		}
		param_util.UpdateStamina (stamina_test_base);
		while (!param_util.isDone) {
			yield return new WaitForSeconds(0.3f);
		}

		for (int i = 0; i < repeat_count; i++) {
			
			////艦情報を取得.
			SvShipAllData[] ships = new SvShipAllData[1];
			// Every battle uses the first ship in the user's ship dictionary.
			ships [0] = UserDataManager.Ships.First ().Value;
			
			////バトル開始.
			TestQuickQuestBattleUtil quick_battle_util = gameObject.AddComponent<TestQuickQuestBattleUtil> ();
			quick_battle_util.StartQuestBattle (quest.quest_id, ships);
			while (!quick_battle_util.get_responsed) {
				yield return new WaitForSeconds(0.3f);
			}

			// Drops are measured from the start response, which lists the enemy ships and their
			// soldiers.
			this.DropItemMeasurement (quick_battle_util.start_battle_response.enemy_ships);

			quick_battle_util.EndQuestBattle ();
			while (!quick_battle_util.get_responsed) {
				yield return new WaitForSeconds(0.3f);
			}

			// User data is reloaded after each battle. The loop waits first for the callback and
			// then for UserDataManager.IsReady.
			connect_ok = false;
			RequestUserData ();
			while (!connect_ok) {
				yield return null;
			}
			while(!UserDataManager.IsReady) {
				yield return new WaitForSeconds(0.3f);		
			}

		}
	}

	private void RequestUserData()
	{
		connect_ok = false;
		m_Connector.Request(GameGetUserDataRequest.Create(), CallbackUserData, true, true);
	}

	/// <summary>
	/// On success it stores the user data and server time and sets connect_ok. On failure
	/// connect_ok stays false.
	/// </summary>
	void CallbackUserData (bool success, ServerWebResponse response) {
		if(success) {
			GameGetUserDataResponse p = response as GameGetUserDataResponse;
			UserDataManager.SetUserData( p.user_data , true);
			TimeManager.ServerTime = p.server_time;
			connect_ok = true;
			
		}
	}

	/// <summary>
	/// Adds the current level and coefficient as text to message, or "なし" and "0" when the landmark
	/// is not owned.
	/// </summary>
	private void CheckUpgrateEffect()
	{
		string[] data = new string[3];
		SvLandmarkAllData landmark_info = GetLandmarkInfo (TargetLandmarkID);
		if (landmark_info != null) {
			//大聖堂.
			data[0] = "" + landmark_info.level;
			SvLandmarkData landmark_data = BaseDataManager.GetBaseData ().landmarkList [landmark_info.landmark_id];
			data[1] = "" + landmark_data.level[landmark_info.level - 1].coefficient;
		} else {
			data[0] = "なし";
			data[1] = "0";
		}
		message.Add (data);

		//艦情報を取得.
		SvShipAllData[] ships = new SvShipAllData[1];
		foreach (SvShipAllData one in UserDataManager.Ships.Values) {
			ships[0] = one;
			break;
		}
	}

	/// <summary>
	/// ランドマーク情報を取得.
	/// </summary>
	private SvLandmarkAllData GetLandmarkInfo(int landmark_id)
	{
		// Linear scan that returns the first matching landmark, or null if there is none.
		foreach (SvLandmarkAllData one in UserDataManager.Landmarks.Values) {
			if( one.landmark_id == landmark_id )
			{
				return one;
			}
		}
		return null;
	}

	private void OutLog()
	{
		
		// Tab-separated header followed by one row per level, in the dictionary's enumeration
		// order.
		string data = "大聖堂Lv\t効果率\tドロップ対象の敵\tドロップ数\n";
		foreach (ResultData one in result_data.Values) {
			data += one.landmark_level + "\t" + one.coefficient + "\t" + one.enemy_count + "\t" + one.all_drop_item_cont + "\t\n" ;
		}
		
		
		Debug.Log (data);
		
		return;
	}

}
