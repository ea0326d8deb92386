/*
 * Reproduces the case where a speech-bubble drama stops reacting to its skip button. Start
 * connects, adds two heroes through TestUserDataAddtionUtil, moves from the map scene to sim, and
 * taps both bubble icons one frame apart. Five seconds later it clicks the skip button of the
 * first DramaPlayer found. The test fails as reproduced if any DramaPlayer still exists two
 * seconds after that, and passes otherwise.
 */
using System.Collections;
using UnityEngine;
using Drama;

/// <summary>
/// 吹き出しドラマ再生時のスキップボタンが効かなくなる問題を再現させるコード
/// </summary>
public class Mantis4164 : MonoBehaviour 
{
	// 吹き出し所持キャラ
	private const int CHARA_1 = 10201010;
	private const int CHARA_2 = 10201020;

	private IEnumerator Start()
	{
		// サーバにつないで、ユーザーデータを作る
		gameObject.AddComponent<TestNetWorkAccessor>();
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return null;
		}
		var util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		util.AddUserDataHero(new[]{CHARA_1, CHARA_2});
		while(!util.isDone)
		{
			yield return null;
		}

		// マップから始める
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.map));
		while (!SceneManager.IsDone)
		{
			yield return null;
		}
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));

		yield return new WaitForSeconds(3f);

		// 吹き出しキャラを取得
		var icons = (SimUnitIcon[])FindObjectsOfType(typeof(SimUnitIcon));
		// Any icon count other than two fails before anything is tapped.
		if(icons.Length != 2)
		{
			IntegrationTest.Fail(gameObject, "吹き出しアイコンが想定している数分ない");
			yield break;
		}

		TapIcon(icons, 0);
		yield return null;	// 1フレーム待たないと、ドラマ再生中だと勘違いして再生されないから。
		TapIcon(icons, 1);

		yield return new WaitForSeconds(5f);	// ドラマが確実に再生されている状況にしたい

		// ドラマのスキップボタンを叩ける状況にする
		var dramas = (DramaPlayer[])FindObjectsOfType(typeof(DramaPlayer));
		if(dramas.Length == 0)
		{
			IntegrationTest.Fail(gameObject, "ドラマが再生されていませんでした");
			yield break;
		}
		var drama_0 = dramas[0];
		// m_skip_btn is read through TestUtil.GetValue, and the click goes to that button's world
		// position; a null from TryClick means nothing was hit there.
		var skip_btn = (UIEventListener)TestUtil.GetValue(drama_0, "m_skip_btn");
		if(TestUtil.TryClick(skip_btn.gameObject.transform.position) == null)
		{
			IntegrationTest.Fail(gameObject, "スキップ押せてない");
			yield break;
		}

		yield return new WaitForSeconds(2f);

		// ドラマが終了したかどうか確認
		dramas = (DramaPlayer[])FindObjectsOfType(typeof(DramaPlayer));
		if(dramas.Length > 0)
		{
			IntegrationTest.Fail(gameObject, "Mantis再現");
			yield break;
		}

		IntegrationTest.Pass(gameObject);
	}

	// キャラクターアイコンをタップさせる
	private void TapIcon(SimUnitIcon[] icons, int index)
	{
		// SendMessage calls OnClick on the icon's object directly, without a screen tap.
		icons[index].SendMessage("OnClick");
	}
}
