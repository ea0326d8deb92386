/*
 * Fixed fort built on Ship. On load it stops the model animation; it also freezes its rigidbody,
 * taps through the level's collision mesh and takes hits through a grid-sized box. It is placed at
 * its player's start point plus its own offset. Its Exec calls no movement step and only runs ship
 * objects, cannons, sinking and effects, and sinking jumps straight to SINKED.
 */
using System;
using UnityEngine;

public class Fort : Ship
{
	public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
	{
		base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);
		this.m_model_ship.m_mdl.animation.Stop();
	}

	/// <summary>
	/// Exits early when inactive or already sunk; before spawning, only the effect controller runs.
	/// </summary>
	public override void Exec()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (this.IsSinked())
		{
			return;
		}
		if (this.IsSpawned())
		{
			// Objects and cannons run only while alive and outside PRODUCT mode; otherwise sinking
			// runs first, objects still update and cannons stop.
			if (this.IsLive() && BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT)
			{
				BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
				foreach (ShipObject shipObject in this.GetShipObject())
				{
					if (shipObject != null)
					{
						shipObject.Exec();
					}
				}
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
				BtlFunc.PROFILE_START("SHIP CANNON", BtlFunc.PROFILE_LV_CLASS);
				this.m_ship_cannon_manager.Exec();
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
			}
			else
			{
				BtlFunc.PROFILE_START("SHIP SINKING", BtlFunc.PROFILE_LV_CLASS);
				this.ExecSinking();
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
				BtlFunc.PROFILE_START("SHIP OBJECT", BtlFunc.PROFILE_LV_CATEGORY);
				foreach (ShipObject shipObject in this.GetShipObject())
				{
					if (shipObject != null)
					{
						shipObject.Exec();
					}
				}
				BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
			}
		}
		this.m_eff_play_controller.Exec();
	}

	/// <summary>
	/// Counts as an attack target only when the ship type is FORT, even though IsFort always
	/// returns true.
	/// </summary>
	public override bool IsAtkTarget()
	{
		return this.GetShipType() == BTL_SHIP_TYPE.FORT;
	}

	public override bool IsFort()
	{
		return true;
	}

	protected override void AddRigidbody()
	{
		base.AddRigidbody();
		// FreezeAll stops physics from moving or rotating the fort.
		base.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}

	protected override void AddShipTapCollider()
	{
		// Loads the collision model under this object and makes the first child MeshCollider of
		// the first MeshCollider into the tap collider on layer 9. It then destroys that parent
		// collider component. If no child has a MeshCollider, no tap collider is set.
		CModelBase colModel = new CModelBase();
		colModel.Load(ShipBase.GetMdlPath(this.m_cl_level_data.col_mdl, this.m_cl_ship_data.ship_type), base.gameObject.transform);
		GameObject mdl = colModel.m_mdl;
		MeshCollider firstCollider = mdl.GetComponentInChildren<MeshCollider>();
		foreach (Transform child in firstCollider.transform)
		{
			MeshCollider childCollider = child.GetComponent<MeshCollider>();
			if (childCollider)
			{
				this.m_tap_collider = childCollider.gameObject.AddComponent<FortTapCollider>();
				this.m_tap_collider.SetOwner(this);
				this.m_tap_collider.CreateCollider(this.GetCenterPos(), 0f);
				this.m_tap_collider.gameObject.layer = 9;
				break;
			}
		}
		UnityEngine.Object.Destroy(firstCollider);
	}

	protected override void AddShipHitCollider()
	{
		this.m_hit_collider = base.gameObject.AddComponent<ShipHitCollider>();
		this.m_hit_collider.SetOwnerShip(this);
		BoxCollider boxCollider = base.gameObject.AddComponent<BoxCollider>();
		Vector3 zero = Vector3.zero;
		// The box spans the whole grid in x and z, with height from coll_size_y; e.g. 40 columns
		// of size 1.5 give 60 on x.
		zero.x = (float)Grid.ColumnCount * Grid.CellSize;
		zero.y = this.m_cl_level_data.coll_size_y;
		zero.z = (float)Grid.RowCount * Grid.CellSize;
		boxCollider.size = zero;
		boxCollider.center = this.GetCenterPos();
		this.m_hit_collider.SetCollider(boxCollider);
		base.gameObject.layer = 14;
	}

	protected override void SetInitPos()
	{
		if (this.m_my_player != null)
		{
			Vector3 zero = Vector3.zero;
			zero = this.m_my_player.InitPos();
			// pos_y is added to z, and the result is also stored as the stop position.
			zero.x += this.m_ship_all_data.pos_x;
			zero.z += this.m_ship_all_data.pos_y;
			base.transform.position = zero;
			this.m_stop_pos = zero;
		}
	}

	protected override void PlaySinking()
	{
		// Does nothing while alive; otherwise marks the fort dead and sets SINKED without
		// intermediate sinking states.
		if (this.IsLive())
		{
			return;
		}
		this.Dead();
		this.m_sinking_state = SHIP_SINKING_STATE.SINKED;
	}
}
