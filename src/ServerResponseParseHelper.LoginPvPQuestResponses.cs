/*
 * Fills login, account, present, inbox, PvP, quest, expedition, shop, scout and ship response
 * objects from a string-keyed dictionary, with one static iterator per response type. Each
 * iterator first runs the shared ParseClass_ServerWebResponse step. It then reads the type's own
 * keys in a fixed order with typed helpers that write by ref into fields of target, and yields
 * null after every step so the work can be spread across frames when driven as a Unity coroutine.
 * Because these are iterator methods, nothing runs until the enumerator is first advanced, and
 * target is complete only once MoveNext returns false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Three parse steps and three yields, so a caller needs four MoveNext calls: the first fills
	/// the shared fields, the second account_id, the third account_hash, and the fourth returns
	/// false.
	/// </summary>
	public static IEnumerator ParseClass_CommonAccountTransferResponse( Dictionary<string,object> dictionary, CommonAccountTransferResponse target )
	{
		// A fresh builder is created on every call and passed by ref to each helper of this call
		// only, so two responses parsed at the same time never share a builder.
		StringBuilder xLogBuilder = new StringBuilder();

		// Runs inside the first MoveNext with no yield before it, so the shared response fields
		// are set before any key specific to this type is read.
		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		// Hands control back to the caller; under Unity's coroutine scheduler the next key is read
		// on the following frame, and until then target holds only the fields parsed so far.
		yield return null;

		ParseString( dictionary, "account_id", ref target.account_id, ref xLogBuilder );
		yield return null;

		// The last step, so code that reads account_hash must wait until the enumerator has
		// finished.
		ParseString( dictionary, "account_hash", ref target.account_hash, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads no key beyond the shared ones: one yield means the second MoveNext ends the iteration.
	/// </summary>
	public static IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse( Dictionary<string,object> dictionary, CommonAccountTransferPasswordRegistResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Same shape as ParseClass_GameRegistAccountResponse: the shared fields, then the single
	/// string account_id.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgRegistAccountResponse( Dictionary<string,object> dictionary, DbgDbgRegistAccountResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseString( dictionary, "account_id", ref target.account_id, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Only the shared response fields are parsed; any other key in the dictionary is ignored here.
	/// </summary>
	public static IEnumerator ParseClass_GameConcentToKiyakuResponse( Dictionary<string,object> dictionary, GameConcentToKiyakuResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses seven keys after the shared fields, so eight yields and nine MoveNext calls are
	/// needed before the iteration ends.
	/// </summary>
	public static IEnumerator ParseClass_GameLoginResponse( Dictionary<string,object> dictionary, GameLoginResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		// Each helper must match the C# type of the field it receives, because a ref argument must
		// have exactly the parameter's type: intro_tutorial takes ParseInt while ingame_tutorial
		// takes ParseLong.
		ParseInt( dictionary, "intro_tutorial", ref target.intro_tutorial, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "ingame_tutorial", ref target.ingame_tutorial, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "borrowed_num", ref target.borrowed_num, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "kiyaku_consent", ref target.kiyaku_consent, ref xLogBuilder );
		yield return null;

		// Read with ParseLong, so server_time must be declared as a long on GameLoginResponse.
		ParseLong( dictionary, "server_time", ref target.server_time, ref xLogBuilder );
		yield return null;

		// The struct array comes after all the scalars and before account_id, which is the last
		// field set on a login response.
		ParseStructArray_SvItemData( dictionary, "item_reward_list", ref target.item_reward_list, ref xLogBuilder );
		yield return null;

		ParseString( dictionary, "account_id", ref target.account_id, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameRegistAccountResponse( Dictionary<string,object> dictionary, GameRegistAccountResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseString( dictionary, "account_id", ref target.account_id, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Only the shared fields are parsed, as for ParseClass_GameRegistGoogleUserIdResponse below.
	/// </summary>
	public static IEnumerator ParseClass_GameRegistFbUserIdResponse( Dictionary<string,object> dictionary, GameRegistFbUserIdResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameRegistGoogleUserIdResponse( Dictionary<string,object> dictionary, GameRegistGoogleUserIdResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The same struct type, SvLoginBonus, is read twice: once through the single-struct helper for
	/// received_bonus and once through the array helper for bonus_calendar.
	/// </summary>
	public static IEnumerator ParseClass_GameGetLoginBonusResponse( Dictionary<string,object> dictionary, GameGetLoginBonusResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		// Uses the single-struct helper, so the value under received_bonus is handled as one
		// object and not as a list.
		ParseStruct_SvLoginBonus( dictionary, "received_bonus", ref target.received_bonus, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvLoginBonus( dictionary, "bonus_calendar", ref target.bonus_calendar, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The counterpart of ParseClass_GameSetUserOptionsResponse: only this one reads the option
	/// key.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserOptionsResponse( Dictionary<string,object> dictionary, GameGetUserOptionsResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvOptionData( dictionary, "option", ref target.option, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads no option data back, unlike the get variant above, so target.option is not read from
	/// the dictionary here.
	/// </summary>
	public static IEnumerator ParseClass_GameSetUserOptionsResponse( Dictionary<string,object> dictionary, GameSetUserOptionsResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameDeletePresentResponse( Dictionary<string,object> dictionary, GameDeletePresentResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads presents with the same helper as ParseClass_GameReceivePresentResponse, so both
	/// responses share one list format.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserPresentResponse( Dictionary<string,object> dictionary, GameGetUserPresentResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvPresent( dictionary, "presents", ref target.presents, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameOpenPresentResponse( Dictionary<string,object> dictionary, GameOpenPresentResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads the same presents list as the get call, then one extra integer.
	/// </summary>
	public static IEnumerator ParseClass_GameReceivePresentResponse( Dictionary<string,object> dictionary, GameReceivePresentResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvPresent( dictionary, "presents", ref target.presents, ref xLogBuilder );
		yield return null;

		// Read after the presents list, so is_delete is set only on the third resume.
		ParseInt( dictionary, "is_delete", ref target.is_delete, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The cost, inbox-delete and similar calls below parse only the shared response fields.
	/// </summary>
	public static IEnumerator ParseClass_GameConsumePvPCostResponse( Dictionary<string,object> dictionary, GameConsumePvPCostResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameDeleteMessageInboxResponse( Dictionary<string,object> dictionary, GameDeleteMessageInboxResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Order is items, then result, then levelup; each takes its own yield, so four yields in all.
	/// </summary>
	public static IEnumerator ParseClass_GameEndPvPBattleResponse( Dictionary<string,object> dictionary, GameEndPvPBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvItemData( dictionary, "items", ref target.items, ref xLogBuilder );
		yield return null;

		// result goes through the PvP result helper here, while the quest and treasure box
		// responses read their result key with ParseStruct_SvQuestResultData.
		ParseStruct_SvPvPResultData( dictionary, "result", ref target.result, ref xLogBuilder );
		yield return null;

		ParseStruct_SvLevelupData( dictionary, "levelup", ref target.levelup, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The attack and defence logs use separate array helpers and separate fields, so each list is
	/// parsed on its own frame.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPLogResponse( Dictionary<string,object> dictionary, GameGetPvPLogResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvPvPBattleAttackLog( dictionary, "logs_attack", ref target.logs_attack, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvPvPBattleDefenceLog( dictionary, "logs_defence", ref target.logs_defence, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Shares its first two keys and helpers with ParseClass_GameReadyPvPBattleResponse, so both
	/// fill opponent_data and points the same way.
	/// </summary>
	public static IEnumerator ParseClass_GameGetPvPOpponentResponse( Dictionary<string,object> dictionary, GameGetPvPOpponentResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPBattleData( dictionary, "opponent_data", ref target.opponent_data, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPPointData( dictionary, "points", ref target.points, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameOpenMessageInboxResponse( Dictionary<string,object> dictionary, GameOpenMessageInboxResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameOpenPvPLogResponse( Dictionary<string,object> dictionary, GameOpenPvPLogResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GamePurchaseProductResponse( Dictionary<string,object> dictionary, GamePurchaseProductResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Extends the opponent response with leader and next_ready_req_gold, for five parse steps and
	/// five yields.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyPvPBattleResponse( Dictionary<string,object> dictionary, GameReadyPvPBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPBattleData( dictionary, "opponent_data", ref target.opponent_data, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPPointData( dictionary, "points", ref target.points, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPLeaderData( dictionary, "leader", ref target.leader, ref xLogBuilder );
		yield return null;

		// The last step; a reader of next_ready_req_gold must wait for the fifth yield to pass.
		ParseInt( dictionary, "next_ready_req_gold", ref target.next_ready_req_gold, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameReceiveItemInboxResponse( Dictionary<string,object> dictionary, GameReceiveItemInboxResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads three keys after the shared fields: the long battle id, a single SvSoldierTeamObj
	/// under friend_hero, and opponent_data through the same helper as the ready and opponent
	/// responses.
	/// </summary>
	public static IEnumerator ParseClass_GameStartPvPBattleResponse( Dictionary<string,object> dictionary, GameStartPvPBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "pvp_battle_id", ref target.pvp_battle_id, ref xLogBuilder );
		yield return null;

		// The single-struct helper is used here, while ParseClass_GameGetDefenseUserShipResponse
		// reads soldiers through the array helper of the same type.
		ParseStruct_SvSoldierTeamObj( dictionary, "friend_hero", ref target.friend_hero, ref xLogBuilder );
		yield return null;

		ParseStruct_SvPvPBattleData( dictionary, "opponent_data", ref target.opponent_data, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameAcceptUserQuestResponse( Dictionary<string,object> dictionary, GameAcceptUserQuestResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads only result; the quest-battle variant below also reads levelup.
	/// </summary>
	public static IEnumerator ParseClass_GameEndExpeditionBattleResponse( Dictionary<string,object> dictionary, GameEndExpeditionBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvQuestResultData( dictionary, "result", ref target.result, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Uses the same result helper as the expedition and treasure box responses, with levelup added
	/// as a third step.
	/// </summary>
	public static IEnumerator ParseClass_GameEndQuestBattleResponse( Dictionary<string,object> dictionary, GameEndQuestBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvQuestResultData( dictionary, "result", ref target.result, ref xLogBuilder );
		yield return null;

		ParseStruct_SvLevelupData( dictionary, "levelup", ref target.levelup, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads helper_list with the same array helper used by both ready-battle responses below.
	/// </summary>
	public static IEnumerator ParseClass_GameGetBattleHelperListResponse( Dictionary<string,object> dictionary, GameGetBattleHelperListResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvFriendProfileData( dictionary, "helper_list", ref target.helper_list, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The only integer array in this file; areas is filled by ParseIntArray rather than a struct
	/// helper.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserAreaResponse( Dictionary<string,object> dictionary, GameGetUserAreaResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseIntArray( dictionary, "areas", ref target.areas, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameGetUserQuestResponse( Dictionary<string,object> dictionary, GameGetUserQuestResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvQuestAllData( dictionary, "quests", ref target.quests, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Two integers, continue_num then recovery_num, each on its own resume.
	/// </summary>
	public static IEnumerator ParseClass_GameNotifyBattleRecoveryResponse( Dictionary<string,object> dictionary, GameNotifyBattleRecoveryResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "continue_num", ref target.continue_num, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "recovery_num", ref target.recovery_num, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The hero struct is stored under the key hero_data, while the scout responses read the same
	/// struct type under hero.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenAreaResponse( Dictionary<string,object> dictionary, GameOpenAreaResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvUserHeroData( dictionary, "hero_data", ref target.hero_data, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// One integer after the shared fields, giving two yields in total.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenAwakeningQuestResponse( Dictionary<string,object> dictionary, GameOpenAwakeningQuestResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "quest_id", ref target.quest_id, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads result with the quest result helper, so it matches the end-battle responses in format.
	/// </summary>
	public static IEnumerator ParseClass_GameOpenTreasureBoxResponse( Dictionary<string,object> dictionary, GameOpenTreasureBoxResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvQuestResultData( dictionary, "result", ref target.result, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads enemy_ships, helper_list and save_data in that order; it has no enemy position floats,
	/// unlike the quest-battle ready response.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyExpeditionBattleResponse( Dictionary<string,object> dictionary, GameReadyExpeditionBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "enemy_ships", ref target.enemy_ships, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvFriendProfileData( dictionary, "helper_list", ref target.helper_list, ref xLogBuilder );
		yield return null;

		ParseStruct_SvExpeditionSaveData( dictionary, "save_data", ref target.save_data, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Between the ship list and the helper list it reads three floats: x, y and direction of the
	/// enemy.
	/// </summary>
	public static IEnumerator ParseClass_GameReadyQuestBattleResponse( Dictionary<string,object> dictionary, GameReadyQuestBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "enemy_ships", ref target.enemy_ships, ref xLogBuilder );
		yield return null;

		// Each float has its own step, so after the third resume enemy_pos_x is set but
		// enemy_pos_y is not yet.
		ParseFloat( dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref xLogBuilder );
		yield return null;

		ParseFloat( dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref xLogBuilder );
		yield return null;

		ParseFloat( dictionary, "enemy_dir", ref target.enemy_dir, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvFriendProfileData( dictionary, "helper_list", ref target.helper_list, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses the shared fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameResetUserExpeditionResponse( Dictionary<string,object> dictionary, GameResetUserExpeditionResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses four things: the long quest_battle_id, enemy_ships, and a single friend_hero, with
	/// three keys after the shared fields and four yields.
	/// </summary>
	public static IEnumerator ParseClass_GameStartExpeditionBattleResponse( Dictionary<string,object> dictionary, GameStartExpeditionBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "quest_battle_id", ref target.quest_battle_id, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "enemy_ships", ref target.enemy_ships, ref xLogBuilder );
		yield return null;

		ParseStruct_SvSoldierTeamObj( dictionary, "friend_hero", ref target.friend_hero, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The longest parse in this file: eight keys after the shared fields, so nine yields and ten
	/// MoveNext calls before it ends.
	/// </summary>
	public static IEnumerator ParseClass_GameStartQuestBattleResponse( Dictionary<string,object> dictionary, GameStartQuestBattleResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		// The battle id is parsed first, before the larger ship array, so it is available after
		// the second resume.
		ParseLong( dictionary, "quest_battle_id", ref target.quest_battle_id, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "enemy_ships", ref target.enemy_ships, ref xLogBuilder );
		yield return null;

		ParseFloat( dictionary, "enemy_pos_x", ref target.enemy_pos_x, ref xLogBuilder );
		yield return null;

		ParseFloat( dictionary, "enemy_pos_y", ref target.enemy_pos_y, ref xLogBuilder );
		yield return null;

		ParseFloat( dictionary, "enemy_dir", ref target.enemy_dir, ref xLogBuilder );
		yield return null;

		ParseStruct_SvSoldierTeamObj( dictionary, "friend_hero", ref target.friend_hero, ref xLogBuilder );
		yield return null;

		// The victory conditions array is the second-to-last step; sp_ship_num follows it as the
		// final integer.
		ParseStructArray_SvVictoryCondition( dictionary, "victory_conditions", ref target.victory_conditions, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "sp_ship_num", ref target.sp_ship_num, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Key order here is shop_items, premium_items, refresh_unix_time and then is_renewed, so the
	/// refresh time is set late.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserDecorationPointShopLineupResponse( Dictionary<string,object> dictionary, GameGetUserDecorationPointShopLineupResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvUserDecoPointShopItem( dictionary, "shop_items", ref target.shop_items, ref xLogBuilder );
		yield return null;

		// The same premium item array helper is used by the scout lineup response.
		ParseStructArray_SvUserPremiumItemData( dictionary, "premium_items", ref target.premium_items, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "is_renewed", ref target.is_renewed, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Unlike the decoration shop lineup, refresh_unix_time is read first here, right after the
	/// shared fields.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserScoutLineupResponse( Dictionary<string,object> dictionary, GameGetUserScoutLineupResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "refresh_unix_time", ref target.refresh_unix_time, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvUserScoutItemData( dictionary, "scout_items", ref target.scout_items, ref xLogBuilder );
		yield return null;

		// The crew array is read between the scout items and the premium items, each on its own
		// frame.
		ParseStructArray_SvUserCrewData( dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvUserPremiumItemData( dictionary, "premium_items", ref target.premium_items, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "is_renewed", ref target.is_renewed, ref xLogBuilder );
		yield return null;

		// Six keys follow the shared fields; reset_cp is the last and is set only on the seventh
		// resume.
		ParseInt( dictionary, "reset_cp", ref target.reset_cp, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses the shared fields only, with no item data read back.
	/// </summary>
	public static IEnumerator ParseClass_GamePurchaseDecorationPointShopItemResponse( Dictionary<string,object> dictionary, GamePurchaseDecorationPointShopItemResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The key result maps to SvUserPremiumItemData here, while other responses in this file map
	/// result to other struct types, so the helper is chosen per response and not by key.
	/// </summary>
	public static IEnumerator ParseClass_GamePurchasePremiumItemResponse( Dictionary<string,object> dictionary, GamePurchasePremiumItemResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvUserPremiumItemData( dictionary, "result", ref target.result, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads only scout_items, scout_crew_datas and reset_cp; refresh_unix_time, premium_items and
	/// is_renewed are not read from the dictionary here.
	/// </summary>
	public static IEnumerator ParseClass_GameResetUserScoutLineupResponse( Dictionary<string,object> dictionary, GameResetUserScoutLineupResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvUserScoutItemData( dictionary, "scout_items", ref target.scout_items, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvUserCrewData( dictionary, "scout_crew_datas", ref target.scout_crew_datas, ref xLogBuilder );
		yield return null;

		ParseInt( dictionary, "reset_cp", ref target.reset_cp, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Two structs are read: the hero under hero and a single SvItemData under used_item.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUseWantedPosterResponse( Dictionary<string,object> dictionary, GameScoutUseWantedPosterResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvUserHeroData( dictionary, "hero", ref target.hero, ref xLogBuilder );
		yield return null;

		ParseStruct_SvItemData( dictionary, "used_item", ref target.used_item, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// One SvUserCrewData struct under crew, with the same crew type that the lineup responses read
	/// as an array.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserCrewResponse( Dictionary<string,object> dictionary, GameScoutUserCrewResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvUserCrewData( dictionary, "crew", ref target.crew, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Same key and helper as the hero step of the wanted poster response, without the used_item
	/// step.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserHeroResponse( Dictionary<string,object> dictionary, GameScoutUserHeroResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStruct_SvUserHeroData( dictionary, "hero", ref target.hero, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses the shared fields only.
	/// </summary>
	public static IEnumerator ParseClass_GameScoutUserItemResponse( Dictionary<string,object> dictionary, GameScoutUserItemResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Parses the shared fields only.
	/// </summary>
	public static IEnumerator ParseClass_DbgDbgUserShipResponse( Dictionary<string,object> dictionary, DbgDbgUserShipResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Returns one long id under user_ship_id; the ship-object variant below uses user_ship_obj_id.
	/// </summary>
	public static IEnumerator ParseClass_GameBuildUserShipResponse( Dictionary<string,object> dictionary, GameBuildUserShipResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "user_ship_id", ref target.user_ship_id, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// One long after the shared fields, parsed on the second resume.
	/// </summary>
	public static IEnumerator ParseClass_GameBuildUserShipObjResponse( Dictionary<string,object> dictionary, GameBuildUserShipObjResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseLong( dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// The cancel calls for ships and ship objects both parse only the shared fields.
	/// </summary>
	public static IEnumerator ParseClass_GameCancelUserShipResponse( Dictionary<string,object> dictionary, GameCancelUserShipResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	public static IEnumerator ParseClass_GameCancelUserShipObjResponse( Dictionary<string,object> dictionary, GameCancelUserShipObjResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads the ship array and then a soldiers array of SvSoldierTeamObj, for three yields in all.
	/// </summary>
	public static IEnumerator ParseClass_GameGetDefenseUserShipResponse( Dictionary<string,object> dictionary, GameGetDefenseUserShipResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "ships", ref target.ships, ref xLogBuilder );
		yield return null;

		// The array helper is used here, while the battle start responses read this type as a
		// single friend_hero struct.
		ParseStructArray_SvSoldierTeamObj( dictionary, "soldiers", ref target.soldiers, ref xLogBuilder );
		yield return null;

	}

	/// <summary>
	/// Reads the same ships key and helper as the defense response, without the soldiers step.
	/// </summary>
	public static IEnumerator ParseClass_GameGetUserShipResponse( Dictionary<string,object> dictionary, GameGetUserShipResponse target )
	{
		StringBuilder xLogBuilder = new StringBuilder();

		ParseClass_ServerWebResponse( dictionary, target, ref xLogBuilder );
		yield return null;

		ParseStructArray_SvShipAllData( dictionary, "ships", ref target.ships, ref xLogBuilder );
		yield return null;

	}

}
