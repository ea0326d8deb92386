/// <summary>
/// サーバレスポンスの解析関数を集めたもの
/// </summary>
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
    /// <summary>
    ///  SvHeroPersonalData構造体、ポインタ有り
    /// </summary>
	public static void ParseStruct_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData target, ref StringBuilder stringBuilder)
    {
        // Only the presence of stName is checked. The value under it is then cast with no type
        // test, so a key that maps to anything other than a Dictionary<string, object> throws
        // InvalidCastException instead of logging an error.
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance replaces whatever the caller passed in, so Core fills a new value
            // instead of one that still carries fields from an earlier parse.
            target = new SvHeroPersonalData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            // Core writes each field through the ref target, so the caller's variable receives the
            // parsed values directly. Errors from the field parsers go into the same stringBuilder
            // as this method's own message.
            ParseStruct_SvHeroPersonalData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // A missing key throws nothing, and target keeps the value the caller passed in. The
            // appended line in stringBuilder is the only record of the failure, so callers have to
            // inspect the builder to notice it.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroPersonalData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData[] target, ref StringBuilder stringBuilder)
    {
        // This is the same presence check as the single-struct form, but here the value is
        // expected to be a list of objects rather than one object.
        if (dictionary.ContainsKey(stName))
        {
            // Any value under stName that is not a List<object> fails this cast with
            // InvalidCastException.
            List<object> list = (List<object>)dictionary[stName];
            // The array is sized from the list before any element is parsed. An empty list
            // therefore yields a zero-length array rather than null, and a list of three entries
            // yields slots 0 to 2.
            target = new SvHeroPersonalData[list.Count];
            // idx advances in step with foreach, so the nth list entry always lands in target[n].
            int idx = 0;
            foreach (object obj in list)
            {
                // Each slot gets its own new instance before Core runs, so Core never writes into
                // an unset slot.
                target[idx] = new SvHeroPersonalData();
                // Every list element must itself be a Dictionary<string, object>. If this cast
                // throws partway through, target already points to the new array: earlier slots
                // are filled and later ones still hold the array's default values.
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // The element is passed by reference, so Core writes straight into the array slot.
                // For a value type, parsing into a copy would lose every write.
                ParseStruct_SvHeroPersonalData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            // As in the single form, a missing key leaves the caller's array as it was (possibly
            // null) and only adds a line to stringBuilder.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroPersonalData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref SvHeroPersonalData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The outer value is a list whose entries are themselves lists, one per row of the
            // jagged result.
            List<object> list = (List<object>)dictionary[stName];
            // Only the outer dimension is allocated here. Each row is sized on its own below, so
            // rows may differ in length.
            target = new SvHeroPersonalData[list.Count][];
            int idx1 = 0;
            // The foreach casts each outer entry to List<object>. An entry that is a dictionary or
            // a scalar throws InvalidCastException at this point.
            foreach (List<object> obj1 in list)
            {
                // For example, rows shaped [[a,b],[],[c]] give row lengths 2, 0 and 1. An empty
                // inner list produces an empty row, not a null one.
                target[idx1] = new SvHeroPersonalData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvHeroPersonalData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Passing the jagged element by ref lets Core fill target[idx1][idx2] in
                    // place.
                    ParseStruct_SvHeroPersonalData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    // idx2 is declared inside the outer loop, so it restarts at zero for every
                    // row.
                    idx2++;
                }
                // The row index advances only after all of that row's elements are parsed.
                idx1++;
            }
        }
        else
        {
            // A missing key leaves the jagged array unchanged and logs the name.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroPersonalData構造体、ポインタ有り、Dictionary
    /// </summary>
    public static void ParseStructDictionary_SvHeroPersonalData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroPersonalData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The source is a plain list, not a keyed object. Dictionary keys come from each
            // parsed element's id, not from the JSON-side layout.
            List<object> list = (List<object>)dictionary[stName];
            // A new dictionary replaces the caller's, so entries from any earlier call are
            // discarded rather than merged.
            target = new Dictionary<int, SvHeroPersonalData>();
            int idx = 0;
            foreach (object obj in list)
            {
                // Each entry is parsed into a local first because the key is not known until the
                // contents have been read.
                SvHeroPersonalData tmp = new SvHeroPersonalData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Core must run before tmp.id is read on the next line. Storing first would key
                // every entry by the default id.
                ParseStruct_SvHeroPersonalData_Core(subDictionary, ref tmp, ref stringBuilder);
                // Indexer assignment is used instead of Add, so duplicate ids overwrite silently
                // rather than throwing. For example, ids 3, 5, 3 give two entries, and key 3 holds
                // the third element.
                target[tmp.id] = tmp;
                idx++;
            }
        }
        else
        {
            // On a missing key the caller's dictionary is left as passed in.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroGrowthTypeData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvHeroGrowthTypeData_Core(Dictionary<string, object> dictionary, ref SvHeroGrowthTypeData target, ref StringBuilder stringBuilder)
    {
        // growth_type is read from the same nested object that carries the level list.
        ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
        // The nested "level" list is parsed by ParseStructArray_SvHeroLevelData into target.level,
        // with the shared stringBuilder passed down so errors at that depth sit alongside this
        // struct's errors.
        ParseStructArray_SvHeroLevelData(dictionary, "level", ref target.level, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvHeroGrowthTypeData from the object stored under stName, using the same steps as
	/// the other single-struct parsers: presence check, cast, fresh instance, then Core.
	/// </summary>
	public static void ParseStruct_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData target, ref StringBuilder stringBuilder)
    {
        // Without this check the dictionary indexer would throw KeyNotFoundException on a missing
        // name; the check turns that case into a logged error instead.
        if (dictionary.ContainsKey(stName))
        {
            // Resetting target means a growth type that has no "level" entry does not keep a level
            // array from a previous value.
            target = new SvHeroGrowthTypeData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            // Core fills both growth_type and the nested level array.
            ParseStruct_SvHeroGrowthTypeData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The error line names only stName, not the parent object, so identical names at
            // different depths produce identical lines.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroGrowthTypeData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A non-list value here throws instead of being logged.
            List<object> list = (List<object>)dictionary[stName];
            // A list of n growth-type objects gives an array of exactly n slots.
            target = new SvHeroGrowthTypeData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                // A fresh instance per slot keeps each element's nested level array separate.
                target[idx] = new SvHeroGrowthTypeData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Core runs once per element. Each run also parses that element's own "level"
                // list, so the total work scales with the sum of all level lists.
                ParseStruct_SvHeroGrowthTypeData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            // The array stays as the caller left it when the key is missing.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroGrowthTypeData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvHeroGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvHeroGrowthTypeData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Rows are allocated lazily in the loop, so the outer array briefly holds null rows
            // until each is filled.
            target = new SvHeroGrowthTypeData[list.Count][];
            int idx1 = 0;
            // Every outer entry must be a List<object>, or the implicit foreach cast throws.
            foreach (List<object> obj1 in list)
            {
                // Each row's length comes from its own inner list.
                target[idx1] = new SvHeroGrowthTypeData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvHeroGrowthTypeData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // The ref into the jagged slot lets Core write both fields, including the
                    // nested level array, in place.
                    ParseStruct_SvHeroGrowthTypeData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                // Moving to the next row happens only after every element in the current row has
                // been parsed.
                idx1++;
            }
        }
        else
        {
            // The missing-key case logs and returns without touching target.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroRarityData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvHeroRarityData_Core(Dictionary<string, object> dictionary, ref SvHeroRarityData target, ref StringBuilder stringBuilder)
    {
        // id is parsed first. The dictionary form below keys entries by this value after Core
        // returns.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // levelcap is read as an integer. Nothing here relates it to any level list.
        ParseInt(dictionary, "levelcap", ref target.levelcap, ref stringBuilder);
        // The coefficient fields go through ParseFloat while counts and ids go through ParseInt,
        // so a maintainer adding a field must pick the parser that matches its declared type.
        ParseFloat(dictionary, "material_coefficient", ref target.material_coefficient, ref stringBuilder);
        ParseInt(dictionary, "evolve_req_resource", ref target.evolve_req_resource, ref stringBuilder);
        ParseInt(dictionary, "evolve_req_num", ref target.evolve_req_num, ref stringBuilder);
        ParseFloat(dictionary, "atk_coefficient", ref target.atk_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "hp_coefficient", ref target.hp_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "cannon_skill_coefficient", ref target.cannon_skill_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "cannon_interval_coefficient", ref target.cannon_interval_coefficient, ref stringBuilder);
        // init_slot_num and max_slot_num are read independently. No step here checks that the
        // initial value does not exceed the maximum.
        ParseInt(dictionary, "init_slot_num", ref target.init_slot_num, ref stringBuilder);
        ParseInt(dictionary, "max_slot_num", ref target.max_slot_num, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvHeroRarityData from the object under stName into the caller's target.
	/// </summary>
	public static void ParseStruct_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData target, ref StringBuilder stringBuilder)
    {
        // Presence is the only precondition checked; the shape of the value is trusted to the
        // cast.
        if (dictionary.ContainsKey(stName))
        {
            // A new instance keeps coefficients from a previous rarity out of the result.
            target = new SvHeroRarityData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvHeroRarityData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The failure is recorded only as text in stringBuilder.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroRarityData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // The rarity table arrives as a list of objects.
            List<object> list = (List<object>)dictionary[stName];
            // The array length equals the list count, so an empty list gives an empty array.
            target = new SvHeroRarityData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvHeroRarityData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Each rarity element is parsed in place through its ref slot.
                ParseStruct_SvHeroRarityData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroRarityData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref SvHeroRarityData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The outer dimension matches the count of inner lists.
            target = new SvHeroRarityData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                // Row widths follow each inner list, so ragged input stays ragged.
                target[idx1] = new SvHeroRarityData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvHeroRarityData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each element is parsed in place at its row and column.
                    ParseStruct_SvHeroRarityData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroRarityData構造体、ポインタ有り、Dictionary
    /// </summary>
    public static void ParseStructDictionary_SvHeroRarityData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroRarityData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Entries are converted one at a time and keyed by id.
            List<object> list = (List<object>)dictionary[stName];
            // The previous dictionary, if any, is replaced rather than extended.
            target = new Dictionary<int, SvHeroRarityData>();
            int idx = 0;
            foreach (object obj in list)
            {
                SvHeroRarityData tmp = new SvHeroRarityData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // tmp must be fully parsed before its id is used as the key.
                ParseStruct_SvHeroRarityData_Core(subDictionary, ref tmp, ref stringBuilder);
                // A repeated rarity id keeps only the last occurrence in list order.
                target[tmp.id] = tmp;
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroEvolutionData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvHeroEvolutionData_Core(Dictionary<string, object> dictionary, ref SvHeroEvolutionData target, ref StringBuilder stringBuilder)
    {
        // id is parsed first and becomes the key in the dictionary form.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // The four evolution coefficients are all floats, matching the coefficient fields in the
        // rarity parser.
        ParseFloat(dictionary, "atk_coefficient", ref target.atk_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "hp_coefficient", ref target.hp_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "cannon_skill_coefficient", ref target.cannon_skill_coefficient, ref stringBuilder);
        ParseFloat(dictionary, "cannon_interval_coefficient", ref target.cannon_interval_coefficient, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvHeroEvolutionData from the object under stName.
	/// </summary>
	public static void ParseStruct_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance ensures no coefficient survives from an earlier value.
            target = new SvHeroEvolutionData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvHeroEvolutionData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The caller's target is unchanged on a missing key.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroEvolutionData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Sized to the incoming list before parsing begins.
            target = new SvHeroEvolutionData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvHeroEvolutionData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // In-place parse through the array slot reference.
                ParseStruct_SvHeroEvolutionData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroEvolutionData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref SvHeroEvolutionData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Allocates the outer dimension only; rows are sized in the loop.
            target = new SvHeroEvolutionData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                target[idx1] = new SvHeroEvolutionData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvHeroEvolutionData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each cell is parsed in place.
                    ParseStruct_SvHeroEvolutionData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvHeroEvolutionData構造体、ポインタ有り、Dictionary
    /// </summary>
    public static void ParseStructDictionary_SvHeroEvolutionData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvHeroEvolutionData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // A new dictionary is created for every successful call.
            target = new Dictionary<int, SvHeroEvolutionData>();
            int idx = 0;
            foreach (object obj in list)
            {
                SvHeroEvolutionData tmp = new SvHeroEvolutionData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Core fills tmp, including its id, before the key is taken.
                ParseStruct_SvHeroEvolutionData_Core(subDictionary, ref tmp, ref stringBuilder);
                // A duplicate evolution id overwrites the earlier entry.
                target[tmp.id] = tmp;
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvCrewData_Core(Dictionary<string, object> dictionary, ref SvCrewData target, ref StringBuilder stringBuilder)
    {
        // id is read first and is what the dictionary form keys on.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // crew_type_id and unit_type_id are stored as plain integers. No lookup into other tables
        // happens during parsing.
        ParseInt(dictionary, "crew_type_id", ref target.crew_type_id, ref stringBuilder);
        ParseInt(dictionary, "unit_type_id", ref target.unit_type_id, ref stringBuilder);
        // growth_type is also a plain integer here. Matching it against a parsed growth-type entry
        // is left to whatever reads the result.
        ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
        // The hp and atk values come as init/max pairs, each read separately. No ordering between
        // the two is enforced.
        ParseInt(dictionary, "init_hp", ref target.init_hp, ref stringBuilder);
        ParseInt(dictionary, "max_hp", ref target.max_hp, ref stringBuilder);
        ParseInt(dictionary, "init_atk", ref target.init_atk, ref stringBuilder);
        ParseInt(dictionary, "max_atk", ref target.max_atk, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvCrewData from the object under stName into the caller's target.
	/// </summary>
	public static void ParseStruct_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A new instance keeps stats from a previous crew entry out of the result.
            target = new SvCrewData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvCrewData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // Only the builder records that the crew entry was absent.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The crew array has one slot per list entry.
            target = new SvCrewData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvCrewData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Writes go straight into the slot through ref.
                ParseStruct_SvCrewData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvCrewData(Dictionary<string, object> dictionary, string stName, ref SvCrewData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The outer array is sized by the count of inner lists.
            target = new SvCrewData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                target[idx1] = new SvCrewData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvCrewData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each cell is parsed in place.
                    ParseStruct_SvCrewData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewData構造体、ポインタ有り、Dictionary
    /// </summary>
    public static void ParseStructDictionary_SvCrewData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvCrewData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Crew entries are collected into a fresh dictionary keyed by id.
            target = new Dictionary<int, SvCrewData>();
            int idx = 0;
            foreach (object obj in list)
            {
                SvCrewData tmp = new SvCrewData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Parse first, then read tmp.id for the key.
                ParseStruct_SvCrewData_Core(subDictionary, ref tmp, ref stringBuilder);
                // When ids collide, the later crew entry replaces the earlier one.
                target[tmp.id] = tmp;
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewGrowthTypeData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvCrewGrowthTypeData_Core(Dictionary<string, object> dictionary, ref SvCrewGrowthTypeData target, ref StringBuilder stringBuilder)
    {
        // growth_type identifies the entry; the nested "level" list holds its per-level data.
        ParseInt(dictionary, "growth_type", ref target.growth_type, ref stringBuilder);
        // The "level" list is handed to ParseStructArray_SvCrewLevelData with the shared builder,
        // so nested errors accumulate in the same place.
        ParseStructArray_SvCrewLevelData(dictionary, "level", ref target.level, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvCrewGrowthTypeData, including its nested level list, from the object under
	/// stName.
	/// </summary>
	public static void ParseStruct_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance means a missing "level" key cannot leave behind a level array from
            // an earlier value.
            target = new SvCrewGrowthTypeData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvCrewGrowthTypeData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // The missing-key case logs and leaves target as passed.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewGrowthTypeData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One growth-type slot per list entry.
            target = new SvCrewGrowthTypeData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvCrewGrowthTypeData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Each element's nested level list is parsed as part of this call.
                ParseStruct_SvCrewGrowthTypeData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewGrowthTypeData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvCrewGrowthTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewGrowthTypeData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Outer allocation only; row sizes come from each inner list.
            target = new SvCrewGrowthTypeData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                target[idx1] = new SvCrewGrowthTypeData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvCrewGrowthTypeData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each cell, together with its nested level list, is parsed in place.
                    ParseStruct_SvCrewGrowthTypeData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewRarityTypeData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvCrewRarityTypeData_Core(Dictionary<string, object> dictionary, ref SvCrewRarityTypeData target, ref StringBuilder stringBuilder)
    {
        // rarity_type groups a list of rarity entries under one value.
        ParseInt(dictionary, "rarity_type", ref target.rarity_type, ref stringBuilder);
        // The nested "rarity" list is parsed by ParseStructArray_SvCrewRarityData into
        // target.rarity, sharing this builder.
        ParseStructArray_SvCrewRarityData(dictionary, "rarity", ref target.rarity, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvCrewRarityTypeData and its nested rarity list from the object under stName.
	/// </summary>
	public static void ParseStruct_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // Resetting target keeps an earlier rarity list from leaking into the new value.
            target = new SvCrewRarityTypeData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvCrewRarityTypeData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // Logged only; target is untouched.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewRarityTypeData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One slot per rarity-type object.
            target = new SvCrewRarityTypeData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvCrewRarityTypeData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // The nested rarity list is parsed within this per-element call.
                ParseStruct_SvCrewRarityTypeData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvCrewRarityTypeData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvCrewRarityTypeData(Dictionary<string, object> dictionary, string stName, ref SvCrewRarityTypeData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The outer array holds one row per inner list.
            target = new SvCrewRarityTypeData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                target[idx1] = new SvCrewRarityTypeData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvCrewRarityTypeData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each cell, with its nested rarity list, is filled in place.
                    ParseStruct_SvCrewRarityTypeData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitTypeData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvUnitTypeData_Core(Dictionary<string, object> dictionary, ref SvUnitTypeData target, ref StringBuilder stringBuilder)
    {
        // id is parsed first for use as the dictionary key below.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // name goes through ParseString, the only string field in this group of parsers.
        ParseString(dictionary, "name", ref target.name, ref stringBuilder);
        // speed is read as an integer while mast_speed and the range and height fields are floats,
        // so the parser chosen must match each field's type.
        ParseInt(dictionary, "speed", ref target.speed, ref stringBuilder);
        ParseFloat(dictionary, "mast_speed", ref target.mast_speed, ref stringBuilder);
        ParseFloat(dictionary, "search_range", ref target.search_range, ref stringBuilder);
        ParseFloat(dictionary, "search_low", ref target.search_low, ref stringBuilder);
        ParseFloat(dictionary, "search_height", ref target.search_height, ref stringBuilder);
        ParseFloat(dictionary, "attack_range", ref target.attack_range, ref stringBuilder);
        ParseFloat(dictionary, "attack_low", ref target.attack_low, ref stringBuilder);
        ParseFloat(dictionary, "attack_height", ref target.attack_height, ref stringBuilder);
        // attack_time is read as a float, like the distance fields around it.
        ParseFloat(dictionary, "attack_time", ref target.attack_time, ref stringBuilder);
        ParseFloat(dictionary, "def_range", ref target.def_range, ref stringBuilder);
        ParseFloat(dictionary, "rand_tgt_range", ref target.rand_tgt_range, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvUnitTypeData from the object under stName.
	/// </summary>
	public static void ParseStruct_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance avoids carrying over a name or ranges from a previous unit type.
            target = new SvUnitTypeData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUnitTypeData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // Only the builder notes the missing key.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitTypeData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // One slot per unit-type object in the list.
            target = new SvUnitTypeData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvUnitTypeData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Each unit type is parsed in place.
                ParseStruct_SvUnitTypeData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitTypeData構造体、ポインタ有り、2次元配列
    /// </summary>
	public static void ParseStructArrayArray_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref SvUnitTypeData[][] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // Outer allocation; rows are created per inner list.
            target = new SvUnitTypeData[list.Count][];
            int idx1 = 0;
            foreach (List<object> obj1 in list)
            {
                target[idx1] = new SvUnitTypeData[obj1.Count];
                int idx2 = 0;
                foreach (object obj2 in obj1)
                {
                    target[idx1][idx2] = new SvUnitTypeData();
                    Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj2;
                    // Each cell is written through its jagged reference.
                    ParseStruct_SvUnitTypeData_Core(subDictionary, ref target[idx1][idx2], ref stringBuilder);
                    idx2++;
                }
                idx1++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitTypeData構造体、ポインタ有り、Dictionary
    /// </summary>
    public static void ParseStructDictionary_SvUnitTypeData(Dictionary<string, object> dictionary, string stName, ref Dictionary<int, SvUnitTypeData> target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // A new id-keyed dictionary replaces any previous one.
            target = new Dictionary<int, SvUnitTypeData>();
            int idx = 0;
            foreach (object obj in list)
            {
                SvUnitTypeData tmp = new SvUnitTypeData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // tmp is parsed fully before its id is read.
                ParseStruct_SvUnitTypeData_Core(subDictionary, ref tmp, ref stringBuilder);
                // A repeated unit-type id keeps the last parsed entry.
                target[tmp.id] = tmp;
                idx++;
            }
        }
        else
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitSellingData構造体、ポインタ有り
    /// </summary>
	static void ParseStruct_SvUnitSellingData_Core(Dictionary<string, object> dictionary, ref SvUnitSellingData target, ref StringBuilder stringBuilder)
    {
        // id is read first, matching the other parsers in this group.
        ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
        // hero_price and crew_price are separate integers on the same entry.
        ParseInt(dictionary, "hero_price", ref target.hero_price, ref stringBuilder);
        ParseInt(dictionary, "crew_price", ref target.crew_price, ref stringBuilder);
    }

	/// <summary>
	/// Parses one SvUnitSellingData from the object under stName.
	/// </summary>
	public static void ParseStruct_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref SvUnitSellingData target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // A fresh instance is created so prices from an earlier value do not remain.
            target = new SvUnitSellingData();
            Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SvUnitSellingData_Core(subDictionary, ref target, ref stringBuilder);
        }
        else
        {
            // A missing key leaves target as passed and is logged.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

    /// <summary>
    ///  SvUnitSellingData構造体、ポインタ有り、配列
    /// </summary>
	public static void ParseStructArray_SvUnitSellingData(Dictionary<string, object> dictionary, string stName, ref SvUnitSellingData[] target, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> list = (List<object>)dictionary[stName];
            // The selling array has one slot per list entry; an empty list gives an empty array.
            target = new SvUnitSellingData[list.Count];
            int idx = 0;
            foreach (object obj in list)
            {
                target[idx] = new SvUnitSellingData();
                Dictionary<string, object> subDictionary = (Dictionary<string, object>)obj;
                // Each selling entry is parsed in place through its array slot.
                ParseStruct_SvUnitSellingData_Core(subDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
        }
        else
        {
            // On a missing key the caller's array stays unchanged and only the error line is
            // added.
            stringBuilder.AppendLine("convert error " + stName);
        }
    }

}
