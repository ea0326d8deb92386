/*
 * Sets up and starts a test battle from ship lists set on this component. init_test waits for
 * TestNetWorkAccessor to report ready, turns the player and enemy lists into ship records with
 * createSvShipAllData, wraps each side with createBtlStartPlayerData, stores the result in
 * GameWork.s_btl_start_data, then changes to the battle scene and clicks battle start. DeadLines
 * works on a running battle: it kills every live ship on the lines listed in dead_lines by reading
 * each side's ShipManager.
 */
using System.Collections;
using LinqWrapper;
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShipManagerTestUtil : MonoBehaviour
{
	/// <summary>
	/// Player ship lists, set in the Unity inspector; each entry becomes one ship record, so the
	/// three lengths added together give the number of player ships.
	/// </summary>
	public FrontLineShip[] pl_front_line_ships;
	public MiddleLineShip[] pl_middle_line_ships;
	public BackLineShip[] pl_back_line_ships;

	/// <summary>
	/// Enemy lists, read only when createSvShipAllData gets a side other than PLAYER.
	/// </summary>
	public FrontLineShip[] en_front_line_ships;
	public MiddleLineShip[] en_middle_line_ships;
	public BackLineShip[] en_back_line_ships;

	/// <summary>
	/// One inspector entry: the type's enum value is cast to int and becomes the record's ship_id,
	/// and level becomes its ship level. The two classes below work the same way for the other
	/// lines.
	/// </summary>
	[Serializable]
	public class FrontLineShip
	{
		public FrontShip type;
		public int level;
	}

	[Serializable]
	public class MiddleLineShip
	{
		public MiddleShip type;
		public int level;
	}

	[Serializable]
	public class BackLineShip
	{
		public BackShip type;
		public int level;
	}

	/// <summary>
	/// Names one line of one side to wipe out. player_type is cast to int and used as an index into
	/// BtlMain's m_player array, so its numeric value must match that array's order.
	/// </summary>
	[Serializable]
	protected class DeadLineData
	{
		public PLAYER_TYPE player_type;
		public BTL_SORTIE_LINE_TYPE line_type;
	}

	/// <summary>
	/// Serialized even though it is not public, so it can be set in the inspector; DeadLines
	/// handles its entries in array order.
	/// </summary>
	[SerializeField]
	protected DeadLineData[] dead_lines;

	/// <summary>
	/// These enum values are passed on as ship_id. No entry is skipped for NONE, so a NONE entry
	/// still produces a record with ship_id 0.
	/// </summary>
	public enum BackShip
	{
		NONE = 0,
		SHIP_MOTHER_BASIC_000 = 10010000,
		SHIP_MOTHER_BASIC_001 = 10010001,
		SHIP_MOTHER_BASIC_002TUTORIAL = 10010002,
		SHIP_RESOURCE_GOLD_000 = 40010000,
	}

	public enum FrontShip
	{
		NONE = 0,
		SHIP_TRANS_BASIC_100 = 20010000,
		SHIP_TRANS_BASIC_101 = 20010001,
		SHIP_TRANS_BASIC_200 = 20020000,
		SHIP_TRANS_BASIC_300 = 20030000,
		SHIP_TRANS_BASIC_400 = 20040000,
		SHIP_TRANS_BASIC_500 = 20050000,
		SHIP_TRANS_BASIC_600 = 20060000,
		SHIP_TRANS_SUPPORT_900 = 20090000,
	}

	public enum MiddleShip
	{
		NONE = 0,
		SHIP_ARMED_BASIC_100 = 30010000,
		SHIP_ARMED_BASIC_200 = 30020000,
		SHIP_ARMED_BASIC_300 = 30030000,
		SHIP_ARMED_BASIC_400 = 30040000,
		SHIP_ARMED_SUPPORT_100 = 30050000,
		SHIP_ARMED_SUPPORT_200 = 30060000,
		SHIP_ARMED_BASIC_500 = 30080000,
	}

	/// <summary>
	/// This is a coroutine and only runs through StartCoroutine. It checks the static ReadyToTest
	/// every 0.2 seconds and never times out, then waits 3 more seconds before building data.
	/// </summary>
	protected IEnumerator init_test()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3f);

		SvShipAllData[] sv_ship_all_data_pl = createSvShipAllData(PlayerSide.PLAYER);
		SvShipAllData[] sv_ship_all_data_en = createSvShipAllData(PlayerSide.ENEMY);
        
		BtlStartData btl_start_data = new BtlStartData();
		// Slot 0 holds the player and slot 1 the enemy, the same order as PlayerSide's PLAYER (0)
		// and ENEMY (1).
		btl_start_data.player_data = new BtlStartPlayerData[2];
		btl_start_data.player_data[0] = createBtlStartPlayerData(PlayerSide.PLAYER, sv_ship_all_data_pl);
		btl_start_data.player_data[1] = createBtlStartPlayerData(PlayerSide.ENEMY, sv_ship_all_data_en);
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.star_ship_idx = 0;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";
		// The start data is stored in this static field before the scene change below; it is the
		// only place where this method passes the setup on.
		GameWork.s_btl_start_data = btl_start_data;

		// キャンペーンの読み込み
		CampaignTypeDef[] campaign_filter = new CampaignTypeDef[]
		{
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE,
		};

		CampaignUtil.StartBattle(campaign_filter, false);

		SceneManager.ChangeScene("battle", SceneManager.Type.Object);

		// This fixed 5 second wait is the only delay before the start click is simulated; nothing
		// here checks whether the scene has finished loading.
		yield return new WaitForSeconds(5f);

		ButtonClickUtil.OnClickBattleStart();
	}

	/// <summary>
	/// Builds one side's start data. The player starts at the origin and the enemy at
	/// BtlDef.PvP_ENEMY_INIT_POS. Ships keep the input order, so with createSvShipAllData's order
	/// the back line comes first and active_ship_idx 0 points at slot 0. Each ship is named after
	/// its index, so the third ship is SHIP2, and every ship gets speed 15 and curve 0.
	/// </summary>
	protected BtlStartPlayerData createBtlStartPlayerData(PlayerSide player_side, SvShipAllData[] sv_ship_all_data)
	{
		BtlStartPlayerData player_data = new BtlStartPlayerData();

		if (player_side == PlayerSide.PLAYER)
		{
			player_data.init_pos = Vector3.zero;
		}
		else
		{
			player_data.init_pos = BtlDef.PvP_ENEMY_INIT_POS;
		}

		player_data.active_ship_idx = 0;
		player_data.ship_data = new BtlStartShipData[sv_ship_all_data.Length];

		for (int i = 0; i < sv_ship_all_data.Length; i++)
		{
			SvShipAllData sv_ship_data = sv_ship_all_data[i];
			BtlStartShipData start_ship_data = new BtlStartShipData();
			start_ship_data.btl_ship_id = sv_ship_data.ship_id;
			start_ship_data.name = "SHIP" + i;
			start_ship_data.ship_all_data = sv_ship_data;
			start_ship_data.speed = 15f;
			start_ship_data.curve = 0f;

			player_data.ship_data[i] = start_ship_data;
		}

		return player_data;
	}

	/// <summary>
	/// Calls DeadLine for each entry when the array has any. DeadLine reads live state through
	/// BtlMain.GetBtlMain, so the battle must already exist when this is called.
	/// </summary>
	protected void DeadLines()
	{
		if (Linq.Any<DeadLineData>(dead_lines))
		{
			foreach (DeadLineData dead_line in dead_lines)
			{
				DeadLine(dead_line);
			}
		}
	}

	private void DeadLine(DeadLineData dead_line)
	{
		var m_ship_manager = BtlMain.GetBtlMain().m_player[(int)dead_line.player_type].m_ship_manager;
		// The ShipManager member is found by the string m_line_data through TestUtil.GetValue. The
		// compiler does not check that string, so renaming the member only fails at run time, and
		// the cast throws InvalidCastException if the value is not a List of ShipLineData.
		List<ShipManager.ShipLineData> line_data = (List<ShipManager.ShipLineData>)( TestUtil.GetValue<ShipManager>(m_ship_manager, "m_line_data") );
        
		foreach (ShipManager.ShipLineData line in line_data)
		{
			if (line.m_line_type == dead_line.line_type)
			{
				foreach (Ship ship in line.m_ship)
				{
					// Only live ships are killed, so running the same entry again leaves ships
					// that are already dead untouched.
					if (ship.IsLive())
					{
						ship.DebugDead();
					}
				}
			}
		}
	}

	/// <summary>
	/// The array size is the sum of the chosen side's three list lengths. Records are written back
	/// line first, then front, then middle, with sortie_index 0, 1 and 2. For example, 1 back, 2
	/// front and 1 middle ship give 4 slots: slot 0 back, slots 1 and 2 front, slot 3 middle. Any
	/// side other than PLAYER, including MAX, uses the enemy lists.
	/// </summary>
	protected SvShipAllData[] createSvShipAllData(PlayerSide player)
	{
		SvShipAllData[] ret;
		int i;
		if (player == PlayerSide.PLAYER)
		{
			ret = new SvShipAllData[pl_front_line_ships.Length + pl_middle_line_ships.Length + pl_back_line_ships.Length];
			i = 0;

			foreach (BackLineShip back_line in pl_back_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 0;
				ret[i].level = back_line.level;
				ret[i].ship_id = (int)back_line.type;
				// Every record gets one soldier team with a level 1 hero and an empty crew list,
				// plus one ship object at index 0. Between the loops only the ids, the object
				// level and atk differ.
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201441;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				ret[i].objdata[0].level = 1;
				ret[i].objdata[0].obj_id = 25;
				ret[i].objdata[0].hp = 100;
				ret[i].objdata[0].atk = 0;

				i++;
			}

			foreach (FrontLineShip front_line in pl_front_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 1;
				ret[i].level = front_line.level;
				ret[i].ship_id = (int)front_line.type;
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201500;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				ret[i].objdata[0].level = 1;
				ret[i].objdata[0].obj_id = 106;
				ret[i].objdata[0].hp = 100;
				ret[i].objdata[0].atk = 0;

				i++;
			}

			foreach (MiddleLineShip middle_line in pl_middle_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 2;
				ret[i].level = middle_line.level;
				ret[i].ship_id = (int)middle_line.type;
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201532;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				ret[i].objdata[0].level = 1;
				ret[i].objdata[0].obj_id = 1;
				ret[i].objdata[0].hp = 100;
				// Player middle line objects are the only ones given atk 100; every other
				// generated object has atk 0.
				ret[i].objdata[0].atk = 100;

				i++;
			}
		}
		else
		{
			ret = new SvShipAllData[en_front_line_ships.Length + en_middle_line_ships.Length + en_back_line_ships.Length];
			i = 0;

			foreach (BackLineShip back_line in en_back_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 0;
				ret[i].level = back_line.level;
				ret[i].ship_id = (int)back_line.type;
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201191;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				// Enemy objects use object level 3, while player objects use level 1.
				ret[i].objdata[0].level = 3;
				ret[i].objdata[0].obj_id = 25;
				ret[i].objdata[0].hp = 100;
				ret[i].objdata[0].atk = 0;

				i++;
			}

			foreach (FrontLineShip front_line in en_front_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 1;
				ret[i].level = front_line.level;
				ret[i].ship_id = (int)front_line.type;
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201191;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				ret[i].objdata[0].level = 3;
				ret[i].objdata[0].obj_id = 25;
				ret[i].objdata[0].hp = 100;
				ret[i].objdata[0].atk = 0;
				i++;
			}

			foreach (MiddleLineShip middle_line in en_middle_line_ships)
			{
				ret[i] = new SvShipAllData();
				ret[i].sortie_index = 2;
				ret[i].level = middle_line.level;
				ret[i].ship_id = (int)middle_line.type;
				ret[i].soldiers = new SvSoldierTeamObj[1];
				ret[i].soldiers[0] = new SvSoldierTeamObj();
				ret[i].soldiers[0].hero = new SvUserHeroData();
				ret[i].soldiers[0].hero.hero_id = 10201191;
				ret[i].soldiers[0].hero.level = 1;
				ret[i].soldiers[0].crew_list = new SvUserCrewData[0];
				ret[i].objdata = new SvShipObjectOne[1];
				ret[i].objdata[0] = new SvShipObjectOne();
				ret[i].objdata[0].index = 0;
				ret[i].objdata[0].level = 3;
				ret[i].objdata[0].obj_id = 25;
				ret[i].objdata[0].hp = 100;
				ret[i].objdata[0].atk = 0;
				i++;
			}
		}

		return ret;
	}

	/// <summary>
	/// Selects which lists createSvShipAllData reads and which start position
	/// createBtlStartPlayerData uses. PLAYER and ENEMY also match the slot order in
	/// btl_start_data.player_data.
	/// </summary>
	public enum PlayerSide
	{
		PLAYER,
		ENEMY,
		MAX,
	}
}
