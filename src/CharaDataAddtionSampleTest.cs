/*
 * Integration test that adds hero and ship records through TestUserDataAddtionUtil and checks that
 * UserDataManager reflects them. Start launches TestMethod, which attaches TestNetWorkAccessor,
 * waits until it is ready, then runs four sub-tests in turn with two-second pauses. Each sub-test
 * adds its own util component, polls isDone every frame and then inspects UserDataManager. A
 * failure only clears test_result and logs, so every sub-test still runs; once test_finish is set,
 * Update passes test_result to IntegrationTest.Assert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄・艦追加を試すサンプル
/// UserDataAddtionUtilのやり方を参考に
/// </summary>
public class CharaDataAddtionSampleTest : MonoBehaviour
{
	#region 変数
	/// <summary>
	/// Set only at the end of TestMethod, and Update checks it every frame.
	/// </summary>
	private bool test_finish = false;					// テストが終了したか
	private GameObject go_test_network_accessor;		// TestNetWorkAccessorのインスタンスが入る
	/// <summary>
	/// Starts true and is only ever set to false, so a single failing sub-test fails the whole run.
	/// </summary>
	private bool test_result = true;					// テスト結果が入る
	#endregion

	/// <summary>
	/// Starting the coroutine by name is what lets StopCoroutine("TestMethod") in Update find it,
	/// since the string form only stops coroutines started by that string.
	/// </summary>
	private void Start()
	{
		// コルーチンのスタート
		StartCoroutine("TestMethod");
	}

	private void Update()
	{
		// テスト終了したら抜ける
		if(test_finish)
		{
			Debug.Log("TEST FINISH!");

			// 強制終了
			StopCoroutine("TestMethod");
			
			// 終了(Assert)
			IntegrationTest.Assert(this.gameObject, this.test_result, "Test is fails. check debug log. ");
		}
	}
	
	// テストメソッド
	private IEnumerator TestMethod()
	{
		// テストクラス追加
		gameObject.AddComponent<TestNetWorkAccessor>();
		
		// テストクラスの準備ができるまで待つ
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			// Polls ReadyToTest every 0.2 seconds, and the loop ends only when it becomes true.
			yield return new WaitForSeconds (0.2f);
		}
		
		// 念の為少し待つ
		yield return new WaitForSeconds(2.0f);
		
		// 英雄追加テスト
		yield return StartCoroutine(AddHeroTest());
		yield return new WaitForSeconds(2.0f);

		// 複数英雄追加してみるテスト
		yield return StartCoroutine(AddHeroesTest());
		yield return new WaitForSeconds(2.0f);

		// 艦追加テスト
		yield return StartCoroutine(AddShipTest());
		yield return new WaitForSeconds(2.0f);

		// 複数艦追加テスト
		yield return StartCoroutine(AddShipsTest());

		// テスト終了
		test_finish = true;
	}
	
	// 英雄追加テスト
	private IEnumerator AddHeroTest()
	{
		// テスト用クラス作成
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		
		// テストデータ　ジャーヴィス
		int hero_id_jigiru = 10201050;
		util.AddUserData(TestUserDataAddtionUtil.category.hero, hero_id_jigiru);

		// ダウンロード終了するまで待つ
		while(!util.isDone)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);

		// 指定した英雄IDがユーザーデータに入っているか調べる
		bool exist = false;
		// Passes if any entry has the same hero_id, so a record already present before the add
		// also satisfies the check.
		foreach(SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			if(hero.hero_id == hero_id_jigiru)
			{
				exist = true;
				break;
			}
		}

		// 見つからなかった
		if(!exist)
		{
			test_result = false;
			Debug.LogError("英雄追加失敗した");
		}
	}

	// 複数英雄追加テスト
	private IEnumerator AddHeroesTest()
	{
		// テスト用クラス作成
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();

		// テストデータ
		int hero_id_jigiru = 10201050;			// ジャーヴィス
		int hero_id_max = 10201101;				// マックス・シュルツ
		int hero_id_beat = 10201270;				// ベアト
		
		int[] hero_list = new int[] { 
			hero_id_jigiru,
			hero_id_max,
			hero_id_beat
		};
		// Counted before the request, so the check below demands one new entry per id: with 10
		// heroes before and 3 ids, exactly 13 are required. The list repeats the id added in
		// AddHeroTest, so that id must yield another entry too.
		int before_hero_count = UserDataManager.Heroes.Count;
		util.AddUserDataHero(hero_list);

		// ダウンロード終了するまで待つ
		while(!util.isDone)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);

		// 指定した人数分追加されているか
		int after_hero_count = UserDataManager.Heroes.Count;
		if(after_hero_count != before_hero_count + hero_list.Length)
		{
			test_result = false;
			Debug.LogError("英雄追加失敗した");
		}
	}
		
	// 艦追加テスト
	private IEnumerator AddShipTest()
	{
		// テスト用クラス作成
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		
		// テストデータ　大砲
		int ship_id_cannon = 30010000;
		util.AddUserData(TestUserDataAddtionUtil.category.ship, ship_id_cannon);
		
		// ダウンロード終了するまで待つ
		while(!util.isDone)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);
		
		// 指定した艦船IDがユーザーデータに入っているか調べる
		bool exist = false;
		// As with heroes, any matching ship_id passes, whether or not it was just added.
		foreach(SvShipAllData ship in UserDataManager.Ships.Values)
		{
			if(ship.ship_id == ship_id_cannon)
			{
				exist = true;
				break;
			}
		}

		// 見つからなかった
		if(!exist)
		{
			test_result = false;
			Debug.LogError("船追加失敗した");
		}
	}
	
	// 複数船追加テスト
	private IEnumerator AddShipsTest()
	{
		// テスト用クラス作成
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();

		// 最初の船の数を保存
		int before_ship_count = UserDataManager.Ships.Count;

		// テストデータ
		int ship_id_cannon = 30010000;			// 大砲
		// ship_list repeats ship_id_cannon from AddShipTest, and the count check still needs one
		// new entry for each of the three ids.
		int ship_id_healing = 30050000;
		int ship_id_march =	30060000;
		
		int[] ship_list = new int[] { 
			ship_id_cannon,
			ship_id_healing,
			ship_id_march
		};
		util.AddUserDataShip(ship_list);

		// ダウンロード終了するまで待つ
		while(!util.isDone)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);

		// 指定した数分追加されているか
		int after_ship_count = UserDataManager.Ships.Count;
		// With 5 ships before the request, exactly 8 are required afterwards.
		if(after_ship_count != before_ship_count + ship_list.Length)
		{
			test_result = false;
			Debug.LogError("船追加失敗した");
		}
	}
}
