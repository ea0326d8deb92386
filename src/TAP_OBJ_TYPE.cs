/*
 * Kinds of object a tap can hit: ship, character, object or ship object.
 */
using UnityEngine;

public enum TAP_OBJ_TYPE
{
	SHIP,
	CHARA,
	OBJECT,
	SHIP_OBJECT,
}
