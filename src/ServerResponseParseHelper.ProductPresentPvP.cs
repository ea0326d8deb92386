/*
 * Converts trees of Dictionary<string, object> and List<object>, keyed by field names, into typed
 * records for products, limited items, prize packs, landmarks, login bonuses, options, presents
 * and PvP battle, point, opponent and leader data. Each record type has a private _Core method
 * that copies named keys into an existing target, plus public wrappers that look up a key, create
 * a fresh value and pass it to _Core once, per list element, or per element of a list of lists.
 * Core methods call other types' wrappers for nested keys. One StringBuilder, passed by reference
 * throughout, collects a "convert error <key>" line for each key a wrapper cannot find.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Fills an existing target from the keys of one product dictionary, one key per call. Every
	/// call receives the same builder, so messages from this product are appended after those of
	/// anything parsed earlier. Each public wrapper assigns a new SvProductID before calling here,
	/// so fields whose keys are absent keep the values of that newly created value, not values from
	/// an earlier parse.
	/// </summary>
	private static void ParseStruct_SvProductID_Core(Dictionary<string, object> dictionary, ref SvProductID target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseInt(dictionary, "add_cp", ref target.add_cp, ref stringBuilder);
		ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
		ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
		ParseString(dictionary, "img_name", ref target.img_name, ref stringBuilder);
		// limited_item is a nested dictionary handed to the SvCpShopItemLimited wrapper below. If
		// the key is missing, the field is left as created and the log gains "convert error
		// limited_item", with nothing saying which product it came from.
		ParseStruct_SvCpShopItemLimited(dictionary, "limited_item", ref target.limited_item, ref stringBuilder);
		// prizes is expected to be a List<object> of dictionaries. An empty list produces a
		// zero-length array, not an untouched field, so callers can tell "no prizes" from "key
		// missing".
		ParseStructArray_SvCpPrizepackData(dictionary, "prizes", ref target.prizes, ref stringBuilder);
		ParseInt(dictionary, "is_itemset", ref target.is_itemset, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
    }

	/// <summary>
	/// Parses the single record stored under stName. If stName is present, target is replaced with
	/// a new value filled from the nested dictionary. If stName is absent, target is left exactly
	/// as the caller passed it and only the log records the miss.
	/// </summary>
	public static void ParseStruct_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvProductID();
			// The value must be a Dictionary<string, object>; any other non-null type makes this
			// cast throw InvalidCastException. Nothing here catches it, so parsing stops and the
			// exception reaches the caller with target already replaced by the new, unfilled
			// value.
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvProductID_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			// Only the bare key is logged. For stName "prizes" the line is "convert error prizes",
			// whether it came from the first product or the tenth, so the log alone cannot locate
			// the record.
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// Turns a list of dictionaries into an array with one element per entry, in list order. Each
	/// element is parsed by the same _Core as a single product. Example: a list of three
	/// dictionaries gives target.Length 3, with target[0] built from the first.
	/// </summary>
	public static void ParseStructArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			// Sized from Count before the loop; i advances exactly once per entry, so it always
			// matches the element's position in the list.
			target = new SvProductID[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				// _Core writes fields into target[i] by reference, so the slot is given a fresh
				// value before it is filled.
				target[i] = new SvProductID();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvProductID_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds a jagged array from a list of lists. The outer array has one row per inner list, and
	/// each row is sized from its own list, so rows can differ in length. Example: [[p, q], [r]]
	/// gives target.Length 2, target[0].Length 2 and target[1].Length 1.
	/// </summary>
	public static void ParseStructArrayArray_SvProductID(Dictionary<string, object> dictionary, string stName, ref SvProductID[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvProductID[arrayList.Count][];
			int i = 0;
			// The typed foreach casts every outer element to List<object>. An element of another
			// type throws InvalidCastException here, after earlier rows have already been filled.
			foreach(List<object> list in arrayList)
			{
				// An empty inner list yields a zero-length row rather than a null one.
				target[i] = new SvProductID[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvProductID();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvProductID_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				// i counts rows and j restarts at zero for each row, so target[i][j] mirrors the
				// position of the entry in the nested lists.
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the two keys of a limited-item dictionary. It runs both for the limited_item key of
	/// each product and through the public wrappers that follow.
	/// </summary>
	private static void ParseStruct_SvCpShopItemLimited_Core(Dictionary<string, object> dictionary, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "is_first_only", ref target.is_first_only, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
    }

	/// <summary>
	/// When reached from a product, dictionary is the product's own dictionary and stName is
	/// "limited_item". The nested value is unpacked here and the product's other keys are not
	/// touched.
	/// </summary>
	public static void ParseStruct_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvCpShopItemLimited();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvCpShopItemLimited_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// List form of the limited-item parser: one element per dictionary, in order, each filled by
	/// the same _Core.
	/// </summary>
	public static void ParseStructArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvCpShopItemLimited[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvCpShopItemLimited();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvCpShopItemLimited_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form: each inner list becomes its own row, sized independently of the others.
	/// </summary>
	public static void ParseStructArrayArray_SvCpShopItemLimited(Dictionary<string, object> dictionary, string stName, ref SvCpShopItemLimited[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvCpShopItemLimited[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvCpShopItemLimited[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvCpShopItemLimited();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvCpShopItemLimited_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills one prize entry from four keys. It is reached once per element of a product's prizes
	/// list, so a product with four prizes runs this four times, all logging into the same builder.
	/// </summary>
	private static void ParseStruct_SvCpPrizepackData_Core(Dictionary<string, object> dictionary, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "prize_type", ref target.prize_type, ref stringBuilder);
		ParseInt(dictionary, "prize_id", ref target.prize_id, ref stringBuilder);
		ParseInt(dictionary, "prize_num", ref target.prize_num, ref stringBuilder);
		ParseString(dictionary, "prize_name", ref target.prize_name, ref stringBuilder);
    }

	/// <summary>
	/// Single-record form. The product parser uses the array form below, so this path applies only
	/// where a key holds one prize dictionary rather than a list.
	/// </summary>
	public static void ParseStruct_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvCpPrizepackData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvCpPrizepackData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// Used by the product parser for its prizes key. The dictionary at list position k becomes
	/// target[k], so prize order follows the server list exactly.
	/// </summary>
	public static void ParseStructArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvCpPrizepackData[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvCpPrizepackData();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvCpPrizepackData_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for lists of prize lists. Each row's length comes from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvCpPrizepackData(Dictionary<string, object> dictionary, string stName, ref SvCpPrizepackData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvCpPrizepackData[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvCpPrizepackData[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvCpPrizepackData();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvCpPrizepackData_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the landmark id and the two build times through ParseLong, and the remaining keys
	/// through ParseInt. Each key is read on its own, so reordering these calls changes at most the
	/// order of any messages they append.
	/// </summary>
	private static void ParseStruct_SvLandmarkAllData_Core(Dictionary<string, object> dictionary, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref stringBuilder);
		ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "landmark_id", ref target.landmark_id, ref stringBuilder);
		ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
		ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
    }

	/// <summary>
	/// Replaces target with a new landmark filled from the dictionary under stName. If the key is
	/// missing, the previous target survives and one log line is written.
	/// </summary>
	public static void ParseStruct_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvLandmarkAllData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvLandmarkAllData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// One landmark per list entry, in list order; an empty list gives an empty array.
	/// </summary>
	public static void ParseStructArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvLandmarkAllData[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvLandmarkAllData();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvLandmarkAllData_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form: the outer list holds lists of landmark dictionaries, and each row keeps its own
	/// length.
	/// </summary>
	public static void ParseStructArrayArray_SvLandmarkAllData(Dictionary<string, object> dictionary, string stName, ref SvLandmarkAllData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvLandmarkAllData[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvLandmarkAllData[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvLandmarkAllData();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvLandmarkAllData_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// reward_list is passed to the SvItemData array parser defined elsewhere in this class, so
	/// each bonus gets its own reward array. The other keys are plain integers read independently.
	/// </summary>
	private static void ParseStruct_SvLoginBonus_Core(Dictionary<string, object> dictionary, ref SvLoginBonus target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "seq_no", ref target.seq_no, ref stringBuilder);
		ParseInt(dictionary, "month", ref target.month, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
		ParseInt(dictionary, "is_featured", ref target.is_featured, ref stringBuilder);
    }

	/// <summary>
	/// Single-bonus form. The nested dictionary's keys are copied into a newly created
	/// SvLoginBonus.
	/// </summary>
	public static void ParseStruct_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvLoginBonus();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvLoginBonus_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// Element index comes from list position, not from seq_no, so target[0] is whatever entry the
	/// server sent first.
	/// </summary>
	public static void ParseStructArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvLoginBonus[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvLoginBonus();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvLoginBonus_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for grouped bonus lists. Each group's array is sized from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SvLoginBonus[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvLoginBonus[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvLoginBonus[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvLoginBonus();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvLoginBonus_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	private static void ParseStruct_SvOptionData_Core(Dictionary<string, object> dictionary, ref SvOptionData target, ref StringBuilder stringBuilder)
	{
    }

	/// <summary>
	/// target is replaced only when stName exists and holds a Dictionary&lt;string, object&gt;.
	/// Otherwise it stays as passed and the miss is logged.
	/// </summary>
	public static void ParseStruct_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvOptionData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvOptionData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// One SvOptionData per list entry. Each entry still has to be a dictionary, or the cast inside
	/// the loop throws.
	/// </summary>
	public static void ParseStructArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvOptionData[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvOptionData();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvOptionData_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form. The outer cast to List&lt;object&gt; and each inner dictionary cast must both
	/// succeed for a row to be filled.
	/// </summary>
	public static void ParseStructArrayArray_SvOptionData(Dictionary<string, object> dictionary, string stName, ref SvOptionData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvOptionData[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvOptionData[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvOptionData();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvOptionData_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the present id and two times with ParseLong and its text fields with ParseString.
	/// reward_list goes through the same SvItemData array parser used for login bonuses.
	/// </summary>
	private static void ParseStruct_SvPresent_Core(Dictionary<string, object> dictionary, ref SvPresent target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "user_present_id", ref target.user_present_id, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseStructArray_SvItemData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		ParseInt(dictionary, "is_received", ref target.is_received, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "body", ref target.body, ref stringBuilder);
		ParseLong(dictionary, "received_time", ref target.received_time, ref stringBuilder);
		ParseLong(dictionary, "limit_time", ref target.limit_time, ref stringBuilder);
    }

	/// <summary>
	/// Single-present form; on a missing key the caller's target is unchanged and the builder gains
	/// one line.
	/// </summary>
	public static void ParseStruct_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPresent();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvPresent_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// Builds the present array in list order, each element a new SvPresent filled by _Core.
	/// </summary>
	public static void ParseStructArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPresent[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvPresent();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvPresent_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form of the present parser, with rows sized independently.
	/// </summary>
	public static void ParseStructArrayArray_SvPresent(Dictionary<string, object> dictionary, string stName, ref SvPresent[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPresent[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvPresent[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvPresent();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvPresent_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Parses two nested keys of one battle dictionary: param through the single-record
	/// SvOpponentParam wrapper in this file, and ships through the SvShipAllData array wrapper. A
	/// battle without param logs "convert error param" and keeps the opponent field from the newly
	/// created SvPvPBattleData.
	/// </summary>
	private static void ParseStruct_SvPvPBattleData_Core(Dictionary<string, object> dictionary, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
	{
		ParseStruct_SvOpponentParam(dictionary, "param", ref target.param, ref stringBuilder);
		ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
    }

	/// <summary>
	/// Entry for one battle record. Because _Core calls further wrappers, a single call here
	/// descends into the opponent and ship dictionaries using the same builder.
	/// </summary>
	public static void ParseStruct_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPBattleData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvPvPBattleData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// One battle per list entry; each element runs the full nested parse, opponent and ships
	/// included.
	/// </summary>
	public static void ParseStructArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPvPBattleData[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvPvPBattleData();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvPvPBattleData_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form for lists of battle lists, with rows of differing lengths allowed.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPBattleData(Dictionary<string, object> dictionary, string stName, ref SvPvPBattleData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPvPBattleData[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvPvPBattleData[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvPvPBattleData();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvPvPBattleData_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Four integer keys, two for a win and two for a loss. Nothing here relates them or checks
	/// their sign.
	/// </summary>
	private static void ParseStruct_SvPvPPointData_Core(Dictionary<string, object> dictionary, ref SvPvPPointData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "win_my_rank_point", ref target.win_my_rank_point, ref stringBuilder);
		ParseInt(dictionary, "lose_my_rank_point", ref target.lose_my_rank_point, ref stringBuilder);
		ParseInt(dictionary, "win_my_deco_point", ref target.win_my_deco_point, ref stringBuilder);
		ParseInt(dictionary, "lose_my_deco_point", ref target.lose_my_deco_point, ref stringBuilder);
    }

	/// <summary>
	/// Single-record form. An absent stName leaves any earlier point data in target in place.
	/// </summary>
	public static void ParseStruct_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPPointData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvPvPPointData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// List form: each dictionary in order becomes one SvPvPPointData.
	/// </summary>
	public static void ParseStructArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPvPPointData[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvPvPPointData();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvPvPPointData_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form: each inner list becomes one row of point data.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPPointData(Dictionary<string, object> dictionary, string stName, ref SvPvPPointData[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvPvPPointData[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvPvPPointData[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvPvPPointData();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvPvPPointData_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached from the battle parser with the battle's param dictionary, and directly through the
	/// wrappers below. It copies the five keys independently.
	/// </summary>
	private static void ParseStruct_SvOpponentParam_Core(Dictionary<string, object> dictionary, ref SvOpponentParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "user_name", ref target.user_name, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
    }

	/// <summary>
	/// The battle parser calls this with stName "param". A battle lacking that key produces
	/// "convert error param" here.
	/// </summary>
	public static void ParseStruct_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvOpponentParam();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvOpponentParam_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }

	/// <summary>
	/// List form for several opponents, kept in the server's order.
	/// </summary>
	public static void ParseStructArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvOpponentParam[arrayList.Count];
			int i = 0;
			foreach(var obj in arrayList)
			{
				target[i] = new SvOpponentParam();
				Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvOpponentParam_Core(innerDictionary, ref target[i], ref stringBuilder);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Jagged form: one row per inner list of opponents.
	/// </summary>
	public static void ParseStructArrayArray_SvOpponentParam(Dictionary<string, object> dictionary, string stName, ref SvOpponentParam[][] target, ref StringBuilder stringBuilder)
	{
		if(dictionary.ContainsKey(stName))
		{
			List<object> arrayList = (List<object>)(dictionary[stName]);
			target = new SvOpponentParam[arrayList.Count][];
			int i = 0;
			foreach(List<object> list in arrayList)
			{
				target[i] = new SvOpponentParam[list.Count];
				int j = 0;
				foreach(var obj in list)
				{
					target[i][j] = new SvOpponentParam();
					Dictionary<string, object> innerDictionary = (Dictionary<string, object>)obj;
					ParseStruct_SvOpponentParam_Core(innerDictionary, ref target[i][j], ref stringBuilder);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Four integer keys describing the leader hero, each read on its own with the shared builder.
	/// </summary>
	private static void ParseStruct_SvPvPLeaderData_Core(Dictionary<string, object> dictionary, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
		ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
		ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
		ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
    }

	/// <summary>
	/// target is replaced only when stName is present, and the parsed leader reaches the caller
	/// through the ref parameter. A miss shows up only as a line in the builder, not as an
	/// exception or return value.
	/// </summary>
	public static void ParseStruct_SvPvPLeaderData(Dictionary<string, object> dictionary, string stName, ref SvPvPLeaderData target, ref StringBuilder stringBuilder)
    {
		if(dictionary.ContainsKey(stName))
		{
			target = new SvPvPLeaderData();
			Dictionary<string, object> innerDictionary = (Dictionary<string, object>) dictionary[stName];
			ParseStruct_SvPvPLeaderData_Core(innerDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
    }
}
