using System;

/// <summary>
/// JSON の書式エラー。ErrorCode は失敗した箇所の種類で、エラーダイアログの番号に加えられる
/// </summary>
public class JSONFormatException : Exception
{
	/// <summary>
	/// 失敗した箇所の種類(オブジェクト、配列、数値など)
	/// </summary>
	public int ErrorCode { get; private set; }

	/// <summary>
	/// index は失敗した読み込み位置で、message にも書かれる
	/// </summary>
	public JSONFormatException(int error_code, int index, string message) : base(message)
	{
		ErrorCode = error_code;
	}
}
