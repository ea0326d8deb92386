/*
 * Replay mode is either recording or replaying, and NONE, -1, means neither.
 */
using UnityEngine;

public enum REPLAY_MODE
{
	NONE = -1,

	RECORD,
	REPLAY,
}
