/*
 * Checks that the selection count label of the multi-select crew list reads 50/50 after more than
 * 50 icons are tapped. After login it adds 56 crews through TestUserDataAddtionUtil, opens the
 * crew list in multi-select mode, taps the first 55 icons, and reads the private count label of
 * the sell part through TestUtil.
 */
using System.Collections;
using UnityEngine;

public class CheckIconSelect : MonoBehaviour
{
	bool is_test_finished = false;
	string error_message = string.Empty;
	bool test_result = true;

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

		TestUserDataAddtionUtil add_util = gameObject.AddComponent<TestUserDataAddtionUtil>();

		// 子分を56体作成。
		int[] crew_ids = new int[]{1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7,1,2,3,4,5,6,7};
		// Eight repetitions of ids 1 to 7, 56 entries in all, so there are enough icons for the 55
		// taps below.
		add_util.AddUserDaraCrew(crew_ids);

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

		OnTapCrewIcon(crew_list, 55);

		yield return new WaitForSeconds(0.5f);

		UILabel select_num = (UILabel)TestUtil.GetValue(sell_part, "m_select_crew_count_label");
		string select_varidation = select_num.text;
		// Newlines and the label prefix are removed, so a label made of the prefix, a newline and
		// 50/50 compares as plain 50/50.
		select_varidation = select_varidation.Replace("\n", string.Empty).Replace("選択子分数", string.Empty);

		string check_str = "50/50";
		// 55 icons were tapped, so the check passes only if the label reports 50 selected out of
		// 50.
		if (select_varidation != check_str)
		{
			error_message = string.Format("選択数がおかしいです : {0}, {1}", select_varidation, check_str);
			test_result = false;
		}


		is_test_finished = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (is_test_finished)
		{
			if (test_result)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				IntegrationTest.Fail(gameObject, error_message);
			}
		}
	}

	// アイコンタップのふり
	void OnTapCrewIcon(CrewSettingCrewList crew_list, int select_count)
	{
		// Taps icons from the front of the list in order; select_count must not exceed the number
		// of icons.
		CrewSettingCrewList.CrewListIcon[] icons = crew_list.Crews.ToArray();
		long[] select_crews = new long[select_count];
		for (int i = 0; i < select_count; i++)
		{
			icons[i].eventClicked(icons[i]);
			select_crews[i] = icons[i].UserData.user_crew_id;
		}
	}
}
