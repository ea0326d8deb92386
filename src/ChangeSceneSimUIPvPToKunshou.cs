/*
 * Checks the point exchange path through PvP: the PvP menu must open from sim, and pressing its
 * exchange button must bring up "ScoutUIRoot" while the PvP menu disappears. The back button must
 * then return to the sim scene. Start performs each step and stops at the first failed check,
 * BackToSim handles the final check, and Update reports the outcome from the shared fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneSimUIPvPToKunshou : MonoBehaviour
{
	#region テスト実行側が参照する状態フラグ
	bool test_finish = false;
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
			// Waits with no time limit for the accessor to signal readiness.
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3.0f);

		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(0.5f);

		//--------------
		//勲章交換
		//--------------
		ButtonClickUtil.OnClickSim2PvP();
		yield return new WaitForSeconds(1.5f);

		// The PvP menu must be found 1.5 s after leaving sim, before the exchange button can be
		// pressed.
		GameObject check_pvp_window_01 = GameObject.Find("pvp_menu");
		if(check_pvp_window_01 == null)
		{
			error_msg = "対人戦ウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//勲章交換
		ButtonClickUtil.OnClickPvP2PointExchange();
		yield return new WaitForSeconds(1.5f);

		// After the exchange button, the exchange screen must appear under the object
		// "ScoutUIRoot".
		GameObject check_kunshou_exchange_window = GameObject.Find("ScoutUIRoot");
		if(check_kunshou_exchange_window == null)
		{
			error_msg = "勲章交換所ウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//対人戦ウインドウが閉じているか
		GameObject check_pvp_window_02 = GameObject.Find("pvp_menu");
		if(check_pvp_window_02 != null)
		{
			error_msg = "対人戦ウインドウがアクティブです。おかしい";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(0.5f);
			yield break;
		}

		//SimUIに戻る
		yield return StartCoroutine(BackToSim());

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

	//SimUI に戻る
	IEnumerator BackToSim()
	{
		//UIを閉じる
		ButtonClickUtil.OnClickResourceBackButton();
		// After 1.5 s the scene must be named "sim", or the back button is reported as not
		// working.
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
