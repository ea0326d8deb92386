/*
 * Checks that the log window opens from PvP and that its defense and attack log toggles can be
 * clicked. The Start coroutine performs the clicks, and Update reports from the shared fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneSimToLog : MonoBehaviour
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
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(0.5f);

		//------------
		//ログ
		//------------
		ButtonClickUtil.OnClickSim2PvP();
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickPvP2Log();
		yield return new WaitForSeconds(2.0f);

		// The friend and option scenarios look for the same object name, so this check confirms
		// that a tab list window opened, not which one.
		GameObject check_obj = GameObject.Find("common_tab_list(Clone)_full_window");
		if(check_obj == null)
		{
			error_msg = "ログが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//防衛ログ
		ButtonClickUtil.OnClickLogToggle(ButtonClickUtil.ToggleLog.DEFENSE_LOG);
		yield return new WaitForSeconds(1.0f);

		//攻撃ログ
		ButtonClickUtil.OnClickLogToggle(ButtonClickUtil.ToggleLog.ATTACK_LOG);
		yield return new WaitForSeconds(1.0f);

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
