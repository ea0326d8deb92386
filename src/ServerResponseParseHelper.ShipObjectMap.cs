/*
 * Turns server response data that has already been deserialized into string-keyed dictionaries and
 * lists of objects into typed records: landmark levels, ship objects and cannons with their level
 * tables, map areas and hubs, result codes, and resource exchange and rate entries. For each
 * record type, a private _Core method fills fields one key at a time through the shared ParseInt,
 * ParseFloat and ParseString helpers. Public wrappers then apply that core to a single nested
 * object, a list, a list of lists, or a list keyed by each entry's parsed id. Ship object and
 * cannon cores parse their "level" key through the matching array wrapper, so parsing goes one
 * level deeper for those two types. Every wrapper reports a missing key only by appending "convert
 * error" and the key to the shared StringBuilder, and leaves its target untouched; a value of the
 * wrong shape throws from a cast instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
	#region Struct Dictionary SvLandmarkData
	/// <summary>
	/// Builds an id-keyed lookup from the list stored under stName. Each list element must be a
	/// string-keyed dictionary; it is parsed into its own record and stored under the id that
	/// parsing produced. An empty list gives an empty dictionary that still replaces the caller's
	/// previous target.
	/// </summary>
	static public void ParseStructDictionary_SvLandmarkData(Dictionary<string, System.Object> dictionary, string stName, ref Dictionary<int, SvLandmarkData> target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey( stName))
		{
			// The explicit cast throws InvalidCastException when the value under stName is not a
			// List<object>, for example when a single object was sent. A null value passes the
			// cast, but the foreach below then throws NullReferenceException.
			List<System.Object> stStruct = ( List<System.Object>)dictionary[ stName];

			// The target is replaced, not merged, so entries from an earlier call do not survive
			// once the key is present.
			target = new Dictionary<int, SvLandmarkData>();
			int count = 0;
			foreach (System.Object objectStruct in stStruct)
			{
				SvLandmarkData resultStruct = new SvLandmarkData();
				// Each element must itself be a string-keyed dictionary; any other element type
				// throws here, after the new target has already been handed back through ref with
				// only the earlier entries in it.
				Dictionary<string, System.Object> dictionaryStruct = ( Dictionary<string, System.Object>)objectStruct;

				ParseStruct_SvLandmarkData_Core( dictionaryStruct, ref resultStruct, ref stringBuilder);

				// The key is read after parsing, so it is the id from the element's own data.
				// Indexer assignment is used instead of Add, so a repeated id overwrites the
				// earlier record instead of throwing: with ids 4, 7, 4 the result holds two
				// entries, and key 4 maps to the third element.
				target[ resultStruct.id] = resultStruct;

				count++;
			}
		}
		else
		{
            // A missing key is reported only as text. The target keeps whatever it held before,
            // possibly null, so a caller has to inspect the builder to tell an absent section from
            // an empty one.
            stringBuilder.AppendLine("convert error " + stName);
		}
	}
	#endregion
  #region Struct SvLandmarkLevelData
  /// <summary>
  /// Fills one landmark level record from five keys: level_id, gold, time and additional as
  /// integers, and coefficient as a float. This method does no presence check of its own; each
  /// helper gets the same builder, so anything it logs ends up in the caller's log in field order.
  /// </summary>
  static private void ParseStruct_SvLandmarkLevelData_Core(Dictionary<string, System.Object> dictionary, ref SvLandmarkLevelData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
    ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
    ParseFloat(dictionary, "coefficient", ref target.coefficient, ref stringBuilder);
    ParseInt(dictionary, "additional", ref target.additional, ref stringBuilder);
  }

  /// <summary>
  /// Handles a value under stName that is a single nested object, not a list. The value must be a
  /// string-keyed dictionary, or the cast throws InvalidCastException.
  /// </summary>
  static public void ParseStruct_SvLandmarkLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvLandmarkLevelData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      // The caller's previous value is discarded before parsing begins, so nothing from it carries
      // into the result.
      target = new SvLandmarkLevelData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvLandmarkLevelData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Produces an array with exactly one slot per list element, in list order. For example, a list
  /// of three dictionaries gives target.Length == 3, with target[0] built from the first one. An
  /// empty list gives a zero-length array, not null.
  /// </summary>
  static public void ParseStructArray_SvLandmarkLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvLandmarkLevelData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      // Sizing from stStruct.Count up front is safe because the loop writes each index exactly
      // once, from 0 to Count-1.
      target = new SvLandmarkLevelData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // The slot is filled with a fresh record before it is passed by ref, so the core parser
        // always writes into a newly constructed value.
        target[count] = new SvLandmarkLevelData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        // Passing ref target[count] hands over the array slot itself, so the parser's writes land
        // in the array with no copy-back step.
        ParseStruct_SvLandmarkLevelData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Parses a list of lists into a jagged array whose rows can differ in length. For example, [[a,
  /// b], [c], []] gives target.Length == 3 with rows of length 2, 1 and 0; each inner element is
  /// parsed like a single array entry.
  /// </summary>
  static public void ParseStructArrayArray_SvLandmarkLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvLandmarkLevelData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvLandmarkLevelData[stStructStruct.Count][];
      int countStruct = 0;
      // The typed foreach variable casts each outer element to List<object>. A non-list element
      // throws InvalidCastException partway through, and because target was already assigned, the
      // caller is left with null rows from that point on.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvLandmarkLevelData[stStruct.Count];
        // The inner index restarts at zero for every row, while countStruct tracks the row.
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvLandmarkLevelData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvLandmarkLevelData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        // The row index advances only after its row is fully parsed, so target[countStruct] always
        // matches the outer list position.
        countStruct++;
      }
    }
    else
    {
      // Same contract as the other wrappers: the message names only stName, and the existing
      // jagged array is left as it was.
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion

  #region Struct SvShipObjectData
  /// <summary>
  /// Fills one ship object: integer id and has_effect, the string obj_name, and the level table.
  /// The level table is parsed by the array wrapper under the fixed key "level", so each ship
  /// object nests its own list of level entries.
  /// </summary>
  static private void ParseStruct_SvShipObjectData_Core(Dictionary<string, System.Object> dictionary, ref SvShipObjectData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
    ParseString(dictionary, "obj_name", ref target.obj_name, ref stringBuilder);
    ParseInt(dictionary, "has_effect", ref target.has_effect, ref stringBuilder);
    // If an object lacks "level", the log gets "convert error level" with no mention of which
    // object it came from, and target.level keeps the value from the freshly constructed record.
    ParseStructArray_SvShipObjectLevelData(dictionary, "level", ref target.level, ref stringBuilder);
  }

  /// <summary>
  /// Single-object form: the value under stName must be one string-keyed dictionary, and its nested
  /// "level" list is parsed as part of it.
  /// </summary>
  static public void ParseStruct_SvShipObjectData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      // Starting from a new record ensures the level array and scalar fields come only from this
      // response.
      target = new SvShipObjectData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvShipObjectData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One ship object record per list element, in list order. Each element also carries and parses
  /// its own nested level array.
  /// </summary>
  static public void ParseStructArray_SvShipObjectData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipObjectData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // Constructs the slot before the by-ref call, as in the other array wrappers.
        target[count] = new SvShipObjectData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipObjectData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// List of lists of ship objects into a jagged array. Every inner element recursively parses its
  /// "level" list, so one call can walk three list depths in total.
  /// </summary>
  static public void ParseStructArrayArray_SvShipObjectData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipObjectData[stStructStruct.Count][];
      int countStruct = 0;
      // A non-list outer element throws InvalidCastException here, leaving later rows of the
      // already assigned target as null.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvShipObjectData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvShipObjectData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvShipObjectData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct Dictionary SvShipObjectData
  /// <summary>
  /// Id-keyed map of ship objects. Each record is fully parsed, including its level array, before
  /// it is stored under its id.
  /// </summary>
  static public void ParseStructDictionary_SvShipObjectData(Dictionary<string, System.Object> dictionary, string stName, ref Dictionary<int, SvShipObjectData> target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      // The value must be a List<object>; a dictionary keyed by id in the response would fail this
      // cast, since entries are keyed locally by their parsed id field.
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new Dictionary<int, SvShipObjectData>();
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // A separate local is parsed first because the dictionary key, resultStruct.id, is only
        // known after parsing.
        SvShipObjectData resultStruct = new SvShipObjectData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipObjectData_Core(dictionaryStruct, ref resultStruct, ref stringBuilder);

        // Indexer assignment: a later element with the same id replaces the earlier one without
        // any log message.
        target[resultStruct.id] = resultStruct;

        count++;
      }
    }
    else
    {
      // Only the key name is logged; a previously built map stays in place.
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct SvShipObjectLevelData
  /// <summary>
  /// Fills one ship object level: six integer fields (level_id, gold, time, hp, atk, add_ammo) and
  /// two float coefficients. Key strings are looked up exactly as written, and here they mix
  /// snake_case with camelCase (passiveCoefficient, supportCoefficient), so renaming one to match
  /// the others would change which response key is read.
  /// </summary>
  static private void ParseStruct_SvShipObjectLevelData_Core(Dictionary<string, System.Object> dictionary, ref SvShipObjectLevelData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
    ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
    ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
    ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
    ParseInt(dictionary, "add_ammo", ref target.add_ammo, ref stringBuilder);
    ParseFloat(dictionary, "passiveCoefficient", ref target.passiveCoefficient, ref stringBuilder);
    ParseFloat(dictionary, "supportCoefficient", ref target.supportCoefficient, ref stringBuilder);
  }

  /// <summary>
  /// Single nested level object under stName; it must be a string-keyed dictionary.
  /// </summary>
  static public void ParseStruct_SvShipObjectLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectLevelData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      // A fresh record replaces the caller's value before its fields are filled.
      target = new SvShipObjectLevelData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvShipObjectLevelData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// This is the wrapper that ship object parsing calls for "level": one level record per list
  /// element, in list order, so index 0 holds the first level sent.
  /// </summary>
  static public void ParseStructArray_SvShipObjectLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectLevelData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipObjectLevelData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // The slot is constructed first so that the by-ref core call writes into a new value.
        target[count] = new SvShipObjectLevelData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipObjectLevelData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form for lists of level lists; rows keep their own lengths, and empty inner lists
  /// become zero-length rows.
  /// </summary>
  static public void ParseStructArrayArray_SvShipObjectLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipObjectLevelData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipObjectLevelData[stStructStruct.Count][];
      int countStruct = 0;
      // Each outer element must be a List<object>, or the foreach cast throws after target has
      // already been replaced.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvShipObjectLevelData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvShipObjectLevelData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvShipObjectLevelData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion

  #region Struct SvShipCannonData
  /// <summary>
  /// Fills one cannon: integer id, the string cannon_name, and its "level" table parsed through the
  /// cannon level array wrapper, so each cannon carries its own per-level stats.
  /// </summary>
  static private void ParseStruct_SvShipCannonData_Core(Dictionary<string, System.Object> dictionary, ref SvShipCannonData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
    ParseString(dictionary, "cannon_name", ref target.cannon_name, ref stringBuilder);
    // A missing "level" key appends "convert error level" without naming the cannon and leaves the
    // level field as constructed.
    ParseStructArray_SvShipCannonLevelData(dictionary, "level", ref target.level, ref stringBuilder);
  }

  /// <summary>
  /// Single cannon under stName; its nested level list is parsed together with it.
  /// </summary>
  static public void ParseStruct_SvShipCannonData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      // Resetting first means the level array comes only from this response, never from the
      // caller's old record.
      target = new SvShipCannonData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvShipCannonData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One cannon per list element, in list order, each with its own nested level array.
  /// </summary>
  static public void ParseStructArray_SvShipCannonData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipCannonData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // Each slot is constructed before being passed by ref into the core parser.
        target[count] = new SvShipCannonData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipCannonData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged array of cannons. Inner rows are sized from their own lists, so they can differ in
  /// length.
  /// </summary>
  static public void ParseStructArrayArray_SvShipCannonData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipCannonData[stStructStruct.Count][];
      int countStruct = 0;
      // The typed foreach variable casts each outer element; a non-list element throws here.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvShipCannonData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvShipCannonData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvShipCannonData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct Dictionary SvShipCannonData
  /// <summary>
  /// Id-keyed map of cannons, built the same way as the landmark and ship object maps.
  /// </summary>
  static public void ParseStructDictionary_SvShipCannonData(Dictionary<string, System.Object> dictionary, string stName, ref Dictionary<int, SvShipCannonData> target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new Dictionary<int, SvShipCannonData>();
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // A local record is used because its id, and therefore its dictionary key, is only known
        // after parsing.
        SvShipCannonData resultStruct = new SvShipCannonData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipCannonData_Core(dictionaryStruct, ref resultStruct, ref stringBuilder);

        // Duplicate ids overwrite silently, so the last occurrence in the list wins.
        target[resultStruct.id] = resultStruct;

        count++;
      }
    }
    else
    {
      // On a missing key, the old map, possibly null, stays in the caller's variable.
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct SvShipCannonLevelData
  /// <summary>
  /// Fills one cannon level from ten keys. Three of them are integers (level_id, atk, ammo_init,
  /// plus attack_frame at the end), and the other six are floats: reload time, four search range
  /// values and random_range. Their order here only sets the order of any log lines, since each
  /// field is read independently.
  /// </summary>
  static private void ParseStruct_SvShipCannonLevelData_Core(Dictionary<string, System.Object> dictionary, ref SvShipCannonLevelData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
    ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
    ParseInt(dictionary, "ammo_init", ref target.ammo_init, ref stringBuilder);
    ParseFloat(dictionary, "reload_sec", ref target.reload_sec, ref stringBuilder);
    ParseFloat(dictionary, "search_range_out", ref target.search_range_out, ref stringBuilder);
    ParseFloat(dictionary, "search_range_in", ref target.search_range_in, ref stringBuilder);
    ParseFloat(dictionary, "search_range_height", ref target.search_range_height, ref stringBuilder);
    ParseFloat(dictionary, "search_range_low", ref target.search_range_low, ref stringBuilder);
    ParseFloat(dictionary, "random_range", ref target.random_range, ref stringBuilder);
    ParseInt(dictionary, "attack_frame", ref target.attack_frame, ref stringBuilder);
  }

  /// <summary>
  /// Single cannon level object under stName; the value must be a string-keyed dictionary.
  /// </summary>
  static public void ParseStruct_SvShipCannonLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonLevelData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvShipCannonLevelData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvShipCannonLevelData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// The wrapper that cannon parsing uses for "level": one record per list element, with index
  /// order kept from the response.
  /// </summary>
  static public void ParseStructArray_SvShipCannonLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonLevelData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipCannonLevelData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        // The slot is constructed before the by-ref call so that the parser writes into a fresh
        // value.
        target[count] = new SvShipCannonLevelData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvShipCannonLevelData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged form of cannon levels. For example, [[x], [y, z]] gives rows of length 1 and 2.
  /// </summary>
  static public void ParseStructArrayArray_SvShipCannonLevelData(Dictionary<string, System.Object> dictionary, string stName, ref SvShipCannonLevelData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvShipCannonLevelData[stStructStruct.Count][];
      int countStruct = 0;
      // A non-list outer element throws InvalidCastException, leaving the rest of the assigned
      // target null.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvShipCannonLevelData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvShipCannonLevelData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvShipCannonLevelData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion

  #region Struct SvMapData
  /// <summary>
  /// Fills one map area record from two integer keys, area_id and is_enable; is_enable is read as
  /// an int, not a bool.
  /// </summary>
  static private void ParseStruct_SvMapData_Core(Dictionary<string, System.Object> dictionary, ref SvMapData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
    ParseInt(dictionary, "is_enable", ref target.is_enable, ref stringBuilder);
  }

  /// <summary>
  /// Single map area under stName; the caller's old value is replaced only when the key exists.
  /// </summary>
  static public void ParseStruct_SvMapData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvMapData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvMapData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One map area per list element, in response order; an empty list gives a zero-length array.
  /// </summary>
  static public void ParseStructArray_SvMapData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvMapData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        target[count] = new SvMapData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvMapData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged array of map areas, with one row per inner list.
  /// </summary>
  static public void ParseStructArrayArray_SvMapData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvMapData[stStructStruct.Count][];
      int countStruct = 0;
      // Each outer element must be a List<object>, or the cast throws mid-loop.
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvMapData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvMapData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvMapData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion

  #region Struct SvMapHubData
  /// <summary>
  /// Fills one hub record: four integer keys (area_id, hub_id, type, and the two product amounts)
  /// plus the string title_text. Hubs carry their own area_id, so a flat array of hubs can be
  /// grouped by area after parsing.
  /// </summary>
  static private void ParseStruct_SvMapHubData_Core(Dictionary<string, System.Object> dictionary, ref SvMapHubData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
    ParseInt(dictionary, "hub_id", ref target.hub_id, ref stringBuilder);
    ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
    ParseString(dictionary, "title_text", ref target.title_text, ref stringBuilder);
    ParseInt(dictionary, "product_gold", ref target.product_gold, ref stringBuilder);
    ParseInt(dictionary, "product_food", ref target.product_food, ref stringBuilder);
  }

  /// <summary>
  /// Single hub under stName, parsed from a string-keyed dictionary value.
  /// </summary>
  static public void ParseStruct_SvMapHubData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapHubData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvMapHubData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvMapHubData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One hub per list element, in response order. No id keying is done here, so duplicate hub ids
  /// all stay in the array.
  /// </summary>
  static public void ParseStructArray_SvMapHubData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapHubData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvMapHubData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        target[count] = new SvMapHubData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvMapHubData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged array of hubs; each row's length follows its inner list.
  /// </summary>
  static public void ParseStructArrayArray_SvMapHubData(Dictionary<string, System.Object> dictionary, string stName, ref SvMapHubData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvMapHubData[stStructStruct.Count][];
      int countStruct = 0;
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvMapHubData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvMapHubData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvMapHubData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct SvResCodeData
  /// <summary>
  /// Fills a result code record from the integer keys res and state.
  /// </summary>
  static private void ParseStruct_SvResCodeData_Core(Dictionary<string, System.Object> dictionary, ref SvResCodeData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "res", ref target.res, ref stringBuilder);
    ParseInt(dictionary, "state", ref target.state, ref stringBuilder);
  }

  /// <summary>
  /// Single result code under stName. When the key is absent, only a log line is added and the
  /// target keeps its prior value.
  /// </summary>
  static public void ParseStruct_SvResCodeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResCodeData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvResCodeData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvResCodeData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One result code per list element, in list order.
  /// </summary>
  static public void ParseStructArray_SvResCodeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResCodeData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvResCodeData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        target[count] = new SvResCodeData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvResCodeData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged array of result codes built row by row from a list of lists.
  /// </summary>
  static public void ParseStructArrayArray_SvResCodeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResCodeData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvResCodeData[stStructStruct.Count][];
      int countStruct = 0;
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvResCodeData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvResCodeData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvResCodeData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion

  #region Struct SvResourceExchangeData
  /// <summary>
  /// Fills one exchange entry: integer id, the string name, and the integer rate, so any fractional
  /// rate would have to be encoded by the server as an integer.
  /// </summary>
  static private void ParseStruct_SvResourceExchangeData_Core(Dictionary<string, System.Object> dictionary, ref SvResourceExchangeData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
    ParseString(dictionary, "name", ref target.name, ref stringBuilder);
    ParseInt(dictionary, "rate", ref target.rate, ref stringBuilder);
  }

  /// <summary>
  /// Single exchange entry under stName; the value must be a string-keyed dictionary.
  /// </summary>
  static public void ParseStruct_SvResourceExchangeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResourceExchangeData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvResourceExchangeData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvResourceExchangeData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One exchange entry per list element, kept in list order with no deduplication by id.
  /// </summary>
  static public void ParseStructArray_SvResourceExchangeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResourceExchangeData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvResourceExchangeData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        target[count] = new SvResourceExchangeData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvResourceExchangeData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// Jagged array of exchange entries. Empty inner lists produce zero-length rows.
  /// </summary>
  static public void ParseStructArrayArray_SvResourceExchangeData(Dictionary<string, System.Object> dictionary, string stName, ref SvResourceExchangeData[][] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStructStruct = (List<System.Object>)dictionary[stName];

      target = new SvResourceExchangeData[stStructStruct.Count][];
      int countStruct = 0;
      foreach (List<System.Object> stStruct in stStructStruct)
      {
        target[countStruct] = new SvResourceExchangeData[stStruct.Count];
        int count = 0;
        foreach (System.Object objectStruct in stStruct)
        {
          target[countStruct][count] = new SvResourceExchangeData();
          Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

          ParseStruct_SvResourceExchangeData_Core(dictionaryStruct, ref target[countStruct][count], ref stringBuilder);

          count++;
        }

        countStruct++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }
  #endregion
  #region Struct SvResourceCpRateData
  /// <summary>
  /// Fills a resource-to-cp pair from two integer keys, resource and cp.
  /// </summary>
  static private void ParseStruct_SvResourceCpRateData_Core(Dictionary<string, System.Object> dictionary, ref SvResourceCpRateData target, ref StringBuilder stringBuilder)
  {
    ParseInt(dictionary, "resource", ref target.resource, ref stringBuilder);
    ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
  }

  /// <summary>
  /// Single rate pair under stName; a fresh record replaces the caller's value only when the key is
  /// present.
  /// </summary>
  static public void ParseStruct_SvResourceCpRateData(Dictionary<string, System.Object> dictionary, string stName, ref SvResourceCpRateData target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      target = new SvResourceCpRateData();
      Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)dictionary[stName];

      ParseStruct_SvResourceCpRateData_Core(dictionaryStruct, ref target, ref stringBuilder);
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  /// <summary>
  /// One rate pair per list element, in list order. An absent key logs the name and leaves the old
  /// array, possibly null, in place.
  /// </summary>
  static public void ParseStructArray_SvResourceCpRateData(Dictionary<string, System.Object> dictionary, string stName, ref SvResourceCpRateData[] target, ref StringBuilder stringBuilder)
  {
    if (dictionary.ContainsKey(stName))
    {
      List<System.Object> stStruct = (List<System.Object>)dictionary[stName];

      target = new SvResourceCpRateData[stStruct.Count];
      int count = 0;
      foreach (System.Object objectStruct in stStruct)
      {
        target[count] = new SvResourceCpRateData();
        Dictionary<string, System.Object> dictionaryStruct = (Dictionary<string, System.Object>)objectStruct;

        ParseStruct_SvResourceCpRateData_Core(dictionaryStruct, ref target[count], ref stringBuilder);

        count++;
      }
    }
    else
    {
      stringBuilder.AppendLine("convert error " + stName);
    }
  }

  #endregion
}
