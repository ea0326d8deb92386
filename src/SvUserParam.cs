using UnityEngine;

/// <summary>
/// Svユーザーパラメータ
/// </summary>
public class SvUserParam
{
	public string	name;		// プレイヤー名

	public int		gold;		// 資源
	public int		level;		// Level
	public int		exp;		// 経験値
	public int		food;		// 食料
	public int		deco_point;		// コイン
	public int		free_gacha_point;		// 無料ガチャポイント
	public int		stamina;		// スタミナ
	public int		stamina_max;		// スタミナ最大値
	/// <summary>
	/// Together with stamina_recovery_sec this gives the refill time; stamina itself is only the
	/// value as last received.
	/// </summary>
	public long		stamina_max_time;		// スタミナ最大値になる時間
	public int		stamina_recovery_sec;		// スタミナ回復時間単位＝秒
	
	public int		pvp_cost;		// PVP
	public int		pvp_cost_max;		// pvp_cost最大値
	/// <summary>
	/// Works like the stamina fields: the time the cap is reached plus the seconds per unit of
	/// recovery.
	/// </summary>
	public long		pvp_cost_max_time;		// pvp_cost最大値になる時間
	public int		pvp_cost_recovery_sec;		// pvp_cost回復時間単位＝秒
	/// <summary>
	/// Storage caps for food and gold, kept separate from the current amounts above.
	/// </summary>
	public int		food_max;		// food容量上限
	public int		gold_max;		// gold容量上限
	
	public int		hero_max;		// 英雄数上限
	public int		crew_max;		// クルー数上限
}
