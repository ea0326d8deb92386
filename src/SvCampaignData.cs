using UnityEngine;

/// <summary>
/// Svキャンペーン情報
/// </summary>
public class SvCampaignData
{
	// キャンペーンID
	public int campaign_id;
	// 開始日時
	public long start;
	// 終了日時
	public long end;
	// テキスト
	public string text;
	// キャンペーンタイプ
	public int type;
	// ランダムレアリティガチャ
	public int param1;
	// ポイントガチャ
	public int param2;
	// 獲得lvアップ
	public int param3;
	// リセットstageクリア数
	public int param4;
}
