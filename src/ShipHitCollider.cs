/*
 * Gives a ship a capsule collider on layer 14 and turns contacts between such colliders into a
 * Clash call on the owning Ship. SetOwnerShip must come before CreateCollider, because the
 * collider's size and bounciness are read from the owner's data, and CreateCollider stores the
 * collider so SetColliderEnabled can toggle it. A contact with a ship of another player index
 * always clashes; a same-side contact clashes only when the owner's ship data enables it and the
 * other ship reports it is stopped.
 */
using UnityEngine;

public class ShipHitCollider : MonoBehaviour
{
    private const string PHISIC_MATERIAL_PATH = "PhysicMaterial/ShipHitCollider";

    private Ship m_owner;
    private Collider m_collider;

    /// <summary>
    /// 所有ShipScript
    /// </summary>
    public Ship OwnerShip { get { return m_owner; } }

    /// <summary>
    /// 所有ShipScriptをセットする。
    /// </summary>
    /// <param name="owner"></param>
    public void SetOwnerShip(Ship owner)
    {
        m_owner = owner;
    }

    /// <summary>
    /// 当たりcollider
    /// </summary>
    /// <param name="collider"></param>
    public void SetCollider(Collider collider)
    {
        m_collider = collider;
    }

    /// <summary>
    /// 当たりcolliderを作成する。
    /// </summary>
    /// <param name="collider_center"></param>
    public void CreateCollider(Vector3 collider_center)
    {
        // The capsule lies along X with height coll_size_x; its radius is half the larger of
        // coll_size_z and the center's height. Example: coll_size_z 6 and center y 4 give radius
        // 3.
        CapsuleCollider add_collider = gameObject.AddComponent<CapsuleCollider>();
        ClShipLevelData cl_data = m_owner.m_cl_level_data;

        float direction_len = cl_data.coll_size_x; // 船の見た目 長さ

        // 正と負の向きで必ず大きくなるほうを算出。
        float forward_len = cl_data.coll_size_z;   // 船の見た目 Z Prefab絶対値は長さ
        float upper_len = collider_center.y;              // 船の見た目 高さ

        float radius_max = forward_len > upper_len ? forward_len : upper_len;
        radius_max *= 0.5f;

        add_collider.direction = 0;              // X-Axis(横)
        add_collider.height = direction_len;
        add_collider.radius = radius_max;
        add_collider.center = collider_center;

        add_collider.material = Resources.Load(PHISIC_MATERIAL_PATH, typeof(PhysicMaterial)) as PhysicMaterial;
        add_collider.material.bounciness = m_owner.m_sv_ship_data.bounciness;

        SetCollider(add_collider);

        // This is the same layer number OnCollisionEnter checks, so contacts with objects on other
        // layers are ignored.
        gameObject.layer = 14;
    }

    /// <summary>
    /// 自身が敵であるか
    /// </summary>
    public bool IsEnemy(int pl_idx)
    {
        // Enemy means only that the player index differs from this ship owner's index.
        return pl_idx != m_owner.m_pl_idx;
    }

    /// <summary>
    /// 停泊中かどうか
    /// </summary>
    public bool IsStop(bool expect_find_ship)
    {
        return m_owner.IsStop();
    }

    /// <summary>
    /// 当たり判定をセットする
    /// </summary>
    /// <param name="is_enabled"></param>
    public void SetColliderEnabled(bool is_enabled)
    {
        m_collider.enabled = is_enabled;
    }

    /// <summary>
    /// 他オブジェクトとぶつかった時
    /// </summary>
    /// <param name="col"></param>
    void OnCollisionEnter(Collision col)
    {
        // The other object is assumed to carry a ShipHitCollider because it sits on layer 14.
        if (col.gameObject.layer == 14)
        {
            ShipHitCollider opposit_ship_hit_col = col.gameObject.GetComponent<ShipHitCollider>();

            if (opposit_ship_hit_col.IsEnemy(m_owner.m_pl_idx))
            {
                // 相手が敵の場合は、衝突処理
                Clash(opposit_ship_hit_col.OwnerShip);
            }
            else
            {
                // 相手が自分側の場合
                if (m_owner.m_cl_ship_data.stop_hit_my_ship == 1)
                {
                    // 停泊組衝突処理指定がある場合は、該当の停泊組におかされたら普通に衝突処理させる
                    if (opposit_ship_hit_col.IsStop(m_owner.m_cl_ship_data.stop_hit_find_ship == 0))
                    {
                        // Same-side clash runs only when stop_hit_my_ship is 1 and the other
                        // ship's owner reports IsStop.
                        Clash(opposit_ship_hit_col.OwnerShip);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 衝突処理
    /// </summary>
    /// <param name="opposit_ship"></param>
    private void Clash(Ship opposit_ship)
    {
        m_owner.Clash(opposit_ship);
    }
}
