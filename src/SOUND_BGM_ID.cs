/*
 * Background music IDs; NONE is -1, BGM_01 is 0 and MAX is 1.
 */
using UnityEngine;

public enum SOUND_BGM_ID
{
	NONE = -1,
	BGM_01,
	//~
	MAX,
}
