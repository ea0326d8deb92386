/*
 * Sprite display states: none, ready, then playing, numbered 0 to 2.
 */
using UnityEngine;

public enum SPRITE_DISP_STATE
{
	NONE,
	READY,
	PLAY,
}
