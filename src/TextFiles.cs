/// <summary>
/// ダウンロードしたデータの置き場所(ABD.GetFileLoadPath() からの相対)
/// </summary>
public static class TextFiles
{
	// ダウンロードデータのルート。これがあればダウンロード済みのデータを読む
	public const string ROOT = "Assets/Download/";
}
