/*
 * Drives the hero awakening quest UI end to end in a Unity integration test. TestMethod waits for
 * a TestNetWorkAccessor, closes the login bonus and info windows, and runs BeforeAwake, which
 * checks that the last skill cell's awakening button opens HeroAwokenQuestWindow. DuringAwake then
 * changes the hero's data and opens the awakening quest through server requests made between scene
 * changes. It repeats the button check, picks a quest from the window, and expects to end up in
 * the map scene. Update asserts once test_finish is set.
 */
using System.Collections;
using UnityEngine;

public class AwokenQuestDialogWindowTest : MonoBehaviour 
{
	private bool test_finish = false;
	/// <summary>
	/// Set in BeforeAwake from the selected hero; both server requests in DuringAwake look this
	/// hero up in UserDataManager.Heroes.
	/// </summary>
	private long m_select_hero_id = 0;
	private bool TEST_SUCCESS = true;

	private void Start()
	{
		StartCoroutine ("TestMethod");
	}

	private void Update()
	{
		// After TestMethod completes, this stays true, so the assertion repeats every frame.
		if (test_finish)
		{
			Debug.Log("TEST FINISH!");
			IntegrationTest.Assert(gameObject, TEST_SUCCESS, "テスト失敗");
		}
	}

	private IEnumerator TestMethod()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest){
			yield return new WaitForSeconds (0.2f);
		}
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton ();
		yield return new WaitForSeconds (1f);
		ButtonClickUtil.OnClickLoginBonusWindowBackButton ();
		yield return new WaitForSeconds (1f);
		ButtonClickUtil.OnClickInfoWindowBackButton ();
		yield return new WaitForSeconds (1f);
		// 覚醒前
		yield return StartCoroutine (BeforeAwake ());
		// 覚醒準備
		yield return new WaitForSeconds(3.0f);
		yield return StartCoroutine (DuringAwake ());
		test_finish = true;
	}

	// 覚醒クエスト開始前
	private IEnumerator BeforeAwake()
	{
		ButtonClickUtil.OnClickSim2Yadoya ();
		yield return new WaitForSeconds (1f);
		var btn = QuestButton ();
		if (btn == null) 
		{
			IntegrationTest.Fail (gameObject, "覚醒クエストボタンを取得できません");
			yield break;
		}
		m_select_hero_id = SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.SelectedUserHeroID;
		if (btn.isEnabled) 
		{
			UIEventListener.Get (btn.gameObject).onClick (btn.gameObject);
			yield return new WaitForSeconds (1f);
			if (HeroAwokenQuestWindow.Instance == null) {
				IntegrationTest.Fail (gameObject, "ウィンドウが開いていません");
				yield break;
			}
			Debug.Log ("覚醒前OK");
		} 
		else 
		{
			IntegrationTest.Fail (gameObject, "覚醒クエストボタンが押せなくなっています");
		}
	}

	// 覚醒クエスト中
	private IEnumerator DuringAwake()
	{
		// モデルの更新に必要な条件が分からない
		Debug.Log ("覚醒準備");
		// Moves to the map scene and back to sim around the server updates; each change counts as
		// complete only when SceneManager.IsDone turns true, polled once per frame.
		SceneManager.ChangeScene (SceneUtil.GetSceneChangeParam (Scene.map));
		while (!SceneManager.IsDone) {
			yield return null;
		}
		ButtonClickUtil.OnClickSystemDialogOK ();
		yield return StartCoroutine (UpdateHero (m_select_hero_id));
		SceneManager.ChangeScene (SceneUtil.GetSceneChangeParam (Scene.sim));
		while (!SceneManager.IsDone) {
			yield return null;
		}
		yield return StartCoroutine(OpenAwakeningQuest(m_select_hero_id));
		Debug.Log ("覚醒準備完了");
		ButtonClickUtil.OnClickSim2Yadoya ();
		yield return new WaitForSeconds (1f);
		var btn = QuestButton ();
		if (btn == null)
		{
			IntegrationTest.Fail (gameObject, "覚醒クエストボタンを取得できません");
			yield break;
		}
		if (btn.isEnabled) 
		{
			UIEventListener.Get (btn.gameObject).onClick (btn.gameObject);
			yield return new WaitForSeconds (1f);
			if (HeroAwokenQuestWindow.Instance == null) {
				IntegrationTest.Fail (gameObject, "ウィンドウが開いていません");
				yield break;
			}
			yield return StartCoroutine (GoQuest());
			yield return new WaitForSeconds (3f);
			if (SceneManager.CurrentScene.name != "map") {
				IntegrationTest.Fail (gameObject, "クエストに遷移できていません");
				yield break;
			}
			Debug.Log ("覚醒クエスト発生中OK");
		} 
		else 
		{
			IntegrationTest.Fail (gameObject, "覚醒クエストボタンが押せなくなっています");
		}
	}

	// object 取得
	private UIButton QuestButton()
	{
		// Takes the last HeroInfoSkillCell under the skill list's scroll view. With no cells, the
		// index is -1 and the lookup throws instead of returning null.
		HeroInfoSkillCell[] infos = SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.Attachment.SkillList.ScrollView.GetComponentsInChildren<HeroInfoSkillCell>();
		HeroInfoSkillCell info = infos[infos.Length - 1];
		UIButton btn = info.AwokeQuestButton.GetComponent<UIButton>();
		return btn;
	}

	// 遷移先（別シーン）
	private IEnumerator GoQuest()
	{
		if (HeroAwokenQuestWindow.Instance != null) {
			HeroAwokenQuestWindowCell[] cells = HeroAwokenQuestWindow.Instance.GetComponentsInChildren<HeroAwokenQuestWindowCell> ();
			// Clicks the second cell in the window (index 1) by calling its UIEventListener
			// onClick directly. The Yes answer is still sent a second later even if no window was
			// found.
			UIEventListener btn = cells [1].gameObject.GetComponentInChildren<UIEventListener> ();
			btn.onClick (btn.gameObject);
		}
		yield return new WaitForSeconds (1f);
		ButtonClickUtil.OnClickYesNoDialogYes ();
	}

	// ヒーローのデータを更新
	private IEnumerator UpdateHero(long user_hero_id)
	{
		ConnectBase Connector = new ConnectBase();
		bool end = false;
		SvUserHeroData dat = UserDataManager.Heroes [user_hero_id];
		// Sends the hero's current values back unchanged, except for the 60 passed after
		// defense_user_ship_id.
		Connector.Request (DbgDbgUserHeroRequest.Create (dat.user_hero_id, dat.hero_id, dat.user_ship_id, dat.defense_user_ship_id, 60, dat.rarity, dat.evolve_count, dat.exp, dat.slot_num, dat.is_locked, "更新"), (bool arg1, ServerWebResponse arg2) => {
			end = true;
		});
		// The callback ignores its success flag, so the wait ends on the first response, whatever
		// that response reports.
		while (!end) {
			yield return null;
		}
	}

	// 覚醒クエストを開く
	private IEnumerator OpenAwakeningQuest(long user_hero_id)
	{
		ConnectBase Connector = new ConnectBase();
		bool end = false;
		SvUserHeroData dat = UserDataManager.Heroes [user_hero_id];
		Connector.Request (GameOpenAwakeningQuestRequest.Create (dat.hero_id), (bool arg1, ServerWebResponse arg2) => {
			end = true;
		});
		while (!end) {
			yield return null;
		}
	}
}
