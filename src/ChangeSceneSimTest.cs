/*
 * Runs an integration test that goes from sim to the gacha scene and visits the scout and shop
 * screens from there. It then returns to sim and checks the scene name at two points. TestMethod
 * runs the clicks, CheckSceneAndMessage records each outcome, and Update logs progress and reports
 * the result. The error fields are static, so all instances of this class share them.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimTest : MonoBehaviour {
	
	private bool test_finish = false;
	private static bool error_flag = false;
	private static string error_msg = string.Empty;
	private static string progress_msg = string.Empty;

	private void Start() {
		// The coroutine is started by its string name, so renaming TestMethod without changing
		// this string stops the test from running.
		StartCoroutine ("TestMethod");
	}
	
	private void Update() {
		// Each progress message is logged once and then cleared, so a later message replaces one
		// that has not been printed yet.
		if (progress_msg != string.Empty) {
			Debug.Log(progress_msg);
			progress_msg = string.Empty;
		}

		// error_flag is checked before test_finish, so a failure is reported even after the
		// sequence has finished.
		if (error_flag) {
			Debug.Log(error_msg);
			IntegrationTest.Fail (gameObject);
		}
		else if (test_finish) {
			Debug.Log ("TEST FINISH!");
			IntegrationTest.Pass (gameObject);
		}
	}

	private IEnumerator TestMethod(){
		//=============================
		// テストするシーン遷移シーケンスここから
		gameObject.AddComponent<TestNetWorkAccessor> ();
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds (0.2f);
		}
		
		yield return new WaitForSeconds (3f);
		// Simシーンにいるか調べる
		while (SceneManager.CurrentScene.name != "sim") {
			yield return new WaitForSeconds (0.2f);
		}
		yield return new WaitForSeconds (1f);

		ButtonClickUtil.OnClickSim2Sakaba();
		yield return new WaitForSeconds(2f);
		// A failed check does not stop the coroutine, and the remaining clicks still run.
		CheckSceneAndMessage("sim", "gacha");

		ButtonClickUtil.OnClickGacha2Scout();
		yield return new WaitForSeconds(2f);

		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2f);

		ButtonClickUtil.OnClickGacha2Shop();
		yield return new WaitForSeconds(2f);

		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2f);

		// There are two back presses: one from the shop to gacha, and one from gacha to sim.
		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2f);

		CheckSceneAndMessage("gacha", "sim");

		// テストするシーン遷移シーケンスここまで
		//=============================
		test_finish = true;
	}

	/// <summary>
	/// Compares the current scene with next_scene_name. For example, with ("sim", "gacha") while
	/// gacha is loaded, it sets progress_msg to "CHANGE OK : sim → gacha"; on a mismatch it sets
	/// the error fields.
	/// </summary>
	private void CheckSceneAndMessage(string prev_scene_name, string next_scene_name){
		if (SceneManager.CurrentScene.name != next_scene_name) {
			error_msg = "error change_scene : " + prev_scene_name + " → " + next_scene_name;
			error_flag = true;
		} else {
			progress_msg = "CHANGE OK : " + prev_scene_name + " → " + next_scene_name;
		}
	}
}
