/*
 * Checks that selling one crew raises free_gacha_point by expect_free_gacha_point. Start records
 * the point count from local user data after login, creates one crew on the server, opens the crew
 * list in multi-select mode, selects the first icon and sells it through the confirm dialogs. It
 * then refetches user data and records the count again. Once is_test_finished is set, Update
 * compares the difference with the expected value each frame.
 */
using System.Collections;
using UnityEngine;

public class CheckFreeGachaPointWhenCrewSell : MonoBehaviour
{
	int crew_id = 1;
	int level = 1;
	int hp = 100;
	int atk = 100;
	int cannon_skill = 0;
	int cannon_interval = 0;
	public int rarity = 1;
	int visual_id = 1;
	int uid_name = 1;
	int skill1_id = 0;
	int skill2_id = 0;
	int skill3_id = 0;
	int before_free_gacha_point = 0;
	int after_free_gacha_point = 0;
	bool is_test_finished = false;
	bool finish_update_user_data = false;
	/// <summary>
	/// Public, so the expected gain can be set per test object; the default is 5.
	/// </summary>
	public int expect_free_gacha_point = 5;
	private ConnectBase m_connect = new ConnectBase();

	// Use this for initialization
	IEnumerator Start()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(2.0f);

		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton(); // OKボタン
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton(); // 戻るボタン
		yield return new WaitForSeconds(0.5f);
		ButtonClickUtil.OnClickInfoWindowBackButton(); // OKボタン
		yield return new WaitForSeconds(0.5f);

		// 現在のフリーガチャポイントを取得
		before_free_gacha_point = UserDataManager.Param.free_gacha_point;

		// 子分を1人作成。
		// 売却後に作成ポイントが5pt上がってることが期待値
		yield return StartCoroutine(CreateCrew());

		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds(1.0f);

		SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.Attachment.CrewSlot.eventSlotClicked();
		yield return new WaitForSeconds(1.0f);

		// 子分リストを表示
		CrewSettingCrewPart crew_part = CrewSettingWindow.Instance.CrewPart;
		CrewSellPart sell_part = crew_part.SellPart;
		CrewSettingCrewList crew_list = crew_part.CrewList;
		GameObject btn = sell_part.MultiSelectButton;
		UIEventListener.Get(btn).onClick (btn);
		yield return new WaitForSeconds(2.0f);

		CrewSettingCrewList.CrewListIcon[] icons = crew_list.Crews.ToArray();
		icons[0].eventClicked(icons[0]);
		yield return new WaitForSeconds(0.5f);

		// 売却ボタンを押して売却
		UIEventListener.Get(sell_part.SellButton).onClick  (sell_part.SellButton);
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(3.0f);

		// レベルアップ表示処理
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(2.0f);

		// UpdateUserData only sends the request and yields one frame, so the loop below is what
		// waits for CallbackUserData to set finish_update_user_data. The flag is set only on
		// success, and on failure the callback reports Fail instead.
		yield return StartCoroutine(UpdateUserData());

		// 売却後のフリーガチャポイントを取得して
		while (!finish_update_user_data)
		{
			yield return null;
		}
		after_free_gacha_point = UserDataManager.Param.free_gacha_point;
		is_test_finished = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (is_test_finished)
		{
			// Example: 20 points before and 25 after gives 5, which passes with the default
			// expectation; any other difference logs both values and fails.
			int get_free_gacha_point = after_free_gacha_point - before_free_gacha_point;
			if (expect_free_gacha_point == get_free_gacha_point)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				Debug.Log(string.Format("expect : {0}", expect_free_gacha_point));
				Debug.Log(string.Format("but    : {0}", get_free_gacha_point));
				IntegrationTest.Fail(gameObject);
			}
		}
	}

	// 子分の作成
	IEnumerator CreateCrew()
	{
		bool wait = true;
		m_connect.Request(
			DbgDbgUserCrewRequest.Create(crew_id, level, hp, atk, cannon_skill, cannon_interval, rarity, visual_id, uid_name, skill1_id, skill2_id, skill3_id, "追加"),
			(bool success, ServerWebResponse resp) => {
				// wait is cleared before success is checked, so a failed request reports Fail and
				// still lets Start continue.
				wait = false;
				if (!success)
				{
					IntegrationTest.Fail(gameObject, "子分追加　通信失敗");
				}
			}
		);

		while (wait)
		{
			yield return null;
		}
	}

	/// <summary>
	/// UserData情報を取得して更新
	/// </summary>
	private IEnumerator UpdateUserData()
	{
		// The reply is handled later in CallbackUserData; this coroutine does not wait for it.
		m_connect.Request(GameGetUserDataRequest.Create(), this.CallbackUserData, true, true);
		yield return null;
	}

	/// <summary>
	/// UserDataの更新処理
	/// </summary>
	private void CallbackUserData(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetUserDataResponse param = response as GameGetUserDataResponse;
			UserDataManager.SetUserData(param.user_id, param.friend_code, param.user_data, true);
			TimeManager.ServerTime = param.server_time;
			finish_update_user_data = true;
		}
		else
		{
			IntegrationTest.Fail(gameObject, "UserDataが取得できませんでした");
		}
	}
}
