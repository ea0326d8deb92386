/*
 * Integration test that marks every quest cleared through TestQuestDataChangeUtil.CrearAllQuest
 * and then checks UserDataManager.Quests. It uses the same Start, Update and TestMethod flow as
 * the hero and ship test, but waits through TestNetWorkAccessor.TestWaitForSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestDataChangeSampleTest : MonoBehaviour
{
	#region 変数
	private bool test_finish = false;					// テストが終了したか
	private GameObject go_test_network_accessor;		// TestNetWorkAccessorのインスタンスが入る
	private bool test_result = true;					// テスト結果が入る
	#endregion

	private void Start()
	{
		// コルーチンのスタート
		StartCoroutine("TestMethod");
	}

	private void Update()
	{
		// テスト終了したら抜ける
		if(test_finish)
		{
			Debug.Log("TEST FINISH!");

			// 強制終了
			StopCoroutine("TestMethod");
			
			// 終了(Assert)
			IntegrationTest.Assert(this.gameObject, this.test_result, "Test is fails. check debug log. ");
		}
	}
	
	// テストメソッド
	private IEnumerator TestMethod()
	{
		// テストクラス追加
		gameObject.AddComponent<TestNetWorkAccessor>();

		// テストクラスの準備ができるまで待つ
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds (0.2f);
		}

		// 念の為少し待つ
		yield return TestNetWorkAccessor.TestWaitForSeconds(3.0f);

		// 「全クエストクリア」処理テスト
		yield return StartCoroutine(OpenQuestTest());

		// テスト終了
		test_finish = true;
	}

	#region 「クエスト」クリア
	// クエストクリアテスト
	private IEnumerator OpenQuestTest()
	{
		// テスト用クラス作成
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		
		// クリア実行
		util.CrearAllQuest();

		// ダウンロード終了するまで待つ
		while(!util.isDone)
		{
			yield return null;
		}
		yield return TestNetWorkAccessor.TestWaitForSeconds(3.0f);

        // 各クエストがクリアされているか
        foreach (SvQuestAllData quest in UserDataManager.Quests.Values)
        {
            // The first quest whose is_cleared is not 1 triggers IntegrationTest.Fail and stops
            // the loop, and an empty Quests table raises no failure.
            if( quest.is_cleared != 1 )
            {
                IntegrationTest.Fail(gameObject, "開放できていないクエストがある");
                break;
            }
        }
	}
	#endregion
}
