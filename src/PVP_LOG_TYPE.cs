/*
 * PvP log entry kinds, separating defence records from attack records.
 */
using UnityEngine;

public enum PVP_LOG_TYPE
{
	DEFENCE,
	ATTACK,
}
