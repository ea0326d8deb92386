/*
 * Resource paths for system sound effects, battle sound effects and background music, each held in
 * a static array whose position is its lookup key.
 */
using UnityEngine;

// SE (System)
public class CSoundSESys
{
	/// <summary>
	/// Index 0 is the win jingle and 1 the lose jingle; a path inserted mid-array shifts every
	/// later index.
	/// </summary>
	public static string[] name = new string[]{
		"Sounds/SE/System/Jingle_01",		// 勝利
		"Sounds/SE/System/Jingle_02",		// 敗北
		"Sounds/SE/System/SE_001",
		"Sounds/SE/System/SE_002",
		"Sounds/SE/System/SE_003",
		"Sounds/SE/System/SE_004",
		"Sounds/SE/System/SE_018",
		"Sounds/SE/System/SE_019",
		"Sounds/SE/System/SE_020",
	};
}


// SE (Battle)
public class CSoundSEBtl
{
	/// <summary>
	/// The vo_ voice paths come after the SE_ paths, so their indices start at 13.
	/// </summary>
	public static string[] name = new string[]{
		"Sounds/SE/Battle/SE_005",
		"Sounds/SE/Battle/SE_006",
		"Sounds/SE/Battle/SE_007",
		"Sounds/SE/Battle/SE_008",
		"Sounds/SE/Battle/SE_009",
		"Sounds/SE/Battle/SE_010",
		"Sounds/SE/Battle/SE_011",
		"Sounds/SE/Battle/SE_012",
		"Sounds/SE/Battle/SE_013",
		"Sounds/SE/Battle/SE_014",
		"Sounds/SE/Battle/SE_015",
		"Sounds/SE/Battle/SE_016",
		"Sounds/SE/Battle/SE_017",
		"Sounds/SE/Battle/vo_001",
		"Sounds/SE/Battle/vo_002",
		"Sounds/SE/Battle/vo_003",
		"Sounds/SE/Battle/vo_004",
    };
}

// BGM
public class CSoundBGM
{
	/// <summary>
	/// With one track, 0 is the only valid BGM index.
	/// </summary>
	public static string[] name = new string[]{
		"Sounds/BGM/BGM_01",
	};
}
