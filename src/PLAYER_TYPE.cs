/*
 * Sides in play: the player is 0 and the enemy is 1.
 */
using UnityEngine;

public enum PLAYER_TYPE
{
	PLAYER,
	ENEMY,
}
