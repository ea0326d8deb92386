/*
 * Recovery kinds; unlike RECOVER_DATA, NONE here is 0, so MAX is 3.
 */
using UnityEngine;

public enum RECOVER_TYPE
{
	NONE,
	AMMO,
	HP,
	//~
	MAX,
}
