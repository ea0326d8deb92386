/*
 * Tap collider for forts that wraps the MeshCollider already on its own object and takes the ship
 * and player indexes from its owner. CreateCollider ignores center and radius, and it must run
 * before BaseCollider or SetColliderEnabled are used.
 */
using UnityEngine;

public class FortTapCollider : TapCollider
{
	private MeshCollider m_collider;

	public override Collider BaseCollider
	{
		get
		{
			return this.m_collider;
		}
	}

	public override void SetColliderEnabled(bool is_enabled)
	{
		this.m_collider.enabled = is_enabled;
	}

	public override void SetOwner(Ship owner)
	{
		base.Owner = owner;
		base.PlIndex = base.Owner.m_pl_idx;
		base.ShipIndex = base.Owner.m_index;
	}

	public override void CreateCollider(Vector3 center, float radius = 0f)
	{
		this.m_collider = base.gameObject.GetComponent<MeshCollider>();
		base.Bounds = this.m_collider.bounds;
	}
}
