/*
 * Ship object facility kinds, numbered 0 to 12 in declaration order.
 */
using UnityEngine;

public enum SHIP_OBJ_FACILITY
{
	CANNON,
	ARCHER_TOWER,
	MORTAR,
	GOLD_TANK,
	FOOD_TANK,
	BARRACK,
	BRIDGE_OBJ,
	MAST_MAIN,
	MAST_SUB,
	WALL,
	DECORATION,
	BOMB,
	AMMO_CHAMBER,
}
