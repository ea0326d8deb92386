/// <summary>
/// Names of explanation textures, grouped by tutorial, map, simulation and real-time prefixes.
/// </summary>
public enum EXPLAIN_TEXTURES
{
	TUTORIAL_01_C,
	MAP_03,
	SIM_01,
	SIM_04,
	RTS_01,
	SIM_05,
	SIM_07_a,
	SIM_07_b,
	MAP_17,
	MAP_18,
	MAP_21,
	RTS_02,
	TUTORIAL_01_C_a,
	TUTORIAL_02_C_b,
	TUTORIAL_03_C_b,
	SIM_13
}
