/*
 * System sound IDs are numbered from 0 with NONE at -1; MAX is 9, their count.
 */
using UnityEngine;

public enum SOUND_SE_SYS_ID
{
	NONE = -1,
	JINGLE_01,
	JINGLE_02,
	SE_001,
	SE_002,
	SE_003,
	SE_004,
	SE_018,
	SE_019,
	SE_020,
	//~
	MAX,
}
