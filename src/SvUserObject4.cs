using UnityEngine;

/// <summary>
/// Svアンロック情報
/// </summary>
public class SvUnlockData
{
	public int		item_id;		// 機能アイテムID
	public int		item_category;	// アイテムカテゴリ
	/// <summary>
	/// Kept as a string so its meaning can vary with item_category.
	/// </summary>
	public string	param_0;		// パラメータ０
}

/// <summary>
/// Svレベルアップデータ
/// </summary>
public class SvLevelupData
{
	public int		level;		// レベル
	public int		friend_max;		// フレンド上限
	public int		stamina_max;		// スタミナ上限
	
	/// <summary>
	/// The values from before the level-up are kept next to the new ones so both can be shown.
	/// </summary>
	public int		friend_max_before;		// レベルアップ前のフレンド上限
	public int		stamina_max_before;		// レベルアップ前のスタミナ上限
}
