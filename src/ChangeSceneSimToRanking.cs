/*
 * Checks the PvP ranking window by scripted clicks: it must open from PvP, after which its three
 * tabs are clicked and the window is closed. Start waits for the sim scene before dismissing the
 * startup windows, and Update reports from the shared flags.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToRanking : MonoBehaviour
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

		// Polls with no time limit until the scene named "sim" is current.
		while(SceneManager.CurrentScene.name != "sim")
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.0f);

		// Together with the preceding second, 3.0 s pass after sim becomes current before the
		// first window is dismissed.
		yield return new WaitForSeconds(2.0f);

		// Unlike the other scenarios that wait for sim, this one still presses the login bonus OK
		// button first.
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(0.5f);

		//--------------
		//ランキング
		//--------------

		//対人戦入場
		ButtonClickUtil.OnClickSim2PvP();
		yield return new WaitForSeconds(1.5f);

		//ランキングに行く
		ButtonClickUtil.OnClickPvP2Ranking();
		yield return new WaitForSeconds(1.5f);

		//ranking_tab_list(Clone)_full_window
		GameObject check_obj_1 = GameObject.Find("ranking_tab_list(Clone)_full_window");
		if(check_obj_1 == null)
		{
			error_msg = "ランキングウインドウが開いていません";
			error_flag = true;
			test_finish = true;
			yield return new WaitForSeconds(1.5f);
			yield break;
		}

		//自分ランキング
		ButtonClickUtil.OnClickRankingToggle(ButtonClickUtil.ToggleRanking.MY_RANKING);
		yield return new WaitForSeconds(1.0f);

		//ランキング報酬
		ButtonClickUtil.OnClickRankingToggle(ButtonClickUtil.ToggleRanking.RANKING_HOUSYU);
		yield return new WaitForSeconds(1.0f);

		//全ランキングに行く
		ButtonClickUtil.OnClickRankingToggle(ButtonClickUtil.ToggleRanking.ALL_RANKING);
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
