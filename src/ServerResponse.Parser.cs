/*
 * Converts a tree of Dictionary<string,object> maps and List<object> lists into typed response
 * objects, with four methods for each record type. For each type, a private _Core method copies
 * named fields from a map that has already been found into an existing target. Three public
 * wrappers find a key in a parent map and build a single object, a flat array or a jagged array,
 * then pass each element's map to that _Core method. Record types nest: formations hold soldier
 * teams, teams hold a hero and a crew list, and user data holds products, campaigns, params and
 * more, so one top-level call walks the tree depth first. Every call shares one StringBuilder, and
 * whenever a wrapper's key is absent it appends a "convert error" line naming the key while
 * parsing carries on.
 */
using System.Collections.Generic;
using System.Text;

#region DataStruct

public partial class ServerResponseParseHelper
{
	// hero
	static void ParseStruct_SvUserHeroData_Core(Dictionary<string,object> dictionary , ref SvUserHeroData target , ref StringBuilder stringBuilder)
	{
		// Copies each listed key of the hero map into the matching field of target, in the order
		// written. The three ids go through ParseLong and every other value goes through ParseInt.
		// The fields are passed by ref, so the helpers write straight into the object the caller
		// allocated, and anything they append to the shared builder appears in this same order.
		ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
		ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
		ParseLong(dictionary, "defense_user_ship_id", ref target.defense_user_ship_id, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "evolve_count", ref target.evolve_count, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseInt(dictionary, "slot_num", ref target.slot_num, ref stringBuilder);
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
		ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
		ParseInt(dictionary, "is_drop", ref target.is_drop, ref stringBuilder);
		ParseInt(dictionary, "ai_type", ref target.ai_type, ref stringBuilder);
		ParseInt(dictionary, "crew_level_achieve", ref target.crew_level_achieve, ref stringBuilder);
		ParseInt(dictionary, "hero_level_achieve", ref target.hero_level_achieve, ref stringBuilder);
		ParseInt(dictionary, "hero_hp_achieve", ref target.hero_hp_achieve, ref stringBuilder);
		ParseInt(dictionary, "hero_atk_achieve", ref target.hero_atk_achieve, ref stringBuilder);
		ParseInt(dictionary, "is_locked", ref target.is_locked, ref stringBuilder);
		ParseInt(dictionary, "is_leader", ref target.is_leader, ref stringBuilder);
		ParseInt(dictionary, "awakening_type", ref target.awakening_type, ref stringBuilder);
	}
	/// <summary>
	/// Looks up one nested map under stName and replaces target with a fresh object filled from it.
	/// When the key is missing, target keeps whatever it held before, possibly null, and only the
	/// error line is recorded. Callers must not assume the field was reset.
	/// </summary>
	public static void ParseStruct_SvUserHeroData(Dictionary<string,object> dictionary , string stName , ref SvUserHeroData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// The new object is assigned before the core copy runs. If a cast or helper throws
			// part way, target is already the partly filled replacement and the old value is gone.
			target = new SvUserHeroData();
			// The value under the key must be a Dictionary<string,object>. Any other runtime type
			// makes this explicit cast throw InvalidCastException, which is not caught here and
			// stops the whole parse.
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvUserHeroData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			// The message names only the key, not its parent path, so the same text can come from
			// different nesting levels or different record types that share a key such as
			// "soldiers".
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Builds a flat array from a list of maps stored under stName. The array length equals the
	/// list count, so an empty list yields a zero-length array rather than null. For example, a
	/// list of three maps gives a length-3 array, with stIdx stepping 0, 1, 2 as each slot is
	/// allocated and filled.
	/// </summary>
	public static void ParseStructArray_SvUserHeroData(Dictionary<string,object> dictionary , string stName , ref SvUserHeroData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			// This cast throws InvalidCastException when the key holds something other than a
			// List<object>, and target is left untouched because the new array is created
			// afterwards.
			var stList = (List<object>)dictionary[ stName ];
			target = new SvUserHeroData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				// Each slot gets its own new object before the core copy, since a freshly created
				// array holds only default element values.
				target[stIdx] = new SvUserHeroData();
				var stST = (Dictionary<string,object>)stObject;
				// Passing ref target[stIdx] lets the core method write into the array slot itself
				// rather than into a local copy.
				ParseStruct_SvUserHeroData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Builds a jagged array from a list of lists of maps, where each inner list sets the length of
	/// its own row. For example, [[a, b], []] yields two rows: the first has length 2 and the
	/// second is an empty array, not null.
	/// </summary>
	public static void ParseStructArrayArray_SvUserHeroData(Dictionary<string,object> dictionary , string stName , ref SvUserHeroData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvUserHeroData[stList1.Count][];
			int stIdx1 = 0;
			// The typed foreach variable casts each outer element to List<object>. An element of
			// any other type throws InvalidCastException at that point, leaving earlier rows
			// filled and later rows null.
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvUserHeroData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvUserHeroData();
					// An inner element that is not a map fails here with InvalidCastException.
					// Cells already filled stay set, and the rest of the row stays at default
					// values.
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvUserHeroData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// A soldier team is made of one hero map under "hero" and a list of crew maps under
	/// "crew_list". Each goes through its own wrapper, so a missing key adds a line but does not
	/// stop the other from being read.
	/// </summary>
	static void ParseStruct_SvSoldierTeamObj_Core(Dictionary<string,object> dictionary , ref SvSoldierTeamObj target , ref StringBuilder stringBuilder)
	{
		// Uses the single-object hero wrapper, so target.hero is replaced only when the "hero" key
		// exists in the team map.
		ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
		ParseStructArray_SvUserCrewData(dictionary, "crew_list", ref target.crew_list, ref stringBuilder);
	}
	/// <summary>
	/// Applies the same lookup, allocate-then-fill order and error rule as the hero wrapper, but to
	/// a soldier team map under stName.
	/// </summary>
	public static void ParseStruct_SvSoldierTeamObj(Dictionary<string,object> dictionary , string stName , ref SvSoldierTeamObj target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvSoldierTeamObj();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvSoldierTeamObj_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Both the formation core and the user-data core call this for their "soldiers" lists, so a
	/// team list parsed by either path goes through the same code.
	/// </summary>
	public static void ParseStructArray_SvSoldierTeamObj(Dictionary<string,object> dictionary , string stName , ref SvSoldierTeamObj[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvSoldierTeamObj[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvSoldierTeamObj();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvSoldierTeamObj_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// The jagged form for soldier teams. Row lengths follow the inner list lengths, and every cell
	/// is filled through the team core, which in turn reads the hero and crew.
	/// </summary>
	public static void ParseStructArrayArray_SvSoldierTeamObj(Dictionary<string,object> dictionary , string stName , ref SvSoldierTeamObj[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvSoldierTeamObj[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvSoldierTeamObj[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvSoldierTeamObj();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvSoldierTeamObj_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Reads two integer ids and then the "soldiers" list, which descends into team, hero and crew
	/// maps. One formation map can therefore add error lines from three levels of nesting, in
	/// depth-first order.
	/// </summary>
	static void ParseStruct_SvSoldierFormation_Core(Dictionary<string,object> dictionary , ref SvSoldierFormation target , ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
		ParseInt(dictionary, "ship_placement_id", ref target.ship_placement_id, ref stringBuilder);
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
		
	}
	/// <summary>
	/// Replaces target with a new formation only when stName is present. Otherwise target keeps its
	/// earlier value and one error line is appended.
	/// </summary>
	public static void ParseStruct_SvSoldierFormation(Dictionary<string,object> dictionary , string stName , ref SvSoldierFormation target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvSoldierFormation();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvSoldierFormation_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// A flat formation array, sized from the list count. Each element is read through the
	/// formation core, so every formation pulls in its own soldier list.
	/// </summary>
	public static void ParseStructArray_SvSoldierFormation(Dictionary<string,object> dictionary , string stName , ref SvSoldierFormation[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvSoldierFormation[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvSoldierFormation();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvSoldierFormation_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// A jagged formation array, built row by row with the same cast rules as the other jagged
	/// wrappers.
	/// </summary>
	public static void ParseStructArrayArray_SvSoldierFormation(Dictionary<string,object> dictionary , string stName , ref SvSoldierFormation[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvSoldierFormation[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvSoldierFormation[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvSoldierFormation();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvSoldierFormation_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// ユーザーデータ
	static void ParseStruct_UserData_Core(Dictionary<string,object> dictionary , ref UserData target , ref StringBuilder stringBuilder)
	{
		// Reads the user-data sections one key at a time, each through its own wrapper. An absent
		// section leaves that field as it was and adds one error line, while the later sections
		// are still parsed.
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
		ParseStructArray_SvQuestAllData(dictionary, "quests", ref target.quests, ref stringBuilder);
		ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
		ParseStructArray_SvShipObjectOne(dictionary, "shipObjs", ref target.shipObjs, ref stringBuilder);
		// param is a single nested map rather than a list, so it goes through the single-object
		// wrapper and replaces target.param only when present.
		ParseStruct_SvUserParam(dictionary, "param", ref target.param, ref stringBuilder);
		// areas is a list of plain integers, so it uses ParseIntArray instead of a struct wrapper.
		ParseIntArray(dictionary, "areas", ref target.areas, ref stringBuilder);
		ParseStructArray_SvProductAllData(dictionary, "products", ref target.products, ref stringBuilder);
		ParseStructArray_SvUnlockData(dictionary, "unlocks", ref target.unlocks, ref stringBuilder);
		ParseStructArray_SvLandmarkAllData(dictionary, "landmarks", ref target.landmarks, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
		ParseStructArray_SvFriendProfileData(dictionary, "friends", ref target.friends, ref stringBuilder);
		// friends is read as a list while friend is read as a single map. These are separate keys
		// that fill fields of different types.
		ParseStruct_SvFriendSummaryData(dictionary, "friend", ref target.friend, ref stringBuilder);
		ParseInt(dictionary, "new_badge_flags", ref target.new_badge_flags, ref stringBuilder);
		ParseStruct_SvUserCP(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseStruct_SvExpedition(dictionary, "expedition", ref target.expedition, ref stringBuilder);
		// The "campaign" key holds a list here, so it is read with the campaign array wrapper into
		// target.campaign.
		ParseStructArray_SvCampaignData(dictionary, "campaign", ref target.campaign, ref stringBuilder);
		
	}
	/// <summary>
	/// Entry point for a full user-data map under stName. Because its core walks every section, one
	/// call here can fill the whole nested tree and add many lines to the builder.
	/// </summary>
	public static void ParseStruct_UserData(Dictionary<string,object> dictionary , string stName , ref UserData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new UserData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_UserData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Builds an array of user-data records, sized from the list. Every element runs the full
	/// section walk, so error lines repeat once for each element that lacks a section.
	/// </summary>
	public static void ParseStructArray_UserData(Dictionary<string,object> dictionary , string stName , ref UserData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new UserData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new UserData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_UserData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// The jagged version for user data, with each row sized from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_UserData(Dictionary<string,object> dictionary , string stName , ref UserData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new UserData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new UserData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new UserData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_UserData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// 資源回復
	static void ParseStruct_SvProductAllData_Core(Dictionary<string,object> dictionary , ref SvProductAllData target , ref StringBuilder stringBuilder)
	{
		// user_product_id and max_time are read as longs; type, max, value and per_hour are read
		// as ints.
		ParseLong(dictionary, "user_product_id", ref target.user_product_id, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "max", ref target.max, ref stringBuilder);
		ParseLong(dictionary, "max_time", ref target.max_time, ref stringBuilder);
		ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
		ParseInt(dictionary, "per_hour", ref target.per_hour, ref stringBuilder);
	}
	/// <summary>
	/// Follows the usual single-object rule: a new record only when stName exists, otherwise an
	/// error line and an unchanged target.
	/// </summary>
	public static void ParseStruct_SvProductAllData(Dictionary<string,object> dictionary , string stName , ref SvProductAllData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvProductAllData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvProductAllData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// The user-data core calls this for its "products" list, producing one record per map in list
	/// order.
	/// </summary>
	public static void ParseStructArray_SvProductAllData(Dictionary<string,object> dictionary , string stName , ref SvProductAllData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvProductAllData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvProductAllData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvProductAllData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// The jagged product array; an empty inner list gives an empty row.
	/// </summary>
	public static void ParseStructArrayArray_SvProductAllData(Dictionary<string,object> dictionary , string stName , ref SvProductAllData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvProductAllData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvProductAllData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvProductAllData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvProductAllData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// アンロック
	static void ParseStruct_SvUnlockData_Core(Dictionary<string,object> dictionary , ref SvUnlockData target , ref StringBuilder stringBuilder)
	{
		// item_id and item_category are read as ints, while param_0 is read as a string through
		// ParseString.
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseString(dictionary, "param_0", ref target.param_0, ref stringBuilder);
	}
	/// <summary>
	/// Replaces target with a new unlock record filled from the map under stName, or appends an
	/// error line and leaves target as it was.
	/// </summary>
	public static void ParseStruct_SvUnlockData(Dictionary<string,object> dictionary , string stName , ref SvUnlockData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvUnlockData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvUnlockData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// The user-data core calls this for its "unlocks" list.
	/// </summary>
	public static void ParseStructArray_SvUnlockData(Dictionary<string,object> dictionary , string stName , ref SvUnlockData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvUnlockData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvUnlockData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvUnlockData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArrayArray_SvUnlockData(Dictionary<string,object> dictionary , string stName , ref SvUnlockData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvUnlockData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvUnlockData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvUnlockData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvUnlockData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// レベル
	static void ParseStruct_SvLevelupData_Core(Dictionary<string,object> dictionary , ref SvLevelupData target , ref StringBuilder stringBuilder)
	{
		// Reads the level, the current friend and stamina limits, and the two _before values, all
		// as separate ints.
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "friend_max", ref target.friend_max, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseInt(dictionary, "friend_max_before", ref target.friend_max_before, ref stringBuilder);
		ParseInt(dictionary, "stamina_max_before", ref target.stamina_max_before, ref stringBuilder);
	}
	/// <summary>
	/// Uses the single-object pattern. No caller of the level-up wrappers appears among these
	/// methods, so they serve outside code.
	/// </summary>
	public static void ParseStruct_SvLevelupData(Dictionary<string,object> dictionary , string stName , ref SvLevelupData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvLevelupData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvLevelupData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArray_SvLevelupData(Dictionary<string,object> dictionary , string stName , ref SvLevelupData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvLevelupData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvLevelupData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvLevelupData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArrayArray_SvLevelupData(Dictionary<string,object> dictionary , string stName , ref SvLevelupData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvLevelupData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvLevelupData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvLevelupData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvLevelupData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// キャンペーンデータ
	static void ParseStruct_SvCampaignData_Core(Dictionary<string,object> dictionary , ref SvCampaignData target , ref StringBuilder stringBuilder)
	{
		// start and end are read as longs, text as a string, and the id, type and four numbered
		// params as ints.
		ParseInt(dictionary, "campaign_id", ref target.campaign_id, ref stringBuilder);
		ParseLong(dictionary, "start", ref target.start, ref stringBuilder);
		ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
		ParseString(dictionary, "text", ref target.text, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "param1", ref target.param1, ref stringBuilder);
		ParseInt(dictionary, "param2", ref target.param2, ref stringBuilder);
		ParseInt(dictionary, "param3", ref target.param3, ref stringBuilder);
		ParseInt(dictionary, "param4", ref target.param4, ref stringBuilder);
	}
	public static void ParseStruct_SvCampaignData(Dictionary<string,object> dictionary , string stName , ref SvCampaignData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvCampaignData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvCampaignData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	/// <summary>
	/// Used by the user-data core for its "campaign" list. List order is kept in the array.
	/// </summary>
	public static void ParseStructArray_SvCampaignData(Dictionary<string,object> dictionary , string stName , ref SvCampaignData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvCampaignData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvCampaignData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvCampaignData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArrayArray_SvCampaignData(Dictionary<string,object> dictionary , string stName , ref SvCampaignData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvCampaignData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvCampaignData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvCampaignData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvCampaignData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// ゲーム機能
	static void ParseStruct_SvGameFunctionData_Core(Dictionary<string,object> dictionary , ref SvGameFunctionData target , ref StringBuilder stringBuilder)
	{
		// Each enable_ flag is read as an int. This method does not check what the values mean or
		// whether they are in range.
		ParseInt(dictionary, "enable_chat", ref target.enable_chat, ref stringBuilder);
		ParseInt(dictionary, "enable_invite", ref target.enable_invite, ref stringBuilder);
		ParseInt(dictionary, "enable_store", ref target.enable_store, ref stringBuilder);
		ParseInt(dictionary, "enable_picture_book", ref target.enable_picture_book, ref stringBuilder);
		ParseInt(dictionary, "enable_pvp", ref target.enable_pvp, ref stringBuilder);
		ParseInt(dictionary, "enable_ranking", ref target.enable_ranking, ref stringBuilder);
		ParseInt(dictionary, "enable_noah", ref target.enable_noah, ref stringBuilder);
	}
	/// <summary>
	/// Builds one game-function record from the map under stName. As with the other wrappers, an
	/// absent key leaves target unchanged and appends the key to the builder.
	/// </summary>
	public static void ParseStruct_SvGameFunctionData(Dictionary<string,object> dictionary , string stName , ref SvGameFunctionData target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			target = new SvGameFunctionData();
			var stST = (Dictionary<string,object>)dictionary[ stName ];
			ParseStruct_SvGameFunctionData_Core( stST , ref target , ref stringBuilder );
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArray_SvGameFunctionData(Dictionary<string,object> dictionary , string stName , ref SvGameFunctionData[] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList = (List<object>)dictionary[ stName ];
			target = new SvGameFunctionData[stList.Count];
			int stIdx = 0;
			foreach( var stObject in stList )
			{
				target[stIdx] = new SvGameFunctionData();
				var stST = (Dictionary<string,object>)stObject;
				ParseStruct_SvGameFunctionData_Core( stST , ref target[stIdx] , ref stringBuilder );
				++stIdx;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	public static void ParseStructArrayArray_SvGameFunctionData(Dictionary<string,object> dictionary , string stName , ref SvGameFunctionData[][] target , ref StringBuilder stringBuilder)
	{
		if( dictionary.ContainsKey( stName ) == true )
		{
			var stList1 = (List<object>)dictionary[ stName ];
			target = new SvGameFunctionData[stList1.Count][];
			int stIdx1 = 0;
			foreach( List<object> stList2 in stList1 )
			{
				target[stIdx1] = new SvGameFunctionData[stList2.Count];
				int stIdx2 = 0;
				foreach( var stObject in stList2 )
				{
					target[stIdx1][stIdx2] = new SvGameFunctionData();
					var stST = (Dictionary<string,object>)stObject;
					ParseStruct_SvGameFunctionData_Core( stST , ref target[stIdx1][stIdx2] , ref stringBuilder );
					++stIdx2;
				}
				++stIdx1;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
			
	}
	// ユーザーパラメータ
	static void ParseStruct_SvUserParam_Core(Dictionary<string,object> dictionary , ref SvUserParam target , ref StringBuilder stringBuilder)
	{
		// Reads the user parameters: the name as a string, stamina_max_time and pvp_cost_max_time
		// as longs, and every other counter, limit and recovery value as an int. The user-data
		// core reaches this through the single-object wrapper under "param".
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
		ParseInt(dictionary, "deco_point", ref target.deco_point, ref stringBuilder);
		ParseInt(dictionary, "free_gacha_point", ref target.free_gacha_point, ref stringBuilder);
		ParseInt(dictionary, "stamina", ref target.stamina, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseLong(dictionary, "stamina_max_time", ref target.stamina_max_time, ref stringBuilder);
		ParseInt(dictionary, "stamina_recovery_sec", ref target.stamina_recovery_sec, ref stringBuilder);
		ParseInt(dictionary, "pvp_cost", ref target.pvp_cost, ref stringBuilder);
		ParseInt(dictionary, "pvp_cost_max", ref target.pvp_cost_max, ref stringBuilder);
		ParseLong(dictionary, "pvp_cost_max_time", ref target.pvp_cost_max_time, ref stringBuilder);
		ParseInt(dictionary, "pvp_cost_recovery_sec", ref target.pvp_cost_recovery_sec, ref stringBuilder);
		ParseInt(dictionary, "food_max", ref target.food_max, ref stringBuilder);
		ParseInt(dictionary, "gold_max", ref target.gold_max, ref stringBuilder);
		ParseInt(dictionary, "hero_max", ref target.hero_max, ref stringBuilder);
		ParseInt(dictionary, "crew_max", ref target.crew_max, ref stringBuilder);
	}
}

#endregion
