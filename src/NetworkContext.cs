/*
 * Holds the server base URLs, HTTP credentials, timeout and restart time as static fields shared
 * by the whole client. Every field starts empty or at its default until startup code assigns it.
 * The request classes append paths such as game/NotifyTutorialPhase.do directly to commonURL, so
 * it must be set, ending in a separator, before any request is built. The default timeout of 45000
 * ms is 45 seconds.
 */
using UnityEngine;

public class NetworkContext
{
	// ルートドメイン
	public static string rootURL = string.Empty;

	// 共通処理用のドメインURL
	public static string commonURL = string.Empty;

	// ゲームAPI用のドメインURL
	public static string baseURL = string.Empty;
	
	// オークションAPI用のドメインURL
	public static string auctionURL = string.Empty;
	
	// チャットAPI用のドメインURL
	public static string chatURL = string.Empty;
	
	// Asset用のドメインURL
	public static string assetURL = string.Empty;
	
	// お知らせWeb用のドメインURL
	public static string noticeWebURL = string.Empty;
	
	// ヘルプWeb用のドメインURL
	public static string helpWebURL = string.Empty;
	
	// バナーWeb用のドメインURL
	public static string bannerWebURL = string.Empty;
	
	// 特商法Web用のドメインURL
	public static string tokushouWebURL = string.Empty;

	// プライバシーポリシーWeb用のドメインURL
	public static string policyWebURL = string.Empty;

	// バナーAssetURL用のドメインURL
	public static string bannerAssetURL = string.Empty;

	// 図鑑AssetURL用のドメインURL
	public static string pictureBookURL = string.Empty;

	// 招待URL用のドメインURL
	public static string inviteURL = string.Empty;

	// 運営への問い合わせURL
	public static string contactURL = string.Empty;

	// 配布URL用のドメインURL
	public static string updateURL = string.Empty;
	
	// Credit用のドメインURL
	public static string creditURL = string.Empty;

	// Bahamut用のドメイン
	public static string bahamutURL = string.Empty;

	// HTTPアクセス用
	public static string authUser = string.Empty;
	/// <summary>
	/// Empty until setAuthInfo is called.
	/// </summary>
	public static string authPassword = string.Empty;

	// タイムアウト
	public static System.Int32 timeoutMsec = 45000;

	public static bool expect100ContinueFlg = false;

	// クライアント再起動フラグ
	public static long rebootTime = 0;

	/// <summary>
	/// Sets user and password together, so the two always come from the same call.
	/// </summary>
	public static void setAuthInfo(string stUser, string stPassword)
	{
		authUser = stUser;
		authPassword = stPassword;
	}
}
