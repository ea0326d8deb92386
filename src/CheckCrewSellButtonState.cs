/*
 * Checks that the crew dismissal button in the sell view is disabled with no crew selected,
 * enabled after one crew is tapped, and disabled again after the same icon is tapped a second
 * time. Start gets through the startup windows, adds a crew on the server with CreateCrew,
 * refreshes local user data with UpdateUserData, then opens the crew list in multi-select mode. A
 * failed check sets test_result, error_message and is_test_finished and stops the coroutine;
 * Update reports the outcome each frame once is_test_finished is set.
 */
using System.Collections;
using UnityEngine;

public class CheckCrewSellButtonState : MonoBehaviour
{
	/// <summary>
	/// Name of the scene object looked up with GameObject.Find as the dismissal button; the first
	/// object found with this name is used.
	/// </summary>
	private const string FIRE_BUTTON = "button05";
	private int crew_id = 1;
	private int level = 1;
	private int hp = 100;
	private int atk = 100;
	private int cannon_skill = 0;
	private int cannon_interval = 0;
	public int rarity = 1;
	private int visual_id = 1;
	private int uid_name = 1;
	private int skill1_id = 0;
	private int skill2_id = 0;
	private int skill3_id = 0;
	private GameObject go_sell_button;
	private UIButton sell_button;
	private bool is_test_finished = false;
	private ConnectBase m_connect = new ConnectBase();
	private string error_message = string.Empty;
	private bool test_result = true;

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

		// User data is fetched again only after the crew request completes, and the crew list is
		// opened only after that.
		yield return StartCoroutine(CreateCrew());
		yield return StartCoroutine(UpdateUserData());

		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds(1.0f);

		// Opens crew settings through the hero list's crew slot; CrewSettingWindow.Instance is
		// read only after the following one-second wait.
		SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.Attachment.CrewSlot.eventSlotClicked();
		yield return new WaitForSeconds(1.0f);

		// 子分リストを表示
		CrewSettingCrewPart crew_part = CrewSettingWindow.Instance.CrewPart;
		CrewSellPart sell_part = crew_part.SellPart;
		CrewSettingCrewList crew_list = crew_part.CrewList;
		GameObject btn = sell_part.MultiSelectButton;
		UIEventListener.Get(btn).onClick (btn);
		yield return new WaitForSeconds(2.0f);

		// とりあえずぼたん
		go_sell_button = GameObject.Find(FIRE_BUTTON);
		sell_button = go_sell_button.GetComponent<UIButton>();

		// 子分を選択してないので、解雇ボタンがenableじゃないことをテスト
		if (sell_button.isEnabled)
		{
			this.test_result = false;
			this.error_message = "子分選択前に、解雇ボタンがEnableになってます。";
			this.is_test_finished = true;
			yield break;
		}

		// 子分を選択する
		OnTapCrewIcon(crew_list);
		yield return new WaitForSeconds(0.5f);

		// 解雇ボタンがenableになってるはずのチェック
		if (!sell_button.isEnabled)
		{
			this.test_result = false;
			this.error_message = "子分選択したのに、解雇ボタンがdisableになってます。";
			this.is_test_finished = true;
			yield break;
		}

		// 子分選択を解除する
		OnTapCrewIcon(crew_list);
		yield return new WaitForSeconds(0.5f);

		// 解雇ボタンがまたdisableになるのをチェック
		if (sell_button.isEnabled)
		{
			this.test_result = false;
			this.error_message = "子分選択解除したのに、解雇ボタンがenableになってます。";
			this.is_test_finished = true;
			yield break;
		}

		this.is_test_finished = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (this.is_test_finished)
		{
			if (test_result)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				IntegrationTest.Fail(gameObject, this.error_message);
			}
		}
	}

	// 子分の作成
	IEnumerator CreateCrew()
	{
		// The callback clears wait whether or not the request succeeds; a failure only records
		// error_message, and Start goes on.
		bool wait = true;
		m_connect.Request(
			DbgDbgUserCrewRequest.Create(crew_id, level, hp, atk, cannon_skill, cannon_interval, rarity, visual_id, uid_name, skill1_id, skill2_id, skill3_id, "追加"),
			(bool success, ServerWebResponse resp) => {
				wait = false;
				if (!success)
				{
					error_message = "子分追加　通信失敗";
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
		bool wait = true;
		this.m_connect.Request(
			GameGetUserDataRequest.Create(),
			delegate(bool success, ServerWebResponse response)
			{
				if (success)
				{
					GameGetUserDataResponse param = response as GameGetUserDataResponse;
					UserDataManager.SetUserData(param.user_id, param.friend_code, param.user_data, true);
					TimeManager.ServerTime = param.server_time;
				}
				else
				{
					// A failed fetch reports Fail here directly, but wait is still cleared so
					// Start continues.
					IntegrationTest.Fail(gameObject, "UserDataが取得できませんでした");
				}
				wait = false;
			}
		);
		while (wait)
		{
			yield return null;
		}
	}

	// 子分を選択する感じ
	private void OnTapCrewIcon(CrewSettingCrewList crew_list)
	{
		// Taps only the first icon, so the list must hold at least one crew; a second call taps
		// the same icon again.
		CrewSettingCrewList.CrewListIcon[] icons = crew_list.Crews.ToArray();
		int select_count = 1;
		long[] select_crews = new long[select_count];
		for (int i = 0; i < select_count; i++)
		{
			icons[i].eventClicked(icons[i]);
			select_crews[i] = icons[i].UserData.user_crew_id;
		}
	}
}
