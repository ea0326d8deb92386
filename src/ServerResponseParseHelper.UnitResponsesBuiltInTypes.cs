/*
 * Turns decoded server replies, held as string-keyed dictionaries with nested List<object> values
 * for arrays, into typed response objects. Each ParseClass_ method is an iterator: it fills the
 * shared ServerWebResponse base fields, yields, then parses its own fields one at a time with a
 * yield after each, so a caller stepping the enumerator can spread the work over several steps.
 * The scalar and array helpers share one pattern. A missing key resets the field to a default (0,
 * string.Empty or a null array). A present key is converted through ToString and the type's
 * TryParse, and failures add a "convert error <name>" line to the StringBuilder passed by ref.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;

public partial class ServerResponseParseHelper
{
    /// <summary>
    /// Nothing runs until the caller's first MoveNext. That call fills the base fields and pauses,
    /// and the second parses "ships", so target is only complete once the enumerator has run to the
    /// end.
    /// </summary>
    public static IEnumerator ParseClass_GameImmediateBuildUserShipResponse (Dictionary<string, object> dictionary, GameImmediateBuildUserShipResponse target)
    {
        // One log per parse call, shared by the base parse and every field parse below so that all
        // conversion errors for this response collect in one place.
        StringBuilder stringBuilder = new StringBuilder();
        // The upcast lets the shared base parser write the common fields straight into the same
        // target object before any type-specific field is read.
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        // This pause splits the base fields from the specific fields; a caller that stops
        // iterating here leaves ships untouched.
        yield return null;

                // Passing target.ships by ref lets the array helper assign a newly built array to
                // the field rather than filling an existing one.
                ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Only base fields are read, so a single MoveNext completes it.
    /// </summary>
    public static IEnumerator ParseClass_GameImmediateBuildUserShipObjResponse (Dictionary<string, object> dictionary, GameImmediateBuildUserShipObjResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameMoveUserShipResponse (Dictionary<string, object> dictionary, GameMoveUserShipResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameMoveUserShipObjResponse (Dictionary<string, object> dictionary, GameMoveUserShipObjResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameSetDefenseFormationResponse (Dictionary<string, object> dictionary, GameSetDefenseFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameSetUserFormationResponse (Dictionary<string, object> dictionary, GameSetUserFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Same shape as the immediate-build parser: base fields, then the "ships" array, with one
    /// pause between them.
    /// </summary>
    public static IEnumerator ParseClass_GameUpgradeUserShipResponse (Dictionary<string, object> dictionary, GameUpgradeUserShipResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // The ships array is rebuilt from the reply rather than merged, because the helper
                // receives the field by ref.
                ParseStructArray_SvShipAllData(dictionary, "ships", ref target.ships, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameUpgradeUserShipObjResponse (Dictionary<string, object> dictionary, GameUpgradeUserShipObjResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserHeroResponse (Dictionary<string, object> dictionary, DbgDbgUserHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Two specific fields follow the base, so full parsing takes three MoveNext steps.
    /// </summary>
    public static IEnumerator ParseClass_GameCombineResponse (Dictionary<string, object> dictionary, GameCombineResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // The flag arrives as an int, not a bool. A missing key gives 0, and a boxed true
                // turns into the text "True", which int.TryParse rejects, so the field ends at 0
                // and "convert error is_great_success" is logged.
                ParseInt(dictionary, "is_great_success", ref target.is_great_success, ref stringBuilder);
                yield return null;
                // Here "hero" is read as an array, unlike the evolve and communication replies
                // below, which read "hero" as a single struct.
                ParseStructArray_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Reads one hero struct after the base fields.
    /// </summary>
    public static IEnumerator ParseClass_GameEvolveResponse (Dictionary<string, object> dictionary, GameEvolveResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // Single-struct form of the "hero" key, filled through a ref to the field.
                ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameFireUserCrewsResponse (Dictionary<string, object> dictionary, GameFireUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameFireUserHerosResponse (Dictionary<string, object> dictionary, GameFireUserHerosResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Reads the team list under the key "teams" after the base fields.
    /// </summary>
    public static IEnumerator ParseClass_GameGetFormationTeamListResponse (Dictionary<string, object> dictionary, GameGetFormationTeamListResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // The formation array replaces target.teams wholesale through the ref parameter.
                ParseStructArray_SvSoldierFormation(dictionary, "teams", ref target.teams, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Reads the "soldiers" array; the soldier-formation parser below reads the same key into the
    /// same element type.
    /// </summary>
    public static IEnumerator ParseClass_GameGetUserSoldierResponse (Dictionary<string, object> dictionary, GameGetUserSoldierResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Identical parsing steps to the plain soldier reply, differing only in the target type it
    /// fills.
    /// </summary>
    public static IEnumerator ParseClass_GameGetUserSoldierFormationResponse (Dictionary<string, object> dictionary, GameGetUserSoldierFormationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStructArray_SvSoldierTeamObj(dictionary, "soldiers", ref target.soldiers, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameLockFavoriteHeroResponse (Dictionary<string, object> dictionary, GameLockFavoriteHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameOpenDramaEncountResponse (Dictionary<string, object> dictionary, GameOpenDramaEncountResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Base fields, then one hero struct under "hero".
    /// </summary>
    public static IEnumerator ParseClass_GameOpenUnitCommunicationResponse (Dictionary<string, object> dictionary, GameOpenUnitCommunicationResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStruct_SvUserHeroData(dictionary, "hero", ref target.hero, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Reads a single team object under the key "team", not an array.
    /// </summary>
    public static IEnumerator ParseClass_GamePutUserCrewsResponse (Dictionary<string, object> dictionary, GamePutUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStruct_SvSoldierTeamObj(dictionary, "team", ref target.team, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GamePutUserHeroResponse (Dictionary<string, object> dictionary, GamePutUserHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GamePutUserHeroesResponse (Dictionary<string, object> dictionary, GamePutUserHeroesResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameReleaseUserCrewsResponse (Dictionary<string, object> dictionary, GameReleaseUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// One int after the base fields.
    /// </summary>
    public static IEnumerator ParseClass_GameSellUserCrewsResponse (Dictionary<string, object> dictionary, GameSellUserCrewsResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // A missing "total_price" resets the field to 0, so a reply without the key reads
                // the same as a zero price.
                ParseInt(dictionary, "total_price", ref target.total_price, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Two int totals follow the base fields, read in order with a pause after each.
    /// </summary>
    public static IEnumerator ParseClass_GameSellUserHeroesResponse (Dictionary<string, object> dictionary, GameSellUserHeroesResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // Each total is parsed on its own, so a bad hero price still lets the crew price
                // parse and only adds one log line.
                ParseInt(dictionary, "total_hero_price", ref target.total_hero_price, ref stringBuilder);
                yield return null;
                ParseInt(dictionary, "total_crew_price", ref target.total_crew_price, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameSetLeaderResponse (Dictionary<string, object> dictionary, GameSetLeaderResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameTakeUserHeroResponse (Dictionary<string, object> dictionary, GameTakeUserHeroResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Reads a single crew struct under "crew".
    /// </summary>
    public static IEnumerator ParseClass_GameUpgradeUserCrewResponse (Dictionary<string, object> dictionary, GameUpgradeUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStruct_SvUserCrewData(dictionary, "crew", ref target.crew, ref stringBuilder);
                yield return null;

    }
    /// <summary>
    /// Reads a single parameter struct under "param" after the base fields.
    /// </summary>
    public static IEnumerator ParseClass_DbgDbgConsumeResourceResponse (Dictionary<string, object> dictionary, DbgDbgConsumeResourceResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStruct_SvUserParam(dictionary, "param", ref target.param, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgInitAccountResponse (Dictionary<string, object> dictionary, DbgDbgInitAccountResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgRankingCommandResponse (Dictionary<string, object> dictionary, DbgDbgRankingCommandResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserAdditionShortcutResponse (Dictionary<string, object> dictionary, DbgDbgUserAdditionShortcutResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserCrewResponse (Dictionary<string, object> dictionary, DbgDbgUserCrewResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserItemResponse (Dictionary<string, object> dictionary, DbgDbgUserItemResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserLandmarkResponse (Dictionary<string, object> dictionary, DbgDbgUserLandmarkResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserQuestResponse (Dictionary<string, object> dictionary, DbgDbgUserQuestResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserRankingResponse (Dictionary<string, object> dictionary, DbgDbgUserRankingResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Base fields, then the time value as text.
    /// </summary>
    public static IEnumerator ParseClass_GameGetDatetimeResponse (Dictionary<string, object> dictionary, GameGetDatetimeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                // The time is kept as the raw string produced by ToString and is not parsed into a
                // DateTime here; a missing key leaves string.Empty.
                ParseString(dictionary, "datetime", ref target.datetime, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameGetResCodeResponse (Dictionary<string, object> dictionary, GameGetResCodeResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_DbgDbgUserIngameTutorialResponse (Dictionary<string, object> dictionary, DbgDbgUserIngameTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    /// <summary>
    /// Reads the "heroes" array of hero data after the base fields.
    /// </summary>
    public static IEnumerator ParseClass_GameGachaTutorialResponse (Dictionary<string, object> dictionary, GameGachaTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

                ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref stringBuilder);
                yield return null;

    }
    public static IEnumerator ParseClass_GameNotifyIngameTutorialResponse (Dictionary<string, object> dictionary, GameNotifyIngameTutorialResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }
    public static IEnumerator ParseClass_GameNotifyTutorialPhaseResponse (Dictionary<string, object> dictionary, GameNotifyTutorialPhaseResponse target)
    {
        StringBuilder stringBuilder = new StringBuilder();
        ParseClass_ServerWebResponse(dictionary, (ServerWebResponse)target, ref stringBuilder);
        yield return null;

    }

    /// <summary>
    /// Converts any value by calling its ToString, so a boxed number 42 becomes "42" and nothing is
    /// ever logged. A null item throws NullReferenceException on the ToString call.
    /// </summary>
    private static void ParseString_Core (object item, string stName, ref string fieldString, ref StringBuilder stringBuilder)
    {
        fieldString = item.ToString();
    }
    /// <summary>
    /// A missing key yields string.Empty rather than null, unlike the array helpers, which yield
    /// null.
    /// </summary>
    public static void ParseString (Dictionary<string, object> dictionary, string stName, ref string fieldString, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            ParseString_Core(dictionary[stName], stName, ref fieldString, ref stringBuilder);
        }
        else
        {
            fieldString = string.Empty;
        }
    }
    /// <summary>
    /// The value must be a List&lt;object&gt;, or the cast throws InvalidCastException. An empty
    /// list gives a zero-length array, while a missing key gives null, so callers can tell the two
    /// cases apart.
    /// </summary>
    public static void ParseStringArray (Dictionary<string, object> dictionary, string stName, ref string[] fieldStringArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldStringArray = new string[p.Count];
            // pos tracks the index of the current element alongside the foreach, so each parsed
            // value goes into the matching array slot.
            int pos = 0;

            foreach (object item in p)
            {
                // The element name such as "names[2]" is built for the core helper's signature,
                // and passing the array slot by ref writes straight into the new array.
                ParseString_Core(p[pos], stName + "[" + pos + "]", ref fieldStringArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldStringArray = null;
        }
    }

    /// <summary>
    /// TryParse runs on the ToString text, so a boxed double 3.0 ("3") parses but 3.5 fails. A
    /// value of 200 is outside the sbyte range of -128 to 127, so TryParse sets the field to 0 and
    /// logs the name.
    /// </summary>
    private static void ParseSbyte_Core(object item, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
    {
        if (!sbyte.TryParse(item.ToString(), out fieldSbyte)) { stringBuilder.AppendLine("convert error " + stName); }
    }
    /// <summary>
    /// A missing key and an unparsable value both leave 0; only the log line tells them apart.
    /// </summary>
    public static void ParseSbyte (Dictionary<string, object> dictionary, string stName, ref sbyte fieldSbyte, ref StringBuilder stringBuilder)
    {

        if (dictionary.ContainsKey(stName))
        {
            ParseSbyte_Core(dictionary[stName], stName, ref fieldSbyte, ref stringBuilder);
        }
        else
        {
            fieldSbyte = 0;
        }
    }
    /// <summary>
    /// Same layout as the string array helper: the value must be a List&lt;object&gt;, and a
    /// missing key gives null.
    /// </summary>
    public static void ParseSbyteArray (Dictionary<string, object> dictionary, string stName, ref sbyte[] fieldSbyteArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldSbyteArray = new sbyte[p.Count];
            int pos = 0;

            foreach (object item in p)
            {
                // An element that fails to parse leaves 0 in its slot and logs a name such as
                // "values[4]"; the rest of the array still parses.
                ParseSbyte_Core(p[pos], stName + "[" + pos + "]", ref fieldSbyteArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldSbyteArray = null;
        }
    }

    /// <summary>
    /// Builds a jagged array where each row is its own List&lt;object&gt;, so rows may differ in
    /// length. For [[1,2],[3]] the rows have lengths 2 and 1, and a bad first element in the second
    /// row is logged as "name[1][0]".
    /// </summary>
    public static void ParseSbyteMultiArray (Dictionary<string, object> dictionary, string stName, ref sbyte[][] fieldSbyteArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            // rcnt is the row index, advanced after each row so that row arrays and error names
            // line up with the outer list order.
            int rcnt = 0;
            List<object> p = (List<object>)dictionary[stName];
            fieldSbyteArray = new sbyte[p.Count][];
            foreach (object item in p)
            {
                // Each row must itself be a List<object>; a scalar in the outer list throws
                // InvalidCastException at this cast.
                List<object> r = (List<object>)item;
                fieldSbyteArray[rcnt] = new sbyte[r.Count];
                int pos = 0;
                foreach (object item2 in r)
                {
                    // Both indices go into the element name so a log line points at the exact
                    // cell.
                    ParseSbyte_Core(r[pos], stName + "[" + rcnt + "][" + pos + "]", ref fieldSbyteArray[rcnt][pos], ref stringBuilder); 
                    ++pos;
                }
                ++rcnt;
            }
        }
        else
        {
            fieldSbyteArray = null;
        }
    }

    /// <summary>
    /// Range is -32768 to 32767, so 70000 fails TryParse, leaves 0 and logs the name.
    /// </summary>
    private static void ParseShort_Core(object item, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
    {
        if (!short.TryParse(item.ToString(), out fieldShort)) { stringBuilder.AppendLine("convert error " + stName); }
    }
    /// <summary>
    /// A missing key resets the field to 0 rather than leaving its previous value.
    /// </summary>
    public static void ParseShort (Dictionary<string, object> dictionary, string stName, ref short fieldShort, ref StringBuilder stringBuilder)
    {

        if (dictionary.ContainsKey(stName))
        {
            ParseShort_Core(dictionary[stName], stName, ref fieldShort, ref stringBuilder);
        }
        else
        {
            fieldShort = 0;
        }
    }
    /// <summary>
    /// Allocates exactly p.Count shorts and fills them in list order; a missing key sets the field
    /// to null.
    /// </summary>
    public static void ParseShortArray (Dictionary<string, object> dictionary, string stName, ref short[] fieldShortArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldShortArray = new short[p.Count];
            int pos = 0;

            foreach (object item in p)
            {
                ParseShort_Core(p[pos], stName + "[" + pos + "]", ref fieldShortArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldShortArray = null;
        }
    }

    /// <summary>
    /// Same jagged build as the sbyte version: one short array per inner list, with error names
    /// that carry both indices.
    /// </summary>
    public static void ParseShortMultiArray (Dictionary<string, object> dictionary, string stName, ref short[][] fieldShortArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            int rcnt = 0;
            List<object> p = (List<object>)dictionary[stName];
            fieldShortArray = new short[p.Count][];
            foreach (object item in p)
            {
                List<object> r = (List<object>)item;
                fieldShortArray[rcnt] = new short[r.Count];
                int pos = 0;
                foreach (object item2 in r)
                {
                    ParseShort_Core(r[pos], stName + "[" + rcnt + "][" + pos + "]", ref fieldShortArray[rcnt][pos], ref stringBuilder); 
                    ++pos;
                }
                ++rcnt;
            }
        }
        else
        {
            fieldShortArray = null;
        }
    }

    /// <summary>
    /// Both the string "12" and a boxed long 12 produce the text "12" and parse. 3000000000 exceeds
    /// int's maximum of 2147483647, so the field becomes 0 and the name is logged.
    /// </summary>
    private static void ParseInt_Core(object item, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
    {
        if (!int.TryParse(item.ToString(), out fieldInt)) { stringBuilder.AppendLine("convert error " + stName); }
    }
    /// <summary>
    /// This is the scalar helper the response parsers use for counts and flags; a missing key
    /// yields 0 with no log entry.
    /// </summary>
    public static void ParseInt (Dictionary<string, object> dictionary, string stName, ref int fieldInt, ref StringBuilder stringBuilder)
    {

        if (dictionary.ContainsKey(stName))
        {
            ParseInt_Core(dictionary[stName], stName, ref fieldInt, ref stringBuilder);
        }
        else
        {
            fieldInt = 0;
        }
    }
    /// <summary>
    /// Each element is parsed on its own, so one bad entry zeroes only its own slot.
    /// </summary>
    public static void ParseIntArray (Dictionary<string, object> dictionary, string stName, ref int[] fieldIntArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldIntArray = new int[p.Count];
            int pos = 0;

            foreach (object item in p)
            {
                ParseInt_Core(p[pos], stName + "[" + pos + "]", ref fieldIntArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldIntArray = null;
        }
    }

    /// <summary>
    /// Rows are allocated separately, so a row holding an empty list gives a zero-length inner
    /// array rather than null.
    /// </summary>
    public static void ParseIntMultiArray (Dictionary<string, object> dictionary, string stName, ref int[][] fieldIntArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            int rcnt = 0;
            List<object> p = (List<object>)dictionary[stName];
            fieldIntArray = new int[p.Count][];
            foreach (object item in p)
            {
                List<object> r = (List<object>)item;
                fieldIntArray[rcnt] = new int[r.Count];
                int pos = 0;
                foreach (object item2 in r)
                {
                    ParseInt_Core(r[pos], stName + "[" + rcnt + "][" + pos + "]", ref fieldIntArray[rcnt][pos], ref stringBuilder); 
                    ++pos;
                }
                ++rcnt;
            }
        }
        else
        {
            fieldIntArray = null;
        }
    }

    /// <summary>
    /// The widest integer helper. A boxed double 15000000000.0 prints as "15000000000" and parses,
    /// while a fractional value such as 1.5 prints with a decimal point and fails.
    /// </summary>
    private static void ParseLong_Core(object item, string stName, ref long fieldLong, ref StringBuilder stringBuilder)
    {
        if (!long.TryParse(item.ToString(), out fieldLong)) { stringBuilder.AppendLine("convert error " + stName); }
    }
    /// <summary>
    /// A missing key resets to 0, matching the other numeric helpers.
    /// </summary>
    public static void ParseLong (Dictionary<string, object> dictionary, string stName, ref long fieldLong, ref StringBuilder stringBuilder)
    {

        if (dictionary.ContainsKey(stName))
        {
            ParseLong_Core(dictionary[stName], stName, ref fieldLong, ref stringBuilder);
        }
        else
        {
            fieldLong = 0;
        }
    }
    /// <summary>
    /// Builds a long array sized to the list count; a missing key sets null.
    /// </summary>
    public static void ParseLongArray (Dictionary<string, object> dictionary, string stName, ref long[] fieldLongArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldLongArray = new long[p.Count];
            int pos = 0;

            foreach (object item in p)
            {
                ParseLong_Core(p[pos], stName + "[" + pos + "]", ref fieldLongArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldLongArray = null;
        }
    }

    /// <summary>
    /// Jagged long array. For [[5],[6,7]] it yields rows of length 1 and 2, and errors are named
    /// like "name[1][1]".
    /// </summary>
    public static void ParseLongMultiArray (Dictionary<string, object> dictionary, string stName, ref long[][] fieldLongArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            int rcnt = 0;
            List<object> p = (List<object>)dictionary[stName];
            fieldLongArray = new long[p.Count][];
            foreach (object item in p)
            {
                List<object> r = (List<object>)item;
                fieldLongArray[rcnt] = new long[r.Count];
                int pos = 0;
                foreach (object item2 in r)
                {
                    ParseLong_Core(r[pos], stName + "[" + rcnt + "][" + pos + "]", ref fieldLongArray[rcnt][pos], ref stringBuilder); 
                    ++pos;
                }
                ++rcnt;
            }
        }
        else
        {
            fieldLongArray = null;
        }
    }

    /// <summary>
    /// Accepts only 0 to 255, so -1 or 256 fails, leaves 0 and logs the name.
    /// </summary>
    private static void ParseByte_Core(object item, string stName, ref byte fieldByte, ref StringBuilder stringBuilder)
    {
        if (!byte.TryParse(item.ToString(), out fieldByte)) { stringBuilder.AppendLine("convert error " + stName); }
    }
    /// <summary>
    /// A missing key gives 0, the same result as a failed conversion, apart from the log line.
    /// </summary>
    public static void ParseByte (Dictionary<string, object> dictionary, string stName, ref byte fieldByte, ref StringBuilder stringBuilder)
    {

        if (dictionary.ContainsKey(stName))
        {
            ParseByte_Core(dictionary[stName], stName, ref fieldByte, ref stringBuilder);
        }
        else
        {
            fieldByte = 0;
        }
    }
    /// <summary>
    /// Fills a byte array element by element from a List&lt;object&gt;; a missing key sets the
    /// field to null.
    /// </summary>
    public static void ParseByteArray (Dictionary<string, object> dictionary, string stName, ref byte[] fieldByteArray, ref StringBuilder stringBuilder)
    {
        if (dictionary.ContainsKey(stName))
        {
            List<object> p = (List<object>)dictionary[stName];
            fieldByteArray = new byte[p.Count];
            int pos = 0;

            foreach (object item in p)
            {
                ParseByte_Core(p[pos], stName + "[" + pos + "]", ref fieldByteArray[pos], ref stringBuilder); 
                ++pos;
            }
        }
        else
        {
            fieldByteArray = null;
        }
    }
    /// <summary>
    /// DateTime.TryParse reads the ToString text using the current culture's formats, so the same
    /// text can parse differently depending on machine settings. On failure the field becomes
    /// DateTime.MinValue and the name is logged.
    /// </summary>
    private static void ParseDateTime_Core(object item, string stName, ref System.DateTime fieldDateTime, ref StringBuilder stringBuilder)
    {
        if (!System.DateTime.TryParse(item.ToString(), out fieldDateTime))
        {
            stringBuilder.AppendLine("convert error " + stName);
        }
    }
}
