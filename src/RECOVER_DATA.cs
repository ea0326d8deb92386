/*
 * Recovery data slots; NONE is -1, so AMMO_RECOVER starts at 0 and MAX is 2.
 */
using UnityEngine;

public enum RECOVER_DATA
{
	NONE = -1,
	AMMO_RECOVER,
	HP_RECOVER,
	//~
	MAX,
}
