/*
 * Turns a decoded key/value tree, where objects arrive as Dictionary<string, object> and arrays as
 * List<object>, into typed server records: expeditions, ranking players and rewards, scout and
 * shop items, ships, ship objects and crew. Each record type follows one pattern. A private _Core
 * method copies named keys into the fields of a target that already exists. Public wrappers look
 * up stName in the parent dictionary, build a single value, an array or a jagged array, and hand
 * each element to _Core by ref. One StringBuilder is passed through every call, nested ones
 * included, so messages from all levels collect in it in call order.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Fills a jagged array from a list of lists. The outer array gets one slot per inner list, and
	/// each inner array gets one slot per dictionary. For example, [[h1,h2],[]] gives rows of
	/// length 2 and 0, and the second row is an empty array rather than null. Element fields are
	/// filled by ParseStruct_SvExpeditionSaveHero_Core, which is defined elsewhere in this partial
	/// class.
	/// </summary>
	public static void ParseStructArrayArray_SvExpeditionSaveHero(Dictionary<string, object> dictionary, string stName, ref SvExpeditionSaveHero[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            // The value under stName must be a List<object>. Any other runtime type makes this
            // cast throw InvalidCastException, which nothing here catches. A null value passes the
            // cast but then throws on list.Count.
            List<object> list = (List<object>)dictionary[stName];
            // Sizing the array from list.Count keeps the hand-kept counter in range, because
            // foreach visits exactly Count entries and the counter starts at zero.
            target = new SvExpeditionSaveHero[list.Count][];
            int index181 = 0;
            // Declaring the loop variable as List<object> makes each outer entry an explicit cast,
            // so every entry must itself be a list. A null entry passes the cast and then throws
            // on item.Count just below.
            foreach(List<object> item in list)
            {
                // Each row is sized from its own inner list, so rows can differ in length, and an
                // empty inner list gives a zero-length row.
                target[index181] = new SvExpeditionSaveHero[item.Count];
                int index182 = 0;
                foreach(object item2 in item)
                {
                    // _Core only assigns fields, so the slot is constructed first. If the type is
                    // a class, the slots of a new array start out null, and this construction is
                    // what gives _Core an object to write into.
                    target[index181][index182] = new SvExpeditionSaveHero();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    // Passing the array slot by ref lets _Core write straight into the stored
                    // element. This matters if the type is a struct, where filling a local copy
                    // would leave the array unchanged.
                    ParseStruct_SvExpeditionSaveHero_Core(dictionary2,ref target[index181][index182],ref stringBuilder);
                    index182++;
                }
                index181++;
            }
        }
        else
        {
            // When the key is absent, target keeps whatever it held on entry, which is null for a
            // never-assigned array field. The only trace is one line of the form convert error
            // plus the key, so a missing key heroes appends convert error heroes.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Only available_reset_num is copied from the source dictionary. Any other keys it carries are
	/// left unread by this method.
	/// </summary>
	private static void ParseStruct_SvExpedition_Core(Dictionary<string, object> dictionary, ref SvExpedition target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "available_reset_num", ref target.available_reset_num, ref stringBuilder);
    }

	/// <summary>
	/// Resolves one nested object: dictionary[stName] must itself be a Dictionary&lt;string,
	/// object&gt;, and that inner dictionary, not the parent, becomes the source that _Core reads.
	/// </summary>
	public static void ParseStruct_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            // Target is reassigned to a new instance before filling. Any value the caller's
            // variable held before this call is therefore discarded rather than merged with the
            // new fields.
            target = new SvExpedition();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvExpedition_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Builds a flat array with one element per list entry, in list order. An empty list produces a
	/// zero-length array and appends no message, because the key was found.
	/// </summary>
	public static void ParseStructArray_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Example: a list of three dictionaries gives a length-3 array, and index183 takes 0,
            // 1 and 2 as each element is built and filled.
            target = new SvExpedition[list.Count];
            int index183 = 0;
            foreach(object item in list)
            {
                target[index183] = new SvExpedition();
                // Each entry must be a dictionary for this cast to succeed. An entry holding a
                // number or a string throws InvalidCastException and stops the loop. Because
                // target was already assigned the new array, the caller is then left with an array
                // whose later slots are unfilled.
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvExpedition_Core(dictionary2,ref target[index183],ref stringBuilder);
                index183++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// The same jagged pattern as the expedition save heroes, with SvExpedition elements. Row and
	/// column positions match the outer and inner list positions one for one.
	/// </summary>
	public static void ParseStructArrayArray_SvExpedition(Dictionary<string, object> dictionary, string stName, ref SvExpedition[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvExpedition[list.Count][];
            int index184 = 0;
            // The cast to List<object> happens per outer entry, so a list that mixes nested lists
            // with plain dictionaries fails at the first dictionary.
            foreach(List<object> item in list)
            {
                // The inner length comes from the current inner list only. A 2×3 source therefore
                // gives two rows of three, and a ragged source gives ragged rows.
                target[index184] = new SvExpedition[item.Count];
                int index185 = 0;
                foreach(object item2 in item)
                {
                    target[index184][index185] = new SvExpedition();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvExpedition_Core(dictionary2,ref target[index184][index185],ref stringBuilder);
                    index185++;
                }
                index184++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies one ranking row: identity and name, then level, point, last_attack_time and rank,
	/// then four hero_ fields. Each call pairs a key string with a field and a helper for that
	/// field's type. Adding a field means adding one call with the matching key and helper.
	/// </summary>
	private static void ParseStruct_SvRankingPlayer_Core(Dictionary<string, object> dictionary, ref SvRankingPlayer target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
        // last_attack_time goes through ParseLong. Because a ref argument must match the parameter
        // type exactly, with no implicit widening, changing the helper means changing the field's
        // declared type too.
        ParseLong(dictionary, "last_attack_time", ref target.last_attack_time, ref stringBuilder);
        ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
        ParseInt(dictionary, "hero_id", ref target.hero_id, ref stringBuilder);
        ParseInt(dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder);
        ParseInt(dictionary, "hero_level", ref target.hero_level, ref stringBuilder);
        ParseInt(dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder);
    }

	/// <summary>
	/// Wrapper for one ranking player stored under stName. The value under that key must be a
	/// dictionary, or the cast throws.
	/// </summary>
	public static void ParseStruct_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvRankingPlayer();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvRankingPlayer_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array wrapper for a list of ranking rows. Element order follows the source list exactly, so
	/// any ordering by rank comes from the list as sent, not from this method.
	/// </summary>
	public static void ParseStructArray_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // A zero-length list still yields a non-null empty array, which callers can iterate
            // without a null check, unlike the missing-key case.
            target = new SvRankingPlayer[list.Count];
            int index186 = 0;
            foreach(object item in list)
            {
                target[index186] = new SvRankingPlayer();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvRankingPlayer_Core(dictionary2,ref target[index186],ref stringBuilder);
                index186++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged form for ranking rows. The inner counter index188 restarts at zero for every row,
	/// while index187 advances once per row.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingPlayer(Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvRankingPlayer[list.Count][];
            int index187 = 0;
            foreach(List<object> item in list)
            {
                // Rows are allocated one at a time inside the loop. If a later entry fails its
                // cast, earlier rows stay filled and the remaining outer slots stay null.
                target[index187] = new SvRankingPlayer[item.Count];
                int index188 = 0;
                foreach(object item2 in item)
                {
                    target[index187][index188] = new SvRankingPlayer();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvRankingPlayer_Core(dictionary2,ref target[index187][index188],ref stringBuilder);
                    index188++;
                }
                index187++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Reads one reward band, start_rank and end_rank, plus its item list. The two bounds are
	/// copied as given, without comparing them or checking that they overlap other bands.
	/// </summary>
	private static void ParseStruct_SvRankingReward_Core(Dictionary<string, object> dictionary, ref SvRankingReward target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "start_rank", ref target.start_rank, ref stringBuilder);
        ParseInt(dictionary, "end_rank", ref target.end_rank, ref stringBuilder);
        // items is read by ParseStructArray_SvItemData, which is defined elsewhere in this class.
        // The reward's own dictionary is its parent, so the item list is looked up inside this
        // reward entry and reports to the same StringBuilder.
        ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
    }

	/// <summary>
	/// Single reward wrapper. The nested items array is filled inside the _Core call, so one call
	/// here yields both the rank band and its item array.
	/// </summary>
	public static void ParseStruct_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvRankingReward();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvRankingReward_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// A list of reward bands becomes an array in source order. For a list of two bands, index189
	/// runs 0 then 1, and each band gets its own items array.
	/// </summary>
	public static void ParseStructArray_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Allocated before any element is parsed, so a failure partway through leaves later
            // slots at their default value.
            target = new SvRankingReward[list.Count];
            int index189 = 0;
            foreach(object item in list)
            {
                target[index189] = new SvRankingReward();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvRankingReward_Core(dictionary2,ref target[index189],ref stringBuilder);
                index189++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged form for reward bands. Each band in each row still triggers its own nested items
	/// lookup, so an input with many bands makes many nested array parses.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingReward(Dictionary<string, object> dictionary, string stName, ref SvRankingReward[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvRankingReward[list.Count][];
            int index190 = 0;
            foreach(List<object> item in list)
            {
                // The row length follows this inner list. An empty inner list gives an empty row
                // without touching ParseStruct_SvRankingReward_Core.
                target[index190] = new SvRankingReward[item.Count];
                int index191 = 0;
                foreach(object item2 in item)
                {
                    target[index190][index191] = new SvRankingReward();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvRankingReward_Core(dictionary2,ref target[index190][index191],ref stringBuilder);
                    index191++;
                }
                index190++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies one scout item slot. param_id is the only field here read with ParseLong, so it must
	/// be declared to match that helper's ref parameter. The other four go through ParseInt.
	/// </summary>
	private static void ParseStruct_SvUserScoutItemData_Core(Dictionary<string, object> dictionary, ref SvUserScoutItemData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseLong(dictionary, "param_id", ref target.param_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
    }

	/// <summary>
	/// Single scout item wrapper; the key stName must map to a dictionary holding the five keys
	/// read by the _Core method above.
	/// </summary>
	public static void ParseStruct_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvUserScoutItemData();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserScoutItemData_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array of scout slots. The slot's own index field comes from the data, separate from its
	/// position in the array, and the two are not compared.
	/// </summary>
	public static void ParseStructArray_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Example: a five-entry list gives a length-5 array, with index192 running 0 through
            // 4.
            target = new SvUserScoutItemData[list.Count];
            int index192 = 0;
            foreach(object item in list)
            {
                target[index192] = new SvUserScoutItemData();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvUserScoutItemData_Core(dictionary2,ref target[index192],ref stringBuilder);
                index192++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged scout slots. Each inner list becomes one row, and the inner counter resets per row,
	/// as in the other jagged wrappers.
	/// </summary>
	public static void ParseStructArrayArray_SvUserScoutItemData(Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserScoutItemData[list.Count][];
            int index193 = 0;
            foreach(List<object> item in list)
            {
                // A row with no entries becomes a zero-length array, not null, so callers can read
                // each row's Length directly.
                target[index193] = new SvUserScoutItemData[item.Count];
                int index194 = 0;
                foreach(object item2 in item)
                {
                    target[index193][index194] = new SvUserScoutItemData();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserScoutItemData_Core(dictionary2,ref target[index193][index194],ref stringBuilder);
                    index194++;
                }
                index193++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies one shop slot made of six int fields. price and item_num are stored exactly as
	/// received, with no arithmetic or bounds applied here.
	/// </summary>
	private static void ParseStruct_SvUserDecoPointShopItem_Core(Dictionary<string, object> dictionary, ref SvUserDecoPointShopItem target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
        ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
    }

	/// <summary>
	/// Single shop slot wrapper. It replaces target with a new instance before filling, like the
	/// other single wrappers.
	/// </summary>
	public static void ParseStruct_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvUserDecoPointShopItem();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserDecoPointShopItem_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array of shop slots, built in list order. Positions in the array follow the list, while each
	/// slot's index field holds whatever the data sent.
	/// </summary>
	public static void ParseStructArray_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserDecoPointShopItem[list.Count];
            int index195 = 0;
            foreach(object item in list)
            {
                target[index195] = new SvUserDecoPointShopItem();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvUserDecoPointShopItem_Core(dictionary2,ref target[index195],ref stringBuilder);
                index195++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged shop slots, filled row by row with the same _Core as the flat and single forms, so a
	/// field change in _Core applies to all three.
	/// </summary>
	public static void ParseStructArrayArray_SvUserDecoPointShopItem(Dictionary<string, object> dictionary, string stName, ref SvUserDecoPointShopItem[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserDecoPointShopItem[list.Count][];
            int index196 = 0;
            foreach(List<object> item in list)
            {
                target[index196] = new SvUserDecoPointShopItem[item.Count];
                int index197 = 0;
                foreach(object item2 in item)
                {
                    target[index196][index197] = new SvUserDecoPointShopItem();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserDecoPointShopItem_Core(dictionary2,ref target[index196][index197],ref stringBuilder);
                    index197++;
                }
                index196++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies a premium shop entry. Unlike the shop slot above, it has no index key but adds
	/// point_type, shop_type and tm_restock.
	/// </summary>
	private static void ParseStruct_SvUserPremiumItemData_Core(Dictionary<string, object> dictionary, ref SvUserPremiumItemData target, ref StringBuilder stringBuilder)
    {
        ParseInt(dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder);
        ParseInt(dictionary, "item_type", ref target.item_type, ref stringBuilder);
        ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
        ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
        ParseInt(dictionary, "point_type", ref target.point_type, ref stringBuilder);
        ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
        ParseInt(dictionary, "shop_type", ref target.shop_type, ref stringBuilder);
        // tm_restock is the only field here read with ParseLong, so its declared type must match
        // that helper's ref parameter.
        ParseLong(dictionary, "tm_restock", ref target.tm_restock, ref stringBuilder);
    }

	/// <summary>
	/// Single premium entry wrapper. The nested dictionary under stName supplies all eight keys
	/// read by _Core.
	/// </summary>
	public static void ParseStruct_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvUserPremiumItemData();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserPremiumItemData_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array of premium entries in source order, with one new instance per list entry.
	/// </summary>
	public static void ParseStructArray_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserPremiumItemData[list.Count];
            int index198 = 0;
            foreach(object item in list)
            {
                target[index198] = new SvUserPremiumItemData();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvUserPremiumItemData_Core(dictionary2,ref target[index198],ref stringBuilder);
                index198++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged premium entries. The outer array is sized before any row is parsed, so a failing row
	/// leaves the following outer slots null.
	/// </summary>
	public static void ParseStructArrayArray_SvUserPremiumItemData(Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserPremiumItemData[list.Count][];
            int index199 = 0;
            foreach(List<object> item in list)
            {
                target[index199] = new SvUserPremiumItemData[item.Count];
                int index200 = 0;
                foreach(object item2 in item)
                {
                    target[index199][index200] = new SvUserPremiumItemData();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserPremiumItemData_Core(dictionary2,ref target[index199][index200],ref stringBuilder);
                    index200++;
                }
                index199++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies one ship record: the key and coordinates first, then state ints, then two nested
	/// arrays, then build times and plunder amounts. The nested calls read soldiers and objdata
	/// from this ship's own dictionary, so each ship carries its own child arrays.
	/// </summary>
	private static void ParseStruct_SvShipAllData_Core(Dictionary<string, object> dictionary, ref SvShipAllData target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "key", ref target.key, ref stringBuilder);
        // Positions use ParseFloat. pos_x, pos_y, atk_pos_x and atk_pos_y must therefore be float
        // fields to satisfy the exact type match that ref arguments require.
        ParseFloat(dictionary, "pos_x", ref target.pos_x, ref stringBuilder);
        ParseFloat(dictionary, "pos_y", ref target.pos_y, ref stringBuilder);
        ParseFloat(dictionary, "atk_pos_x", ref target.atk_pos_x, ref stringBuilder);
        ParseFloat(dictionary, "atk_pos_y", ref target.atk_pos_y, ref stringBuilder);
        ParseInt(dictionary, "sortie_index", ref target.sortie_index, ref stringBuilder);
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "ship_id", ref target.ship_id, ref stringBuilder);
        // ParseStructArray_SvSoldierTeamObj is defined elsewhere in this class. It receives the
        // ship dictionary as parent and the key soldiers.
        ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
        // objdata goes through ParseStructArray_SvShipObjectOne, further down this file. A ship
        // without that key appends convert error objdata and leaves target.objdata as the new
        // SvShipAllData set it. Otherwise each entry is filled by
        // ParseStruct_SvShipObjectOne_Core.
        ParseStructArray_SvShipObjectOne(dictionary, "objdata", ref target.objdata, ref stringBuilder);
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
        ParseInt(dictionary, "is_drop", ref target.is_drop, ref stringBuilder);
        ParseInt(dictionary, "plunder_gold", ref target.plunder_gold, ref stringBuilder);
        ParseInt(dictionary, "plunder_food", ref target.plunder_food, ref stringBuilder);
    }

	/// <summary>
	/// Single ship wrapper. One call here also parses the ship's soldiers and objdata arrays
	/// through the _Core method.
	/// </summary>
	public static void ParseStruct_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvShipAllData();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvShipAllData_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array of ships in source order. Each element gets its own nested soldiers and objdata
	/// arrays, drawn from that element's dictionary.
	/// </summary>
	public static void ParseStructArray_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvShipAllData[list.Count];
            int index201 = 0;
            foreach(object item in list)
            {
                target[index201] = new SvShipAllData();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvShipAllData_Core(dictionary2,ref target[index201],ref stringBuilder);
                index201++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged ships. Parsing nests three levels deep, from rows to ships to each ship's objdata
	/// entries, all reporting to one StringBuilder.
	/// </summary>
	public static void ParseStructArrayArray_SvShipAllData(Dictionary<string, object> dictionary, string stName, ref SvShipAllData[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvShipAllData[list.Count][];
            int index202 = 0;
            foreach(List<object> item in list)
            {
                target[index202] = new SvShipAllData[item.Count];
                int index203 = 0;
                foreach(object item2 in item)
                {
                    target[index202][index203] = new SvShipAllData();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvShipAllData_Core(dictionary2,ref target[index202][index203],ref stringBuilder);
                    index203++;
                }
                index202++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies one object placed on a ship: two long ids, slot index, level, object id, hp and atk,
	/// a build flag, and two build times. It is reached from each ship's objdata list as well as
	/// from the wrappers that follow.
	/// </summary>
	private static void ParseStruct_SvShipObjectOne_Core(Dictionary<string, object> dictionary, ref SvShipObjectOne target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_ship_id", ref target.user_ship_id, ref stringBuilder);
        ParseLong(dictionary, "user_ship_obj_id", ref target.user_ship_obj_id, ref stringBuilder);
        ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "obj_id", ref target.obj_id, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "is_building", ref target.is_building, ref stringBuilder);
        ParseLong(dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder);
        ParseLong(dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder);
    }

	/// <summary>
	/// Single ship object wrapper for a value stored directly under stName, rather than inside a
	/// ship's objdata list.
	/// </summary>
	public static void ParseStruct_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvShipObjectOne();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvShipObjectOne_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Flat ship object array. This is the method SvShipAllData uses for objdata, so changes here
	/// also change how ships are parsed.
	/// </summary>
	public static void ParseStructArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Example: a ship whose objdata list has four dictionaries gets a length-4 objdata
            // array, with index204 running 0 to 3.
            target = new SvShipObjectOne[list.Count];
            int index204 = 0;
            foreach(object item in list)
            {
                target[index204] = new SvShipObjectOne();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvShipObjectOne_Core(dictionary2,ref target[index204],ref stringBuilder);
                index204++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged ship objects, built with the same per-row sizing and counter reset as the other
	/// jagged wrappers.
	/// </summary>
	public static void ParseStructArrayArray_SvShipObjectOne(Dictionary<string, object> dictionary, string stName, ref SvShipObjectOne[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvShipObjectOne[list.Count][];
            int index205 = 0;
            foreach(List<object> item in list)
            {
                target[index205] = new SvShipObjectOne[item.Count];
                int index206 = 0;
                foreach(object item2 in item)
                {
                    target[index205][index206] = new SvShipObjectOne();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvShipObjectOne_Core(dictionary2,ref target[index205][index206],ref stringBuilder);
                    index206++;
                }
                index205++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Copies a crew record with paired values: base_hp and hp, base_atk and atk, and the two
	/// cannon pairs. Both halves of each pair are copied as sent, and nothing here derives one from
	/// the other.
	/// </summary>
	private static void ParseStruct_SvUserCrewData_Core(Dictionary<string, object> dictionary, ref SvUserCrewData target, ref StringBuilder stringBuilder)
    {
        ParseLong(dictionary, "user_crew_id", ref target.user_crew_id, ref stringBuilder);
        ParseLong(dictionary, "user_hero_id", ref target.user_hero_id, ref stringBuilder);
        ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
        ParseInt(dictionary, "crew_id", ref target.crew_id, ref stringBuilder);
        ParseInt(dictionary, "base_hp", ref target.base_hp, ref stringBuilder);
        ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
        ParseInt(dictionary, "base_atk", ref target.base_atk, ref stringBuilder);
        ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_skill", ref target.base_cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "cannon_skill", ref target.cannon_skill, ref stringBuilder);
        ParseInt(dictionary, "base_cannon_interval", ref target.base_cannon_interval, ref stringBuilder);
        ParseInt(dictionary, "cannon_interval", ref target.cannon_interval, ref stringBuilder);
        // name is the only text field and uses ParseString. Each call names its key and field
        // together, so reordering these calls does not change which key feeds which field.
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
        ParseInt(dictionary, "skill1_id", ref target.skill1_id, ref stringBuilder);
        ParseInt(dictionary, "skill2_id", ref target.skill2_id, ref stringBuilder);
        ParseInt(dictionary, "skill3_id", ref target.skill3_id, ref stringBuilder);
        ParseInt(dictionary, "visual_id", ref target.visual_id, ref stringBuilder);
    }

	/// <summary>
	/// Single crew wrapper. The dictionary under stName must hold the crew keys read by _Core.
	/// </summary>
	public static void ParseStruct_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            target = new SvUserCrewData();
            Dictionary<string, object> dictionary2 = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUserCrewData_Core(dictionary2, ref target, ref stringBuilder);
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
	/// <summary>
	/// Array of crew records in source order, with one fresh instance per entry.
	/// </summary>
	public static void ParseStructArray_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData[] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserCrewData[list.Count];
            int index207 = 0;
            foreach(object item in list)
            {
                target[index207] = new SvUserCrewData();
                Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item;
                ParseStruct_SvUserCrewData_Core(dictionary2,ref target[index207],ref stringBuilder);
                index207++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

	/// <summary>
	/// Jagged crew records. Each row corresponds to one inner list, and its length is taken from
	/// that list.
	/// </summary>
	public static void ParseStructArrayArray_SvUserCrewData(Dictionary<string, object> dictionary, string stName, ref SvUserCrewData[][] target, ref StringBuilder stringBuilder)
    {
        if(dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            target = new SvUserCrewData[list.Count][];
            int index208 = 0;
            foreach(List<object> item in list)
            {
                target[index208] = new SvUserCrewData[item.Count];
                int index209 = 0;
                foreach(object item2 in item)
                {
                    target[index208][index209] = new SvUserCrewData();
                    Dictionary<string, object> dictionary2 = (Dictionary<string, object>)item2;
                    ParseStruct_SvUserCrewData_Core(dictionary2,ref target[index208][index209],ref stringBuilder);
                    index209++;
                }
                index208++;
            }
        }
        else
        {
            // As in every wrapper here, a missing key leaves target untouched and only appends
            // this line, so callers must check stringBuilder or target themselves to notice it.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
