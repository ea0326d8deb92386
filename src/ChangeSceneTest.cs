/*
 * Walks one round trip, sim to map to quest, sortie and battle, then back to map and sim, by
 * pressing buttons through ButtonClickUtil with fixed waits between steps. CheckSceneAndMessage
 * compares the current scene name after each transition and writes the outcome into static fields,
 * which Update polls each frame to log progress and report the result. A failed check does not
 * stop the coroutine; the failure is reported on the next Update because error_flag is checked
 * before test_finish.
 */
using System.Collections;
using UnityEngine;

public class ChangeSceneTest : MonoBehaviour
{
	// ステータス確認用のフラグ類
	private bool test_finish;
	static bool error_flag;

	// 実行するテストの確認フラグ
	static string error_msg = string.Empty;
	static string progress_msg = string.Empty;

	// Use this for initialization
	void Start()
	{
		StartCoroutine("TestMethod");
	}

	// Update is called once per frame
	void Update()
	{
		// Each progress message is logged once and then cleared, so the next frame does not log it
		// again.
		if (progress_msg != string.Empty)
		{
			Debug.Log(progress_msg);
			progress_msg = string.Empty;
		}

		if (error_flag)
		{
			Debug.Log(error_msg);
			IntegrationTest.Fail(gameObject);
		}
		else if (test_finish)
		{
			Debug.Log("TEST FINISH!");
			IntegrationTest.Pass(gameObject);
		}
	}

	// テスト用のコルーチンメソッド
	IEnumerator TestMethod()
	{
		// ネットワークをつなぐ
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		// シーンがシム画面のはずなのでチェック
		while (SceneManager.CurrentScene.name != "sim")
		{
			// Polls every 0.2 seconds, with no time limit, until the sim scene is current.
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.0f);

		// シムUI→マップへ
		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds(2.0f);
		CheckSceneAndMessage("sim", "map");

		// マップにいるはずなので、クエストウィンドウを開く
		int area_index = 1;
		int hub_id = 1;
		ButtonClickUtil.OnClickQuestOpen(area_index, hub_id);
		yield return new WaitForSeconds(1.0f);

		// クエスト詳細ウィンドウを開く
		int quest_cell_index = 0;
		ButtonClickUtil.OnClickQuestDetailOpen(quest_cell_index);
		yield return new WaitForSeconds(1.0f);

		// クエスト詳細→出撃編成
		ButtonClickUtil.OnClickQuestDetailStart(quest_cell_index);
		yield return new WaitForSeconds(1.0f);

		// アイコンを選択(1隻目は自分戦隊のリーダーなので2隻目を指定する)
		int sortie_pool_ship_index = 1;
		ButtonClickUtil.OnClickSortieSelectPoolShipList(sortie_pool_ship_index);
		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickSortieSelectStart();
		yield return new WaitForSeconds(1.0f);

		ButtonClickUtil.OnClickYesNoDialogYes();
		yield return new WaitForSeconds(3.0f);

		// ドラマ
		ButtonClickUtil.OnClickDramaSkip();
		yield return new WaitForSeconds(10.0f);

		CheckSceneAndMessage("map", "battle");

		// 戦闘を開始
		ButtonClickUtil.OnClickBattleStart();
		yield return new WaitForSeconds(2.0f);

		// 終了ボタン
		ButtonClickUtil.OnClickBattleEnd();
		yield return new WaitForSeconds(2.0f);

		// 終了OK
		ButtonClickUtil.OnClickBattleEndOK();
		yield return new WaitForSeconds(2.0f);

		// リザルト
		ButtonClickUtil.OnClickBattleResultNext();
		yield return new WaitForSeconds(2.0f);

		// フレンド申請
		ButtonClickUtil.OnClickBattleResultFriendYes();
		yield return new WaitForSeconds(1.0f);

		// レベルアップ
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(3.0f);

		CheckSceneAndMessage("battle", "map");

		ButtonClickUtil.OnClickMap2Sim();
		yield return new WaitForSeconds(2.0f);

		// すべてOK
		test_finish = true;
	}

	/// <summary>
	/// Only the scene name is compared; prev_scene_name is used just for the text, e.g. ("sim",
	/// "map") yields "CHANGE OK : sim → map" on a match or the matching error text otherwise.
	/// </summary>
	void CheckSceneAndMessage(string prev_scene_name, string next_scene_name)
	{
		if (SceneManager.CurrentScene.name != next_scene_name)
		{
			error_msg = "error change_scene : " + prev_scene_name + " → " + next_scene_name;
			error_flag = true;
		}
		else
		{
			progress_msg = "CHANGE OK : " + prev_scene_name + " → " + next_scene_name;
		}
	}
}
