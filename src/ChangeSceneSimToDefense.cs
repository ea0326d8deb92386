/*
 * Checks by scripted clicks that the defense settings menu opens from the PvP screen and closes
 * when any of its four buttons or its close button is pressed. Start runs as a coroutine: it waits
 * for the network test component, dismisses the startup windows, then repeats an open, click and
 * verify cycle. OpenDefenseSetting and BackToSim are reused as sub-steps within that cycle. Every
 * step writes its outcome into the three shared fields, and Update turns them into a pass or fail
 * report once test_finish is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneSimToDefense : MonoBehaviour
{
	#region テスト実行側が参照する状態フラグ
	/// <summary>
	/// Set once the scenario ends, either at the end of Start or at the first failed check; Update
	/// reports nothing until it is true.
	/// </summary>
	bool test_finish = false;
	/// <summary>
	/// Chooses Fail over Pass in Update; it is read only after test_finish is set, so it is written
	/// before or together with that flag.
	/// </summary>
	bool error_flag = false;
	string error_msg = string.Empty;
	#endregion

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);

		//ニンジャホイホイ サーバーに通信するテスト向けコンポーネント
		this.gameObject.AddComponent<TestNetWorkAccessor>();

		//通信準備完了するまで待つ
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			// Polls the static flag every 0.2 s with no time limit, so if the accessor never
			// becomes ready the test never reports.
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		// Dismisses the startup windows in this fixed order, pausing 0.5 s after each click so
		// that the next button can be reached.
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(0.5f);

		//--------------
		//防御設定
		//--------------
		yield return StartCoroutine(OpenDefenseSetting());

		//勲章交換
		ButtonClickUtil.OnClickDefenseSetting2PointExchange();
		yield return new WaitForSeconds(1.5f);
		// The pressed button should have taken the UI away from the menu, so finding
		// "defense_setting_menu" still present after 1.5 s counts as a failure.
		GameObject check_defense_setting_02 = GameObject.Find("defense_setting_menu");
		if(check_defense_setting_02 != null)
		{
			// The message and both flags are set before the short wait, so Update can already
			// report during it.
			error_msg = "防御設定が閉じていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//SimUIPvPに戻る
		yield return StartCoroutine(BackToSim());

		//--------------
		//防御設定
		//--------------
		yield return StartCoroutine(OpenDefenseSetting());

		//防衛ログ
		ButtonClickUtil.OnClickDefenseSetting2Log();
		yield return new WaitForSeconds(1.5f);
		GameObject check_defense_setting_03 = GameObject.Find("defense_setting_menu");
		if(check_defense_setting_03 != null)
		{
			error_msg = "防御設定が閉じていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//SimUIPvPに戻る
		yield return StartCoroutine(BackToSim());

		//--------------
		//防御設定
		//--------------
		yield return StartCoroutine(OpenDefenseSetting());

		//防衛ランキング
		ButtonClickUtil.OnClickDefenseSetting2Ranking();
		yield return new WaitForSeconds(1.5f);
		GameObject check_defense_setting_04 = GameObject.Find("defense_setting_menu");
		if(check_defense_setting_04 != null)
		{
			error_msg = "防御設定が閉じていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//SimUIPvPに戻る
		yield return StartCoroutine(BackToSim());

		//--------------
		//防御設定
		//--------------
		yield return StartCoroutine(OpenDefenseSetting());

		//戻る
		ButtonClickUtil.OnClickDefenseSetting2PvP();
		// This button goes back to PvP rather than to sim, so no BackToSim follows, and the menu
		// must be gone after the longer 2.0 s wait.
		yield return new WaitForSeconds(2.0f);
		GameObject check_defense_setting_05 = GameObject.Find("defense_setting_menu");
		if(check_defense_setting_05 != null)
		{
			error_msg = "防御設定がアクティブです。おかしい。";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//--------------
		//防御設定
		//--------------
		//対人戦で防御設定を開いて。。
		ButtonClickUtil.OnClickPvP2DefenseSetting();
		yield return new WaitForSeconds(1.5f);

		//防御設定を閉じる
		ButtonClickUtil.OnClickButtonDefenseSettingClose();
		yield return new WaitForSeconds(1.0f);

		// Only the close button is exercised here; the menu must have disappeared 1.0 s after it
		// is pressed.
		GameObject check_defense_setting_06 = GameObject.Find("defense_setting_menu");
		if(check_defense_setting_06 != null)
		{
			error_msg = "防御設定が閉じていません。おかしい。";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		yield return new WaitForSeconds(2.0f);

		// Reached only if every check above passed, so error_flag is still false and Update
		// reports a pass.
		test_finish = true;
	}

	void Update()
	{
		// Runs on every frame, so once test_finish is true, Pass or Fail is called again on each
		// following frame.
		if(test_finish)
		{
			if(error_flag)
			{
				IntegrationTest.Fail(this.gameObject, error_msg);
			}
			else
			{
				IntegrationTest.Pass(this.gameObject);
			}
		}
	}

	//防御設定画面を開く
	IEnumerator OpenDefenseSetting()
	{
		//PvPに移動して
		ButtonClickUtil.OnClickSim2PvP();
		// Expects the sim screen as its starting point; when both checks pass the step takes 3.5 s
		// (1.5 s + 2.0 s).
		yield return new WaitForSeconds(1.5f);

		//防御設定を開く
		ButtonClickUtil.OnClickPvP2DefenseSetting();
		yield return new WaitForSeconds(2.0f);
		GameObject check_defense_setting_01 = GameObject.Find("defense_setting_menu");
		// A null result means the menu object was never found after the 2.0 s wait.
		if(check_defense_setting_01 == null)
		{
			error_msg = "防御設定が開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}
		// Also fails if the object is found but is not active itself.
		if(!check_defense_setting_01.activeSelf)
		{
			error_msg = "防御設定がアクティブではない";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}
	}

	//SimUI に戻る
	IEnumerator BackToSim()
	{
		//UIを閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		// After 1.5 s the current scene must be named "sim"; any other name is reported as a
		// broken close button.
		yield return new WaitForSeconds(1.5f);

		//SimUIに戻ったか
		if(SceneManager.CurrentScene.name != "sim")
		{
			error_msg = "×ボタンが機能していません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}
	}
}
