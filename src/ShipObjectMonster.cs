/*
 * Ship object standing in for a monster, using the owner cast to Monster for node lookups and
 * damage reactions. It never dies through Dead and always reports itself alive, and it forwards
 * its damage one-to-one to the ship's HP. Its components run only in battle mode, and the muzzle
 * direction is kept as the owner's yaw offset by 90 degrees.
 */
using UnityEngine;

public class ShipObjectMonster : ShipObject
{
	private Monster	m_monster;

	public override void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
	{
		base.Load(owner, ship_obj_id, pl_idx, idx, mast_idx, mast_yard_idx, level, hp, atk);

		// Load requires the owner to be a Monster, since this explicit cast throws otherwise.
		m_monster = (Monster)m_owner;
	}

	public override Transform GetNodeTransform(BTL_NODE node)
	{
		// The SHIP node always comes from the base lookup; other nodes go to the monster once Load
		// has set it.
		if (node == BTL_NODE.SHIP) {
			return base.GetNodeTransform(node);
		}

		if (m_monster != null) {
			return m_monster.GetNodeTransform(node);
		}

		return base.GetNodeTransform(node);
	}

	protected override void LoadShipObjectComponentWeapon()		//Monsterでは特別に武器用のコンポーネントを追加。
	{
		if (0 < m_cl_ship_obj_data.weapon_id) {
			ShipObjectWeaponMonster	sow = gameObject.AddComponent<ShipObjectWeaponMonster>();
			sow.SetWeaponID(m_cl_ship_obj_data.weapon_id);
		}
	}

	public override void Exec()
	{
		ExecBase();

		if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT) {
			// Components execute only in BATTLE mode; PRODUCT and every other mode skip them.
			switch (BtlMain.GetBtlMain().m_mode) {
				case BATTLE_MODE.BATTLE:
					foreach (var component in m_components) {
						component.Exec();
					}
					break;
			}
		}
	}

	public void SetAttackMonsterWeapon(int weapon_id)
	{
		foreach (ShipObjectComponent component in m_components) {
			ShipObjectWeaponMonster	sow = component as ShipObjectWeaponMonster;
			if (sow) {
				sow.SetAttackMonsterWeapon(weapon_id);
			}
		}
	}

	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type,
		AttackData attack_data, AttackHitData hit_data, AttackParam attack_param, PassiveParam passive_param,
		float huki_rot_y)
	{
		if (!IsLive()) {
			return;
		}

		base.Damage(atk_object, atk_type, attack_data, hit_data, attack_param, passive_param, huki_rot_y);
		m_monster.SetDamageMotion(atk_object);
	}

	public override void DamageOnShip(int old_hp, int new_hp, int damage)
	{
		// Applies only when the object has HP and its owner can be attacked, e.g. damage 30 lowers
		// the ship's HP by 30.
		if (0 == m_cl_ship_obj_data.no_hp && m_owner.IsAtkTarget()) {
			int	par_per = damage;
			BtlMain.GetBtlMain().GetShip(m_pl_idx, m_ship_idx).ChangeHP(-par_per);
		}
	}

	/// <summary>
	/// Left empty, so a monster object never runs the base death handling.
	/// </summary>
	public override void Dead(BtlObject atk_object)
	{
	}

	public override bool IsLive()
	{
		return true;
	}

	public override void ChangeMuzzleDirection(float rot_y)
	{
		// A 90 degree offset separates the muzzle from the owner's yaw, and GetMuzzleDirection
		// undoes it. Setting 30 gives an owner yaw of -60, which reads back as 300 and is returned
		// as 390, so results are not wrapped to 360.
		rot_y -= 90f;
		m_owner.transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
	}

	public override float GetMuzzleDirection()
	{
		float rot_y = m_owner.transform.rotation.eulerAngles.y;
		rot_y += 90f;
		return rot_y;
	}
}
