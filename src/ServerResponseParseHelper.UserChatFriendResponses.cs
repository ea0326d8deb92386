/*
 * Turns server responses, already decoded into trees of Dictionary<string, object> and
 * List<object>, into typed records and response objects. Each record type gets three helpers: one
 * record under a key, a list of records, and a list of lists. Every shape allocates its target,
 * casts each node and passes each dictionary to one shared _Core routine that reads the individual
 * keys. The ParseClass_ methods are iterators that fill the common server fields first and then
 * one response's own fields in a fixed order, yielding after each step. One StringBuilder is
 * threaded by ref through every helper call so they all append to the same log. Nothing is parsed
 * until the caller enumerates the returned iterator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{

// 送受信のための変数とメソッド群
// のパース処理です。変更しないでください。

	public static void ParseStruct_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam target, ref StringBuilder stringBuilder)
	{
		// A missing key leaves target exactly as the caller passed it and only appends a line to
		// the log. The method returns nothing, so that line is the only trace of the miss.
		if (dictionary.ContainsKey(stName))
		{
			// Target is replaced before parsing, so any field the core routine does not set comes
			// from the parameterless constructor rather than from whatever the caller held.
			target = new SvUserParam();
			// The value under the key must itself be a dictionary. Any other type throws
			// InvalidCastException here, after target has already been replaced.
			Dictionary<string, object> st = (Dictionary<string, object>)dictionary[stName];
			// This is the same core routine the array and jagged forms call for each element, so
			// all three shapes read a record's keys identically.
			ParseStruct_SvUserParam_Core(st, ref target, ref stringBuilder);
		}
		else
		{
			// The log line is the fixed prefix followed by the key, for example "convert error
			// user" when "user" is absent.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads a list of records into a new array sized to the list. For example, a list holding
	/// three dictionaries gives a three-element array whose slots are parsed in list order.
	/// </summary>
	public static void ParseStructArray_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A value that is not a List<object> throws InvalidCastException here, before target
			// is touched.
			List<object> objectList = (List<object>)dictionary[stName];
			// The old array is dropped, not merged. An empty list gives a zero-length array, not
			// null.
			target = new SvUserParam[objectList.Count];
			int index = 0;
			foreach (object obj in objectList)
			{
				// Each slot gets its own fresh instance before parsing, so no record shares state
				// with its neighbour.
				target[index] = new SvUserParam();
				Dictionary<string, object> st = (Dictionary<string, object>)obj;
				// Passing ref target[index] hands the core the array element itself, so its writes
				// land directly in the slot with no copy-back step.
				ParseStruct_SvUserParam_Core(st, ref target[index], ref stringBuilder);
				// Foreach over a list gives no position, so this counter keeps the array slot
				// aligned with the list order.
				index++;
			}
		}
		else
		{
			// As in the single-record form, a missing key keeps the caller's previous array.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads a list of lists into a jagged array. For example, [[a, b], [c]] gives an outer array
	/// of length 2 with rows of length 2 and 1.
	/// </summary>
	public static void ParseStructArrayArray_SvUserParam(Dictionary<string, object> dictionary, string stName, ref SvUserParam[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			target = new SvUserParam[objectList.Count][];
			int index = 0;
			// The typed foreach variable casts every outer element. One that is not a List<object>
			// throws InvalidCastException, leaving earlier rows filled and later rows null.
			foreach (List<object> objectList2 in objectList)
			{
				// Each row is sized to its own inner list, so rows can differ in length; an empty
				// inner list gives a zero-length row.
				target[index] = new SvUserParam[objectList2.Count];
				// The inner counter restarts at zero for each row, while index only advances once
				// a whole row is done.
				int index2 = 0;
				foreach (object obj in objectList2)
				{
					target[index][index2] = new SvUserParam();
					Dictionary<string, object> st = (Dictionary<string, object>)obj;
					// The ref goes to the exact jagged slot [index][index2], so the core fills it
					// in place.
					ParseStruct_SvUserParam_Core(st, ref target[index][index2], ref stringBuilder);
					index2++;
				}
				index++;
			}
		}
		else
		{
			// A missing outer key leaves the caller's jagged array untouched.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads three integer keys into one record. Each ParseInt call is independent, so the order of
	/// the three lines carries no meaning, and cp_total is read from the response rather than
	/// computed from the other two.
	/// </summary>
	private static void ParseStruct_SvUserCP_Core(Dictionary<string, object> dictionary, ref SvUserCP target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "cp_free", ref target.cp_free, ref stringBuilder);
		ParseInt(dictionary, "cp_buy", ref target.cp_buy, ref stringBuilder);
		ParseInt(dictionary, "cp_total", ref target.cp_total, ref stringBuilder);
	}

	public static void ParseStruct_SvUserCP(Dictionary<string, object> dictionary, string stName, ref SvUserCP target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// A fresh instance replaces the caller's value before the three integers are read,
			// matching the single-record pattern above.
			target = new SvUserCP();
			// Only a dictionary value is accepted here; any other type throws InvalidCastException
			// after target was replaced.
			Dictionary<string, object> st = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserCP_Core(st, ref target, ref stringBuilder);
		}
		else
		{
			// The missing key is logged and the previous value kept.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseStructArray_SvUserCP(Dictionary<string, object> dictionary, string stName, ref SvUserCP[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// One slot is allocated per list element; an empty list gives an empty array.
			target = new SvUserCP[objectList.Count];
			int index = 0;
			foreach (object obj in objectList)
			{
				target[index] = new SvUserCP();
				Dictionary<string, object> st = (Dictionary<string, object>)obj;
				// The core writes straight into the array slot through the ref.
				ParseStruct_SvUserCP_Core(st, ref target[index], ref stringBuilder);
				index++;
			}
		}
		else
		{
			// A missing key keeps the caller's earlier array.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseStructArrayArray_SvUserCP(Dictionary<string, object> dictionary, string stName, ref SvUserCP[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			List<object> objectList = (List<object>)dictionary[stName];
			// Outer length comes from the outer list. Each row's length comes from its own inner
			// list below.
			target = new SvUserCP[objectList.Count][];
			int index = 0;
			foreach (List<object> objectList2 in objectList)
			{
				// Rows are allocated one by one, so a cast failure partway through leaves the rest
				// of the rows null.
				target[index] = new SvUserCP[objectList2.Count];
				int index2 = 0;
				foreach (object obj in objectList2)
				{
					target[index][index2] = new SvUserCP();
					Dictionary<string, object> st = (Dictionary<string, object>)obj;
					// Each element is parsed in place in its jagged slot.
					ParseStruct_SvUserCP_Core(st, ref target[index][index2], ref stringBuilder);
					index2++;
				}
				index++;
			}
		}
		else
		{
			// A missing key keeps the caller's jagged array unchanged.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Game_GetUserAchievementのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserAchievementResponse(Dictionary<string, object> dictionary, GameGetUserAchievementResponse target)
	{
		// Iterator methods cannot take ref parameters, so this builder is local and is passed by
		// ref to each helper. Parsed values reach the caller only through the fields of target.
		StringBuilder stringBuilder = new StringBuilder();

		// The common server fields are always parsed first, before any response-specific key.
		// Every method below keeps this order.
		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		// Execution stops here until the next MoveNext call. If the caller stops enumerating
		// early, the remaining fields are left unset.
		yield return null;

		// Achievements arrive as a list of records and become an array of SvAchievement.
		ParseStructArray_SvAchievement(dictionary, "achievements", ref target.achievements, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_ReceiveUserAchievementItemのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameReceiveUserAchievementItemResponse(Dictionary<string, object> dictionary, GameReceiveUserAchievementItemResponse target)
	{
		// Only the common fields are read here. Enumerating takes one step that parses and yields,
		// then a second MoveNext that returns false.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Atom_AtomInviteのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_AtomAtomInviteResponse(Dictionary<string, object> dictionary, AtomAtomInviteResponse target)
	{
		// The common fields plus two strings, with one yield per step, so a full run is three
		// steps.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// A missing invite_url does not stop invite_code from being read, because each key is
		// looked up on its own.
		ParseString(dictionary, "invite_url", ref target.invite_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "invite_code", ref target.invite_code, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Atom_AtomRewardのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_AtomAtomRewardResponse(Dictionary<string, object> dictionary, AtomAtomRewardResponse target)
	{
		// The common fields, then one integer and one string.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// prizepack_id is read as an int before the message string.
		ParseInt(dictionary, "prizepack_id", ref target.prizepack_id, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "info_msg", ref target.info_msg, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetBaseDataのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetBaseDataResponse(Dictionary<string, object> dictionary, GameGetBaseDataResponse target)
	{
		// The common fields, then a single nested record.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// basedata is one nested record rather than an array, so it goes through the single-record
		// helper for BaseData.
		ParseStruct_BaseData(dictionary, "basedata", ref target.basedata, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_Chatのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatResponse(Dictionary<string, object> dictionary, ChatResponse target)
	{
		// The common fields, then a message array and an integer.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// The chat messages are read as an array first, and interval is read in the next step.
		ParseStructArray_SSvChatMessage(dictionary, "chat", ref target.chat, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "interval", ref target.interval, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_ChatEntryのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatChatEntryResponse(Dictionary<string, object> dictionary, ChatChatEntryResponse target)
	{
		// The common fields, then a key string and a string array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "key", ref target.key, ref stringBuilder);
		yield return null;

		// room_list is an array of plain strings, not records.
		ParseStringArray(dictionary, "room_list", ref target.room_list, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_GroupRoomCreateのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatGroupRoomCreateResponse(Dictionary<string, object> dictionary, ChatGroupRoomCreateResponse target)
	{
		// The common fields, then an array of group rooms.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// This is the same key and helper as the group-room list parse below, so both responses
		// carry group rooms in the same shape.
		ParseStructArray_SSvChatGroupRoom(dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_GroupRoomJoinのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatGroupRoomJoinResponse(Dictionary<string, object> dictionary, ChatGroupRoomJoinResponse target)
	{
		// Only the common fields are read; joining a room adds nothing to parse.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_GroupRoomListのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatGroupRoomListResponse(Dictionary<string, object> dictionary, ChatGroupRoomListResponse target)
	{
		// The common fields, then the group-room array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// The group-room array is read exactly as in the creation response above.
		ParseStructArray_SSvChatGroupRoom(dictionary, "group_room_array", ref target.group_room_array, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_ChatStatusのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatStartResponse(Dictionary<string, object> dictionary, ChatStartResponse target)
	{
		// The common fields, then a room array and an integer array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseStructArray_SSvChatRoom(dictionary, "room", ref target.room, ref stringBuilder);
		yield return null;

		// black_list is a plain integer array, read after the room records.
		ParseIntArray(dictionary, "black_list", ref target.black_list, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Chat_UnfairReportのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_ChatUnfairReportResponse(Dictionary<string, object> dictionary, ChatUnfairReportResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Common_GetUrlのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_CommonGetUrlResponse(Dictionary<string, object> dictionary, CommonGetUrlResponse target)
	{
		// The longest parse in this file: the common fields, one nested record and fifteen
		// strings, each in its own step. A full run therefore yields seventeen times.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// functions is read with the same single-record helper the user-data response uses below.
		ParseStruct_SvGameFunctionData(dictionary, "functions", ref target.functions, ref stringBuilder);
		yield return null;

		// The URL strings that follow are read one key per step; a missing key leaves only that
		// one field unset and logs it.
		ParseString(dictionary, "asset_bundle_url", ref target.asset_bundle_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "base_data_url", ref target.base_data_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "notice_url", ref target.notice_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "help_url", ref target.help_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "chat_url", ref target.chat_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "banner_web_url", ref target.banner_web_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "banner_asset_url", ref target.banner_asset_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "tokushou_url", ref target.tokushou_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "kiyaku_url", ref target.kiyaku_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "picture_book_url", ref target.picture_book_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "invite_url", ref target.invite_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "contact_url", ref target.contact_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "update_url", ref target.update_url, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "credit_url", ref target.credit_url, ref stringBuilder);
		yield return null;

		// bahamut_url is the final step; the iterator ends once it has been read.
		ParseString(dictionary, "bahamut_url", ref target.bahamut_url, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Dbg_DbgUserDataのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_DbgDbgUserDataResponse(Dictionary<string, object> dictionary, DbgDbgUserDataResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Dbg_GetUserItemのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_DbgGetUserItemResponse(Dictionary<string, object> dictionary, DbgGetUserItemResponse target)
	{
		// The common fields, then an item array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// items uses the same key and record type as the user-item response further down.
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_CollectResourcesのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameCollectResourcesResponse(Dictionary<string, object> dictionary, GameCollectResourcesResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetProfileのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetProfileResponse(Dictionary<string, object> dictionary, GameGetProfileResponse target)
	{
		// The common fields, then one friend profile record.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// The key is "user" here, while the search response below reads the same record type under
		// "friend".
		ParseStruct_SvFriendProfileData(dictionary, "user", ref target.user, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetUserDataのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserDataResponse(Dictionary<string, object> dictionary, GameGetUserDataResponse target)
	{
		// The common fields, two integers, a 64-bit time value and a nested record.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "friend_code", ref target.friend_code, ref stringBuilder);
		yield return null;

		// server_time is read as a long, unlike the int identifiers before it.
		ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
		yield return null;

		// functions uses the same helper as the URL response, so both fill the same record type.
		ParseStruct_SvGameFunctionData(dictionary, "functions", ref target.functions, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetUserDataOthersのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserDataOthersResponse(Dictionary<string, object> dictionary, GameGetUserDataOthersResponse target)
	{
		// The common fields, then only user_id and server_time.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		yield return null;

		// Unlike the own-user response, friend_code and functions are not read here.
		ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetUserItemのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserItemResponse(Dictionary<string, object> dictionary, GameGetUserItemResponse target)
	{
		// The common fields, then an item array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// Parsed with the same helper and key as the debug item response above.
		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_InputUserNameのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameInputUserNameResponse(Dictionary<string, object> dictionary, GameInputUserNameResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_UseItemのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameUseItemResponse(Dictionary<string, object> dictionary, GameUseItemResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetUserDailyMissionのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserDailyMissionResponse(Dictionary<string, object> dictionary, GameGetUserDailyMissionResponse target)
	{
		// The common fields, then the mission array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// missions becomes an array of SvDailyMission records in list order.
		ParseStructArray_SvDailyMission(dictionary, "missions", ref target.missions, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_ReceiveUserDailyMissionItemのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameReceiveUserDailyMissionItemResponse(Dictionary<string, object> dictionary, GameReceiveUserDailyMissionItemResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Dbg_DbgFriendのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_DbgDbgFriendResponse(Dictionary<string, object> dictionary, DbgDbgFriendResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_AcceptFriendRequestのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameAcceptFriendRequestResponse(Dictionary<string, object> dictionary, GameAcceptFriendRequestResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_DenyFriendRequestのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameDenyFriendRequestResponse(Dictionary<string, object> dictionary, GameDenyFriendRequestResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetFriendListのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetFriendListResponse(Dictionary<string, object> dictionary, GameGetFriendListResponse target)
	{
		// The common fields, the user's own friend code, then the friend list.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "friend_code", ref target.friend_code, ref stringBuilder);
		yield return null;

		// friend_list holds SvFriendProfileData records, the same type the profile and search
		// responses use for a single entry.
		ParseStructArray_SvFriendProfileData(dictionary, "friend_list", ref target.friend_list, ref stringBuilder);
		yield return null;


	}


	/// <summary>
	/// Game_GetUserPvPRankingのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserPvPRankingResponse(Dictionary<string, object> dictionary, GameGetUserPvPRankingResponse target)
	{
		// The common fields, one integer, four 64-bit times and three record arrays.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "ranking_id", ref target.ranking_id, ref stringBuilder);
		yield return null;

		// All four time bounds are read as long, one per step.
		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		yield return null;

		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
		yield return null;

		ParseLong(dictionary, "start_reward_time", ref target.start_reward_time, ref stringBuilder);
		yield return null;

		ParseLong(dictionary, "end_reward_time", ref target.end_reward_time, ref stringBuilder);
		yield return null;

		// top_players and near_players share a record type and a helper but come from separate
		// keys into separate arrays.
		ParseStructArray_SvRankingPlayer(dictionary, "top_players", ref target.top_players, ref stringBuilder);
		yield return null;

		ParseStructArray_SvRankingPlayer(dictionary, "near_players", ref target.near_players, ref stringBuilder);
		yield return null;

		// reward_list is the last step and uses its own reward record type.
		ParseStructArray_SvRankingReward(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_ReadFriendのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameReadFriendResponse(Dictionary<string, object> dictionary, GameReadFriendResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_ReleaseFriendのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameReleaseFriendResponse(Dictionary<string, object> dictionary, GameReleaseFriendResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_RequestFriendのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameRequestFriendResponse(Dictionary<string, object> dictionary, GameRequestFriendResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_SearchFriendのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameSearchFriendResponse(Dictionary<string, object> dictionary, GameSearchFriendResponse target)
	{
		// The common fields, then one profile record.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// A single record is read here, not an array.
		ParseStruct_SvFriendProfileData(dictionary, "friend", ref target.friend, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_Gachaのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGachaResponse(Dictionary<string, object> dictionary, GameGachaResponse target)
	{
		// The common fields, the pack array, two integer counts and an explanation string.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// The packs are read before the counts; the exec response below reads them last.
		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp_num", ref target.cp_num, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "lineup_explanation", ref target.lineup_explanation, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GachaExecのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGachaExecResponse(Dictionary<string, object> dictionary, GameGachaExecResponse target)
	{
		// The common fields, four integers, then three record arrays.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp_num", ref target.cp_num, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "ticket_num", ref target.ticket_num, ref stringBuilder);
		yield return null;

		// is_present_box and got_bonus are read as integers, not booleans, so callers compare
		// numbers.
		ParseInt(dictionary, "is_present_box", ref target.is_present_box, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "got_bonus", ref target.got_bonus, ref stringBuilder);
		yield return null;

		ParseStructArray_SvItemData(dictionary, "items", ref target.items, ref stringBuilder);
		yield return null;

		ParseStructArray_SvUserHeroData(dictionary, "heroes", ref target.heroes, ref stringBuilder);
		yield return null;

		// packs is the final step, after items and heroes.
		ParseStructArray_SvGachaPack(dictionary, "packs", ref target.packs, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_CompleteIapPurchaseのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_AppleCompleteIapPurchaseAppleResponse(Dictionary<string, object> dictionary, AppleCompleteIapPurchaseAppleResponse target)
	{
		// The common fields, then two integers, a string and a status integer.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
		yield return null;

		// stat is read as an int after msg, and is the last step.
		ParseInt(dictionary, "stat", ref target.stat, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_StartIapPurchaseのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_AppleStartIapPurchaseAppleResponse(Dictionary<string, object> dictionary, AppleStartIapPurchaseAppleResponse target)
	{
		// The common fields, then one integer and two strings.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// need_parental_confirm is read as an int, not a boolean.
		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Dbg_DbgCpShopExecのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_DbgDbgCpShopExecResponse(Dictionary<string, object> dictionary, DbgDbgCpShopExecResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_CompleteIapPurchaseのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GoogleCompleteIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, GoogleCompleteIapPurchaseGoogleResponse target)
	{
		// The keys, types and order match the completion parse above exactly; only the target type
		// differs.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "cp_destination", ref target.cp_destination, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "stat", ref target.stat, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_StartIapPurchaseのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GoogleStartIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, GoogleStartIapPurchaseGoogleResponse target)
	{
		// The keys, types and order match the start parse above exactly; only the target type
		// differs.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseInt(dictionary, "need_parental_confirm", ref target.need_parental_confirm, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_ConfirmIapUnderAgeのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_IapConfirmIapUnderAgeResponse(Dictionary<string, object> dictionary, IapConfirmIapUnderAgeResponse target)
	{
		// The common fields, then the item_id and uniq_id strings, without the parental-confirm
		// integer the start responses read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		yield return null;

		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_CpProductListのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_IapCpProductListResponse(Dictionary<string, object> dictionary, IapCpProductListResponse target)
	{
		// The common fields, then the product array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// product_list becomes an array of SvProductID records in list order.
		ParseStructArray_SvProductID(dictionary, "product_list", ref target.product_list, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Iap_UserAgeChangeExecのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_IapUserAgeChangeExecResponse(Dictionary<string, object> dictionary, IapUserAgeChangeExecResponse target)
	{
		// The common fields, then one integer.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// limit is read as an int in a single step.
		ParseInt(dictionary, "limit", ref target.limit, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_BuildUserLandmarkのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameBuildUserLandmarkResponse(Dictionary<string, object> dictionary, GameBuildUserLandmarkResponse target)
	{
		// The common fields, then one 64-bit identifier.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// user_landmark_id is read as a long, whereas user_id elsewhere is an int.
		ParseLong(dictionary, "user_landmark_id", ref target.user_landmark_id, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_CancelUserLandmarkのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameCancelUserLandmarkResponse(Dictionary<string, object> dictionary, GameCancelUserLandmarkResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_GetUserLandmarkのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameGetUserLandmarkResponse(Dictionary<string, object> dictionary, GameGetUserLandmarkResponse target)
	{
		// The common fields, then the landmark array.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;

		// landmarks becomes an array of SvLandmarkAllData records.
		ParseStructArray_SvLandmarkAllData(dictionary, "landmarks", ref target.landmarks, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_ImmediateBuildUserLandmarkのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameImmediateBuildUserLandmarkResponse(Dictionary<string, object> dictionary, GameImmediateBuildUserLandmarkResponse target)
	{
		// Only the common fields are read.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}

	/// <summary>
	/// Game_UpgradeUserLandmarkのレスポンス情報解析
	/// </summary>
	/// <param name="dictionary">雛形データ</param>
	/// <param name="target">格納先</param>
	/// <returns>コルーチンで処理するため、処理を戻すためのトークンを返す</returns>
	public static IEnumerator ParseClass_GameUpgradeUserLandmarkResponse(Dictionary<string, object> dictionary, GameUpgradeUserLandmarkResponse target)
	{
		// Only the common fields are read; this is the last parser in the class.
		StringBuilder stringBuilder = new StringBuilder();

		ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
		yield return null;


	}



}
