using UnityEngine;

/// <summary>
/// Svユーザー英雄データ
/// </summary>
public class SvUserHeroData
{
	public long		user_hero_id;		// ユーザー英雄ID
	public long		user_ship_id;		// 母船の主キー
	/// <summary>
	/// A hero can point to one mothership for normal play and another for defense.
	/// </summary>
	public long		defense_user_ship_id;		// 防衛で使用する母船の主キー

	public int		rarity;		// レアリティ
	public int		evolve_count;		// 進化回数
	
	public int		level;		// Level
	public int		exp;		// 経験値
	public int		slot_num;		// 装置スロット数
	public int		hero_id;		// 英雄ID
	public int		personal_id;		// パーソナルID

	public int		hp;		// HP
	public int		atk;		// 攻撃力
	public int		cannon_skill;		// 大砲スキル
	public int		cannon_interval;		// 大砲射撃間隔
	
	/// <summary>
	/// Stored as an int flag rather than a bool; 1 means the hero does not drop.
	/// </summary>
	public int		is_drop;		// ドロップの有無　１：ドロップしない
	public int		ai_type;		// AIタイプ
	
	public int		crew_level_achieve;		// クルーのレベル最大値達成状況
	public int		hero_level_achieve;		// 英雄レベルの最大値達成状況
	public int		hero_hp_achieve;		// 英雄HPの最大値達成状況
	public int		hero_atk_achieve;		// 英雄攻撃力の最大値達成状況
	/// <summary>
	/// Integer flag: 1 locks the hero, as with is_leader below.
	/// </summary>
	public int		is_locked;		// ロックの有無　1:ロックする

	public int		is_leader;		// リーダーの有無　1:　リーダー

	public int		awakening_type;		// 覚醒タイプ
}
