/*
 * Checks that upgrading the building returned by GetSimBuilding(3) twice, each time starting the
 * upgrade and completing it at once, leaves the yadoya-type landmark at level 3. Start prepares
 * the user through TestUserDataUpdateUtil with 10000 gems and gold set to 0, enters sim by way of
 * the map scene, and runs StartUpgrade1 and CompleteUpgrade1 twice before CheckUpgrade. Each step
 * taps through the UI by retrying helper methods until a tap lands. The final assertion reads
 * success, which only CheckUpgrade sets.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Mantis4490 : MonoBehaviour 
{
	bool success = false;

	// Use this for initialization
	IEnumerator Start () 
	{
		// サーバにつないで、ユーザーデータを作る
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return null;
		}
		// The same util handles both requests, so its isDone must turn true before the next
		// request is issued.
		var util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		util.AddGem(10000);
		while(!util.isDone)
		{
			yield return null;
		}
		util.UpdateGold(0);
		while(!util.isDone)
		{
			yield return null;
		}

		// マップから始める
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		while(!SceneManager.IsDone)
		{
			yield return null;
		}
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
		yield return new WaitForSeconds(3f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
	
		yield return StartCoroutine(StartUpgrade1());

		yield return new WaitForSeconds(1f);	// 確実にアップグレード開始してほしい

		yield return StartCoroutine(CompleteUpgrade1());

		yield return StartCoroutine(StartUpgrade1());

		yield return new WaitForSeconds(1f);	// 確実にアップグレード開始してほしい

		yield return StartCoroutine(CompleteUpgrade1());

		yield return new WaitForSeconds(1f);	// 確実にサーバにセーブされてほしい

		CheckUpgrade();
		IntegrationTest.Assert(gameObject, success, "Mantis4490 っぽい");
	}

	// アップグレード前
	IEnumerator StartUpgrade1()
	{
		// Each helper is retried every frame until it reports a hit; there is no timeout.
		while(!TryTapYadoya())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		while(!TryTapSetUiUpgradeButton())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		while(!TryTapStartUpgradeButton())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(TapCommonDialogOK());
		yield return new WaitForSeconds(1f);
	}

	// アップグレード直後
	IEnumerator CompleteUpgrade1()
	{
		// 終了時にレベルが上がっているか確認するので、レベルを持っておく
		var yadoya = SimMain.GetSimMain().GetBuildingManager.GetSimBuilding(3);
		// The level before completion is kept so the loop below can wait until UserDataManager
		// reports a different level; that wait has no limit.
		var level = UserDataManager.Landmarks[yadoya.m_landmark_user_id].level;

		while(!TryTapYadoya())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		while(!TryTapCompleteButton())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(TapCommonDialogOK());

		while(true)
		{
			var after_yadoya = SimMain.GetSimMain().GetBuildingManager.GetSimBuilding(3);
			var after_level = UserDataManager.Landmarks[after_yadoya.m_landmark_user_id].level;
			if(level != after_level)
			{
				break;
			}
			yield return null;
		}
	}

	// 宿屋をタップ
	private bool TryTapYadoya()
	{
		// カメラから宿屋が映っている場所を取得
		var yadoya = SimMain.GetSimMain().GetBuildingManager.GetSimBuilding(3);
		// WorldToViewportPoint gives 0..1 coordinates from the bottom left, and scaling by the
		// screen size turns them into pixels. For example, (0.5, 0.25) on a 1920x1080 screen
		// becomes (960, 270).
		var screen_pos = SimMain.GetSimMain().GetCamera.camera.WorldToViewportPoint(yadoya.transform.position);	// 0:左下、1:右上
		var click_point = new Vector2(screen_pos.x * Screen.width, screen_pos.y * Screen.height);	// 0:左下、画面サイズ:右上

		// ビルにRayを飛ばす
		RaycastHit raycast_hit;
		Ray ray = Camera.main.ScreenPointToRay(click_point);
		// The ray only hits colliders on layers set in this mask.
		LayerMask mask = 0x00020000;
		GameObject go = null;
		if (Physics.Raycast(ray, out raycast_hit, Mathf.Infinity, mask))
		{
			go = raycast_hit.collider.gameObject;//当たり判定を持っているゲームオブジェクト
		}
		if(go == null)
		{
			// 当たらないときは入らない
			return false;
		}
		// Counts as a tap only if the first masked collider belongs to the building's own object;
		// a hit on anything else returns false so the caller retries.
		if(go != yadoya.gameObject)
		{
			return false;
		}
		// タップ処理を投げる
		yadoya.OnTapEvent();
		return true;
	}

	// SimUIのアップグレードボタンをタップ
	private bool TryTapSetUiUpgradeButton()
	{
		if(!SimMain.GetSimMain().GetSimUI.m_building_set_ui.gameObject.activeSelf)
		{
			return false;
		}
		var go = SimMain.GetSimMain().GetSimUI.m_building_set_ui.UpgradeButton;
		// TryClick returns null when nothing was clicked at the button's position.
		return TestUtil.TryClick(go.transform.position) != null;
	}

	// アップグレード開始ボタンをタップ
	private bool TryTapStartUpgradeButton()
	{
		var go = SimMain.GetSimMain().GetSimUI.m_building_set_ui.m_upgrade_info_window.UpgradeButton;
		return TestUtil.TryClick(go.transform.position) != null;
	}

	// 即完了するボタンをタップ
	private bool TryTapCompleteButton()
	{
		var go = SimMain.GetSimMain().GetSimUI.m_building_set_ui.CompleteButton;
		return TestUtil.TryClick(go.transform.position) != null;
	}

	// 共通ダイアログのOKボタンをタップする
	private IEnumerator TapCommonDialogOK()
	{
		DialogBase dialog;
		// ダイアログが表示されるのを待つ
		do
		{
			// Waits for any DialogBase, not a specific one.
			dialog = FindObjectOfType<DialogBase>();
			if(dialog == null)
			{
				yield return null;
			}
		} while (dialog == null);

		while(!ButtonClickUtil.OnClickConfirmDialogOK())
		{
			yield return null;
		}

		// 閉じたらダイアログが消えているはず
		while(dialog != null)
		{
			yield return null;
		}
	}

	// アップグレードしたのか、レベルが上がったか確認する
	private void CheckUpgrade()
	{
		SvLandmarkAllData user_data = null;
		SvLandmarkData master_data = null;
		// Takes the first landmark whose master type is LANDMARK_TYPE_YADOYA. If none matches,
		// user_data stays null and reading its level throws.
		foreach(SvLandmarkAllData data in UserDataManager.Landmarks.Values)
		{
			master_data = BaseDataManager.GetBaseData().landmarkList[data.landmark_id];
			if(master_data.type == (int)Defines.LandmarkType.LANDMARK_TYPE_YADOYA)
			{
				user_data = data;
				break;
			}
		}
		// Passes only when that landmark's level is exactly 3 after both rounds.
		if(user_data.level != 3)
		{
			IntegrationTest.Fail(gameObject, "mantis4490 テスト失敗");
			return;
		}
		success = true;
	}
}
