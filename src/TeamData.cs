/*
 * Asset storing a flagship job, member jobs and a ship object index for a team.
 */
using UnityEngine;
using System;

[Serializable]
public class TeamData : ScriptableObject
{
	// 旗艦の職種
	public SOLDIER_JOB m_hero;

	// 浮いている兵士
	public SOLDIER_JOB[] m_members;

	// 船ごとに区別したいとき用
	public int m_ship_obj_idx;

}
