/// 
/// String型の拡張メソッド
/// 
public static class StringExtensions
{
	/// Intへキャストして返します
	public static int ToInt(this string intStr, int defaultValue = 0)
	{
		int ret = 0;
		// int.TryParse fails on null, empty or out-of-range text such as "3000000000", so those
		// give defaultValue.
		if (int.TryParse(intStr, out ret))
		{
			return ret;
		}
		return defaultValue;
	}
	
	/// Floatへキャストして返します
	public static float ToFloat(this string floatStr, float defaultValue = 0.0f)
	{
		float ret = 0.0f;
		// Invariant culture makes "1,234.5" parse as 1234.5 on any device locale; null or bad text
		// gives defaultValue.
		if (float.TryParse(floatStr, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out ret))
		{
			return ret;
		}
		return defaultValue;
	}
	
	/// いずれかの文字列と一致したらtrueを返します
	public static bool IsMatchAny(this string judgeStr, params string[] patterns)
	{
		foreach (var pattern in patterns)
		{
			if (judgeStr == pattern)
			{
				return true;
			}
		}
		return false;
	}

	/// Hexへ変換する
	public static string ToHex(byte[] data){
		string result = string.Empty;
		for(int i = 0; i < data.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff".
			result += data[i].ToString("x2");
		}
		return result;
	}
}
