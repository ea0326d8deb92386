/*
 * Premium shop categories use the explicit codes 1 and 2, so zero is unassigned.
 */
using UnityEngine;

public enum PremiumShopDef {
	SCOUT				= 1,
	DECO_POINT			= 2,
}
