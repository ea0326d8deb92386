/*
 * Tab choices in a selection menu: heroes, ships and hero sets.
 */
using UnityEngine;

public enum SELECT_TAB_MENU_TYPE
{
	HERO,
	SHIP,
	HERO_SET,
}
