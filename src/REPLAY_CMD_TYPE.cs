/*
 * Replay command kinds; NONE is -1, so RAND_SEED starts at 0.
 */
using UnityEngine;

public enum REPLAY_CMD_TYPE
{
	NONE = -1,

	RAND_SEED,
	SHIP_SPAWN,
	SHIP_CANNON,
	CHARA_SKILL,
	COMMAND_END,
	SHIP_ALL_ATTACK,
}
