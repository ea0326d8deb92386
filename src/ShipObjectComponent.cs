/*
 * Base for add-on behaviours attached beside a ShipObject. Load caches the object, its data and
 * its player and ship indices, and Init later replaces the ship index. The remaining hooks do
 * nothing, report no target or return null unless a subclass overrides them.
 */
using UnityEngine;

[RequireComponent(typeof(ShipObject))]
public abstract class ShipObjectComponent : MonoBehaviour
{
	public	ShipObject		m_ship_obj;
	protected ClShipObjectData	m_ship_obj_data;

	protected int		m_pl_idx;
	protected int		m_ship_idx;

	/// <summary>
	/// 戦闘開始時に呼ばれる関数。あとで呼ばれるInitと違い、戦闘シーンが開始した
	/// 直後、まだシーンに艦が配置されていない時間から使用できる。
	/// シェーダーの事前作成など、シーン上の操作を行わず、リソースを読み込んだり
	/// 事前作成したりする処理を書く場合はここで行うとよい。
	/// </summary>
	public virtual void Load()
	{
		// RequireComponent guarantees a ShipObject here. Its data and indices must already be set
		// when Load runs, since they are read only once at this point.
		m_ship_obj = GetComponent<ShipObject>();
		m_ship_obj_data = m_ship_obj.m_cl_ship_obj_data;

		m_pl_idx = m_ship_obj.m_pl_idx;
		m_ship_idx = m_ship_obj.m_ship_idx;
	}

	/// <summary>
	/// 艦の初期配置後（出撃後）に呼ばれる関数。
	/// ゲームの状況を参照して動作を初期化する場合などここで行う。
	/// 艦の向きを取得する場合は、初期配置後でないと正常な値を取得できない
	/// 場合がある。
	/// </summary>
	/// <param name="ship_idx"></param>
	public virtual void Init(int ship_idx)
	{
		// Replaces the index cached in Load with the one given once the ship is placed.
		m_ship_idx = ship_idx;
	}

	public virtual void Exec()
	{

	}

	//Damage.......................................
	//ダメージを受けた時に呼ばれるメソッド。
	//huki_rot_y:ダメージの角度
	public virtual void Damage(BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, float huki_rot_y)
	{
		
	}

	//ObjectDestroy.......................................
	//破壊時の特殊処理を記述する関数。
	public virtual void ObjectDestroy()
	{

	}

	public virtual bool ExistTarget()
	{
		return false;
	}

	public virtual BtlObject FindTarget()
	{
		return null;
	}
}
