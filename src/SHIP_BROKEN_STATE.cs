/*
 * Ship damage states, running from intact through partial to complete destruction.
 */
using UnityEngine;

public enum SHIP_BROKEN_STATE
{
	PERFECT,
	PARTIAL_DESTRUCTION,
	COMPLETE_DESTRUCTION,
}
