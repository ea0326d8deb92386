/*
 * Converts values from a decoded dictionary, where arrays arrive as List<object>, into typed
 * fields passed by ref. For ushort, uint, ulong, float and double, a private _Core method parses
 * one value from its ToString text, and a scalar wrapper looks up a key. Array and jagged-array
 * wrappers walk the lists and call the same _Core for each element. A missing key yields 0 for
 * scalars and null for arrays; a value that does not parse yields 0 and appends a "convert error"
 * line naming its path to the StringBuilder, so one builder passed through several calls collects
 * every error. ParseClass_ServerWebResponse reads the common res/msg envelope and picks the error
 * or the success fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Rows may differ in length: [[1,2],[3]] gives one row of 2 bytes and one of 1. An empty outer
	/// list gives a zero-length array, not null. Each element goes to ParseByte_Core with a path
	/// such as "name[1][0]".
	/// </summary>
	public static void ParseByteMultiArray(Dictionary<string, object> dictionary, string stName, ref byte[][] fieldByteArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// If the value is not a List<object>, the cast throws InvalidCastException; a wrong
			// shape is not written to the StringBuilder the way a bad number is.
			var list = (List<object>)dictionary[stName];
			fieldByteArray = new byte[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldByteArray[num] = new byte[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseByte_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldByteArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			// An absent key gives null, so a missing array can be told apart from an empty one.
			fieldByteArray = null;
		}
	}

	/// <summary>
	/// TryParse sets the field to 0 when it fails, so a bad value overwrites what the field held.
	/// "70000" exceeds ushort's 65535 and "-1" is negative; both leave 0 and log "convert error
	/// name". A null item throws from ToString instead.
	/// </summary>
	private static void ParseUshort_Core(object item, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder)
	{
		if (!ushort.TryParse(item.ToString(), out fieldUshort))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseUshort(Dictionary<string, object> dictionary, string stName, ref ushort fieldUshort, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			ParseUshort_Core(dictionary[stName], stName, ref fieldUshort, ref stringBuilder);
		}
		else
		{
			// A missing key also resets the field to 0, so a missing value and an unparsable one
			// differ only by the log line.
			fieldUshort = 0;
		}
	}

	public static void ParseUshortArray(Dictionary<string, object> dictionary, string stName, ref ushort[] fieldUshortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldUshortArray = new ushort[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				// The path carries the index, e.g. "ids[2]", so a logged error points at the exact
				// element.
				ParseUshort_Core(list[num], stName + "[" + num + "]", ref fieldUshortArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}

	/// <summary>
	/// Same shape rules as the byte form: each inner list becomes its own row sized to that list,
	/// and errors are logged as "name[i][j]".
	/// </summary>
	public static void ParseUshortMultiArray(Dictionary<string, object> dictionary, string stName, ref ushort[][] fieldUshortArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldUshortArray = new ushort[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldUshortArray[num] = new ushort[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseUshort_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldUshortArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldUshortArray = null;
		}
	}

	/// <summary>
	/// Uses the default integer style and the current culture, unlike the float and double forms.
	/// "4294967296" overflows uint and "1,000" is rejected; each gives 0 and a log line.
	/// </summary>
	private static void ParseUint_Core(object item, string stName, ref uint fieldUint, ref StringBuilder stringBuilder)
	{
		if (!uint.TryParse(item.ToString(), out fieldUint))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseUint(Dictionary<string, object> dictionary, string stName, ref uint fieldUint, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			ParseUint_Core(dictionary[stName], stName, ref fieldUint, ref stringBuilder);
		}
		else
		{
			// Resetting to 0u on a missing key matches the value a failed parse leaves.
			fieldUint = 0u;
		}
	}

	public static void ParseUintArray(Dictionary<string, object> dictionary, string stName, ref uint[] fieldUintArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			// list.Count fixes the length up front, and the slots are then filled in list order.
			fieldUintArray = new uint[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				ParseUint_Core(list[num], stName + "[" + num + "]", ref fieldUintArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}

	public static void ParseUintMultiArray(Dictionary<string, object> dictionary, string stName, ref uint[][] fieldUintArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldUintArray = new uint[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldUintArray[num] = new uint[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseUint_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldUintArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldUintArray = null;
		}
	}

	/// <summary>
	/// Accepts values up to 18446744073709551615. A leading minus sign or a larger number fails,
	/// leaving 0 and adding a log line.
	/// </summary>
	private static void ParseUlong_Core(object item, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder)
	{
		if (!ulong.TryParse(item.ToString(), out fieldUlong))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseUlong(Dictionary<string, object> dictionary, string stName, ref ulong fieldUlong, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			ParseUlong_Core(dictionary[stName], stName, ref fieldUlong, ref stringBuilder);
		}
		else
		{
			fieldUlong = 0ul;
		}
	}

	public static void ParseUlongArray(Dictionary<string, object> dictionary, string stName, ref ulong[] fieldUlongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldUlongArray = new ulong[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				ParseUlong_Core(list[num], stName + "[" + num + "]", ref fieldUlongArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}

	public static void ParseUlongMultiArray(Dictionary<string, object> dictionary, string stName, ref ulong[][] fieldUlongArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			// Outer length comes from the outer list and each row's length from its own inner
			// list.
			fieldUlongArray = new ulong[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldUlongArray[num] = new ulong[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseUlong_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldUlongArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldUlongArray = null;
		}
	}

	/// <summary>
	/// The server's numbers use a dot, so they are parsed with the invariant culture.
	/// </summary>
	private static void ParseFloat_Core(object item, string stName, ref float fieldFloat, ref StringBuilder stringBuilder)
	{
		// NumberStyles.Float allows a sign, a decimal point and an exponent, and AllowThousands
		// also accepts commas as group separators. So "1,234.5" gives 1234.5 and "2e3" gives 2000.
		if (!float.TryParse(item.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldFloat))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseFloat(Dictionary<string, object> dictionary, string stName, ref float fieldFloat, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			// The value is turned into a string before the call; the _Core method's own ToString
			// on that string returns the same text.
			ParseFloat_Core(dictionary[stName].ToString(), stName, ref fieldFloat, ref stringBuilder);
		}
		else
		{
			fieldFloat = 0f;
		}
	}

	public static void ParseFloatArray(Dictionary<string, object> dictionary, string stName, ref float[] fieldFloatArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldFloatArray = new float[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				ParseFloat_Core(list[num], stName + "[" + num + "]", ref fieldFloatArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}

	public static void ParseFloatMultiArray(Dictionary<string, object> dictionary, string stName, ref float[][] fieldFloatArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldFloatArray = new float[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldFloatArray[num] = new float[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseFloat_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldFloatArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldFloatArray = null;
		}
	}

	/// <summary>
	/// Like the float form, this parses with the invariant culture.
	/// </summary>
	private static void ParseDouble_Core(object item, string stName, ref double fieldDouble, ref StringBuilder stringBuilder)
	{
		// Takes the same styles as the float form, so "-0.5" and "1.5E+10" parse, while
		// non-numeric text leaves 0 and logs the path.
		if (!double.TryParse(item.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldDouble))
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseDouble(Dictionary<string, object> dictionary, string stName, ref double fieldDouble, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			ParseDouble_Core(dictionary[stName], stName, ref fieldDouble, ref stringBuilder);
		}
		else
		{
			fieldDouble = 0.0;
		}
	}

	public static void ParseDoubleArray(Dictionary<string, object> dictionary, string stName, ref double[] fieldDoubleArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldDoubleArray = new double[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				ParseDouble_Core(list[num], stName + "[" + num + "]", ref fieldDoubleArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldDoubleArray = null;
		}
	}

	public static void ParseDoubleMultiArray(Dictionary<string, object> dictionary, string stName, ref double[][] fieldDoubleArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldDoubleArray = new double[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldDoubleArray[num] = new double[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseDouble_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldDoubleArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldDoubleArray = null;
		}
	}

	/// <summary>
	/// Walks the list like the numeric arrays but converts each element with ParseDateTime_Core; an
	/// absent key gives null.
	/// </summary>
	public static void ParseDateTimeArray(Dictionary<string, object> dictionary, string stName, ref DateTime[] fieldDateTimeArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldDateTimeArray = new DateTime[list.Count];
			var num = 0;
			foreach (var item in list)
			{
				ParseDateTime_Core(list[num], stName + "[" + num + "]", ref fieldDateTimeArray[num], ref stringBuilder);
				num++;
			}
		}
		else
		{
			fieldDateTimeArray = null;
		}
	}

	/// <summary>
	/// Jagged form of the DateTime walk, with each row sized to its inner list and paths logged as
	/// "name[i][j]".
	/// </summary>
	public static void ParseDateTimeMultiArray(Dictionary<string, object> dictionary, string stName, ref DateTime[][] fieldDateTimeArray, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
			var list = (List<object>)dictionary[stName];
			fieldDateTimeArray = new DateTime[list.Count][];
			var num = 0;
			foreach (var item in list)
			{
				var list2 = (List<object>)list[num];
				fieldDateTimeArray[num] = new DateTime[list2.Count];
				var num2 = 0;
				foreach (var item2 in list2)
				{
					ParseDateTime_Core(list2[num2], stName + "[" + num + "]" + "[" + num2 + "]", ref fieldDateTimeArray[num][num2], ref stringBuilder);
					num2++;
				}

				num++;
			}
		}
		else
		{
			fieldDateTimeArray = null;
		}
	}

	/// <summary>
	/// Reads the common reply envelope into target. A nonzero res marks an error: the message is
	/// stored as a ServerWebResponseException through SetException, and "url" is read. Only a zero
	/// res reads user_data and client_wait. Every path returns true, so the result does not signal
	/// failure; the outcome has to be read from target.
	/// </summary>
	public static bool ParseClass_ServerWebResponse(Dictionary<string, object> dictionary, ServerWebResponse target, ref StringBuilder stringBuilder)
	{
		// res_code has to be read first, because it decides which branch runs below.
		ParseInt(dictionary, "res", ref target.res_code, ref stringBuilder);
		var msg = (string)null;
		ParseString(dictionary, "msg", ref msg, ref stringBuilder);
		if (target.res_code != 0)
		{
			// A null or empty msg becomes "(no message)"; otherwise each <BR> turns into a
			// newline. With res 3 and msg "Full<BR>Later", the exception carries "Full\nLater" and
			// code 3.
			msg = (!string.IsNullOrEmpty(msg)) ? msg.Replace("<BR>", "\n") : "(no message)";
			target.SetException(new ServerWebResponseException(msg, target.res_code));
			ParseString(dictionary, "url", ref target.url, ref stringBuilder);
		}
		else
		{
			ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);
			ParseInt(dictionary, "client_wait", ref target.client_wait, ref stringBuilder);
		}

		return true;
	}

	/// <summary>
	/// Because of Conditional, calls to this method are dropped unless
	/// DEBUG_JSON_KEY_NOT_FOUND_PRINT is defined where they are made; the body is empty either way.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_JSON_KEY_NOT_FOUND_PRINT")]
	private static void debugLog_KeyNotFound(string stFunc, string stName)
	{
	}
}
