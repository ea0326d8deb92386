using UnityEngine;

/// <summary>
/// Svユーザークルーデータ
/// </summary>
public class SvUserCrewData
{
	/// <summary>
	/// Each crew entry carries the ID of the hero it belongs to, which ties it to a hero's crew.
	/// </summary>
	public long		user_crew_id;	// ユーザークルーID
	public long		user_hero_id;		// ユーザー英雄ID
	public int		level;		// レベル
	public int		crew_id;		// クルーID

	/// <summary>
	/// Base and current values are paired so the unmodified figure stays available beside the
	/// adjusted one.
	/// </summary>
	public int		base_hp;		// ベースの体力
	public int		hp;		// HP
	public int		base_atk;		// ベースの攻撃力
	public int		atk;		// 攻撃力
	public int		base_cannon_skill;		// 大砲スキル（ベース）
	public int		cannon_skill;		// 大砲スキル
	public int		base_cannon_interval;		// 大砲射撃間隔（ベース）
	public int		cannon_interval;		// 大砲射撃間隔
	
	public string	name;		// 名前
	public int		rarity;		// レアリティ
	
	public int		skill1_id;		// スキルID
	public int		skill2_id;		// スキルID
	public int		skill3_id;		// スキルID

	public int		visual_id;		// あるパターンで使うビジュアル管理番号
}
