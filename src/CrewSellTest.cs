/*
 * Sells three crews from the multi-select crew list and checks the list afterwards. After login it
 * adds seven crews through TestUserDataAddtionUtil, opens the list, taps the first three icons
 * while recording their user_crew_id values, presses sell and confirms. It then asserts that the
 * list shrank by three and that none of the recorded ids remain, and sets test_finish for Update.
 */
using System.Collections;
using UnityEngine;

public class CrewSellTest : MonoBehaviour
{
	bool test_finish;
	float end_time;
	long start_time;
	SvShipObjectOne m_ship_obj_data;
	SvShipAllData m_ship_all_data;

	// 判定用のフラグ
	bool TEST_SUCCESS = true;

	// Use this for initialization
	void Start()
	{
		StartCoroutine("TestMethod");
	}

	// Update is called once per frame
	void Update()
	{
		if (test_finish)
		{
			Debug.Log("TEST FINISH!");
			IntegrationTest.Assert(gameObject, TEST_SUCCESS, "テスト失敗");
		}
	}

	// テスト用のコルーチンメソッド
	IEnumerator TestMethod()
	{
		// ネットワークをつなぐ
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		ButtonClickUtil.OnClickLoginBonusWindowBackButton();			// 戻るボタン
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickInfoWindowBackButton();		// OKボタン
		yield return new WaitForSeconds(1.0f);

		TestUserDataAddtionUtil add_util = gameObject.AddComponent<TestUserDataAddtionUtil>();

		// 子分を追加
		add_util.AddUserDaraCrew(new int[]{1,2,3,4,5,6,7});

		while (!add_util.isDone)
		{
			yield return null;
		}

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
		int count = 3;
		long[] sell_crew_ids = new long[count];
		for (int i = 0; i < count; i++)
		{
			icons[i].eventClicked(icons[i]);
			sell_crew_ids[i] = icons[i].UserData.user_crew_id;
			yield return new WaitForSeconds(0.5f);
		}
		// Taken from the icon count before selling: for example, 10 icons with 3 sold gives 7
		// expected.
		int expected_crew_list_length = icons.Length - count;


		yield return new WaitForSeconds(2.0f);

		// 売却ボタンを押して売却
		UIEventListener.Get(sell_part.SellButton).onClick  (sell_part.SellButton);
		yield return new WaitForSeconds(1.0f);
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(3.0f);

		// レベルアップ表示処理
		ButtonClickUtil.OnClickConfirmDialogOK();
		yield return new WaitForSeconds(2.0f);


		// Both asserts run inside the coroutine after the confirm dialogs close, against the same
		// crew_list object that was opened earlier.
		IntegrationTest.Assert(gameObject, crew_list.Crews.Count == expected_crew_list_length, "売却後の子分数が期待値と異なります");
		IntegrationTest.Assert(gameObject, IsNotContainSoldCrew(sell_crew_ids), "売られたはずの子分がいます");

		// 作成終了
		test_finish = true;
	}

	/// <summary>
	/// Reads the current list again through CrewSettingWindow and returns false on the first icon
	/// whose id is among the sold ids; an empty id array returns true.
	/// </summary>
	bool IsNotContainSoldCrew(long[] sold_crew_ids)
	{
		CrewSettingCrewList.CrewListIcon[] icons = CrewSettingWindow.Instance.CrewPart.CrewList.Crews.ToArray();
		foreach (CrewSettingCrewList.CrewListIcon icon in icons)
		{
			foreach (long sold_crew_id in sold_crew_ids)
			{
				if (icon.UserData.user_crew_id == sold_crew_id)
				{
					return false;
				}
			}
		}
		return true;
	}
}
