/*
 * Runs one quest battle against the server and checks that the first ship's first hero gained
 * experience. TestMethod adds the network test helper, starts a quest battle, ends it as a success
 * with fixed points, gold and food, refetches user data, then compares experience. Each request
 * callback sets the shared static connect_ok flag, which the coroutine polls and clears between
 * steps, so the steps must run in this order. The battle id, ship order and enemy ships are kept
 * in static fields and reused by the end request.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

public class ResultLevelUpTest : MonoBehaviour
{
	/// <summary>
	/// Set at the end of TestMethod; from then on Update logs on every frame.
	/// </summary>
	private bool test_finish;

	private GameObject go_test_network_accessor;

	// Use this for initialization
	void Start()
	{
		StartCoroutine( "TestMethod" );
	}

	// Update is called once per frame
	void Update()
	{
		if ( test_finish )
		{
			Debug.Log( "TEST FINISH!" );
			return;
		}
	}

	private IEnumerator TestMethod()
	{
		yield return new WaitForSeconds( 2.0f );
		gameObject.AddComponent<TestNetWorkAccessor>();
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return new WaitForSeconds( 0.2f );
		}
		TestNetWorkAccessor.TestWaitForSeconds( 3 );

		//ユーザー情報作成
		user_hero_data = new SvUserHeroData();

		//出撃編成
		int quest_id = 101;
		// Uses quest 101; the loop below waits for the start callback to set connect_ok.
		StartQuestBattle( quest_id );
		TestNetWorkAccessor.TestWaitForSeconds( 3 );
		while (connect_ok == false )
		{
			yield return null;
		}
		// Cleared so the next wait depends on the end-battle callback, not the start one.
		connect_ok = false;
		TestNetWorkAccessor.TestWaitForSeconds( 3 );

		//戦闘終了
		int is_success = 1;
		int point = 3;
		int gold = 100;
		int food = 200;
		float[] atk_pos_x = new float[1];
		float[] atk_pos_y = new float[1];
		int item_num = 0;
		int sp_item_num = 0;
		// quest_battle_id and user_ship_id come from the start step's static fields.
		EndQuestBattle( quest_battle_id, is_success, point, gold, food, user_ship_id, atk_pos_x, atk_pos_y, item_num, sp_item_num );
		TestNetWorkAccessor.TestWaitForSeconds( 3 );
		while (connect_ok == false )
		{
			yield return null;
		}
		TestNetWorkAccessor.TestWaitForSeconds( 3 );

		//ユーザーデータ再取得
		connect_ok = false;
		RequestUserData();
		while (connect_ok == false )
		{
			yield return null;
		}
		yield return new WaitForSeconds( 3.0f );

		//サーバーからのレスポンス待ち
		connect_ok = false;
		// Waits for UserDataManager to report ready after the refetched data is installed.
		while ( UserDataManager.IsReady == false )
		{
			yield return new WaitForSeconds( 0.3f );
		}
		yield return new WaitForSeconds( 5.0f );
		
		//レベルアップ有無チェック
		CheckLevelUp();

		//テンテスト終了
		IntegrationTest.Pass( gameObject );
		test_finish = true;
	}

	/// <summary>
	/// Filled by BtlStart.SetPlayerOrder and sent as the ship list in both the start and end
	/// requests.
	/// </summary>
	static long[] user_ship_id;
	static int[] sortie_index;
	static int helper_id;

	static long quest_battle_id;

	static SvUserHeroData user_hero_data;
	static int user_hero_data_exp;

	static SvShipAllData[] enemy_ship_data;

	public void StartQuestBattle( int quest_id )
	{
		//始める前に出撃情報を作っておく
		GameWork.s_btl_start_data = new BtlStartData();

		//残っている１つのshipを取得
		SvShipAllData[] ships = new SvShipAllData[1];
		// Takes only the first ship in the dictionary's enumeration order; the loop breaks after
		// one item.
		foreach ( var item in UserDataManager.Ships.Values )
		{
			ships[0] = item;
			break;
		}
		// 80番のhero_id はもう使われない。データは1で入っている
		user_hero_data = ships[0].soldiers[0].hero;
		// Experience is saved before the battle so CheckLevelUp can compare it with the
		// post-battle value.
		user_hero_data_exp = user_hero_data.exp;

		// Writes the chosen ship's battle data into slot 0 of the start data created above.
		BtlStart.SetPlayerData( out GameWork.s_btl_start_data.player_data[0], ships, "PLAYER", Vector3.zero, 0 );
		BtlStart.SetPlayerOrder( out user_ship_id, out sortie_index, out helper_id );
		m_Connector.Request( GameStartQuestBattleRequest.Create(
				quest_id, m_Connector.GetUnderScoreString( user_ship_id ), m_Connector.GetUnderScoreString( sortie_index ), helper_id
               ),
				CallbackStartQuestBattle, false );
	}

	private static bool connect_ok = false;
	private static ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Keeps the battle id and enemy ships; on failure connect_ok stays false and TestMethod keeps
	/// waiting.
	/// </summary>
	private static void CallbackStartQuestBattle( bool success, ServerWebResponse response )
	{
		if ( success )
		{
			GameStartQuestBattleResponse ret = response as GameStartQuestBattleResponse;
			quest_battle_id = ret.quest_battle_id;
			enemy_ship_data = ret.enemy_ships;
			connect_ok = true;
		}
	}

	private void EndQuestBattle( long quest_battle_id, int is_success, int point, int gold, int food, long[] user_ship_id, float[] atk_pos_x, float[] atk_pos_y, int item_num, int sp_item_num )
	{
		// With no common URL no request is sent, so connect_ok stays false for the wait that
		// follows.
		if ( NetworkContext.commonURL == string.Empty )
		{
			return;
		}

		// Only the first enemy ship and its first hero are reported, each wrapped in a one-element
		// array.
		SvShipAllData enemyShip = enemy_ship_data[0];
		SvUserHeroData enemyHero = enemyShip.soldiers[0].hero;

		m_Connector.Request( GameEndQuestBattleRequest.Create(
						 quest_battle_id, is_success, point, gold, food,
                         m_Connector.GetUnderScoreString( user_ship_id ), m_Connector.GetUnderScoreString( atk_pos_x ), m_Connector.GetUnderScoreString( atk_pos_y ),
                         m_Connector.GetUnderScoreString( new long[] { enemyShip.ship_id } ), m_Connector.GetUnderScoreString( new int[] { enemyShip.level } ),
                         m_Connector.GetUnderScoreString( new int[] { enemyHero.hero_id } ), m_Connector.GetUnderScoreString( new int[] { enemyHero.level } ),
                         item_num, sp_item_num, 0,
                         string.Empty, string.Empty, string.Empty
               ),
				CallbackEndQuestBattle,
				false );
	}
	private static void CallbackEndQuestBattle( bool success, ServerWebResponse response )
	{
		if ( success )
		{
			connect_ok = true;
		}
	}

	private void RequestUserData()
	{
		m_Connector.Request( GameGetUserDataRequest.Create(), CallbackUserData );
	}
	private void CallbackUserData( bool success, ServerWebResponse response )
	{
		if ( success )
		{
			GameGetUserDataResponse ret = (response as GameGetUserDataResponse);
			// Replaces the local user data and server time, so CheckLevelUp reads the post-battle
			// state.
			UserDataManager.SetUserData( ret.user_data );
			TimeManager.ServerTime = ret.server_time;
			connect_ok = true;
		}
	}

	private void CheckLevelUp()
	{
		//残っている１つのshipを取得
		SvShipAllData[] ships = new SvShipAllData[1];
		foreach ( var item in UserDataManager.Ships.Values )
		{
			ships[0] = item;
			break;
		}

		// 80番のhero_id はもう使われない。データは1で入っている
		SvUserHeroData hero = ships[0].soldiers[0].hero;

		// Fails when experience did not rise, e.g. 120 before and 120 after; a higher value lets
		// the test reach Pass.
		if ( user_hero_data_exp >= hero.exp )
		{
			IntegrationTest.Fail( gameObject );
		}
	}
}
