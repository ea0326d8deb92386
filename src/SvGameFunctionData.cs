using UnityEngine;

/// <summary>
/// Svゲーム機能データ
/// </summary>
public class SvGameFunctionData
{
	/// <summary>
	/// Each switch is an int flag rather than a bool, as the server sends it.
	/// </summary>
	public int enable_chat;			// チャットが使える
	public int enable_invite;		// 招待が使える
	public int enable_store;		// タマモが使える
	public int enable_picture_book;	// 図鑑が使える
	public int enable_pvp;			// pvpが使える
	public int enable_ranking;		// ランキングが使える
	public int enable_noah;			// アイテム付与通知 for TensentNoah
}
