/*
 * Resource kinds in this order: gold is 0, food is 1 and CP is 2.
 */
using UnityEngine;

public enum RESOURCE_TYPE
{
	GOLD,
	FOOD,
	CP,
}
