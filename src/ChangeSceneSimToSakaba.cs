/*
 * Checks that the tavern opens the gacha screen from sim and that the back button returns to the
 * sim scene. Start drives the steps and calls BackToSim, which can itself record a failure. Update
 * reports the result once test_finish is set.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneSimToSakaba : MonoBehaviour
{
	#region テスト実行側が参照する状態フラグ
	bool test_finish = false;
	bool error_flag = false;
	string error_msg = string.Empty;
	#endregion

	IEnumerator Start()
	{
		// One-second delay before the accessor is added.
		yield return new WaitForSeconds(1.0f);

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
		//酒場
		//------------

		ButtonClickUtil.OnClickSim2Sakaba();
		yield return new WaitForSeconds(1.5f);

		// An object named "GachaUIRoot" must be present 1.5 s after the tavern button is pressed.
		GameObject check_gacha_root = GameObject.Find("GachaUIRoot");
		if(check_gacha_root == null)
		{
			error_msg = "ガチャ画面が開いていません";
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
		// After 1.5 s the scene must be named "sim"; otherwise the back button is reported as not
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
