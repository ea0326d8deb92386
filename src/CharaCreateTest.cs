/*
 * Builds a hero character on a ship inside a test battle setup and passes if loading and setup run
 * through. TestMethod waits for the network, creates the battle main through TestUtil, gives
 * player 0 a ship from CreateTestShip, then loads and sets up CharaHero with player 0 as owner and
 * player 1 as the other side. After five seconds the character object is destroyed and the test
 * passes.
 */
using System.Collections;
using UnityEngine;

public class CharaCreateTest : MonoBehaviour
{
	CharaHero m_chara_hero;
	bool test_finish;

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
		}
	}

	IEnumerator TestMethod()
	{
		// ネットワークをつなぐ
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(2.0f);

		GameObject chara_prefab = Resources.Load<GameObject>("Prefabs/CharaScript");
		GameObject chara_obj = Instantiate(chara_prefab) as GameObject;
		m_chara_hero = chara_obj.AddComponent<CharaHero>() as CharaHero;
		int hero_id = 10100030;
		// テスト用にBtlMainを構築
		TestUtil.CreateTestBtlMain();
		// 乗っている船を作る
		BtlMain.GetBtlMain().m_player[0].m_ship = new Ship[1];
		// The one-element array set just above must exist first, since CreateTestShip also writes
		// the ship into m_ship[0] of the same player.
		BtlMain.GetBtlMain().m_player[0].m_ship[0] = CreateTestShip(0);
		// Load runs before Setup; Setup then places the hero under this transform at the origin
		// with full HP and no item drop.
		m_chara_hero.Load(BtlMain.GetBtlMain().m_player[0], BtlMain.GetBtlMain().m_player[1], hero_id, 0, 0, 0, 0, 0);
		BtlUnitOneData unit_data = new BtlUnitOneData();
		Team team = new Team();

		CharaBaseSetupData setup_data = new CharaBaseSetupData();
		setup_data.ship_pl_idx = 0;
		setup_data.ship_idx = 0;
		setup_data.pos = Vector3.zero;
		setup_data.parent = this.transform;
		setup_data.def_pos = Vector3.zero;
		setup_data.mast_idx = -1;
		setup_data.mast_yard_idx = -1;
		setup_data.node_idx = -1;
		setup_data.team = team;
		setup_data.team_idx = 0;
		setup_data.remain_hp_rate = 1.0f;
		setup_data.unit_data = unit_data;
		setup_data.rot_y = 0.0f;
		setup_data.item_drop = false;
		m_chara_hero.Setup(setup_data);
		yield return new WaitForSeconds(5.0f);

		Destroy(chara_obj);

		IntegrationTest.Pass(gameObject);

		// 作成終了
		test_finish = true;
	}

	/// <summary>
	/// テスト用戦艦の作成
	/// </summary>
	public Ship CreateTestShip(int player_idx)
	{
		// Creates the battle main only when none exists, so this method can also be called outside
		// TestMethod.
		if (BtlMain.GetBtlMain() == null)
		{
			TestUtil.CreateTestBtlMain();
		}
		BtlPlayer player = BtlMain.GetBtlMain().m_player[player_idx];
		Ship ship = CreateMockShip(1, 1, player_idx);

		ship.m_my_player = BtlMain.GetBtlMain().m_player[player_idx];
		// Mathf.Abs(1 - player_idx) gives the other player: 0 maps to 1 and 1 maps to 0.
		ship.m_en_player = BtlMain.GetBtlMain().m_player[Mathf.Abs(1 - player_idx)];
		// All 14 cannon node slots point at the ship's own transform, and LoadCannonManager,
		// already run in CreateMockShip, is invoked again after the field is replaced.
		Transform[] transform_array = new Transform[14];
		for (int i = 0; i < transform_array.Length; ++i)
		{
			transform_array[i] = ship.transform;
		}
		TestUtil.SetValue(ship, "m_cannon_node_trans", transform_array);
		TestUtil.Invoke(ship, "LoadCannonManager", null);
		player.m_ship[0] = ship;
		return ship;
	}

	public Ship CreateMockShip(int ship_id, int level, int player_idx)
	{
		string load_path = "Prefabs/ShipScript";
		GameObject ship_prefab = Resources.Load(load_path) as GameObject;
		GameObject ship_pr = SceneManager.Instantiate(ship_prefab) as GameObject;
		Ship mock_ship = ship_pr.AddComponent(typeof(Ship)) as Ship;
		mock_ship.m_level = 1;
		GridDataManager.LoadGriDataAll();
		// SvShipAllDataを作る
		SvShipAllData ship_data = new SvShipAllData();
		// Takes the first ship record in UserDataManager.Ships if there is one; with no ships, the
		// empty SvShipAllData created above is used. Its ship_id is then overwritten with the
		// requested id.
		foreach (SvShipAllData pair in UserDataManager.Ships.Values)
		{
			ship_data = pair;
			break;
		}
		BtlPlayer player = BtlMain.GetBtlMain().m_player[player_idx];
		BtlPlayer opponent = BtlMain.GetBtlMain().m_player[Mathf.Abs(1 - player_idx)];
		ship_data.ship_id = ship_id;
		// Fields of the ShipBase base are assigned by name through TestUtil; m_level here replaces
		// the 1 set directly above with the level of the chosen ship record.
		TestUtil.SetValue<ShipBase>(mock_ship, "m_my_player", player);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_en_player", opponent);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_ship_id", ship_id);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_pl_idx", player_idx);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_index", 0);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_ship_all_data", ship_data);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_level", ship_data.level);
		TestUtil.SetValue<ShipBase>(mock_ship, "m_ad_type", BtlMain.GetBtlMain().GetPlayerAD(player_idx));
		TestUtil.SetValue<ShipBase>(mock_ship, "m_cl_ship_data", DataTableManager.GetData<ClShipData>(ship_id));
		TestUtil.SetValue<ShipBase>(mock_ship, "m_sv_ship_data", BaseDataManager.GetSvShipData(ship_id));
		// The ship's load steps are invoked by name through TestUtil in this fixed sequence,
		// ending with the rigidbody, collider and move controller additions.
		TestUtil.Invoke(mock_ship, "LoadLevelData");
		TestUtil.Invoke(mock_ship, "LoadModel");
		TestUtil.Invoke(mock_ship, "LoadNode");
		TestUtil.Invoke(mock_ship, "LoadMaterial");
		TestUtil.Invoke(mock_ship, "LoadGrid");
		TestUtil.Invoke(mock_ship, "LoadEffectPlayController");
		TestUtil.Invoke(mock_ship, "LoadTeam");
		TestUtil.Invoke(mock_ship, "LoadBarrack");
		TestUtil.Invoke(mock_ship, "LoadSail");
		TestUtil.Invoke(mock_ship, "LoadShipObject");
		TestUtil.Invoke(mock_ship, "LoadCannonManager");
		TestUtil.Invoke(mock_ship, "AddRigidbody");
		TestUtil.Invoke(mock_ship, "AddShipTapCollider");
		TestUtil.Invoke(mock_ship, "AddShipHitCollider");
		TestUtil.Invoke(mock_ship, "AddShipMoveController");
		return mock_ship;
	}
}
