/*
 * Converts an already-decoded server response, held as nested Dictionary<string, object> and
 * List<object> values, into typed records for scout lineups, defines, user levels, unit commu
 * entries, shop and in-app products, crew skills, chat, rotation banners and training items. Each
 * record type has a private _Core method that reads its fields from one element dictionary through
 * ParseInt, ParseString, ParseFloat, ParseLong or a nested struct parser. The public entry points
 * look up stName in the parent dictionary, build a single value, a flat array, a jagged array or
 * an id-keyed dictionary, and pass every element to that _Core method. A missing stName appends a
 * "convert error" line to the shared StringBuilder and leaves target as it was, so a caller can
 * run many parses and inspect the builder once afterwards. A present key whose value has the wrong
 * shape is cast directly and throws instead of being logged.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public partial class ServerResponseParseHelper
{
	#region auto
	
	#region struct
	/// <summary>
	/// Builds a jagged array from a list of lists: for input shaped like [[a, b], [c]] the outer
	/// array gets length 2, row 0 gets length 2 and row 1 gets length 1, and each cell is filled
	/// from its own dictionary by ParseStruct_SvResourceCpRateData_Core. Rows keep their own
	/// lengths; nothing pads them to a common width.
	/// </summary>
	public static void ParseStructArrayArray_SvResourceCpRateData(Dictionary<string, object> dictionary, string stName, ref SvResourceCpRateData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			// The value under stName is cast without a type check, so a present key holding
			// anything other than a List<object> throws InvalidCastException, and a null value
			// gets past the cast and then fails on list.Count with NullReferenceException.
			List<object> list = (List<object>)dictionary[stName];
			// Allocating a new outer array replaces whatever target referenced, so on success no
			// earlier rows survive; an empty list yields a zero-length array, not null.
			target = new SvResourceCpRateData[list.Count][];
			int wkIndexList1 = 0;
			// Declaring the loop variable as List<object> makes C# cast every row; a row that is a
			// single object rather than a nested list throws here, after target has already been
			// replaced by the partly filled outer array.
			foreach(List<object> wkList1 in list)
			{
				// Each row is sized from its own element count, and wkIndexList1 and wkIndexArray1
				// advance in step with the enumeration, so cells land in the same order as the
				// source lists.
				target[wkIndexList1] = new SvResourceCpRateData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvResourceCpRateData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					// Passing the array cell by ref lets the _Core method write straight into the
					// slot created just above, rather than into a copy that would then have to be
					// stored back.
					ParseStruct_SvResourceCpRateData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			// On a missing key only this error line is added; target keeps its previous value,
			// which is null if the caller never assigned it.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the five integer fields of one lineup entry from a single element dictionary; the id
	/// read here is the value ParseStructDictionary_SvScoutLineupData uses as the map key.
	/// </summary>
	private static void ParseStruct_SvScoutLineupData_Core(Dictionary<string, object> dictionary, ref SvScoutLineupData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "scout_category_type", ref target.scout_category_type, ref stringBuilder);
		ParseInt(dictionary, "resource_type", ref target.resource_type, ref stringBuilder);
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
	}

	/// <summary>
	/// Single-value form: expects the value under stName to be one nested object, whereas the array
	/// and dictionary forms below expect a list.
	/// </summary>
	public static void ParseStruct_SvScoutLineupData(Dictionary<string, object> dictionary, string stName, ref SvScoutLineupData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			// Starting from a new instance means any field the _Core method leaves unset takes the
			// new instance's value rather than keeping what target held before the call.
			target = new SvScoutLineupData();
			// The value must be a Dictionary<string, object>; a list stored under the same key
			// throws InvalidCastException here.
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvScoutLineupData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Flat-array form: each list entry is one element dictionary, so a three-entry list produces a
	/// three-element array filled in list order.
	/// </summary>
	public static void ParseStructArray_SvScoutLineupData(Dictionary<string, object> dictionary, string stName, ref SvScoutLineupData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			// Target is reassigned before any element is parsed, so if a later element throws, the
			// caller is left holding this partly filled array.
			target = new SvScoutLineupData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvScoutLineupData();
				// A list entry that is not a dictionary throws here instead of being skipped, so
				// an array never contains gaps for bad entries.
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvScoutLineupData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Same row-by-row layout as the other jagged parsers: the outer list sets the row count and
	/// each inner list sets its own row length; an empty inner list gives an empty row, not a null
	/// one.
	/// </summary>
	public static void ParseStructArrayArray_SvScoutLineupData(Dictionary<string, object> dictionary, string stName, ref SvScoutLineupData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvScoutLineupData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvScoutLineupData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvScoutLineupData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvScoutLineupData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Builds a lookup keyed by lineup id instead of an array; the source under stName is still a
	/// list, and each entry's id field becomes its key.
	/// </summary>
	public static void ParseStructDictionary_SvScoutLineupData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvScoutLineupData> target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			// A fresh dictionary is created on every successful call, so entries from an earlier
			// target are discarded rather than merged.
			target = new Dictionary<int, SvScoutLineupData>();
			int wkIndexDic1 = 0;
			foreach(object temp_object in list)
			{
				// Each entry is parsed into a local value first, because its key is only known
				// once the _Core method has read id.
				SvScoutLineupData wkstruct = new SvScoutLineupData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvScoutLineupData_Core(temp_dictionary, ref wkstruct, ref stringBuilder);
				// Assigning through the indexer rather than Add means duplicate ids do not throw:
				// for entries with ids 7, 9, 7 the result holds two keys and key 7 maps to the
				// third entry. An entry whose id is not filled in is stored under whatever id the
				// new instance starts with.
				target[wkstruct.id] = wkstruct;
				wkIndexDic1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// A define pairs a string key with a float value, both read from one element dictionary.
	/// </summary>
	private static void ParseStruct_SvDefine_Core(Dictionary<string, object> dictionary, ref SvDefine target, ref StringBuilder stringBuilder) {
		ParseString(dictionary, "key", ref target.key, ref stringBuilder);
		ParseFloat(dictionary, "value", ref target.value, ref stringBuilder);
	}

	/// <summary>
	/// Reads one define held as a nested object under stName, starting from a new instance before
	/// its two fields are parsed.
	/// </summary>
	public static void ParseStruct_SvDefine(Dictionary<string, object> dictionary, string stName, ref SvDefine target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvDefine();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvDefine_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Defines are kept in list order; nothing here indexes them by key, so two entries with the
	/// same key both remain in the array.
	/// </summary>
	public static void ParseStructArray_SvDefine(Dictionary<string, object> dictionary, string stName, ref SvDefine[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDefine[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				// The slot gets a new instance before parsing, so each element starts empty rather
				// than sharing state with its neighbours.
				target[wkIndexArray1] = new SvDefine();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvDefine_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for defines; for [[d1], [d2, d3]] the result is two rows of lengths 1 and 2.
	/// </summary>
	public static void ParseStructArrayArray_SvDefine(Dictionary<string, object> dictionary, string stName, ref SvDefine[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDefine[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvDefine[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvDefine();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvDefine_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one level row as five integers: level_id, req_exp and the pvp_cost_max, stamina_max
	/// and friend_max limits.
	/// </summary>
	private static void ParseStruct_SvUserLevelData_Core(Dictionary<string, object> dictionary, ref SvUserLevelData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
		ParseInt(dictionary, "req_exp", ref target.req_exp, ref stringBuilder);
		ParseInt(dictionary, "pvp_cost_max", ref target.pvp_cost_max, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseInt(dictionary, "friend_max", ref target.friend_max, ref stringBuilder);
	}

	/// <summary>
	/// Reads a single level row held as a nested object under stName; a missing key leaves target
	/// unchanged and only logs.
	/// </summary>
	public static void ParseStruct_SvUserLevelData(Dictionary<string, object> dictionary, string stName, ref SvUserLevelData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvUserLevelData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserLevelData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The array keeps the server's list order; nothing here sorts by level_id, so index i is not
	/// guaranteed to hold level i.
	/// </summary>
	public static void ParseStructArray_SvUserLevelData(Dictionary<string, object> dictionary, string stName, ref SvUserLevelData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUserLevelData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvUserLevelData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvUserLevelData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for level rows; each inner list becomes its own row with its own length.
	/// </summary>
	public static void ParseStructArrayArray_SvUserLevelData(Dictionary<string, object> dictionary, string stName, ref SvUserLevelData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUserLevelData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvUserLevelData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvUserLevelData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvUserLevelData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads nine integer fields of a commu entry, including item_category, item_id and item_num,
	/// which are parsed as three separate fields with no link between them beyond sharing this
	/// entry.
	/// </summary>
	private static void ParseStruct_SvUnitCommuData_Core(Dictionary<string, object> dictionary, ref SvUnitCommuData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "serif_set_id", ref target.serif_set_id, ref stringBuilder);
		ParseInt(dictionary, "commu_type", ref target.commu_type, ref stringBuilder);
		ParseInt(dictionary, "progress", ref target.progress, ref stringBuilder);
		ParseInt(dictionary, "threshold", ref target.threshold, ref stringBuilder);
		ParseInt(dictionary, "text_id", ref target.text_id, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
	}

	/// <summary>
	/// Reads one commu entry held as a nested object under stName into a new instance.
	/// </summary>
	public static void ParseStruct_SvUnitCommuData(Dictionary<string, object> dictionary, string stName, ref SvUnitCommuData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvUnitCommuData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUnitCommuData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// A list of commu entries becomes an array of the same length, one element per dictionary, in
	/// source order.
	/// </summary>
	public static void ParseStructArray_SvUnitCommuData(Dictionary<string, object> dictionary, string stName, ref SvUnitCommuData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUnitCommuData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvUnitCommuData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvUnitCommuData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for commu entries, following the same outer-list and inner-list layout as the
	/// other jagged parsers.
	/// </summary>
	public static void ParseStructArrayArray_SvUnitCommuData(Dictionary<string, object> dictionary, string stName, ref SvUnitCommuData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUnitCommuData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvUnitCommuData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvUnitCommuData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvUnitCommuData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Mixes scalar and nested parsing: product_id and req_gem are integers, while the item is
	/// handed to ParseStruct_SvItemData with this product's dictionary and the key "item", so the
	/// item must be a nested object inside each product entry rather than a sibling field of the
	/// product list.
	/// </summary>
	private static void ParseStruct_SvShopProduct_Core(Dictionary<string, object> dictionary, ref SvShopProduct target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseStruct_SvItemData(dictionary, "item", ref target.item, ref stringBuilder);
		ParseInt(dictionary, "req_gem", ref target.req_gem, ref stringBuilder);
	}

	/// <summary>
	/// Reads one shop product held as a nested object under stName; its item is parsed from inside
	/// that object.
	/// </summary>
	public static void ParseStruct_SvShopProduct(Dictionary<string, object> dictionary, string stName, ref SvShopProduct target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvShopProduct();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvShopProduct_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Each list entry yields one shop product; a problem with an entry's nested item is reported
	/// through the same stringBuilder the outer parse uses.
	/// </summary>
	public static void ParseStructArray_SvShopProduct(Dictionary<string, object> dictionary, string stName, ref SvShopProduct[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvShopProduct[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvShopProduct();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvShopProduct_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for shop products; every cell parses its own nested item.
	/// </summary>
	public static void ParseStructArrayArray_SvShopProduct(Dictionary<string, object> dictionary, string stName, ref SvShopProduct[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvShopProduct[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvShopProduct[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvShopProduct();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvShopProduct_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// In-app products carry a string product_id and product_name plus integer cp, gold and food
	/// amounts; product_id is a string here, unlike the integer product_id of SvShopProduct.
	/// </summary>
	private static void ParseStruct_SvInAppProductData_Core(Dictionary<string, object> dictionary, ref SvInAppProductData target, ref StringBuilder stringBuilder) {
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "product_name", ref target.product_name, ref stringBuilder);
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
	}

	/// <summary>
	/// Reads one in-app product held as a nested object under stName.
	/// </summary>
	public static void ParseStruct_SvInAppProductData(Dictionary<string, object> dictionary, string stName, ref SvInAppProductData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvInAppProductData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvInAppProductData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds the array in list order without checking for duplicate product_id values.
	/// </summary>
	public static void ParseStructArray_SvInAppProductData(Dictionary<string, object> dictionary, string stName, ref SvInAppProductData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvInAppProductData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvInAppProductData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvInAppProductData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for in-app products, one row per inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvInAppProductData(Dictionary<string, object> dictionary, string stName, ref SvInAppProductData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvInAppProductData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvInAppProductData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvInAppProductData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvInAppProductData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Crew skill data is five integers plus fighting_coefficient, the only field here read through
	/// ParseFloat.
	/// </summary>
	private static void ParseStruct_SvCrewSkillData_Core(Dictionary<string, object> dictionary, ref SvCrewSkillData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "skill", ref target.skill, ref stringBuilder);
		ParseInt(dictionary, "effect_param", ref target.effect_param, ref stringBuilder);
		ParseInt(dictionary, "explain_text_id", ref target.explain_text_id, ref stringBuilder);
		ParseInt(dictionary, "skill_text_id", ref target.skill_text_id, ref stringBuilder);
		ParseInt(dictionary, "effect_id", ref target.effect_id, ref stringBuilder);
		ParseFloat(dictionary, "fighting_coefficient", ref target.fighting_coefficient, ref stringBuilder);
	}

	/// <summary>
	/// Reads one crew skill held as a nested object under stName.
	/// </summary>
	public static void ParseStruct_SvCrewSkillData(Dictionary<string, object> dictionary, string stName, ref SvCrewSkillData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvCrewSkillData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvCrewSkillData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// One crew skill per list entry, filled in order by the shared _Core method.
	/// </summary>
	public static void ParseStructArray_SvCrewSkillData(Dictionary<string, object> dictionary, string stName, ref SvCrewSkillData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewSkillData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvCrewSkillData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvCrewSkillData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for crew skills; a list of two lists of three entries each yields a 2-by-3
	/// jagged array.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewSkillData(Dictionary<string, object> dictionary, string stName, ref SvCrewSkillData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewSkillData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvCrewSkillData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvCrewSkillData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvCrewSkillData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Chat data carries only two integers, id and channel_range.
	/// </summary>
	private static void ParseStruct_SvChatData_Core(Dictionary<string, object> dictionary, ref SvChatData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "channel_range", ref target.channel_range, ref stringBuilder);
	}

	/// <summary>
	/// Reads one chat entry held as a nested object under stName.
	/// </summary>
	public static void ParseStruct_SvChatData(Dictionary<string, object> dictionary, string stName, ref SvChatData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvChatData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvChatData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// One chat entry per list element, in source order.
	/// </summary>
	public static void ParseStructArray_SvChatData(Dictionary<string, object> dictionary, string stName, ref SvChatData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvChatData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvChatData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvChatData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for chat entries, with row lengths taken from each inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvChatData(Dictionary<string, object> dictionary, string stName, ref SvChatData[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvChatData[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvChatData[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvChatData();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvChatData_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Banner fields use four readers: timer is a float, start_time and end_time are read through
	/// ParseLong as 64-bit integers, group_id, caption_text_id and flag as ints, and
	/// banner_file_name and action_url as strings.
	/// </summary>
	private static void ParseStruct_SvRotationBanner_Core(Dictionary<string, object> dictionary, ref SvRotationBanner target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		ParseString(dictionary, "banner_file_name", ref target.banner_file_name, ref stringBuilder);
		ParseString(dictionary, "action_url", ref target.action_url, ref stringBuilder);
		ParseInt(dictionary, "caption_text_id", ref target.caption_text_id, ref stringBuilder);
		ParseFloat(dictionary, "timer", ref target.timer, ref stringBuilder);
		ParseInt(dictionary, "flag", ref target.flag, ref stringBuilder);
		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
	}

	/// <summary>
	/// Reads one banner held as a nested object under stName into a new instance.
	/// </summary>
	public static void ParseStruct_SvRotationBanner(Dictionary<string, object> dictionary, string stName, ref SvRotationBanner target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvRotationBanner();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRotationBanner_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Banners keep the server's list order; nothing here filters them by start_time or end_time.
	/// </summary>
	public static void ParseStructArray_SvRotationBanner(Dictionary<string, object> dictionary, string stName, ref SvRotationBanner[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvRotationBanner[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvRotationBanner();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvRotationBanner_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged form for banners, one row per inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvRotationBanner(Dictionary<string, object> dictionary, string stName, ref SvRotationBanner[][] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvRotationBanner[list.Count][];
			int wkIndexList1 = 0;
			foreach(List<object> wkList1 in list)
			{
				target[wkIndexList1] = new SvRotationBanner[wkList1.Count];
				int wkIndexArray1 = 0;
				foreach(object temp_object in wkList1)
				{
					target[wkIndexList1][wkIndexArray1] = new SvRotationBanner();
					Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
					ParseStruct_SvRotationBanner_Core(temp_dictionary, ref target[wkIndexList1][wkIndexArray1], ref stringBuilder);
					wkIndexArray1++;
				}
				wkIndexList1++;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Training items read two integer ids, three text fields, rarity and effect_val as integers,
	/// then two icon name strings.
	/// </summary>
	private static void ParseStruct_SvItemTrainingData_Core(Dictionary<string, object> dictionary, ref SvItemTrainingData target, ref StringBuilder stringBuilder) {
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "flavor", ref target.flavor, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "effect_val", ref target.effect_val, ref stringBuilder);
		ParseString(dictionary, "icon_s_name", ref target.icon_s_name, ref stringBuilder);
		ParseString(dictionary, "icon_ll_name", ref target.icon_ll_name, ref stringBuilder);
	}

	/// <summary>
	/// Reads one training item held as a nested object under stName into a new instance.
	/// </summary>
	public static void ParseStruct_SvItemTrainingData(Dictionary<string, object> dictionary, string stName, ref SvItemTrainingData target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			target = new SvItemTrainingData();
			Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvItemTrainingData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Flat-array form for training items, one element per list entry in source order.
	/// </summary>
	public static void ParseStructArray_SvItemTrainingData(Dictionary<string, object> dictionary, string stName, ref SvItemTrainingData[] target, ref StringBuilder stringBuilder) {
		if( dictionary.ContainsKey( stName ) )
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvItemTrainingData[list.Count];
			int wkIndexArray1 = 0;
			foreach(object temp_object in list)
			{
				target[wkIndexArray1] = new SvItemTrainingData();
				Dictionary<string, object> temp_dictionary = (Dictionary<string, object>)temp_object;
				ParseStruct_SvItemTrainingData_Core(temp_dictionary, ref target[wkIndexArray1], ref stringBuilder);
				wkIndexArray1++;
			}
		}
		else
		{
			// Like every entry point here, a missing key only appends the error line and returns
			// without touching target.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	#endregion struct
	#endregion auto
}
