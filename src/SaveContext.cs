/// <summary>
/// 端末に保存する設定のうち、起動中に参照するもの
/// </summary>
public static class SaveContext
{
	/// <summary>
	/// 並び順は LocalizationManager.SetLanguage の番号(0:JA 1:TW)と同じ
	/// </summary>
	public enum LANGUAGE
	{
		JPN,
		TRA,
	}

	// 言語
	public static LANGUAGE language = LANGUAGE.JPN;

	// ログイン中のワールド(保存キーの区切りに使う)
	public static int loginWorld = 0;
}
