/*
 * Converts trees of Dictionary<string, object> and List<object> values into typed Sv records for
 * player-versus-player logs and results, quests, quest rewards, victory conditions and expedition
 * saves. Each record type has a private Core method that copies fields key by key through
 * ParseInt, ParseLong, ParseString and the array parsers. Up to three public wrappers per type
 * look up a named key and build a single record, an array or a jagged array around that Core
 * method. Every wrapper reports a missing key by appending "convert error " plus the key to the
 * shared StringBuilder and leaves target as it was, while a value of the wrong shape is cast
 * directly and throws. Records nest: expedition saves parse their ship and hero lists through
 * wrappers in this file, and both battle logs parse their party through
 * ParseStructArray_SvShipAllData.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Looks up stName, expects a List&lt;object&gt; of dictionaries there, and replaces target
	/// with a new array of the same length whose element i is built from list element i. A list of
	/// three dictionaries gives an array of length 3. An empty list gives a zero-length array, not
	/// null, and adds nothing to the builder.
	/// </summary>
	public static void ParseStructArray_SvPvPLeaderData( Dictionary< string, object > dictionary, string stName, ref SvPvPLeaderData[] target, ref StringBuilder stringBuilder )
	{
		// A missing key is the only case written to the builder; target then keeps whatever it
		// held before the call.
		if ( dictionary.ContainsKey( stName ))
		{
			// The direct cast throws InvalidCastException if the value is not a List<object>; a
			// null value passes the cast and then fails at Count with NullReferenceException.
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvPvPLeaderData[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				// Each slot is constructed before Core fills it, so Core always writes into a new
				// element and no earlier contents of target carry over.
				target[ stIndex ] = new SvPvPLeaderData();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				// Passing target[stIndex] by ref lets Core write straight into the array slot;
				// stIndex advances in step with foreach, so output order equals list order.
				ParseStruct_SvPvPLeaderData_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Builds a jagged array from a list of lists: the outer length is the outer list's count and
	/// each row is sized from its own inner list. For [[a, b], [], [c]] the rows have lengths 2, 0
	/// and 1, and the empty inner list gives a zero-length row rather than null.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPLeaderData( Dictionary< string, object > dictionary, string stName, ref SvPvPLeaderData[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvPvPLeaderData[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				// Each outer element must itself be a List<object>; a dictionary at this level
				// throws on the cast.
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvPvPLeaderData[ arrayValue.Count ];
				// subIndex restarts at zero for every row, while stIndex counts rows.
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvPvPLeaderData();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvPvPLeaderData_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Fills one attack-log record from the dictionary of that record alone, not from the enclosing
	/// response. Every field parser receives the same builder, so anything they append collects in
	/// one place along with the output of the nested party parse.
	/// </summary>
	static void ParseStruct_SvPvPBattleAttackLog_Core( Dictionary< string, object > dictionary, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "attack_log_id", ref target.attack_log_id, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		ParseInt( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "rank_point", ref target.rank_point, ref stringBuilder );
		// Flags such as is_succeed and is_new are stored as ints here, not bools.
		ParseInt( dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder );
		ParseInt( dictionary, "gold", ref target.gold, ref stringBuilder );
		ParseInt( dictionary, "food", ref target.food, ref stringBuilder );
		ParseInt( dictionary, "star", ref target.star, ref stringBuilder );
		ParseInt( dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder );
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		// battle_date and the log id are the only fields read with ParseLong; the other numbers go
		// through ParseInt.
		ParseLong( dictionary, "battle_date", ref target.battle_date, ref stringBuilder );
		// The party list is looked up inside this log's own dictionary, one level below the key
		// that selected the log, and is handed to the ship array parser.
		ParseStructArray_SvShipAllData( dictionary, "party", ref target.party, ref stringBuilder );
	}


	/// <summary>
	/// Resolves stName to a nested dictionary and fills a newly constructed attack-log record from
	/// it. The new object is assigned to target before Core runs, so the earlier value of target is
	/// discarded once the key exists.
	/// </summary>
	public static void ParseStruct_SvPvPBattleAttackLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleAttackLog target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvPvPBattleAttackLog();
			// The value under stName must be a Dictionary<string, object>; any other type throws
			// InvalidCastException here, after target has already been replaced.
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvPvPBattleAttackLog_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form of the attack-log parse: one record per list element, in list order, with a
	/// zero-length array for an empty list.
	/// </summary>
	public static void ParseStructArray_SvPvPBattleAttackLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleAttackLog[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvPvPBattleAttackLog[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				// A new record per slot, so Core never writes into a value left over from an
				// earlier target array.
				target[ stIndex ] = new SvPvPBattleAttackLog();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvPvPBattleAttackLog_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form of the attack-log parse; each inner list becomes one row whose length matches
	/// that list.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPBattleAttackLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleAttackLog[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvPvPBattleAttackLog[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvPvPBattleAttackLog[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					// Rows are filled left to right; subIndex is the position within the current
					// inner list only.
					target[ stIndex ][ subIndex ] = new SvPvPBattleAttackLog();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvPvPBattleAttackLog_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Reads the same keys as the attack-log Core, except that the id comes from defence_log_id,
	/// and adds revenge_type after party. Both log types therefore need a party list inside each
	/// record's dictionary.
	/// </summary>
	static void ParseStruct_SvPvPBattleDefenceLog_Core( Dictionary< string, object > dictionary, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "defence_log_id", ref target.defence_log_id, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		ParseInt( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "rank_point", ref target.rank_point, ref stringBuilder );
		ParseInt( dictionary, "is_succeed", ref target.is_succeed, ref stringBuilder );
		ParseInt( dictionary, "gold", ref target.gold, ref stringBuilder );
		ParseInt( dictionary, "food", ref target.food, ref stringBuilder );
		ParseInt( dictionary, "star", ref target.star, ref stringBuilder );
		ParseInt( dictionary, "rank_point_changed", ref target.rank_point_changed, ref stringBuilder );
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		ParseLong( dictionary, "battle_date", ref target.battle_date, ref stringBuilder );
		ParseStructArray_SvShipAllData( dictionary, "party", ref target.party, ref stringBuilder );
		// revenge_type is the one field with no counterpart in the attack log; it is read as an
		// int like the other flags.
		ParseInt( dictionary, "revenge_type", ref target.revenge_type, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for defence logs: replaces target with a new record, then fills it from
	/// the dictionary under stName, which must be a Dictionary&lt;string, object&gt;.
	/// </summary>
	public static void ParseStruct_SvPvPBattleDefenceLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleDefenceLog target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvPvPBattleDefenceLog();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvPvPBattleDefenceLog_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for defence logs; element i comes from list element i, and a missing key leaves
	/// target unchanged after logging.
	/// </summary>
	public static void ParseStructArray_SvPvPBattleDefenceLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleDefenceLog[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvPvPBattleDefenceLog[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvPvPBattleDefenceLog();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvPvPBattleDefenceLog_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for defence logs; an empty outer list yields a zero-length outer array, and
	/// empty inner lists yield zero-length rows.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPBattleDefenceLog( Dictionary< string, object > dictionary, string stName, ref SvPvPBattleDefenceLog[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvPvPBattleDefenceLog[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvPvPBattleDefenceLog[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvPvPBattleDefenceLog();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvPvPBattleDefenceLog_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Reads nine int fields: before and after pairs for the player's rank, rank points and deco
	/// points and for the opponent's rank points, plus the opponent's rank with no before value. No
	/// difference is computed here; a change such as 1200 before and 1235 after has to be derived
	/// by the caller as 35.
	/// </summary>
	static void ParseStruct_SvPvPResultData_Core( Dictionary< string, object > dictionary, ref SvPvPResultData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "opponent_rank_point_before", ref target.opponent_rank_point_before, ref stringBuilder );
		ParseInt( dictionary, "opponent_rank_point", ref target.opponent_rank_point, ref stringBuilder );
		ParseInt( dictionary, "opponent_rank", ref target.opponent_rank, ref stringBuilder );
		ParseInt( dictionary, "my_deco_point", ref target.my_deco_point, ref stringBuilder );
		ParseInt( dictionary, "my_deco_point_before", ref target.my_deco_point_before, ref stringBuilder );
		ParseInt( dictionary, "my_rank_before", ref target.my_rank_before, ref stringBuilder );
		ParseInt( dictionary, "my_rank", ref target.my_rank, ref stringBuilder );
		ParseInt( dictionary, "my_rank_point_before", ref target.my_rank_point_before, ref stringBuilder );
		ParseInt( dictionary, "my_rank_point", ref target.my_rank_point, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for results; the nested value must be a dictionary, and target is
	/// replaced before its fields are read.
	/// </summary>
	public static void ParseStruct_SvPvPResultData( Dictionary< string, object > dictionary, string stName, ref SvPvPResultData target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvPvPResultData();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvPvPResultData_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for results, sized from the list's Count so every list element gets exactly one
	/// record.
	/// </summary>
	public static void ParseStructArray_SvPvPResultData( Dictionary< string, object > dictionary, string stName, ref SvPvPResultData[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvPvPResultData[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvPvPResultData();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvPvPResultData_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for results; each row is allocated from its own inner list before any of its
	/// records are parsed.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPResultData( Dictionary< string, object > dictionary, string stName, ref SvPvPResultData[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvPvPResultData[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvPvPResultData[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvPvPResultData();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvPvPResultData_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Quest records mix sizes: expiration_time is a long while time_left is an int, and the has_,
	/// is_ flags are ints. general_text is read as a string array through ParseStringArray, under
	/// this quest's own dictionary.
	/// </summary>
	static void ParseStruct_SvQuestAllData_Core( Dictionary< string, object > dictionary, ref SvQuestAllData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "quest_id", ref target.quest_id, ref stringBuilder );
		ParseInt( dictionary, "time_left", ref target.time_left, ref stringBuilder );
		ParseInt( dictionary, "has_expiration", ref target.has_expiration, ref stringBuilder );
		ParseLong( dictionary, "expiration_time", ref target.expiration_time, ref stringBuilder );
		ParseInt( dictionary, "is_accepted", ref target.is_accepted, ref stringBuilder );
		ParseInt( dictionary, "is_cleared", ref target.is_cleared, ref stringBuilder );
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		ParseInt( dictionary, "best_point", ref target.best_point, ref stringBuilder );
		ParseStringArray( dictionary, "general_text", ref target.general_text, ref stringBuilder );
	}


	/// <summary>
	/// Single-quest form; a missing key logs and leaves target as it was, while a present key
	/// always yields a new quest record.
	/// </summary>
	public static void ParseStruct_SvQuestAllData( Dictionary< string, object > dictionary, string stName, ref SvQuestAllData target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvQuestAllData();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvQuestAllData_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for quests; each element must be a dictionary, and a non-dictionary element
	/// throws on the cast inside the loop, with earlier slots already filled.
	/// </summary>
	public static void ParseStructArray_SvQuestAllData( Dictionary< string, object > dictionary, string stName, ref SvQuestAllData[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvQuestAllData[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvQuestAllData();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvQuestAllData_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for quests; row count comes from the outer list and each row's length from its
	/// inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestAllData( Dictionary< string, object > dictionary, string stName, ref SvQuestAllData[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvQuestAllData[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvQuestAllData[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvQuestAllData();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvQuestAllData_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Mixes scalar rewards with three list shapes: win_ship_list through ParseIntArray,
	/// reward_list as item records through ParseStructArray_SvItemData, and crew_list as longs
	/// through ParseLongArray. Gold and food appear twice, once with a win_ prefix and once with a
	/// take_ prefix, as separate fields.
	/// </summary>
	static void ParseStruct_SvQuestResultData_Core( Dictionary< string, object > dictionary, ref SvQuestResultData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "win_gold", ref target.win_gold, ref stringBuilder );
		ParseInt( dictionary, "win_food", ref target.win_food, ref stringBuilder );
		ParseInt( dictionary, "win_cp", ref target.win_cp, ref stringBuilder );
		ParseIntArray( dictionary, "win_ship_list", ref target.win_ship_list, ref stringBuilder );
		ParseInt( dictionary, "win_landmark", ref target.win_landmark, ref stringBuilder );
		ParseInt( dictionary, "take_gold", ref target.take_gold, ref stringBuilder );
		ParseInt( dictionary, "take_food", ref target.take_food, ref stringBuilder );
		ParseInt( dictionary, "awakening_personal_id", ref target.awakening_personal_id, ref stringBuilder );
		ParseStructArray_SvItemData( dictionary, "reward_list", ref target.reward_list, ref stringBuilder );
		ParseLongArray( dictionary, "crew_list", ref target.crew_list, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for quest results, resolving stName to a dictionary and filling a new
	/// record through the Core method above.
	/// </summary>
	public static void ParseStruct_SvQuestResultData( Dictionary< string, object > dictionary, string stName, ref SvQuestResultData target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvQuestResultData();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvQuestResultData_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for quest results; output order follows list order because stIndex advances once
	/// per foreach step.
	/// </summary>
	public static void ParseStructArray_SvQuestResultData( Dictionary< string, object > dictionary, string stName, ref SvQuestResultData[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvQuestResultData[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvQuestResultData();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvQuestResultData_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for quest results; each inner list is cast to List&lt;object&gt; and each of its
	/// elements to a dictionary.
	/// </summary>
	public static void ParseStructArrayArray_SvQuestResultData( Dictionary< string, object > dictionary, string stName, ref SvQuestResultData[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvQuestResultData[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvQuestResultData[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvQuestResultData();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvQuestResultData_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Reads three ints, cond_tgt, ship_index and tgt_index; no range check is made here, so index
	/// values are stored exactly as received.
	/// </summary>
	static void ParseStruct_SvVictoryCondition_Core( Dictionary< string, object > dictionary, ref SvVictoryCondition target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "cond_tgt", ref target.cond_tgt, ref stringBuilder );
		ParseInt( dictionary, "ship_index", ref target.ship_index, ref stringBuilder );
		ParseInt( dictionary, "tgt_index", ref target.tgt_index, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for victory conditions; the value under stName must be a dictionary
	/// holding the three keys above.
	/// </summary>
	public static void ParseStruct_SvVictoryCondition( Dictionary< string, object > dictionary, string stName, ref SvVictoryCondition target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvVictoryCondition();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvVictoryCondition_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for victory conditions; a list of two dictionaries gives an array of two records
	/// at indices 0 and 1.
	/// </summary>
	public static void ParseStructArray_SvVictoryCondition( Dictionary< string, object > dictionary, string stName, ref SvVictoryCondition[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvVictoryCondition[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvVictoryCondition();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvVictoryCondition_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for victory conditions; rows may have different lengths, including zero.
	/// </summary>
	public static void ParseStructArrayArray_SvVictoryCondition( Dictionary< string, object > dictionary, string stName, ref SvVictoryCondition[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvVictoryCondition[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvVictoryCondition[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvVictoryCondition();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvVictoryCondition_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Parses two ship lists and two hero lists through wrappers in this file, so my_ships and
	/// enemy_ships share one shape and my_heroes and enemy_heroes another. Each key is looked up in
	/// this record's dictionary; a missing one is logged by the wrapper under that key name and
	/// leaves the matching field of the new record untouched.
	/// </summary>
	static void ParseStruct_SvExpeditionSaveData_Core( Dictionary< string, object > dictionary, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder )
	{
		ParseStructArray_SvExpeditionSaveShip( dictionary, "my_ships", ref target.my_ships, ref stringBuilder );
		ParseStructArray_SvExpeditionSaveHero( dictionary, "my_heroes", ref target.my_heroes, ref stringBuilder );
		ParseStructArray_SvExpeditionSaveShip( dictionary, "enemy_ships", ref target.enemy_ships, ref stringBuilder );
		ParseStructArray_SvExpeditionSaveHero( dictionary, "enemy_heroes", ref target.enemy_heroes, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for expedition saves; the nested dictionary then drives four list parses
	/// through the Core method above.
	/// </summary>
	public static void ParseStruct_SvExpeditionSaveData( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveData target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvExpeditionSaveData();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvExpeditionSaveData_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for expedition saves; each element triggers its own four list parses, all writing
	/// into the same builder.
	/// </summary>
	public static void ParseStructArray_SvExpeditionSaveData( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveData[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvExpeditionSaveData[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvExpeditionSaveData();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvExpeditionSaveData_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for expedition saves; every inner element goes through the same Core method as
	/// the single and array forms.
	/// </summary>
	public static void ParseStructArrayArray_SvExpeditionSaveData( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveData[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvExpeditionSaveData[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvExpeditionSaveData[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvExpeditionSaveData();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvExpeditionSaveData_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Reads the ship id as a long and two int arrays, basic_facility_hp and add_facility_hp;
	/// nothing here checks that the two arrays have matching lengths.
	/// </summary>
	static void ParseStruct_SvExpeditionSaveShip_Core( Dictionary< string, object > dictionary, ref SvExpeditionSaveShip target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder );
		ParseIntArray( dictionary, "basic_facility_hp", ref target.basic_facility_hp, ref stringBuilder );
		ParseIntArray( dictionary, "add_facility_hp", ref target.add_facility_hp, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for saved ships; the record is replaced before its id and arrays are
	/// read.
	/// </summary>
	public static void ParseStruct_SvExpeditionSaveShip( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveShip target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvExpeditionSaveShip();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvExpeditionSaveShip_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for saved ships, used by the expedition save Core for both my_ships and
	/// enemy_ships.
	/// </summary>
	public static void ParseStructArray_SvExpeditionSaveShip( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveShip[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvExpeditionSaveShip[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				target[ stIndex ] = new SvExpeditionSaveShip();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvExpeditionSaveShip_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Jagged form for saved ships; each row is sized from its inner list before records are built.
	/// </summary>
	public static void ParseStructArrayArray_SvExpeditionSaveShip( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveShip[][] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValueArray = (List< object >)dictionary[ stName ];
			target = new SvExpeditionSaveShip[ arrayValueArray.Count ][];
			int stIndex = 0;
			foreach ( object arrayValueObject in arrayValueArray )
			{
				List< object > arrayValue = (List< object >)arrayValueObject;
				target[ stIndex ] = new SvExpeditionSaveShip[ arrayValue.Count ];
				int subIndex = 0;
				foreach ( object stObject in arrayValue )
				{
					target[ stIndex ][ subIndex ] = new SvExpeditionSaveShip();
					Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
					ParseStruct_SvExpeditionSaveShip_Core( stDict, ref target[ stIndex ][ subIndex ], ref stringBuilder );
					++subIndex;
				}
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Reads the hero id as a long and hp, skill and skill_wait as ints from this hero's
	/// dictionary.
	/// </summary>
	static void ParseStruct_SvExpeditionSaveHero_Core( Dictionary< string, object > dictionary, ref SvExpeditionSaveHero target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder );
		ParseInt( dictionary, "hp", ref target.hp, ref stringBuilder );
		ParseInt( dictionary, "skill", ref target.skill, ref stringBuilder );
		ParseInt( dictionary, "skill_wait", ref target.skill_wait, ref stringBuilder );
	}


	/// <summary>
	/// Single-record form for saved heroes; the value under stName must be a dictionary with the
	/// four keys above.
	/// </summary>
	public static void ParseStruct_SvExpeditionSaveHero( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveHero target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			target = new SvExpeditionSaveHero();
			Dictionary< string, object > stDict = (Dictionary< string, object >)dictionary[ stName ];
			ParseStruct_SvExpeditionSaveHero_Core( stDict, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}


	/// <summary>
	/// Array form for saved heroes, used by the expedition save Core for both my_heroes and
	/// enemy_heroes; an empty list gives a zero-length array.
	/// </summary>
	public static void ParseStructArray_SvExpeditionSaveHero( Dictionary< string, object > dictionary, string stName, ref SvExpeditionSaveHero[] target, ref StringBuilder stringBuilder )
	{
		if ( dictionary.ContainsKey( stName ))
		{
			List< object > arrayValue = (List< object >)dictionary[ stName ];
			target = new SvExpeditionSaveHero[ arrayValue.Count ];
			int stIndex = 0;
			foreach ( object stObject in arrayValue )
			{
				// Each hero slot is constructed before Core fills it, so values read for one hero
				// never land in another hero's slot.
				target[ stIndex ] = new SvExpeditionSaveHero();
				Dictionary< string, object > stDict = (Dictionary< string, object >)stObject;
				ParseStruct_SvExpeditionSaveHero_Core( stDict, ref target[ stIndex ], ref stringBuilder );
				++stIndex;
			}
		} else {
			stringBuilder.AppendLine( "convert error " + stName );
		}
	}
}
