/*
 * Serializable settings for a ship course: a target position rate, a control value and an allowed
 * min and max.
 */
using UnityEngine;

[System.Serializable]
public class ShipCourseSetupData
{
	public Vector3 target_pos_rate;
	public float controll_value;
	public int allow_min;
	public int allow_max;
};
