using UnityEngine;

/// <summary>
/// Fields marked IN are filled by the caller before the hit query; fields marked OUT are written
/// with the object that was hit.
/// </summary>
public class HitBtlObjectGetData	// 攻撃当たり判定に、誰と接触したかを取得するのに必要なデータ
{
public	AttackData		attack_data;		// 攻撃当たり判定情報[IN]
public	AttackHitData	hit_data;			// 効果判定情報[IN]
public	BtlObject		my_object;			// 自分(攻撃者)[IN]
public	Vector3			atk_pos;			// ドットの中心からの座標[IN]
public	Quaternion		atk_qua;			// 自分(攻撃者)の回転[IN]
public	BtlObject		tgt_object;			// 対象(攻撃を受ける人)[OUT]
public	Vector3			tgt_pos;			// tgt_bodyの座標[OUT]
/// <summary>
/// A ratio where the average of the smaller axes counts as 1f, so values above 1f mean a hit deeper
/// than that average.
/// </summary>
public	float			hit_rate;			// 小さいほうの軸の平均を 1f とした割合[OUT]
/// <summary>
/// These two indices name a character and a ship object to leave out, usually so an attacker does
/// not hit itself.
/// </summary>
public	int				except_chara_idx;	// 対象にしない人
public	int				except_shipobj_idx;	// 対象にしない艦船オブジェクト


};
