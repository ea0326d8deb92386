/*
 * Turns decoded server response data, held as Dictionary<string,object> objects and List<object>
 * lists, into typed records for unit selling data, quests, items, ships, ship levels, hero levels,
 * crew levels, crew rarities and landmarks. For each record type, a private Core method copies the
 * fields one key at a time through ParseInt, ParseLong, ParseFloat, ParseString and ParseIntArray.
 * Public wrappers look up a key in a parent object and build a single record, an array, a jagged
 * array or, for some types, a dictionary keyed by id. Core methods reach nested lists by calling
 * the array wrappers, so quests pull in item records and ships pull in ship level records. Every
 * wrapper that misses its key appends "convert error " plus that key to the one StringBuilder
 * passed through the whole call tree, and leaves its target as it was; a value of the wrong type
 * throws instead of being logged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper {
	// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref SvUnitSellingData[][] target, ref StringBuilder stringBuilder )
	{
		// Only a present key replaces target. When the key is absent, the caller's array keeps
		// whatever it held before and the key name is logged, so a missing field never throws
		// here.
		if( dictionary.ContainsKey( stName ) == true ){
			// The value under stName must be a list whose elements are themselves lists. Any other
			// type throws InvalidCastException at this cast rather than being logged like a
			// missing key.
			List<object> objList = (List<object>)dictionary[stName];		
			// The outer length follows the list count, so an empty list gives a zero-length array,
			// not null, and the caller can tell "present but empty" from "absent".
			target = new SvUnitSellingData[objList.Count][];
			int	i = 0;
			// foreach casts each element to List<object>, so a non-list element throws. A null
			// element becomes a null obj, which fails on obj.Count on the next line.
			foreach( List<object> obj in objList ){
				// Each row is sized from its own inner list, so the rows can differ in length:
				// [[a,b],[c]] gives target[0].Length 2 and target[1].Length 1.
				target[i] = new SvUnitSellingData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					// A fresh instance is placed in the slot before parsing, so the Core method
					// always has an instance to fill; for a reference type the new array slot
					// would otherwise be null.
					target[i][j] = new SvUnitSellingData();
					// Each inner element must be a decoded object. A number, string or nested list
					// here throws InvalidCastException.
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvUnitSellingData_Coreに渡す					
					ParseStruct_SvUnitSellingData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					// foreach gives no index, so j and i track the write position by hand; each
					// advances only after its slot has been filled.
					j++;
				}
				i++;
			}
		}else{
			// Only the bare key is logged, not the path to it, so the caller sees which name was
			// missing but not which parent object it was expected in.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	// Dictionary/////////////////////////////////////////////////////////////////
	public static void ParseStructDictionary_SvUnitSellingData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int,SvUnitSellingData> target, ref StringBuilder stringBuilder )
	{
		// Same presence rule as the array forms: an absent key leaves target untouched and logs
		// the name.
		if( dictionary.ContainsKey( stName ) == true ){
				List<object> objList = (List<object>)dictionary[stName];
				// A new dictionary replaces whatever target referred to, so entries from an
				// earlier parse do not carry over into this result.
				target = new Dictionary<int,SvUnitSellingData>();
				int	i = 0;
				// Elements are stored in list order, which decides the winner when ids repeat. The
				// indexer set below overwrites silently, so ids [3,5,3] leave two entries with key
				// 3 holding the third element, and nothing is logged for the duplicate.
				foreach( object obj in objList ){
					// The record is parsed into a local first because its key, data.id, is only
					// known after the Core method has filled it.
					SvUnitSellingData data = new SvUnitSellingData();
					// A non-object element throws InvalidCastException before anything is added,
					// leaving target partly filled with the elements before it.
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)obj;
					// 中身を取り出して、ParseStruct_SvUnitSellingData_Coreに渡す					
					ParseStruct_SvUnitSellingData_Core( childDictionary, ref data, ref stringBuilder );
					// Dictionaryに登録
					target[data.id] = data;
					i++;
				}
		}else{
			// Logged under the bare key, like the other wrappers, into the builder shared by the
			// whole parse.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvQuestData_Core(Dictionary<string, object> dictionary, ref SvQuestData target, ref StringBuilder stringBuilder)
	{
		// Copies each quest field from the element's own dictionary, in a fixed order, into the
		// instance the wrapper supplied. Every helper is handed the same builder the wrapper
		// received, so anything they record lands in one log with the wrappers' messages.
		ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
		ParseInt( dictionary, "area_id", ref target.area_id, ref stringBuilder );
		ParseInt( dictionary, "position_id", ref target.position_id, ref stringBuilder );
		ParseInt( dictionary, "type", ref target.type, ref stringBuilder );
		ParseString( dictionary, "title_text", ref target.title_text, ref stringBuilder );
		ParseString( dictionary, "detail_text", ref target.detail_text, ref stringBuilder );
		ParseString( dictionary, "serif_text", ref target.serif_text, ref stringBuilder );
		ParseInt( dictionary, "character_id", ref target.character_id, ref stringBuilder );
		ParseInt( dictionary, "rts_id", ref target.rts_id, ref stringBuilder );
		ParseString( dictionary, "name_text", ref target.name_text, ref stringBuilder );
		ParseInt( dictionary, "max_sortie", ref target.max_sortie, ref stringBuilder );
		ParseInt( dictionary, "achive_condition", ref target.achive_condition, ref stringBuilder );
		ParseInt( dictionary, "time_limit", ref target.time_limit, ref stringBuilder );
		ParseInt( dictionary, "potential", ref target.potential, ref stringBuilder );
		ParseString( dictionary, "bg_model", ref target.bg_model, ref stringBuilder );
		ParseString( dictionary, "bgm_name", ref target.bgm_name, ref stringBuilder );
		ParseInt( dictionary, "enemy_attack", ref target.enemy_attack, ref stringBuilder );
		// reward_list is a nested list of item objects, so it goes through the SvItemData array
		// wrapper below. If the key is absent, that wrapper logs "convert error reward_list" and
		// leaves target.reward_list as it was.
		ParseStructArray_SvItemData( dictionary, "reward_list", ref target.reward_list, ref stringBuilder );
		ParseInt( dictionary, "win_gold", ref target.win_gold, ref stringBuilder );
		ParseInt( dictionary, "win_food", ref target.win_food, ref stringBuilder );
		ParseInt( dictionary, "win_gem", ref target.win_gem, ref stringBuilder );
		ParseInt( dictionary, "win_ship", ref target.win_ship, ref stringBuilder );
		ParseInt( dictionary, "win_sp_item_kind", ref target.win_sp_item_kind, ref stringBuilder );
		ParseInt( dictionary, "win_sp_item_id", ref target.win_sp_item_id, ref stringBuilder );
		// win_ship_list is a plain list of ints, unlike reward_list, so it goes through
		// ParseIntArray rather than a struct wrapper.
		ParseIntArray( dictionary, "win_ship_list", ref target.win_ship_list, ref stringBuilder );
		ParseInt( dictionary, "win_landmark", ref target.win_landmark, ref stringBuilder );
		ParseString( dictionary, "start_drama_name", ref target.start_drama_name, ref stringBuilder );
		ParseString( dictionary, "end_drama_name", ref target.end_drama_name, ref stringBuilder );
		ParseInt( dictionary, "activate_condition", ref target.activate_condition, ref stringBuilder );
		ParseInt( dictionary, "activate_parameter", ref target.activate_parameter, ref stringBuilder );
		ParseInt( dictionary, "cultivate_id1", ref target.cultivate_id1, ref stringBuilder );
		ParseInt( dictionary, "cultivate_id2", ref target.cultivate_id2, ref stringBuilder );
		ParseInt( dictionary, "cultivate_id3", ref target.cultivate_id3, ref stringBuilder );
		ParseInt( dictionary, "cultivate_map_id", ref target.cultivate_map_id, ref stringBuilder );
		ParseInt( dictionary, "awaken_hero_personal_id", ref target.awaken_hero_personal_id, ref stringBuilder );
		ParseInt( dictionary, "enable_map_object", ref target.enable_map_object, ref stringBuilder );
		ParseInt( dictionary, "is_repeatable", ref target.is_repeatable, ref stringBuilder );
		// start_time and end_time are read with ParseLong rather than ParseInt; they are the only
		// long fields in this file.
		ParseLong( dictionary, "start_time", ref target.start_time, ref stringBuilder );
		ParseLong( dictionary, "end_time", ref target.end_time, ref stringBuilder );
		ParseInt( dictionary, "stamina_cost", ref target.stamina_cost, ref stringBuilder );
		ParseInt( dictionary, "gold_ship_num", ref target.gold_ship_num, ref stringBuilder );
		ParseInt( dictionary, "food_ship_num", ref target.food_ship_num, ref stringBuilder );
		ParseInt( dictionary, "req_cp_continue", ref target.req_cp_continue, ref stringBuilder );
		ParseInt( dictionary, "req_cp_recovery", ref target.req_cp_recovery, ref stringBuilder );
		ParseInt( dictionary, "enemy_giveup", ref target.enemy_giveup, ref stringBuilder );
	}
	/// <summary>
	/// Reads one quest object stored under stName in the parent. target is replaced with a fresh
	/// instance only when the key exists, so a missing key keeps the caller's previous value.
	/// </summary>
	public static void ParseStruct_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvQuestData();
			// The value must itself be a decoded object. A list or a scalar under stName throws
			// InvalidCastException here.
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvQuestData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			// Unlike the jagged form, each list element here is an object, not a list. An empty
			// list yields a zero-length array.
			target = new SvQuestData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvQuestData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				// Passing ref target[i] lets the Core method write straight into the array slot
				// instead of into a separate local.
				ParseStruct_SvQuestData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvQuestData( Dictionary<string,object> dictionary, string stName, ref SvQuestData[][] target, ref StringBuilder stringBuilder )
	{
		// Same two-level walk as the SvUnitSellingData jagged form above: the outer length is the
		// outer list count and each row's length is its own inner list count.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvQuestData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvQuestData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvQuestData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvQuestData_Coreに渡す					
					ParseStruct_SvQuestData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	// Dictionary/////////////////////////////////////////////////////////////////
	public static void ParseStructDictionary_SvQuestData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int,SvQuestData> target, ref StringBuilder stringBuilder )
	{
		// Keys come from each quest's id field, which the Core method reads with its first
		// ParseInt call. Repeated ids keep the last quest in list order, and an empty list yields
		// an empty dictionary rather than null.
		if( dictionary.ContainsKey( stName ) == true ){
				List<object> objList = (List<object>)dictionary[stName];
				target = new Dictionary<int,SvQuestData>();
				int	i = 0;
				foreach( object obj in objList ){
					// Parsed into a local because the key is only known once the id field has been
					// read.
					SvQuestData data = new SvQuestData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)obj;
					// 中身を取り出して、ParseStruct_SvQuestData_Coreに渡す					
					ParseStruct_SvQuestData_Core( childDictionary, ref data, ref stringBuilder );
					// Dictionaryに登録
					target[data.id] = data;
					i++;
				}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvItemData_Core(Dictionary<string, object> dictionary, ref SvItemData target, ref StringBuilder stringBuilder)
	{
		// Five int fields. This Core is also reached from quest parsing through reward_list, so a
		// change here changes quest rewards as well as standalone item lists.
		ParseInt( dictionary, "category", ref target.category, ref stringBuilder );
		ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
		ParseInt( dictionary, "num", ref target.num, ref stringBuilder );
		ParseInt( dictionary, "max", ref target.max, ref stringBuilder );
		ParseInt( dictionary, "total_num", ref target.total_num, ref stringBuilder );
	}
	/// <summary>
	/// Parses one item object under stName. On a missing key the caller's target is left as it was
	/// and only the key is logged.
	/// </summary>
	public static void ParseStruct_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvItemData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvItemData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData[] target, ref StringBuilder stringBuilder )
	{
		// ParseStruct_SvQuestData_Core calls this with stName "reward_list", so dictionary there
		// is one quest's object, not the top-level response.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvItemData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				// A fresh item is placed in each slot before its fields are read, so each element
				// starts from a newly built instance.
				target[i] = new SvItemData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvItemData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvItemData( Dictionary<string,object> dictionary, string stName, ref SvItemData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for item lists: each inner list becomes one row sized to that list, so
		// rows may differ in length.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvItemData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvItemData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvItemData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvItemData_Coreに渡す					
					ParseStruct_SvItemData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvShipData_Core(Dictionary<string, object> dictionary, ref SvShipData target, ref StringBuilder stringBuilder)
	{
		// Mixes ints, one float (bounciness), a string and two int lists, then descends into the
		// per-level list under "level".
		ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
		ParseInt( dictionary, "mass", ref target.mass, ref stringBuilder );
		ParseInt( dictionary, "speed", ref target.speed, ref stringBuilder );
		ParseFloat( dictionary, "bounciness", ref target.bounciness, ref stringBuilder );
		ParseString( dictionary, "ship_name", ref target.ship_name, ref stringBuilder );
		// level_max and num_max are read as int lists, not single values, through ParseIntArray.
		ParseIntArray( dictionary, "level_max", ref target.level_max, ref stringBuilder );
		ParseIntArray( dictionary, "num_max", ref target.num_max, ref stringBuilder );
		// The nested level list is parsed by ParseStructArray_SvShipLevelData below. A missing key
		// logs only "convert error level", the same text a landmark without levels produces, so
		// the log alone cannot tell the two apart.
		ParseStructArray_SvShipLevelData( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "color", ref target.color, ref stringBuilder );
	}
	/// <summary>
	/// Parses one ship object under stName. A missing key leaves target as it was; a non-object
	/// value throws InvalidCastException.
	/// </summary>
	public static void ParseStruct_SvShipData( Dictionary<string,object> dictionary, string stName, ref SvShipData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvShipData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvShipData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvShipData( Dictionary<string,object> dictionary, string stName, ref SvShipData[] target, ref StringBuilder stringBuilder )
	{
		// Each element becomes a fresh ship whose nested level array is built by the Core method,
		// so one list entry can produce a whole tree of records.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvShipData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvShipData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvShipData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvShipData( Dictionary<string,object> dictionary, string stName, ref SvShipData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for ship lists. A null or non-list row throws instead of being logged.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvShipData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvShipData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvShipData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvShipData_Coreに渡す					
					ParseStruct_SvShipData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	// Dictionary/////////////////////////////////////////////////////////////////
	public static void ParseStructDictionary_SvShipData( Dictionary<string,object> dictionary, string stName, ref Dictionary<int,SvShipData> target, ref StringBuilder stringBuilder )
	{
		// Builds an id-keyed ship table in list order. A later ship with the same id replaces an
		// earlier one without any log entry.
		if( dictionary.ContainsKey( stName ) == true ){
				List<object> objList = (List<object>)dictionary[stName];
				target = new Dictionary<int,SvShipData>();
				int	i = 0;
				foreach( object obj in objList ){
					// The ship is parsed into a local first because data.id is only known after
					// the Core method has read it.
					SvShipData data = new SvShipData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)obj;
					// 中身を取り出して、ParseStruct_SvShipData_Coreに渡す					
					ParseStruct_SvShipData_Core( childDictionary, ref data, ref stringBuilder );
					// Dictionaryに登録
					target[data.id] = data;
					i++;
				}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvShipLevelData_Core(Dictionary<string, object> dictionary, ref SvShipLevelData target, ref StringBuilder stringBuilder)
	{
		// Ship levels carry level_id rather than id, and this file has no dictionary wrapper for
		// them; they are produced only in single, array and jagged forms.
		ParseInt( dictionary, "level_id", ref target.level_id, ref stringBuilder );
		ParseInt( dictionary, "gold", ref target.gold, ref stringBuilder );
		ParseInt( dictionary, "req_drawings", ref target.req_drawings, ref stringBuilder );
		ParseInt( dictionary, "time", ref target.time, ref stringBuilder );
		// obj_list is a plain int list read through ParseIntArray, unlike the struct lists
		// elsewhere in this file.
		ParseIntArray( dictionary, "obj_list", ref target.obj_list, ref stringBuilder );
		ParseInt( dictionary, "gold_max", ref target.gold_max, ref stringBuilder );
		ParseInt( dictionary, "food_max", ref target.food_max, ref stringBuilder );
		ParseInt( dictionary, "plunder_gold_max", ref target.plunder_gold_max, ref stringBuilder );
		ParseInt( dictionary, "plunder_food_max", ref target.plunder_food_max, ref stringBuilder );
	}
	/// <summary>
	/// Parses one level object under stName. The target is replaced only when the key exists.
	/// </summary>
	public static void ParseStruct_SvShipLevelData( Dictionary<string,object> dictionary, string stName, ref SvShipLevelData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvShipLevelData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvShipLevelData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvShipLevelData( Dictionary<string,object> dictionary, string stName, ref SvShipLevelData[] target, ref StringBuilder stringBuilder )
	{
		// ParseStruct_SvShipData_Core calls this with stName "level", so the resulting array keeps
		// the server's list order for that ship's levels.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvShipLevelData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvShipLevelData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvShipLevelData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvShipLevelData( Dictionary<string,object> dictionary, string stName, ref SvShipLevelData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for ship level lists. Row lengths follow each inner list, and an empty
		// outer list gives a zero-length array.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvShipLevelData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvShipLevelData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvShipLevelData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvShipLevelData_Coreに渡す					
					ParseStruct_SvShipLevelData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvHeroLevelData_Core(Dictionary<string, object> dictionary, ref SvHeroLevelData target, ref StringBuilder stringBuilder)
	{
		// Two ints per level. As with ship levels, this file has no id-keyed dictionary form for
		// hero levels, only single, array and jagged forms.
		ParseInt( dictionary, "level_id", ref target.level_id, ref stringBuilder );
		ParseInt( dictionary, "req_exp", ref target.req_exp, ref stringBuilder );
	}
	/// <summary>
	/// Parses one hero level object under stName. A missing key logs the name and leaves the
	/// caller's target unchanged.
	/// </summary>
	public static void ParseStruct_SvHeroLevelData( Dictionary<string,object> dictionary, string stName, ref SvHeroLevelData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvHeroLevelData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvHeroLevelData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvHeroLevelData( Dictionary<string,object> dictionary, string stName, ref SvHeroLevelData[] target, ref StringBuilder stringBuilder )
	{
		// Array order follows the list order, so any meaning the caller gives to an index depends
		// on the server's ordering.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvHeroLevelData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvHeroLevelData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvHeroLevelData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvHeroLevelData( Dictionary<string,object> dictionary, string stName, ref SvHeroLevelData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for hero level lists, with the same missing-key and cast rules as the
		// other jagged wrappers.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvHeroLevelData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvHeroLevelData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvHeroLevelData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvHeroLevelData_Coreに渡す					
					ParseStruct_SvHeroLevelData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvCrewLevelData_Core(Dictionary<string, object> dictionary, ref SvCrewLevelData target, ref StringBuilder stringBuilder)
	{
		// Four int fields per crew level, filled in the order listed below.
		ParseInt( dictionary, "level_id", ref target.level_id, ref stringBuilder );
		ParseInt( dictionary, "req_food", ref target.req_food, ref stringBuilder );
		ParseInt( dictionary, "req_food_lv", ref target.req_food_lv, ref stringBuilder );
		ParseInt( dictionary, "req_food_fire", ref target.req_food_fire, ref stringBuilder );
	}
	/// <summary>
	/// Parses one crew level object under stName. The target is replaced only when the key exists.
	/// </summary>
	public static void ParseStruct_SvCrewLevelData( Dictionary<string,object> dictionary, string stName, ref SvCrewLevelData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvCrewLevelData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvCrewLevelData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvCrewLevelData( Dictionary<string,object> dictionary, string stName, ref SvCrewLevelData[] target, ref StringBuilder stringBuilder )
	{
		// Builds one crew level per list element. A non-object element throws InvalidCastException
		// before its slot is filled.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvCrewLevelData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvCrewLevelData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvCrewLevelData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvCrewLevelData( Dictionary<string,object> dictionary, string stName, ref SvCrewLevelData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for crew level lists. Each row is sized from its own inner list.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvCrewLevelData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvCrewLevelData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvCrewLevelData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvCrewLevelData_Coreに渡す					
					ParseStruct_SvCrewLevelData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvCrewRarityData_Core(Dictionary<string, object> dictionary, ref SvCrewRarityData target, ref StringBuilder stringBuilder)
	{
		// rarity_id is read as an int, while both coefficients go through ParseFloat.
		ParseInt( dictionary, "rarity_id", ref target.rarity_id, ref stringBuilder );
		ParseFloat( dictionary, "level_up_coefficient", ref target.level_up_coefficient, ref stringBuilder );
		ParseFloat( dictionary, "fire_coefficient", ref target.fire_coefficient, ref stringBuilder );
	}
	/// <summary>
	/// Parses one rarity object under stName. A missing key leaves target untouched and logs the
	/// name.
	/// </summary>
	public static void ParseStruct_SvCrewRarityData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvCrewRarityData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvCrewRarityData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvCrewRarityData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityData[] target, ref StringBuilder stringBuilder )
	{
		// An empty rarity list yields a zero-length array; an absent key leaves target as it was.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvCrewRarityData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvCrewRarityData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvCrewRarityData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvCrewRarityData( Dictionary<string,object> dictionary, string stName, ref SvCrewRarityData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for rarity lists, with the same missing-key and cast rules as the other
		// jagged wrappers.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvCrewRarityData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvCrewRarityData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvCrewRarityData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvCrewRarityData_Coreに渡す					
					ParseStruct_SvCrewRarityData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Struct/////////////////////////////////////////////////
	private static void ParseStruct_SvLandmarkData_Core(Dictionary<string, object> dictionary, ref SvLandmarkData target, ref StringBuilder stringBuilder)
	{
		// Landmarks mix ints and one string, then descend into a nested level list.
		ParseInt( dictionary, "id", ref target.id, ref stringBuilder );
		ParseString( dictionary, "landmark_name", ref target.landmark_name, ref stringBuilder );
		ParseInt( dictionary, "can_levelup", ref target.can_levelup, ref stringBuilder );
		ParseInt( dictionary, "need_button", ref target.need_button, ref stringBuilder );
		ParseInt( dictionary, "type", ref target.type, ref stringBuilder );
		// The nested "level" list is handed to ParseStructArray_SvLandmarkLevelData. Ship data
		// uses the same key name, so a missing-key log line reads the same for both.
		ParseStructArray_SvLandmarkLevelData( dictionary, "level", ref target.level, ref stringBuilder );
	}
	/// <summary>
	/// Parses one landmark object under stName. Its nested level array is built in the same call.
	/// </summary>
	public static void ParseStruct_SvLandmarkData( Dictionary<string,object> dictionary, string stName, ref SvLandmarkData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) == true ){
			target = new SvLandmarkData();
			Dictionary<string,object> childDictionary = ( Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvLandmarkData_Core( childDictionary, ref target, ref stringBuilder );
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	// Structの配列//////////////////////////////////////////////////
	public static void ParseStructArray_SvLandmarkData( Dictionary<string,object> dictionary, string stName, ref SvLandmarkData[] target, ref StringBuilder stringBuilder )
	{
		// Each landmark element also builds its own level array through the Core method, so a
		// single entry can add several records.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];
			target = new SvLandmarkData[objList.Count];
			int i = 0;
			foreach( object obj in objList ){
				target[i] = new SvLandmarkData();
				Dictionary<string,object> childDictionary = ( Dictionary<string,object>)obj;
				ParseStruct_SvLandmarkData_Core( childDictionary, ref target[i], ref stringBuilder );
				i++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
// Struct array array///////////////////////////////////////////////////////

	public static void ParseStructArrayArray_SvLandmarkData( Dictionary<string,object> dictionary, string stName, ref SvLandmarkData[][] target, ref StringBuilder stringBuilder )
	{
		// Two-level form for landmark lists. Row lengths follow each inner list.
		if( dictionary.ContainsKey( stName ) == true ){
			List<object> objList = (List<object>)dictionary[stName];		
			target = new SvLandmarkData[objList.Count][];
			int	i = 0;
			foreach( List<object> obj in objList ){
				target[i] = new SvLandmarkData[obj.Count];
				int j = 0;
				foreach( object _obj in obj ){
					target[i][j] = new SvLandmarkData();
					Dictionary<string,object> childDictionary= (Dictionary<string,object>)_obj;
					// 中身を取り出して、ParseStruct_SvLandmarkData_Coreに渡す					
					ParseStruct_SvLandmarkData_Core( childDictionary, ref target[i][j], ref stringBuilder );
					j++;
				}
				i++;
			}
		}else{
			// As in every wrapper, only the bare key is logged, and target keeps whatever the
			// caller passed in.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
