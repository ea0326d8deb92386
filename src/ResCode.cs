/// <summary>
/// Named integer result codes, with each area placed in its own numeric block. Four-digit codes
/// from 1001 are grouped by hundreds. Five- and six-digit blocks cover users, friends, shops, CP,
/// gacha and rewards, and negative values form a fatal group. Codes are plain constants, so two
/// names in different blocks never compare equal.
/// </summary>
public class ResCode
{
	/// <summary>
	/// The 10000 block covers arguments, CP, gold and stamina shortages and user text; shortages of
	/// food, items and points use 1002 and 1009 to 1011 instead.
	/// </summary>
	public const int ILLEGAL_ARGUMENT = 10000;

	public const int LESS_CP = 10100;

	public const int LESS_GOLD = 10101;

	public const int LESS_STAMINA = 10102;

	public const int INVALID_USER_NAME = 10200;

	public const int ERR_USER_INVALID_COMMENT = 10201;

	/// <summary>
	/// There are two separate friend blocks, 20000 to 20006 here and 17001 to 17009 below, with
	/// different names, so a check must use the block that the value actually comes from.
	/// </summary>
	public const int FRIEND_ALREADY_REGISTED = 20000;

	public const int FRIEND_REQUEST_SELF = 20001;

	public const int FRIEND_OFFER_MAX_OVER = 20002;

	public const int FRIEND_REQUEST_NOT_FOUND = 20003;

	public const int FRIEND_MAX_OVER = 20004;

	public const int FRIEND_TARGET_MAX_OVER = 20005;

	public const int FRIEND_NOT_FOUND = 20006;

	public const int SHOP_CATALOG_NOT_FOUND = 50000;

	public const int SHOP_CATALOG_LIMIT_OVER = 50001;

	public const int SHOP_CATALOG_BUY_LIMIT_OVER = 50002;

	/// <summary>
	/// CP results occupy 50201 to 50208.
	/// </summary>
	public const int CP_ERROR = 50201;

	public const int CP_ADD_BUY = 50202;

	public const int CP_ADD_FREE_IMM = 50203;

	public const int CP_ADD_FREE_REQ = 50204;

	public const int CP_ADD_COVER_REQ = 50205;

	public const int CP_ADD_EXEC = 50206;

	public const int CP_ADD_OVER_LIMIT = 50207;

	public const int CP_ADD_NEED_AGE = 50208;

	/// <summary>
	/// The block from 107000 to 107044 is grouped by its tens digit: 0x for server, 1x for reward,
	/// 2x for PREINST, 3x for CAMP and 4x for INVITE.
	/// </summary>
	public const int ATOM_SERVER_CONNECTION_ERROR = 107000;

	public const int ATOM_SERVER_PARAMETER_NG = 107001;

	public const int ATOM_REWARD_INTERNAL_ERROR = 107010;

	public const int ATOM_REWARD_GIFTBOX_FULL = 107011;

	public const int ATOM_REWARD_PREINST_DOUBLE = 107020;

	public const int ATOM_REWARD_PREINST_NO_REWARD = 107021;

	public const int ATOM_REWARD_CAMP_DOUBLE = 107030;

	public const int ATOM_REWARD_CAMP_NO_REWARD = 107031;

	public const int ATOM_REWARD_CAMP_MAX_REACHED = 107032;

	public const int ATOM_REWARD_INVITE_MYSELF = 107040;

	public const int ATOM_REWARD_INVITE_ALREADY_INVITED = 107041;

	public const int ATOM_REWARD_INVITE_EACH_OTHER = 107042;

	public const int ATOM_REWARD_INVITE_INVITER_NOT_EXIST = 107043;

	public const int ATOM_REWARD_INVITE_MAX = 107044;

	/// <summary>
	/// From 1001 up the hundreds digit gives the area: 10xx general, 11xx quest, 12xx ship, 13xx
	/// ship object, 14xx PvP, 15xx gacha box, 16xx awakening and evolution, 17xx campaign and
	/// premium items.
	/// </summary>
	public const int PARAMETER = 1001;

	public const int LESS_FOOD = 1002;

	public const int BASE_DATA_NOT_EXIST = 1003;

	public const int DATA_NOT_EXIST = 1004;

	public const int DATA_NOT_USERS = 1005;

	public const int EXPIRED = 1006;

	public const int IS_LOCKED = 1007;

	public const int CP_NOT_MATCH_SVCL = 1008;

	public const int LESS_ITEM = 1009;

	public const int LESS_DECORATION_POINT = 1010;

	public const int LESS_FREE_GACHA_POINT = 1011;

	public const int HERO_LIMIT_OVER = 1012;

	public const int CREW_LIMIT_OVER = 1013;

	public const int SELL_NUM_OVER = 1014;

	public const int FORCE_RELOGIN = 1015;

	public const int QUEST_NOT_OPEN = 1101;

	public const int QUEST_ENABLE_LOOP = 1102;

	public const int QUEST_BATTLE_ALREADY_FINISHED = 1103;

	public const int QUEST_NEED_TREASURE_BOX = 1104;

	public const int QUEST_CANNOT_EXPEDITION_RESET = 1105;

	public const int QUEST_CANNOT_EXECUTE = 1106;

	public const int SHARED_QUEST_NOT_OPEN = 1107;

	public const int SHIP_ALREADY_BUILT = 1201;

	public const int SHIP_ALREADY_BUILDING = 1202;

	public const int SHIP_NOT_BUILDING = 1203;

	public const int SHIP_OBJ_ALREADY_BUILT = 1301;

	public const int SHIP_OBJ_ALREADY_BUILDING = 1302;

	public const int SHIP_OBJ_NOT_BUILDING = 1303;

	public const int PVP_BATTLE_ALREADY_FINISHED = 1401;

	public const int PVP_BATTLE_WRONG = 1402;

	public const int PVP_BATTLE_WRONG_GOLD = 1403;

	public const int PVP_BATTLE_WRONG_FOOD = 1404;

	public const int PVP_BATTLE_OPPONENT_INVALID = 1405;

	public const int PVP_BATTLE_REQUIRE_CONSUME_PVP_COST = 1406;

	public const int GACHA_BOX_EMPTY = 1501;

	public const int AWAKENING_LEVEL_ALREADY_MAX = 1601;

	public const int COMMU_DRAMA_PROGRESS_NOT_MATCH = 1602;

	public const int EVOLUTION_NOT_LEVEL_MAX = 1603;

	public const int EVOLUTION_MATERIAL_SAME = 1604;

	public const int EVOLUTION_RARITY_NOT_SAME = 1605;

	public const int EVOLUTION_RARITY_MAX = 1606;

	public const int EVOLUTION_MATERIAL_SHORT = 1607;

	public const int COMBINE_RARITY_NOT_MATCH = 1608;

	public const int CAMPAIGN_EXPIRE = 1701;

	public const int PREMIUM_ITEM_EXPIERD = 1702;

	public const int PREMIUM_ITEM_RESTOCK_NOT_YET = 1703;

	/// <summary>
	/// These are friend codes in the 17000 block, apart from the 20000 block.
	/// </summary>
	public const int FRIEND_MAX = 17001;

	public const int FRIEND_REQUEST_MAX = 17002;

	public const int OPPONENT_FRIEND_MAX = 17003;

	public const int OPPONENT_FRIEND_RECEIVABLE_MAX = 17004;

	public const int ALREADY_FRIEND = 17005;

	public const int CANNOT_FRIEND_ACCEPT = 17006;

	public const int CANNOT_FRIEND_DENY = 17007;

	public const int CANNOT_FIND_FRIEND = 17008;

	public const int CANNOT_REQUEST_MYSELF = 17009;

	/// <summary>
	/// These combine codes sit apart from COMBINE_RARITY_NOT_MATCH at 1608.
	/// </summary>
	public const int COMBINE_SAME_BASE_AND_MATERIAL = 18001;

	public const int COMBINE_LEADER_CAN_NOT_USE_MATERIAL = 18002;

	public const int SCOUT_AUTO_REFRESHABLE = 19001;

	/// <summary>
	/// These are the only negative codes, the fatal group from -201 to -205.
	/// </summary>
	public const int FATAL_GACHA_LOT_FAILED = -201;

	public const int FATAL_INVALID_LIST_MAP = -202;

	public const int FATAL_INVALID_CARD_ARRAY = -203;

	public const int FATAL_INVALID_TYPE = -204;

	public const int FATAL_INVALID_GACHA_ID = -205;

	/// <summary>
	/// Gacha codes from 40000 to 40015 have gaps; the numbers in between have no names.
	/// </summary>
	public const int GACHA_ERROR = 40000;

	public const int GACHA_LESS_CLEAR_TICKET = 40003;

	public const int GACHA_TICKET_ONLY = 40011;

	public const int GACHA_CONTINUOUS_DISCOUNT_FINISH = 40013;

	public const int GACHA_LIMIT_COUNT_OVER = 40014;

	public const int GACHA_FINISH = 40015;

	/// <summary>
	/// Chat at 18xx and leader at 19xx continue the hundreds grouping.
	/// </summary>
	public const int CHAT_AUTH_ERROR = 1801;

	public const int CHAT_GROUPROOM_NOT_EXIST = 1802;

	public const int CHAT_GROUPROOM_CREATE_ALREADY_EXIST = 1803;

	public const int LEADER_CAN_NOT_DELETE = 1901;
}
