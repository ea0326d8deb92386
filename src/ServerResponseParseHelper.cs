/*
 * Converts a server response, already decoded into nested Dictionary<string, object> and
 * List<object> values, into typed records for chat rooms, chat messages, group rooms,
 * achievements, base data, heroes and skills. Each type has a private _Core method that reads its
 * known keys into a target passed by ref. Public wrappers find one object, a list, a list of lists
 * or an id-keyed list under a given key, allocate the target and pass each item dictionary to
 * _Core. Composite cores such as the base data one call other wrappers, so parsing recurses
 * through nested objects. One StringBuilder goes through every call and collects a "convert error"
 * line for each missing key while parsing continues.
 */
using System.Collections.Generic;

//サーバ返答の辞書配列から構造体を作成するパースを行うクラス
public partial class ServerResponseParseHelper
{	
	/// <summary>
	/// Reads the four room keys from one room dictionary into target. It never allocates target
	/// itself, so each caller creates the instance first. The single, array and jagged wrappers
	/// below all share this method, so a new room key only has to be added here.
	/// </summary>
	static void ParseStruct_SSvChatRoom_Core(Dictionary<string, object> dictionary, ref SSvChatRoom target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
		ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "say", ref target.say, ref stringBuilder);
	}

	/// <summary>
	/// Looks up stName in the parent dictionary and parses the nested object stored there. If the
	/// key is present, target is replaced with a fresh instance before it is filled, so values from
	/// an earlier parse are dropped. If the key is absent, target is left as it was and one
	/// "convert error &lt;stName&gt;" line is appended instead.
	/// </summary>
	public static void ParseStruct_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SSvChatRoom();
			// The cast throws InvalidCastException if the value under stName is some other type,
			// such as a List<object>, and the exception leaves this method without adding an error
			// line.
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SSvChatRoom_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			// The error is recorded rather than thrown, so one response can report several missing
			// keys in the same builder, and the caller decides what to do with them.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Parses a list of room objects under stName into a new array. A missing key leaves the old
	/// array in target and logs an error.
	/// </summary>
	public static void ParseStructArray_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			// The value must be a List<object> whose items are dictionaries. An empty list gives a
			// zero-length array, not null.
			List<object> arDictionary = (List<object>)dictionary[stName];
			// The array is sized from the list count before the loop, so cnt stays in range. For
			// example, a list of three item dictionaries gives a length-3 array filled at indexes
			// 0, 1 and 2.
			target = new SSvChatRoom[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				// Each slot gets its own instance before _Core writes into it through ref
				// target[cnt], which fills the array element in place instead of a copy.
				target[cnt] = new SSvChatRoom();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SSvChatRoom_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Parses a list of lists into a jagged array whose rows keep their own lengths. For example,
	/// [[a, b], [c]] gives target.Length 2, target[0].Length 2 and target[1].Length 1.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatRoom[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SSvChatRoom[arArDictionary.Count][];

			int cnt1 = 0;
			// The foreach casts each outer element to List<object>. An element of any other type
			// throws InvalidCastException partway through, leaving target allocated with the later
			// rows still null.
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SSvChatRoom[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					// Elements are created and parsed in list order, and cnt2 restarts at 0 for
					// every row.
					target[cnt1][cnt2] = new SSvChatRoom();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SSvChatRoom_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one chat message. uid goes through ParseLong, while world_id and user_id use ParseInt,
	/// so the field types on SSvChatMessage must match the ref parameter of the helper chosen for
	/// each key.
	/// </summary>
	static void ParseStruct_SSvChatMessage_Core(Dictionary<string, object> dictionary, ref SSvChatMessage target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "uid", ref target.uid, ref stringBuilder);
		ParseString(dictionary, "cat", ref target.cat, ref stringBuilder);
		ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "user", ref target.user, ref stringBuilder);
		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
	}

	/// <summary>
	/// Same lookup-then-replace rule as the chat room wrapper: a present key rebuilds target, and a
	/// missing key keeps it and logs one line.
	/// </summary>
	public static void ParseStruct_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SSvChatMessage();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SSvChatMessage_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds a message array with one slot per list item, in server order. A list with no entries
	/// gives an empty array.
	/// </summary>
	public static void ParseStructArray_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SSvChatMessage[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SSvChatMessage();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SSvChatMessage_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for messages. Each inner list becomes one row, and a row with no items becomes a
	/// zero-length array, not null.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatMessage[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SSvChatMessage[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SSvChatMessage[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SSvChatMessage();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SSvChatMessage_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one group room. password is read with ParseSbyte, the only sbyte field read in this
	/// file, while the other three keys use the int and string helpers.
	/// </summary>
	static void ParseStruct_SSvChatGroupRoom_Core(Dictionary<string, object> dictionary, ref SSvChatGroupRoom target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "chan", ref target.chan, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseInt(dictionary, "user_num", ref target.user_num, ref stringBuilder);
		ParseSbyte(dictionary, "password", ref target.password, ref stringBuilder);
	}

	/// <summary>
	/// A present key replaces target with a new group room before filling, and an absent one leaves
	/// it and appends "convert error &lt;stName&gt;".
	/// </summary>
	public static void ParseStruct_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SSvChatGroupRoom();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SSvChatGroupRoom_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for group rooms. It relies on the same List&lt;object&gt; of dictionaries shape,
	/// and a wrong element type throws InvalidCastException during the loop.
	/// </summary>
	public static void ParseStructArray_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SSvChatGroupRoom[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SSvChatGroupRoom();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SSvChatGroupRoom_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for group rooms, with the same row-by-row allocation as the chat room version.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatGroupRoom(Dictionary<string, object> dictionary, string stName, ref SSvChatGroupRoom[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SSvChatGroupRoom[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SSvChatGroupRoom[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SSvChatGroupRoom();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SSvChatGroupRoom_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one achievement. val and next_val use ParseLong and the counters use ParseInt.
	/// reward_list is a nested list handed to ParseStructArray_SvItemData with this achievement's
	/// dictionary as parent, so that key is looked up inside each achievement item rather than at
	/// the top of the response.
	/// </summary>
	static void ParseStruct_SvAchievement_Core(Dictionary<string, object> dictionary, ref SvAchievement target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "achievement_id", ref target.achievement_id, ref stringBuilder);
		ParseLong(dictionary, "val", ref target.val, ref stringBuilder);
		ParseLong(dictionary, "next_val", ref target.next_val, ref stringBuilder);
		ParseInt(dictionary, "progress", ref target.progress, ref stringBuilder);
		ParseInt(dictionary, "progress_max", ref target.progress_max, ref stringBuilder);
		ParseInt(dictionary, "is_receivable", ref target.is_receivable, ref stringBuilder);
		// The reward list call sits between the int and string keys. Because each call reads its
		// own key from the same dictionary, reordering these lines does not change the result.
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
		ParseString(dictionary, "explain_text", ref target.explain_text, ref stringBuilder);
		ParseString(dictionary, "gpgsid", ref target.gpgsid, ref stringBuilder);
	}

	/// <summary>
	/// Wraps the achievement core for a single nested object under stName, with the usual
	/// replace-or-log behaviour.
	/// </summary>
	public static void ParseStruct_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SvAchievement();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SvAchievement_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for achievements. Each element gets its own reward_list array, allocated by the
	/// nested wrapper during that element's _Core call.
	/// </summary>
	public static void ParseStructArray_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SvAchievement[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SvAchievement();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SvAchievement_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for achievements. Every element is parsed with its nested reward list, so large
	/// inputs allocate one reward array per element.
	/// </summary>
	public static void ParseStructArrayArray_SvAchievement(Dictionary<string, object> dictionary, string stName, ref SvAchievement[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SvAchievement[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SvAchievement[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SvAchievement();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SvAchievement_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills every master table of BaseData from one dictionary. Tables read through the
	/// ParseStructDictionary_ wrappers become id-keyed Dictionary&lt;int, ...&gt; fields, and the
	/// rest become plain arrays. Moving a key from one kind of call to the other changes the field
	/// type it needs. Each call reads its own key and writes its own field, so none depends on
	/// another having run first.
	/// </summary>
	static void ParseStruct_BaseData_Core(Dictionary<string, object> dictionary, ref BaseData target, ref System.Text.StringBuilder stringBuilder)
	{
		// heroList and heroSkillList go through the id-keyed builders in this file. For those
		// tables, duplicate ids in the response collapse to the last item with that id.
		ParseStructDictionary_SvHeroData(dictionary, "heroList", ref target.heroList, ref stringBuilder);
		ParseStructDictionary_SvHeroPersonalData(dictionary, "heroPersonalList", ref target.heroPersonalList, ref stringBuilder);
		ParseStructDictionary_SvCrewData(dictionary, "crewList", ref target.crewList, ref stringBuilder);
		ParseStructArray_SvCrewSkillData(dictionary, "crewSkillList", ref target.crewSkillList, ref stringBuilder);
		ParseStructArray_SvCrewGrowthTypeData(dictionary, "crewGrowthTypeList", ref target.crewGrowthTypeList, ref stringBuilder);
		ParseStructArray_SvCrewRarityTypeData(dictionary, "crewRarityTypeList", ref target.crewRarityTypeList, ref stringBuilder);
		ParseStructDictionary_SvUnitTypeData(dictionary, "unitTypeList", ref target.unitTypeList, ref stringBuilder);
		ParseStructArray_SvHeroGrowthTypeData(dictionary, "heroGrowthTypeList", ref target.heroGrowthTypeList, ref stringBuilder);
		ParseStructDictionary_SvHeroRarityData(dictionary, "heroRarityList", ref target.heroRarityList, ref stringBuilder);
		ParseStructDictionary_SvHeroEvolutionData(dictionary, "heroEvolutionList", ref target.heroEvolutionList, ref stringBuilder);
		ParseStructDictionary_SvHeroSkillData(dictionary, "heroSkillList", ref target.heroSkillList, ref stringBuilder);
		ParseStructDictionary_SvQuestData(dictionary, "questList", ref target.questList, ref stringBuilder);
		ParseStructDictionary_SvShipData(dictionary, "shipList", ref target.shipList, ref stringBuilder);
		ParseStructDictionary_SvLandmarkData(dictionary, "landmarkList", ref target.landmarkList, ref stringBuilder);
		// mapList, mapHubList and the resource tables are kept as arrays in server order, so code
		// that reads them depends on the list positions, not on ids.
		ParseStructArray_SvMapData(dictionary, "mapList", ref target.mapList, ref stringBuilder);
		ParseStructArray_SvMapHubData(dictionary, "mapHubList", ref target.mapHubList, ref stringBuilder);
		ParseStructArray_SvResCodeData(dictionary, "resCodeList", ref target.resCodeList, ref stringBuilder);
		ParseStructArray_SvResourceExchangeData(dictionary, "cpExchangeList", ref target.cpExchangeList, ref stringBuilder);
		ParseStructArray_SvResourceCpRateData(dictionary, "cpRateList", ref target.cpRateList, ref stringBuilder);
		ParseStructDictionary_SvUnitSellingData(dictionary, "unitSellingList", ref target.unitSellingList, ref stringBuilder);
		ParseStructDictionary_SvShipObjectData(dictionary, "shipObjectList", ref target.shipObjectList, ref stringBuilder);
		ParseStructDictionary_SvShipCannonData(dictionary, "shipCannonList", ref target.shipCannonList, ref stringBuilder);
		ParseStructDictionary_SvScoutLineupData(dictionary, "scoutLineupList", ref target.scoutLineupList, ref stringBuilder);
		ParseStructArray_SvUserLevelData(dictionary, "userLevelList", ref target.userLevelList, ref stringBuilder);
		ParseStructArray_SvUnitCommuData(dictionary, "unitCommuList", ref target.unitCommuList, ref stringBuilder);
		ParseStructArray_SvShopProduct(dictionary, "shopProductList", ref target.shopProductList, ref stringBuilder);
		ParseStructArray_SvInAppProductData(dictionary, "inappProductList", ref target.inappProductList, ref stringBuilder);
		ParseStructArray_SvDefine(dictionary, "defineList", ref target.defineList, ref stringBuilder);
		ParseStructArray_SvChatData(dictionary, "chatList", ref target.chatList, ref stringBuilder);
		ParseStructArray_SvRotationBanner(dictionary, "bannerList", ref target.bannerList, ref stringBuilder);
		ParseStructArray_SvItemTrainingData(dictionary, "itemTrainingList", ref target.itemTrainingList, ref stringBuilder);
		ParseStructArray_SvItemResourceTicketData(dictionary, "itemResourceTicketList", ref target.itemResourceTicketList, ref stringBuilder);
	}

	/// <summary>
	/// A present key replaces target with a new BaseData, so every table is rebuilt from this
	/// response rather than merged into an earlier one.
	/// </summary>
	public static void ParseStruct_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new BaseData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			// All of the base data tables are parsed inside this single call, and any missing
			// table key adds its own line to the shared builder.
			ParseStruct_BaseData_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for base data. Each element runs the full table parse, so every element holds
	/// independent copies of every table.
	/// </summary>
	public static void ParseStructArray_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new BaseData[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new BaseData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_BaseData_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for base data, allocating rows from the inner list counts as in the other jagged
	/// wrappers.
	/// </summary>
	public static void ParseStructArrayArray_BaseData(Dictionary<string, object> dictionary, string stName, ref BaseData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new BaseData[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new BaseData[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new BaseData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_BaseData_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one hero. id is read here and is also the key the id-keyed wrapper below indexes by.
	/// skill_data is parsed as an array and tokusei_data as a single object, both through the
	/// SkillOneData wrappers with this hero's dictionary as the parent.
	/// </summary>
	static void ParseStruct_SvHeroData_Core(Dictionary<string, object> dictionary, ref SvHeroData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "personal_id", ref target.personal_id, ref stringBuilder);
		ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
		ParseInt(dictionary, "max_hp", ref target.max_hp, ref stringBuilder);
		ParseInt(dictionary, "init_hp", ref target.init_hp, ref stringBuilder);
		ParseInt(dictionary, "init_atk", ref target.init_atk, ref stringBuilder);
		ParseInt(dictionary, "max_atk", ref target.max_atk, ref stringBuilder);
		ParseInt(dictionary, "init_rarity", ref target.init_rarity, ref stringBuilder);
		ParseInt(dictionary, "init_cannon_skill", ref target.init_cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "max_cannon_skill", ref target.max_cannon_skill, ref stringBuilder);
		ParseInt(dictionary, "init_cannon_interval", ref target.init_cannon_interval, ref stringBuilder);
		ParseInt(dictionary, "max_cannon_interval", ref target.max_cannon_interval, ref stringBuilder);
		ParseInt(dictionary, "wanted_poster", ref target.wanted_poster, ref stringBuilder);
		ParseInt(dictionary, "color", ref target.color, ref stringBuilder);
		ParseStructArray_SkillOneData(dictionary, "skill_data", ref target.skill_data, ref stringBuilder);
		// tokusei_data uses the single-object wrapper, so when the key is present it replaces
		// target.tokusei_data with a new instance. When the key is missing, the previous value
		// stays and an error line is added.
		ParseStruct_SkillOneData(dictionary, "tokusei_data", ref target.tokusei_data, ref stringBuilder);
		ParseInt(dictionary, "is_mob", ref target.is_mob, ref stringBuilder);
		ParseInt(dictionary, "sp_pid", ref target.sp_pid, ref stringBuilder);
		ParseInt(dictionary, "sp_add", ref target.sp_add, ref stringBuilder);
	}

	/// <summary>
	/// Single hero under stName. The replaced target is filled by the core, including its nested
	/// skill records.
	/// </summary>
	public static void ParseStruct_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SvHeroData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SvHeroData_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for heroes. Unlike the dictionary form below, duplicate ids are kept as separate
	/// elements.
	/// </summary>
	public static void ParseStructArray_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SvHeroData[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SvHeroData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SvHeroData_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for heroes, built from a list of lists of hero dictionaries.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroData(Dictionary<string, object> dictionary, string stName, ref SvHeroData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SvHeroData[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SvHeroData[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SvHeroData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SvHeroData_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds an id-keyed lookup instead of an array. Each item is parsed into a temporary record
	/// and stored under its id once parsing is done. Because the indexer assigns, a repeated id
	/// overwrites: items with ids 5, 7, 5 give two entries, and key 5 holds the third item.
	/// </summary>
	public static void ParseStructDictionary_SvHeroData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			// A new dictionary replaces any earlier one, so entries from a previous response do
			// not survive.
			target = new Dictionary<int, SvHeroData>();

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				SvHeroData tmpStruct = new SvHeroData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SvHeroData_Core(stDictionary, ref tmpStruct, ref stringBuilder);
				// The key is read after _Core has run, so it is whatever ParseInt stored in id.
				// Unlike Dictionary.Add, the indexer does not throw on a duplicate key.
				target[tmpStruct.id] = tmpStruct;
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the three skill keys. It is used both for the single tokusei_data record and for each
	/// element of skill_data inside a hero.
	/// </summary>
	static void ParseStruct_SkillOneData_Core(Dictionary<string, object> dictionary, ref SkillOneData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "skill_id", ref target.skill_id, ref stringBuilder);
		ParseInt(dictionary, "awaken", ref target.awaken, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
	}

	/// <summary>
	/// A single skill record under stName is replaced when found, and logged as a conversion error
	/// when absent.
	/// </summary>
	public static void ParseStruct_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SkillOneData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SkillOneData_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for skill records. An empty skill_data list gives a zero-length array on the
	/// hero.
	/// </summary>
	public static void ParseStructArray_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SkillOneData[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SkillOneData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SkillOneData_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for skill records, with one row per inner list.
	/// </summary>
	public static void ParseStructArrayArray_SkillOneData(Dictionary<string, object> dictionary, string stName, ref SkillOneData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SkillOneData[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SkillOneData[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SkillOneData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SkillOneData_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one hero skill. id is the key used by ParseStructDictionary_SvHeroSkillData, while
	/// name and explanation are plain strings.
	/// </summary>
	static void ParseStruct_SvHeroSkillData_Core(Dictionary<string, object> dictionary, ref SvHeroSkillData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
	}

	/// <summary>
	/// Single hero skill under stName, using the same replace-or-log rule as the other wrappers.
	/// </summary>
	public static void ParseStruct_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			target = new SvHeroSkillData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];

			ParseStruct_SvHeroSkillData_Core(stDictionary, ref target, ref stringBuilder);
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form for hero skills, keeping list order and any duplicate ids.
	/// </summary>
	public static void ParseStructArray_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new SvHeroSkillData[arDictionary.Count];

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				target[cnt] = new SvHeroSkillData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SvHeroSkillData_Core(stDictionary, ref target[cnt], ref stringBuilder);
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for hero skills. Each row's length comes from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref SvHeroSkillData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arArDictionary = (List<object>)dictionary[stName];
			target = new SvHeroSkillData[arArDictionary.Count][];

			int cnt1 = 0;
			foreach (List<object> ar1 in arArDictionary) {
				target[cnt1] = new SvHeroSkillData[ar1.Count];
				int cnt2 = 0;
				foreach (object ar2 in ar1) {
					target[cnt1][cnt2] = new SvHeroSkillData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar2;

					ParseStruct_SvHeroSkillData_Core(stDictionary, ref target[cnt1][cnt2], ref stringBuilder);
					cnt2++;
				}
				cnt1++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Same id-keyed build as the hero version: a repeated skill id keeps the last item parsed, and
	/// a missing key leaves the previous dictionary and logs one line.
	/// </summary>
	public static void ParseStructDictionary_SvHeroSkillData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroSkillData> target, ref System.Text.StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName)) {
			List<object> arDictionary = (List<object>)dictionary[stName];
			target = new Dictionary<int, SvHeroSkillData>();

			int cnt = 0;
			foreach (object ar1 in arDictionary) {
				SvHeroSkillData tmpStruct = new SvHeroSkillData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)ar1;

				ParseStruct_SvHeroSkillData_Core(stDictionary, ref tmpStruct, ref stringBuilder);
				target[tmpStruct.id] = tmpStruct;
				cnt++;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one hero personal record. The ids, level, quest reference and flag are read as ints,
	/// and the drama, nickname and description fields as strings. Like the other cores, it writes
	/// only into the given target and leaves allocation to its caller.
	/// </summary>
	static void ParseStruct_SvHeroPersonalData_Core(Dictionary<string, object> dictionary, ref SvHeroPersonalData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "encount_drama", ref target.encount_drama, ref stringBuilder);
		ParseInt(dictionary, "awaken_level", ref target.awaken_level, ref stringBuilder);
		ParseString(dictionary, "awaken_drama", ref target.awaken_drama, ref stringBuilder);
		ParseInt(dictionary, "awaken_start_quest_id", ref target.awaken_start_quest_id, ref stringBuilder);
		ParseInt(dictionary, "name_text_id", ref target.name_text_id, ref stringBuilder);
		ParseString(dictionary, "nickname", ref target.nickname, ref stringBuilder);
		ParseString(dictionary, "nickname_awakening", ref target.nickname_awakening, ref stringBuilder);
		ParseString(dictionary, "description", ref target.description, ref stringBuilder);
		ParseInt(dictionary, "is_story_chara", ref target.is_story_chara, ref stringBuilder);
	}
}
