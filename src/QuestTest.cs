/*
 * Switches to the map scene and waits while MapMain progresses quests automatically until
 * m_quest_auto_complete is set. Whenever m_quest_auto_step changes it extends the running test's
 * timeout, and it skips any DramaPlayer that appears. The result is then Pass or Fail depending on
 * m_quest_auto_error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッションスキップテスト
/// </summary>
public class QuestTest : MonoBehaviour {
	
	GameObject go_test_network_accessor;
	bool test_finish;
	
	private void Start()  {
		StartCoroutine("TestMethod");
	}
	
	private void Update() {
		if (test_finish) {
			Debug.Log ("TEST FINISH!");
		}
	}
	/// <summary>
	/// Adds time to the timeout of the test currently held by the TestRunner in the scene, 1 s by
	/// default.
	/// </summary>
	void ExtendTime(float time = 1.0f){
		var testrunner = FindObjectOfType<UnityTest.TestRunner>();
		var requiedSceneConfigures = testrunner.currentTest;
		requiedSceneConfigures.timeout += time;
	}
	/// <summary>
	/// テストメソッド
	/// </summary>
	IEnumerator TestMethod() {
		gameObject.AddComponent<TestNetWorkAccessor>();
		
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(2.2f);

		//マップ画面に遷移
		SceneManager.ChangeScene("map", 
			SceneManager.Type.Object,
			false, false, false, true, true, true,
			new KeyValuePair<string, object>[] { });
		while(!MapMain.Instance){
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);

		int test_step_back = 0;
		while(!MapMain.Instance.m_quest_auto_complete) {
			//ドラマが飛んできた時用の処理
			var test_step = MapMain.Instance.m_quest_auto_step;
			// One extra second per step change keeps long chains of quests from hitting the
			// timeout.
			if(test_step != test_step_back){
				// クエストのステップが変わった場合は時間延長
				ExtendTime();
			}
			test_step_back = test_step;
			var drama = FindObjectOfType<DramaPlayer>();
			// A drama adds 5 s to the timeout, waits 2 s, sends OnSkipClicked, then waits 2 s
			// more.
			if(drama != null){
				ExtendTime(5.0f);	
				yield return new WaitForSeconds(2f);
				drama.gameObject.SendMessage("OnSkipClicked", drama.gameObject);
				yield return new WaitForSeconds(2f);
			}
			yield return null;
		}

		if (MapMain.Instance.m_quest_auto_error) {
			IntegrationTest.Fail(gameObject);
		} else {
			IntegrationTest.Pass(gameObject);
		}
	}
}
