/*
 * Checks that the inn opens a hero list window from sim and closes again. Start first waits for
 * the sim scene, then clicks and verifies, and Update reports the shared result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneSimToYadoya : MonoBehaviour
{
	#region テスト実行側が参照する状態フラグ
	bool test_finish = false;
	bool error_flag = false;
	string error_msg = string.Empty;
	#endregion

	IEnumerator Start()
	{
		//ニンジャホイホイ サーバーに通信するテスト向けコンポーネント
		this.gameObject.AddComponent<TestNetWorkAccessor>();

		//通信準備完了するまで待つ
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			// Waits with no time limit for the accessor.
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		// Polls every 0.2 s until the current scene is "sim", then waits one more second.
		while(SceneManager.CurrentScene.name != "sim")
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.0f);

		// Only the back and info buttons are pressed; the login bonus OK button is skipped.
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(1.0f);

		//--------------
		//宿屋
		//--------------
		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds(2.0f);

		// The hero list window must exist 2.0 s after the inn button is pressed.
		GameObject check_obj = GameObject.Find("hero_list_part(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "英雄一覧画面が開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		yield return new WaitForSeconds(2.0f);

		test_finish = true;
	}

	void Update()
	{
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
}
