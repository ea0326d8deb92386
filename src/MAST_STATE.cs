/*
 * Mast activity states; NONE is 0 and is therefore the default value.
 */
using UnityEngine;

public enum MAST_STATE
{
	NONE,
	GO_UP,
	FIGHT,
	GO_YARD_POINT,
	WAIT,
	FINISH,
}
