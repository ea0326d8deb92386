/*
 * Soldier skills are numbered from 0 with NONE at -1; MAX equals 8, their count.
 */
using UnityEngine;

public enum SOLDIER_SKILL
{
	NONE = -1,
	SWORD_SKILL01,
	ARCHER_SKILL01,
	SHIELD_SKILL01,
	FLY_SKILL01,
	GOBLIN01,
	HEALER_SKILL01,
	PROVOKE,		// プロボーク
	SWORD_POWER_UP,	// 剣士の一時的なパワーアップ
	MAX,
}
