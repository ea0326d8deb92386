/*
 * Scout categories with the fixed codes 1 to 3, plus StayHero at 101.
 */
using UnityEngine;

public enum ScoutCategoryDef
{
	Hero			= 1,
	Crew			= 2,
	Item			= 3,

	StayHero		= 101,
}
