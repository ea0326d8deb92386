using UnityEngine;

/// <summary>
/// Svユーザーデータ（種別）
/// </summary>
public class UserData
{
	/// <summary>
	/// Public array fields with no initializers, so any list the server omits stays null rather
	/// than empty.
	/// </summary>
	public SvShipAllData[]			ships;		// 母船陣
	public SvQuestAllData[]			quests;		// クエスト情報
	public SvSoldierTeamObj[]		soldiers;		// 兵士陣
	public SvShipObjectOne[]		shipObjs;		// 船の情報（シーンに配置するものに相当）
	public SvUserParam				param;		// ユーザーパラメータ
	public int[]					areas;		// エリア解放状況
	public SvProductAllData[]		products;		// プロダクト（資源生産所）
	public SvUnlockData[]			unlocks;		// アンロック
	public SvLandmarkAllData[]		landmarks;		// ランドマーク状況
	public SvItemData[]				items;		// アイテムリスト

	public SvFriendProfileData[]	friends;		// 知り合いプロフィールリスト

	public SvFriendSummaryData		friend;		// フレンドサマリー
	/// <summary>
	/// Badge states packed as bits into one int.
	/// </summary>
	public int						new_badge_flags;	// バッジフラグ

	public SvUserCP					cp;			// ユーザーCP

	public SvExpedition				expedition;		// 遠征情報

	public SvCampaignData[]			campaign;	// キャンペーン情報
}

/// <summary>
/// Svプロダクト（資源生産所）
/// </summary>
public class SvProductAllData
{
	public long	user_product_id;	//	ユーザープロダクトID
	public int	type;				//	生産タイプ
	public int	max;				//	最大保持量
	/// <summary>
	/// Paired with max: the time at which value reaches the cap, at the rate per_hour.
	/// </summary>
	public long	max_time;			//	最大保持量に至る時間
	public int	value;				//	現在の資源保持量
	public int	per_hour;			//	生産毎時
}
