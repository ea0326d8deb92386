/*
 * Turns server response data, already decoded into nested Dictionary<string, object> and
 * List<object> values, into typed records for item training, resource tickets, daily missions,
 * friends and gacha packs. Each record type has a private _Core method that reads its fields by
 * fixed key names through shared helpers such as ParseInt, ParseString, ParseLong and ParseFloat.
 * It also has three public entry points that look up one key and hand that value to the core: a
 * single record, a flat array, or a jagged array. Every method writes into its caller's variable
 * through ref. A missing key leaves the target as it was and appends one "convert error" line to
 * the shared StringBuilder. Gacha packs nest the deepest: a pack reads a banner, two states and a
 * lineup list, and each lineup entry reads a hero and an item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	#region convert

	// StructArrayArray_SvItemTrainingData

	public static
	void ParseStructArrayArray_SvItemTrainingData( Dictionary<string, object> dictionary, string stName, ref SvItemTrainingData[][] target, ref StringBuilder stringBuilder )
	{
		// Reads the value under stName as a list of lists of dictionaries and builds a jagged
		// SvItemTrainingData array from it. The fields of each element are filled by
		// ParseStruct_SvItemTrainingData_Core. If the key is absent, target keeps the value the
		// caller passed in and only the error line is written.
		if( dictionary.ContainsKey( stName ) == true )
		{
			// The outer value must be a List<object>. Any other type makes this explicit cast
			// throw InvalidCastException before target is touched.
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			// Allocating here replaces any array the caller held. An empty outer list yields a
			// zero-length array, not null.
			target = new SvItemTrainingData [ objL1.Count ]	[];

			// foreach gives no index, so this counter tracks the position in the outer list. It is
			// advanced once per row at the end of the row.
			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				// Each outer element must itself be a List<object>. If one is not, the cast throws
				// and earlier rows stay filled while later rows remain null.
				List < object > objL2 = ( List < object > )iter;
				// Each row is sized to its own inner list, so rows may differ in length. For
				// example, [[a,b],[c]] gives target.Length 2, target[0].Length 2 and
				// target[1].Length 1. An empty inner list gives a zero-length row.
				target [ objL1Cnt ]	= new SvItemTrainingData [ objL2.Count ];

				// This counter restarts at zero for every row, so indices in each row begin at 0.
				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					// A fresh instance goes into the slot before the core fills it by ref. Fields
					// the core does not set keep the new instance's defaults.
					target [ objL1Cnt ] [ objL2Cnt ] = new SvItemTrainingData();
					// Each inner element must be a Dictionary<string, object>. Field lookups
					// inside the core use this element, not the outer dictionary.
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					// The slot is passed by ref together with the same builder, so field-level
					// messages from the helpers accumulate in the caller's StringBuilder.
					ParseStruct_SvItemTrainingData_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			// This produces lines such as "convert error item_list" for a missing key. The builder
			// is only appended to and never reassigned here.
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads the five ticket fields from one dictionary in fixed order. No call's outcome is
	/// checked here, so every key is attempted even when an earlier one is absent.
	/// </summary>
	private static
	void ParseStruct_SvItemResourceTicketData_Core( Dictionary<string, object> dictionary, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "item_category", ref target.item_category, ref stringBuilder );
		ParseInt( dictionary, "item_id", ref target.item_id, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		ParseString( dictionary, "explanation", ref target.explanation, ref stringBuilder );
		ParseInt( dictionary, "resource_val", ref target.resource_val, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point. It creates and fills a new target only when stName exists.
	/// Otherwise the caller's target is left unchanged and one error line is added.
	/// </summary>
	public static
	void ParseStruct_SvItemResourceTicketData( Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// Creating the record before the core runs means fields read from this dictionary
			// never mix with values left over from the caller's previous target.
			target = new SvItemResourceTicketData();
			// The value under stName must be a Dictionary<string, object>. A list or scalar here
			// makes the cast throw.
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvItemResourceTicketData_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			// Only the outer key name is logged here. Messages about individual fields, if any,
			// come from the helpers the core calls.
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvItemResourceTicketData

	public static
	void ParseStructArray_SvItemResourceTicketData( Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point. Element i of the list under stName becomes target[i], filled by
		// the same core used for single records.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			// The array length equals the list count, and every slot is assigned below. For
			// example, a three-entry list gives target[0..2], each a new record.
			target = new SvItemResourceTicketData [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				// Creates the slot's instance before passing it by ref, so the core always writes
				// into a fresh record.
				target [ objLCnt ] = new SvItemResourceTicketData();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvItemResourceTicketData_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				// Advancing after the core call keeps the counter equal to the foreach position of
				// the next element.
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvItemResourceTicketData

	public static
	void ParseStructArrayArray_SvItemResourceTicketData( Dictionary<string, object> dictionary, string stName, ref SvItemResourceTicketData[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for resource tickets. It reads a list of lists the same way as
		// the training-data version above, with one core call per inner dictionary.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvItemResourceTicketData [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				// Rows take the length of their own inner list, so a ragged server payload stays
				// ragged in target.
				target [ objL1Cnt ]	= new SvItemResourceTicketData [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					// Each inner slot gets a new record before the core fills the five ticket
					// fields by ref.
					target [ objL1Cnt ] [ objL2Cnt ] = new SvItemResourceTicketData();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvItemResourceTicketData_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads a daily mission: scalar ints, two strings, and the nested reward_list. The reward list
	/// is built by ParseStructArray_SvItemData from the same dictionary, so a mission without that
	/// key logs "convert error reward_list" and keeps the default reward_list of the new record.
	/// </summary>
	private static
	void ParseStruct_SvDailyMission_Core( Dictionary<string, object> dictionary, ref SvDailyMission target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "mission_id", ref target.mission_id, ref stringBuilder );
		ParseInt( dictionary, "max_val", ref target.max_val, ref stringBuilder );
		ParseInt( dictionary, "val", ref target.val, ref stringBuilder );
		// is_received and is_completed are read as ints, like the other numeric keys. Any mapping
		// to flags belongs to the code that reads these records.
		ParseInt( dictionary, "is_received", ref target.is_received, ref stringBuilder );
		ParseInt( dictionary, "is_completed", ref target.is_completed, ref stringBuilder );
		// This nested parse runs in the middle of the field order, so the remaining string fields
		// are still read after it. That holds unless an element cast inside it throws.
		ParseStructArray_SvItemData( dictionary, "reward_list", ref target.reward_list, ref stringBuilder );
		ParseString( dictionary, "title_text", ref target.title_text, ref stringBuilder );
		ParseString( dictionary, "explain_text", ref target.explain_text, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a daily mission. It replaces target only when stName is
	/// present.
	/// </summary>
	public static
	void ParseStruct_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// The new record is what the core and the nested reward-list parse write into.
			target = new SvDailyMission();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvDailyMission_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvDailyMission

	public static
	void ParseStructArray_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point. Each list element is one mission dictionary, including its own
		// reward_list.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			// An empty mission list yields a zero-length array. A missing key leaves the caller's
			// array untouched.
			target = new SvDailyMission [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvDailyMission();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvDailyMission_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvDailyMission

	public static
	void ParseStructArrayArray_SvDailyMission( Dictionary<string, object> dictionary, string stName, ref SvDailyMission[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for missions. Each inner element goes through the same core, so
		// each one also builds its own reward list.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvDailyMission [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				// Row lengths follow the inner lists one for one.
				target [ objL1Cnt ]	= new SvDailyMission [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvDailyMission();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvDailyMission_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads eighteen friend profile keys. last_play_time and share_quest_limit_time use ParseLong
	/// while the other numeric keys use ParseInt. Changing a field's type on the record means
	/// switching to the matching helper here, because each helper writes through a ref of that
	/// exact type.
	/// </summary>
	private static
	void ParseStruct_SvFriendProfileData_Core( Dictionary<string, object> dictionary, ref SvFriendProfileData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		ParseInt( dictionary, "hero_id", ref target.hero_id, ref stringBuilder );
		ParseInt( dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder );
		ParseInt( dictionary, "hero_level", ref target.hero_level, ref stringBuilder );
		ParseInt( dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder );
		ParseInt( dictionary, "hero_hp", ref target.hero_hp, ref stringBuilder );
		ParseInt( dictionary, "hero_atk", ref target.hero_atk, ref stringBuilder );
		ParseInt( dictionary, "hero_cannon_skill", ref target.hero_cannon_skill, ref stringBuilder );
		ParseInt( dictionary, "hero_cannon_interval", ref target.hero_cannon_interval, ref stringBuilder );
		// Read as long, unlike the int fields around it.
		ParseLong( dictionary, "last_play_time", ref target.last_play_time, ref stringBuilder );
		ParseInt( dictionary, "status", ref target.status, ref stringBuilder );
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		ParseInt( dictionary, "rank", ref target.rank, ref stringBuilder );
		ParseInt( dictionary, "share_quest_position_id", ref target.share_quest_position_id, ref stringBuilder );
		// The second long field. It must stay on ParseLong as long as
		// target.share_quest_limit_time is a long.
		ParseLong( dictionary, "share_quest_limit_time", ref target.share_quest_limit_time, ref stringBuilder );
		ParseInt( dictionary, "wanted_count", ref target.wanted_count, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a friend profile, with the same rule: fill on key present, log
	/// on key absent.
	/// </summary>
	public static
	void ParseStruct_SvFriendProfileData( Dictionary<string, object> dictionary, string stName, ref SvFriendProfileData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// A fresh record, so a missing profile field cannot carry over a value from another
			// friend.
			target = new SvFriendProfileData();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvFriendProfileData_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvFriendProfileData

	public static
	void ParseStructArray_SvFriendProfileData( Dictionary<string, object> dictionary, string stName, ref SvFriendProfileData[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point. The order of friends in the list is kept in the array.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			// The length is taken from the list count before any element is parsed.
			target = new SvFriendProfileData [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvFriendProfileData();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvFriendProfileData_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvFriendProfileData

	public static
	void ParseStructArrayArray_SvFriendProfileData( Dictionary<string, object> dictionary, string stName, ref SvFriendProfileData[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for friend profiles. Each inner dictionary becomes one record
		// in its row.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvFriendProfileData [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				// Rows are sized separately, so a row may hold zero or more profiles.
				target [ objL1Cnt ]	= new SvFriendProfileData [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvFriendProfileData();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvFriendProfileData_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads the two counters friend_num and friend_num_max. No relation between them is checked
	/// here.
	/// </summary>
	private static
	void ParseStruct_SvFriendSummaryData_Core( Dictionary<string, object> dictionary, ref SvFriendSummaryData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "friend_num", ref target.friend_num, ref stringBuilder );
		ParseInt( dictionary, "friend_num_max", ref target.friend_num_max, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for the summary. It is created only when stName exists.
	/// </summary>
	public static
	void ParseStruct_SvFriendSummaryData( Dictionary<string, object> dictionary, string stName, ref SvFriendSummaryData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvFriendSummaryData();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvFriendSummaryData_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvFriendSummaryData

	public static
	void ParseStructArray_SvFriendSummaryData( Dictionary<string, object> dictionary, string stName, ref SvFriendSummaryData[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point for summaries, one record per list element in list order.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvFriendSummaryData [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvFriendSummaryData();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvFriendSummaryData_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvFriendSummaryData

	public static
	void ParseStructArrayArray_SvFriendSummaryData( Dictionary<string, object> dictionary, string stName, ref SvFriendSummaryData[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for summaries, built row by row as in the other jagged readers.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvFriendSummaryData [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				target [ objL1Cnt ]	= new SvFriendSummaryData [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvFriendSummaryData();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvFriendSummaryData_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads a gacha pack, the most deeply nested record. It holds scalars, a banner, two states,
	/// five floats and a lineup list whose entries in turn read a hero and an item. Every nested
	/// reader shares the builder, so one pack can add several "convert error" lines, one per
	/// missing nested key.
	/// </summary>
	private static
	void ParseStruct_SvGachaPack_Core( Dictionary<string, object> dictionary, ref SvGachaPack target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		// Goes through the public banner wrapper, which looks up "banner" in this pack's
		// dictionary. If the key is absent, target.banner keeps whatever the freshly created pack
		// holds.
		ParseStruct_SvGachaBanner( dictionary, "banner", ref target.banner, ref stringBuilder );
		// state_1 and state_2 share one reader but use separate keys. A payload with only one of
		// them logs an error for the other and fills just one.
		ParseStruct_SvGachaState( dictionary, "state_1", ref target.state_1, ref stringBuilder );
		ParseStruct_SvGachaState( dictionary, "state_2", ref target.state_2, ref stringBuilder );
		ParseInt( dictionary, "num", ref target.num, ref stringBuilder );
		ParseString( dictionary, "message", ref target.message, ref stringBuilder );
		ParseString( dictionary, "term_message", ref target.term_message, ref stringBuilder );
		ParseInt( dictionary, "disp_status", ref target.disp_status, ref stringBuilder );
		ParseInt( dictionary, "release_area", ref target.release_area, ref stringBuilder );
		ParseInt( dictionary, "ticket_num", ref target.ticket_num, ref stringBuilder );
		ParseInt( dictionary, "is_ticket_only", ref target.is_ticket_only, ref stringBuilder );
		ParseInt( dictionary, "has_matome", ref target.has_matome, ref stringBuilder );
		ParseInt( dictionary, "priority", ref target.priority, ref stringBuilder );
		ParseInt( dictionary, "gacha_type", ref target.gacha_type, ref stringBuilder );
		ParseInt( dictionary, "tab_type", ref target.tab_type, ref stringBuilder );
		ParseInt( dictionary, "group_gacha_id", ref target.group_gacha_id, ref stringBuilder );
		ParseInt( dictionary, "group_enable_id", ref target.group_enable_id, ref stringBuilder );
		ParseInt( dictionary, "limit_count", ref target.limit_count, ref stringBuilder );
		ParseInt( dictionary, "left_count", ref target.left_count, ref stringBuilder );
		// The five rate_ keys are read as floats, the only float fields in this file.
		ParseFloat( dictionary, "rate_1", ref target.rate_1, ref stringBuilder );
		ParseFloat( dictionary, "rate_2", ref target.rate_2, ref stringBuilder );
		ParseFloat( dictionary, "rate_3", ref target.rate_3, ref stringBuilder );
		ParseFloat( dictionary, "rate_4", ref target.rate_4, ref stringBuilder );
		ParseFloat( dictionary, "rate_5", ref target.rate_5, ref stringBuilder );
		// The lineup is parsed last. Its elements go through ParseStruct_SvGachaLineup_Core, each
		// of which reads a hero and an item.
		ParseStructArray_SvGachaLineup( dictionary, "lineup_list", ref target.lineup_list, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a pack. The new pack is created before its nested records are
	/// read into it.
	/// </summary>
	public static
	void ParseStruct_SvGachaPack( Dictionary<string, object> dictionary, string stName, ref SvGachaPack target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// Creating the pack here gives the nested wrappers a fresh object whose fields they
			// can leave alone when a key is missing.
			target = new SvGachaPack();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvGachaPack_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvGachaPack

	public static
	void ParseStructArray_SvGachaPack( Dictionary<string, object> dictionary, string stName, ref SvGachaPack[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point for packs. Each element is parsed in full, including banner,
		// states and lineup, before the next one.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvGachaPack [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvGachaPack();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvGachaPack_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvGachaPack

	public static
	void ParseStructArrayArray_SvGachaPack( Dictionary<string, object> dictionary, string stName, ref SvGachaPack[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for packs, one full pack parse per inner dictionary.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvGachaPack [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				// Each row is sized to its own inner list.
				target [ objL1Cnt ]	= new SvGachaPack [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvGachaPack();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvGachaPack_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads seven image strings from a banner dictionary. Each key is read independently of the
	/// others.
	/// </summary>
	private static
	void ParseStruct_SvGachaBanner_Core( Dictionary<string, object> dictionary, ref SvGachaBanner target, ref StringBuilder stringBuilder )
	{
		ParseString( dictionary, "img_top", ref target.img_top, ref stringBuilder );
		ParseString( dictionary, "img_bg", ref target.img_bg, ref stringBuilder );
		ParseString( dictionary, "img_1", ref target.img_1, ref stringBuilder );
		ParseString( dictionary, "img_2", ref target.img_2, ref stringBuilder );
		ParseString( dictionary, "img_3", ref target.img_3, ref stringBuilder );
		ParseString( dictionary, "img_4", ref target.img_4, ref stringBuilder );
		ParseString( dictionary, "img_5", ref target.img_5, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a banner. The pack core calls this with the key "banner".
	/// </summary>
	public static
	void ParseStruct_SvGachaBanner( Dictionary<string, object> dictionary, string stName, ref SvGachaBanner target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvGachaBanner();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvGachaBanner_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvGachaBanner

	public static
	void ParseStructArray_SvGachaBanner( Dictionary<string, object> dictionary, string stName, ref SvGachaBanner[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point for banners, one record per list element.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvGachaBanner [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvGachaBanner();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvGachaBanner_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvGachaBanner

	public static
	void ParseStructArrayArray_SvGachaBanner( Dictionary<string, object> dictionary, string stName, ref SvGachaBanner[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for banners, built the same way as the other jagged readers.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvGachaBanner [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				target [ objL1Cnt ]	= new SvGachaBanner [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvGachaBanner();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvGachaBanner_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads one lineup entry: uniq_id as a long, two int markers, and the nested hero_data and
	/// item_data through their single-record wrappers. A missing nested key logs its own name and
	/// leaves that field of the new entry as created.
	/// </summary>
	private static
	void ParseStruct_SvGachaLineup_Core( Dictionary<string, object> dictionary, ref SvGachaLineup target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder );
		ParseInt( dictionary, "is_pickup", ref target.is_pickup, ref stringBuilder );
		ParseInt( dictionary, "is_semi_pickup", ref target.is_semi_pickup, ref stringBuilder );
		// hero_data and item_data are looked up in this entry's dictionary. Both are attempted, so
		// an entry lacking both logs two lines.
		ParseStruct_SvGachaHero( dictionary, "hero_data", ref target.hero_data, ref stringBuilder );
		ParseStruct_SvItemData( dictionary, "item_data", ref target.item_data, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a lineup entry.
	/// </summary>
	public static
	void ParseStruct_SvGachaLineup( Dictionary<string, object> dictionary, string stName, ref SvGachaLineup target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvGachaLineup();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvGachaLineup_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvGachaLineup

	public static
	void ParseStructArray_SvGachaLineup( Dictionary<string, object> dictionary, string stName, ref SvGachaLineup[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point. The pack core calls it with "lineup_list", so one array slot is
		// filled per list element.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvGachaLineup [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvGachaLineup();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				// Each entry's nested hero and item reads happen inside this call, before the
				// counter moves on.
				ParseStruct_SvGachaLineup_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvGachaLineup

	public static
	void ParseStructArrayArray_SvGachaLineup( Dictionary<string, object> dictionary, string stName, ref SvGachaLineup[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for lineup entries.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvGachaLineup [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				// Each row is sized to its own inner list.
				target [ objL1Cnt ]	= new SvGachaLineup [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvGachaLineup();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvGachaLineup_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads seven int hero stats. This is the record read from a lineup entry's hero_data.
	/// </summary>
	private static
	void ParseStruct_SvGachaHero_Core( Dictionary<string, object> dictionary, ref SvGachaHero target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "hero_id", ref target.hero_id, ref stringBuilder );
		ParseInt( dictionary, "rarity", ref target.rarity, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "atk", ref target.atk, ref stringBuilder );
		ParseInt( dictionary, "hp", ref target.hp, ref stringBuilder );
		ParseInt( dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder );
		ParseInt( dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a hero. When hero_data is absent, the lineup's hero field is
	/// not replaced.
	/// </summary>
	public static
	void ParseStruct_SvGachaHero( Dictionary<string, object> dictionary, string stName, ref SvGachaHero target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvGachaHero();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvGachaHero_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvGachaHero

	public static
	void ParseStructArray_SvGachaHero( Dictionary<string, object> dictionary, string stName, ref SvGachaHero[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point for heroes, one per list element.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvGachaHero [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvGachaHero();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvGachaHero_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvGachaHero

	public static
	void ParseStructArrayArray_SvGachaHero( Dictionary<string, object> dictionary, string stName, ref SvGachaHero[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for heroes, one record per inner dictionary.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvGachaHero [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				target [ objL1Cnt ]	= new SvGachaHero [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvGachaHero();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvGachaHero_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}



	/// <summary>
	/// Reads six int fields of a gacha state. The pack core uses this record for both state_1 and
	/// state_2.
	/// </summary>
	private static
	void ParseStruct_SvGachaState_Core( Dictionary<string, object> dictionary, ref SvGachaState target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "point_type", ref target.point_type, ref stringBuilder );
		ParseInt( dictionary, "multi_num", ref target.multi_num, ref stringBuilder );
		ParseInt( dictionary, "point", ref target.point, ref stringBuilder );
		ParseInt( dictionary, "discounted_point", ref target.discounted_point, ref stringBuilder );
		ParseInt( dictionary, "remain_count", ref target.remain_count, ref stringBuilder );
		ParseInt( dictionary, "ticket_id", ref target.ticket_id, ref stringBuilder );
	}

	/// <summary>
	/// Single-record entry point for a state, called twice per pack with different keys.
	/// </summary>
	public static
	void ParseStruct_SvGachaState( Dictionary<string, object> dictionary, string stName, ref SvGachaState target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// A fresh state per call, so state_1 and state_2 never share one instance through this
			// path.
			target = new SvGachaState();
			Dictionary<string, object> baseData = ( Dictionary< string, object > ) dictionary[ stName ];
			ParseStruct_SvGachaState_Core( baseData, ref target, ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArray_SvGachaState

	public static
	void ParseStructArray_SvGachaState( Dictionary<string, object> dictionary, string stName, ref SvGachaState[] target, ref StringBuilder stringBuilder )
	{
		// Flat-array entry point for states, one per list element.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL = ( List < object > )dictionary[ stName ];
			target = new SvGachaState [ objL.Count ];

			int objLCnt = 0;
			foreach( var iter in objL )
			{
				target [ objLCnt ] = new SvGachaState();
				Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter;
				ParseStruct_SvGachaState_Core( _dictionary, ref target [ objLCnt ], ref stringBuilder );
				++ objLCnt;
			}
		}
		else
		{
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	// StructArrayArray_SvGachaState

	public static
	void ParseStructArrayArray_SvGachaState( Dictionary<string, object> dictionary, string stName, ref SvGachaState[][] target, ref StringBuilder stringBuilder )
	{
		// Jagged-array entry point for states, built row by row.
		if( dictionary.ContainsKey( stName ) == true )
		{
			List < object > objL1 = ( List < object > )dictionary[ stName ];
			target = new SvGachaState [ objL1.Count ]	[];

			int objL1Cnt = 0;
			foreach( var iter in objL1 )
			{
				List < object > objL2 = ( List < object > )iter;
				target [ objL1Cnt ]	= new SvGachaState [ objL2.Count ];

				int objL2Cnt = 0;
				foreach( var iter2 in objL2 )
				{
					target [ objL1Cnt ] [ objL2Cnt ] = new SvGachaState();
					Dictionary<string, object> _dictionary = ( Dictionary< string, object > ) iter2;
					ParseStruct_SvGachaState_Core( _dictionary, ref target [ objL1Cnt ] [ objL2Cnt ], ref stringBuilder );
					++ objL2Cnt;
				}

				++ objL1Cnt;
			}
		}
		else
		{
			// Same error format as the other readers, naming only the outer key that was not
			// found.
			stringBuilder.AppendLine ("convert error " + stName );
		}
	}


	#endregion // convert
}
