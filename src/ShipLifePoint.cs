/*
 * Sets maximum and current hit points from the player's own calculations.
 */
using UnityEngine;

public class ShipLifePoint : LifePoint
{
	public void Initialize(BtlPlayer player)
	{
		this.m_max_hp = player.CalcMaxHP();
		this.m_hp = player.CalcHP();
	}
}
