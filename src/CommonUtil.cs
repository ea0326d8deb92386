using UnityEngine;
using ItemTable;

/// <summary>
/// 各シーンで共通して使用する「ユーティリティ」系のメソッドを
/// このクラスにまとめておく。
/// また、タグは「Util-Common」を使用する。
/// </summary>
public static class CommonUtil
{
	/// <summary>
	/// 贈り物を送りました。
	/// </summary>
	public static void OpenDialog_SentPresentBox()
	{
		// Opens the sent-present dialog with both extra arguments left null.
		DialogMessage.Open(DIALOG_KIND.COMMON_SENT_PRESENTBOX, null, null);
	}
}
