using UnityEngine;

/// <summary>
/// Builds one tap sphere per ShipObject of the owning ship instead of a single shared collider.
/// Enabling the parent toggles every child. SetOwner must run before CreateCollider because
/// CreateCollider reads Owner.
/// </summary>
public class MonsterTapParentCollider : TapCollider
{
    private MonsterTapChildCollider[] m_colliders;

    public override Collider BaseCollider
    {
        // Reports the first child's collider, so it needs CreateCollider to have built at least
        // one child.
        get { return m_colliders[0].BaseCollider; }
    }

    // 当たり判定の有効切り替え
    public override void SetColliderEnabled(bool is_enabled)
    {
        // Before CreateCollider there are no children, so the call does nothing.
        if (m_colliders != null)
        {
            foreach (var child_collider in m_colliders)
            {
                child_collider.SetColliderEnabled(is_enabled);
            }
        }
    }

    public override void SetOwner(Ship owner)
    {
        Owner = owner;
        PlIndex = Owner.m_pl_idx;
        ShipIndex = Owner.m_index;
    }

    // ShipObjectごとに当たり判定を作る
    public override void CreateCollider(Vector3 center, float radius = 0.0f)
    {
        // The center argument is unused; each sphere is centred on its ship object and sized by
        // that object's radius.
        m_colliders = new MonsterTapChildCollider[Owner.GetShipObjectCount()];

        for (int i = 0; i < m_colliders.Length; i++)
        {
            ShipObject ship_obj = Owner.GetShipObject()[i];

            var col_object = new GameObject("tap_col");
            col_object.transform.parent = ship_obj.transform;
            col_object.transform.localPosition = Vector3.zero;
            col_object.transform.localRotation = Quaternion.identity;
            // Every child collider goes on layer 9.
            col_object.layer = 9;

            var child_collider = col_object.AddComponent<MonsterTapChildCollider>();
            child_collider.SetOwner(Owner);
            child_collider.CreateCollider(Vector3.zero, ship_obj.m_cl_ship_obj_data.radius);

            m_colliders[i] = child_collider;
        }
    }
}

public class MonsterTapChildCollider : TapCollider
{
    private SphereCollider m_collider;

    public override Collider BaseCollider
    {
        get { return m_collider; }
    }

    public override void SetColliderEnabled(bool is_enabled)
    {
        m_collider.enabled = is_enabled;
    }

    public override void SetOwner(Ship owner)
    {
        Owner = owner;
        PlIndex = Owner.m_pl_idx;
        ShipIndex = Owner.m_index;
    }

    public override void CreateCollider(Vector3 center, float radius = 0.0f)
    {
        // Adds a new SphereCollider on each call, so it should run once per child object.
        m_collider = gameObject.AddComponent<SphereCollider>();
        m_collider.center = center;
        m_collider.radius = radius;
    }
}
