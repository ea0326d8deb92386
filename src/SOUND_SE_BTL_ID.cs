/*
 * Battle sound IDs are numbered from 0 with NONE at -1; MAX is 17, their count.
 */
using UnityEngine;

public enum SOUND_SE_BTL_ID
{
	NONE = -1,
	SE_005,
	SE_006,
	SE_007,
	SE_008,
	SE_009,
	SE_010,
	SE_011,
	SE_012,
	SE_013,
	SE_014,
	SE_015,
	SE_016,
	SE_017,
	VO_001,
	VO_002,
	VO_003,
	VO_004,
	//~
	MAX,
}
