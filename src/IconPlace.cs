using UnityEngine;

/// <summary>
/// 置き換えるアイコンを入れるクラス
/// </summary>
public class IconPlace
{
	/// <summary>置き換えるアイコン</summary>
	public UIIcon icon = null;

	/// <summary>置き換えタグの開始位置</summary>
	public int start_idx;

	/// <summary>置き換え前の中心地</summary>
	public float space_center;

	/// <summary>置き換え対象のタグ</summary>
	public string replacer;

	/// <summary>置き換え後のTEXT</summary>
	public string replace_str;
}
