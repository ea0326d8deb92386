/*
 * Prepares and launches battles from static state. Each entry point reads the player's fleet from
 * GameWork.s_btl_start_data.player_data[0] and sends a start or ready request through one shared
 * connector. The matching callback fills the opponent into player_data[1] and sets the battle
 * settings. Quest and expedition starts switch to the battle scene as soon as they succeed. PvP
 * and revenge ready requests parse the opponent and then open the sortie selection screen, with
 * StartBattle as its continuation. StartPvPBattle sends its own start request and, on success,
 * runs the delegate it stored and records the battle id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BtlStart
{

	/// <summary>
	/// Overwritten on every StartPvPBattle call and never reset to null here;
	/// CallbackStartPvPBattle runs it only when the request succeeds.
	/// </summary>
	static System.Action m_pvp_start_delegate = null;
	/// <summary>
	/// Sent as the count argument of the ready request; GetPvPOpponent resets it to 0 and nothing
	/// in this class increments it.
	/// </summary>
	public static int m_pvp_ready_count = 0;

	#region Connect

	/// <summary>
	/// One connector serves every request below, so IsConnecting and Abort act on whichever request
	/// is in flight.
	/// </summary>
	static ConnectBase m_Connector = new ConnectBase();

	#region Connecting

	public static bool IsConnecting()
	{
		// Returns the connector's flag unchanged; the conditional maps false to false and true to
		// true.
		return false == m_Connector.IsConnecting ? false : true;
	}

	public static void Abort()
	{
		// Abort is forwarded only while a request is in flight; otherwise the call does nothing.
		if (m_Connector.IsConnecting == false) return;

		m_Connector.Abort();
	}

	#endregion

	/// <summary>
	/// PVP相手情報を取得
	/// </summary>
	public static void GetPvPOpponent(bool is_rts)
	{
		//リーダー情報はRTSの初回通信から取得しているので、ここではやらない
		if (is_rts)
		{
			return;
		}

		// The ready count restarts at 0 for every non-RTS lookup, and the first argument 0 is the
		// slot SetupRevengeBattle fills with a log id.
		m_pvp_ready_count = 0;
		m_Connector.Request
		(
			GameReadyPvPBattleRequest.Create(0, m_pvp_ready_count),
			CallbackReadyPvPBattle, false
		);
	}

	/// <summary>
	/// PVPバトルを開始
	/// </summary>
	public static void StartPvPBattle(int pvp_user, System.Action del)
	{
		// Stored before the request so the callback can run it once the server answers.
		m_pvp_start_delegate = del;
		long[] user_ship_id = null;
		int[] sortie_index = null;
		int helper_id = 0;
		
		// Precondition: GameWork.s_btl_start_data must already hold player_data[0] with its
		// ship_data, or this throws.
		SetPlayerOrder(out user_ship_id, out sortie_index, out helper_id);
		CampaignTypeDef[] campaign_type_defs = new CampaignTypeDef[] {
			CampaignTypeDef.QUEST_PVP_DECO_POINT_RATE,
		};
		List<SvCampaignData> list = CampaignUtil.StartBattle(campaign_type_defs, true); //開始クエストのみ入れる

		// Only the ids of the returned campaigns are sent; an empty list gives an empty array.
		int[] campaign_ids = new int[list.Count];
		for (int i = 0; i < list.Count; ++i ) 
		{
			campaign_ids[i] = list[i].campaign_id;
		}

		// Ship keys and sortie indexes are sent in ship_data order, so position i in both strings
		// refers to the same ship.
		m_Connector.Request
		(
			GameStartPvPBattleRequest.Create(
				0, //pvp_userが０ならデータベースにストックしたCPUデータを使う
				m_Connector.GetUnderScoreString<long>(user_ship_id),
				m_Connector.GetUnderScoreString<int>(sortie_index),
				helper_id,
				campaign_ids
			),
			CallbackStartPvPBattle, false
		);		
	}

	#endregion

	/// <summary>
	/// クエストバトルを開始
	/// </summary>
	public static void StartQuestBattle(int quest_id)
	{
		// Runs before the request so is_player_atk is already set when the callback starts the
		// battle; s_btl_start_data must exist.
		SetPlayerAtkSide(quest_id);

		long[] user_ship_id = null;
		int[] sortie_index = null;
		int helper_id = 0;
		
		SetPlayerOrder(out user_ship_id, out sortie_index, out helper_id);

		CampaignTypeDef[] campaign_type_defs = new CampaignTypeDef[] {
			CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
			CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
			CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
			CampaignTypeDef.QUEST_ITEM_DROP_RATE,
			CampaignTypeDef.QUEST_CREW_DROP_RATE,
		};
		List<SvCampaignData> list = CampaignUtil.StartBattle(campaign_type_defs, false); //開始クエストのみ入れる

		int[] campaign_ids = new int[list.Count];
		for (int i = 0; i < list.Count; ++i ) 
		{
			campaign_ids[i] = list[i].campaign_id;
		}
		
		// The quest's master type picks both the request and its callback: EXPEDITION goes to
		// CallbackStartExpeditionBattle, any other type to CallbackStartQuestBattle.
		if ( QuestUtil.GetBaseQuestByID( quest_id ).type == (int)QUEST_TYPE.EXPEDITION )
		{
			m_Connector.Request
			(
				GameStartExpeditionBattleRequest.Create(
					quest_id,
					m_Connector.GetUnderScoreString<long>(user_ship_id),
					m_Connector.GetUnderScoreString<int>(sortie_index),
					helper_id, campaign_ids
				),
				CallbackStartExpeditionBattle, false
			);
		}
		else
		{
			m_Connector.Request
			(
				GameStartQuestBattleRequest.Create(
					quest_id,
					m_Connector.GetUnderScoreString<long>(user_ship_id),
					m_Connector.GetUnderScoreString<int>(sortie_index),
					helper_id, campaign_ids
				),
				CallbackStartQuestBattle, false
			);
		}
	}

	/// <summary>
	/// 仇討ち相手の情報をセットして仇討戦の準備を通信
	/// </summary>
	public static void SetupRevengeBattle(long log_id, int user_id, string name)
	{
		// Written before the request, so these values stay set even if the ready request fails.
		GameWork.s_map_start_data.m_is_pvp_user_id = user_id;
		GameWork.s_map_start_data.m_revenge_battle_id = log_id;
		if ( GameWork.s_btl_start_data == null ){ GameWork.s_btl_start_data = new BtlStartData(); }

		// Both flags are set here up front; CallbackReadyPvPBattleRevenge only sets
		// m_is_pvp_battle again and never touches m_is_revenge_battle.
		GameWork.s_map_start_data.m_is_pvp_battle = true;
		GameWork.s_map_start_data.m_is_revenge_battle = true;
		
		// The log id takes the place of the 0 that GetPvPOpponent sends, and the count is fixed at
		// 0.
		m_Connector.Request
		(
			GameReadyPvPBattleRequest.Create(
				log_id,
				0
			),
			CallbackReadyPvPBattleRevenge, false
		);
	}

	#region Menu

	/// <summary>
	/// 船選択画面
	/// </summary>
	/// <param name="max_sortie">出撃可能の最大値</param>
	public static void SortieSelect(
		int max_sortie,
		System.Action del
	){
		// Builds the selection screen at run time: a new GameObject is handed to SceneManager and
		// given a SortieSelect component, which gets the continuation and the sortie cap.
		GameObject obj = new GameObject("SortieSelect");
		SceneManager.AddChild(obj);
		
		SortieSelect script = obj.AddComponent<SortieSelect>();
		script.SetDelegate(del);
		script.SetMax(max_sortie);
	}

	#endregion

	#region Callback

	/// <summary>
	/// Builds one side's start data with one BtlStartShipData per server ship, in array order;
	/// ships must not be null, and an empty array gives an empty fleet. For example, three ships
	/// become SHIP0, SHIP1 and SHIP2, each keeping its SvShipAllData and taking its ship_id as
	/// btl_ship_id.
	/// </summary>
	public static void SetPlayerData( out BtlStartPlayerData bspd, SvShipAllData[] ships, string pl_name, Vector3 init_pos, float init_dir, SvFriendProfileData helper_data = null ){
		bspd = new BtlStartPlayerData();
		bspd.init_pos = init_pos;
		bspd.init_dir = init_dir;
		bspd.name = pl_name;
		bspd.helper_data = helper_data;
		bspd.ship_data = new BtlStartShipData[ships.Length];
		for( int i = 0 ; i < ships.Length ; i++ ){
			SvShipAllData ship = ships[i];
			BtlStartShipData bssd = new BtlStartShipData();
			bssd.name = "SHIP"+i;
			bssd.ship_all_data = ship;
			bssd.btl_ship_id = ship.ship_id;
			bspd.ship_data[i] = bssd;
		}
	}

	/// <summary>
	/// This parameterless form matches System.Action, so it can be handed to SortieSelect; it
	/// always asks for a stacked scene change.
	/// </summary>
	static void StartBattle()
	{
		StartBattle(true);
	}

	/// <summary>
	/// Sets the return flag and clears Title's start data in every case, but during a tutorial it
	/// neither resets the continue data nor changes the scene.
	/// </summary>
	static void StartBattle(bool stack)
	{
		GameWork.s_map_start_data.m_is_battle_return = true;
		Title.s_btl_start_data = null;

		if( false == TutorialManager.IsTutorial )
		{
			GameWork.s_btl_start_data.continue_data = null;
			GameWork.s_btl_start_data.continue_count = 0;

			// When a sim scene exists the change goes through SimMain, otherwise through
			// SceneManager, with the same arguments either way.
			if (SimMain.GetSimMain() != null) {
				SimMain.ChangeSceneFromSim(
					"battle",
					SceneManager.Type.Object, false, stack, true, true, true, true
				);
			} else {
				SceneManager.ChangeScene(
					"battle",
					SceneManager.Type.Object, false, stack, true, true, true, true
				);
			}
		}
	}

	/// <summary>
	/// Adds the friend's hero to the first MOTHER-type ship of player 0 by growing that ship's
	/// soldiers array by one; with no such ship nothing changes.
	/// </summary>
	static void SetFriendHero( SvSoldierTeamObj friend_hero ){
		//フレンドのヒーローがいないなら処理しない
		if ( friend_hero == null || friend_hero.hero == null || friend_hero.hero.hero_id == 0 ) { return; }
		BtlStartShipData[] ship_data = GameWork.s_btl_start_data.player_data[0].ship_data;
		foreach ( BtlStartShipData ship in ship_data )
		{
			if ( ship.btl_ship_type != BTL_SHIP_TYPE.MOTHER ) { continue; } //通常船以外なら無視する

			// Example: a ship with 4 soldiers gets a 5-slot array, with slots 0 to 3 copied and
			// slot 4 holding the friend hero.
			SvSoldierTeamObj[] soldiers = new SvSoldierTeamObj[ship.ship_all_data.soldiers.Length +1]; //フレンドのヒーローの分を一つ追加
			//ここから、今いるクルーの数だけ足してあげている
			for ( int i = 0; i < ship.ship_all_data.soldiers.Length; i++ )
			{
				soldiers[i] = ship.ship_all_data.soldiers[i];
			}
			soldiers[soldiers.Length -1] = friend_hero; //最後にフレンドのヒーロー設定
			ship.ship_all_data.soldiers = soldiers;
			break; //最初の一隻にのみ乗せる
		}
	}

	/// <summary>
	/// Flattens player 0's fleet into the parallel arrays that the start requests send; helper_id
	/// is the helper's user_id, or 0 when there is no helper.
	/// </summary>
	public static void SetPlayerOrder( out long[] user_ship_id, out int[] sortie_index, out int helper_id )
	{
		BtlStartPlayerData  player_data = GameWork.s_btl_start_data.player_data[0];
		
		helper_id = player_data.helper_data!=null ? player_data.helper_data.user_id : 0;
		
		BtlStartShipData[] s_data = player_data.ship_data;
		
		user_ship_id = new long[s_data.Length];

		sortie_index = new int[s_data.Length];
		
		for( int i=0; i<s_data.Length; i++){
			user_ship_id[i] =  s_data[i].ship_all_data.key; 
			sortie_index[i] =  s_data[i].ship_all_data.sortie_index; 
		}
	}

	/// <summary>
	/// PvP flows use this fixed background and music, while quest flows take theirs from the quest
	/// master.
	/// </summary>
	static void SetDefaultBattleBG()
	{
		GameWork.s_btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		GameWork.s_btl_start_data.bgm_name = "RTS_02";
	}

	static void SetPlayerAtkSide(int quest_id)
	{
		// The player attacks only when the quest's enemy_attack is below 1: 0 gives true, 1 or
		// more gives false.
		GameWork.s_btl_start_data.is_player_atk = 1 > QuestUtil.GetBaseQuestByID(quest_id).enemy_attack ;
	}

	/// <summary>
	/// スタート クエスト バトル コールバック
	/// </summary>
	static void CallbackStartQuestBattle(bool success, ServerWebResponse response)
	{
		// On failure nothing is set and the scene does not change.
		if (success)
		{
			GameStartQuestBattleResponse result = response as GameStartQuestBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = result.quest_battle_id;
			GameWork.s_map_start_data.m_is_pvp_battle = false; //クエストです
			GameWork.s_map_start_data.m_is_revenge_battle = false; //通常バトル

			if( result.enemy_ships != null ){
				// The server's x and y become world x and z, with height 0.
				Vector3 init_pos = new Vector3(result.enemy_pos_x, 0, result.enemy_pos_y);
				String player_name = QuestUtil.GetLastBaseQuest().name_text;
				// The opponent always goes into slot 1. Without enemy ships, slot 1 keeps whatever
				// it already held.
				SetPlayerData( out GameWork.s_btl_start_data.player_data[1], result.enemy_ships, player_name, init_pos, result.enemy_dir );
			}else{
				//ここにきたということは、出撃クエストを選んで敵が選ばれていないのでエラーだもね
			}

			SetFriendHero( result.friend_hero );

			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.quest_battle_response = result;
			// Passes false, so this scene change is not stacked, and quest_battle_response stays
			// set for the battle scene.
			StartBattle(false);
		}
	}

	static void CallbackStartExpeditionBattle(bool success, ServerWebResponse response)
	{
		if ( success )
		{
			GameStartExpeditionBattleResponse result = response as GameStartExpeditionBattleResponse;
			GameWork.s_map_start_data.m_quest_battle_id = result.quest_battle_id;
			GameWork.s_map_start_data.m_is_pvp_battle = false; //クエストです
			GameWork.s_map_start_data.m_is_revenge_battle = false; //通常バトル
			if( result.enemy_ships != null ){
				String player_name = QuestUtil.GetLastBaseQuest().name_text;
				// Unlike quest battles, expedition enemies use the fixed PvP start position and
				// direction instead of coordinates from the response.
				SetPlayerData( out GameWork.s_btl_start_data.player_data[1], result.enemy_ships, player_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR );
			}else{
				//ここにきたということは、出撃クエストを選んで敵が選ばれていないのでエラーだもね
			}
			
			SetFriendHero( result.friend_hero );
			
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.QUEST;
			GameWork.s_btl_start_data.bg_model = QuestUtil.GetLastBaseQuest().bg_model;
			GameWork.s_btl_start_data.bgm_name = QuestUtil.GetLastBaseQuest().bgm_name;
			GameWork.s_btl_start_data.time_limit = QuestUtil.GetLastBaseQuest().time_limit;
			GameWork.s_btl_start_data.quest_battle_response = null;  //依頼にはマイルーム復帰が無いので、チャレンジしてもらう必要がある
			StartBattle();
		}
	}

	/// <summary>
	/// Shared opponent parsing for the normal, revenge and RTS ready callbacks. It returns false
	/// and leaves all start data untouched when the opponent has no ships, either null or empty.
	/// Otherwise it creates s_btl_start_data if needed, fills player_data[1] from the re-sorted
	/// ships, and copies the opponent, point, leader and next-cost data.
	/// </summary>
	static bool CallbackReadyPvPBattleSub(ServerWebResponse response)
	{
		GameReadyPvPBattleResponse result = response as GameReadyPvPBattleResponse;

		if (result.opponent_data.ships == null)
		{
			return false; ;
		}

		if (result.opponent_data.ships.Length <= 0)
		{
			return false; ;
		}
		if ( GameWork.s_btl_start_data == null ) { GameWork.s_btl_start_data = new BtlStartData(); }
		//敵情報をセット
		SvOpponentParam opponent = result.opponent_data.param;
		SvShipAllData[] ships = SortOpponentShips(result.opponent_data.ships);

		// The display name is the opponent's user name followed by the localized BTL_LBL_PIRATES
		// text.
		String player_name = opponent.user_name+Localization.Get("BTL_LBL_PIRATES");
		SetPlayerData( out GameWork.s_btl_start_data.player_data[1], ships, player_name, BtlDef.PvP_ENEMY_INIT_POS, BtlDef.PvP_ENEMY_INIT_DIR );

		GameWork.s_btl_start_data.pvp_oponent_param = opponent;
		GameWork.s_map_start_data.m_is_pvp_user_id  = opponent.user_id;

		//pvpポイント情報
		GameWork.s_btl_start_data.pvp_point_data = result.points;

		GameWork.s_btl_start_data.pvp_leader_data = result.leader;

		//メダル情報
		GameWork.s_btl_start_data.next_ready_cost = result.next_ready_req_gold;

		return true;
	}

	static void CallbackReadyPvPBattle(bool success, ServerWebResponse response)
	{
		if(success == false)
		{
			return;
		}
		//対戦相手情報
		bool setted = CallbackReadyPvPBattleSub(response);

		if( setted )
		{
			// Reached only after parsing succeeds; an opponent with no ships skips the flags, the
			// battle settings and the sortie screen.
			GameWork.s_map_start_data.m_is_pvp_battle =  true; //PVPです
			GameWork.s_map_start_data.m_is_revenge_battle =  false; //通常バトル
			
			GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
			// PvP uses a time limit of 0 here, where quests copy their own limit.
			GameWork.s_btl_start_data.time_limit = 0;
			GameWork.s_btl_start_data.quest_battle_response = null;
			GameWork.s_btl_start_data.is_player_atk = true;
			SetDefaultBattleBG();

			// Up to 7 ships may be picked, and confirming runs StartBattle, which makes the
			// stacked change to the battle scene.
			SortieSelect( 7, StartBattle);
		}
	}

	/// <summary>
	/// RTS variant: fills in the opponent data only, ignores whether parsing succeeded, sets no
	/// flags and starts no scene.
	/// </summary>
	public static void CallbackReadyPvPBattleRTS(bool success, ServerWebResponse response)
	{
		if(success == false)
		{
			return;
		}

		//対戦相手情報
		CallbackReadyPvPBattleSub(response);
	}

	/// <summary>
	/// Same as CallbackReadyPvPBattle, except that m_is_revenge_battle keeps the value
	/// SetupRevengeBattle gave it.
	/// </summary>
	static void CallbackReadyPvPBattleRevenge(bool success, ServerWebResponse response)
	{
		if (success)
		{
			//対戦相手情報
			bool setted = CallbackReadyPvPBattleSub(response);

			if( setted )
			{
				GameWork.s_map_start_data.m_is_pvp_battle =  true; //PVPです
				
				GameWork.s_btl_start_data.battle_id = BATTLE_ID.PVP;
				GameWork.s_btl_start_data.time_limit = 0;
				GameWork.s_btl_start_data.quest_battle_response = null;
				GameWork.s_btl_start_data.is_player_atk = true;
				SetDefaultBattleBG();
				
				SortieSelect( 7, StartBattle);
			}
		}
	}

	static void CallbackStartPvPBattle(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// The delegate runs before the response is read, so it sees the start data before the
			// battle id and the friend hero are applied.
			if( m_pvp_start_delegate != null ){
				m_pvp_start_delegate();
			}
			
			GameStartPvPBattleResponse result = response as GameStartPvPBattleResponse;
			// The PvP battle id is stored in the same field that quest battles use.
			GameWork.s_map_start_data.m_quest_battle_id = result.pvp_battle_id;
			GameWork.s_btl_start_data.quest_battle_response = null;  //依頼にはマイルーム復帰が無いので、チャレンジしてもらう必要がある
			SetFriendHero( result.friend_hero );
		}
	}

	/// <summary>
	/// Reorders the opponent's fleet around its mother ship, sorting in place and returning the
	/// same array. Gold and food resource ships are renumbered to follow the mother's sortie index.
	/// If several ships count as mother, the last one found wins; with none, the base is 0.
	/// </summary>
	static SvShipAllData[] SortOpponentShips( SvShipAllData[] opponet_ships )
	{
		//主艦表示に合わせて位置を調整
		int moter_index = 0;
		for( int i = 0; i < opponet_ships.Length; i++ )
		{
			if( ShipUtil.IsMotherShip(opponet_ships[i].ship_id) )
			{
				moter_index = opponet_ships[i].sortie_index;
			}
		}
		
		for( int i = 0; i < opponet_ships.Length; i++ )
		{
			BTL_SHIP_TYPE type = ShipUtil.GetShipType(opponet_ships[i].ship_id);
			switch ( type )
			{
			// Example: a mother at sortie index 3 puts the gold ship at 4 and the food ship at 5,
			// replacing their server indexes.
			case BTL_SHIP_TYPE.RESOURCE_GOLD: opponet_ships[i].sortie_index = moter_index + 1; break;
			case BTL_SHIP_TYPE.RESOURCE_FOOD: opponet_ships[i].sortie_index = moter_index + 2; break;
			}
		}
		
		

		 // Sorts ascending by sortie_index using subtraction; Array.Sort is not stable, so ships
		 // with equal indexes may come out in either order.
		 System.Comparison<SvShipAllData> bay = delegate (SvShipAllData a, SvShipAllData b) {
		        return a.sortie_index - b.sortie_index;
		    };
		    System.Array.Sort<SvShipAllData>(opponet_ships, bay);
		
		return opponet_ships;
	}

	#endregion
}
