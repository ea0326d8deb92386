/*
 * Attack motion kinds; MAX comes after the two real kinds and serves as their bound.
 */
using UnityEngine;

public enum MOTION_ATTACK_TYPE
{
	NONE,		// アニメーション名取得用
	ATTACK,		// 1
	SKILL,		// 2
	MAX,		// 3
	//~
}
