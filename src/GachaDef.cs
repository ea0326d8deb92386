/// <summary>
/// Gacha identifiers with explicit numeric codes; each MAP_n entry has an n_10 partner one higher,
/// and declaration order does not follow value order.
/// </summary>
public enum GachaDef
{
	TUTORIAL_1 = 1000000,
	FREE = 50000,
	WELCOME_1 = 10000,
	WELCOME_1_10 = 10001,
	COLOR_1_1 = 40000,
	/// <summary>
	/// Auto-increment gives COLOR_1_2 through COLOR_1_6 the values 40001 to 40005.
	/// </summary>
	COLOR_1_2,
	COLOR_1_3,
	COLOR_1_4,
	COLOR_1_5,
	COLOR_1_6,
	COLOR_2_1 = 40010,
	/// <summary>
	/// Likewise COLOR_2_2 through COLOR_2_6 become 40011 to 40015.
	/// </summary>
	COLOR_2_2,
	COLOR_2_3,
	COLOR_2_4,
	COLOR_2_5,
	COLOR_2_6,
	REGULAR_1 = 20000,
	REGULAR_1_10 = 20001,
	MAP_1 = 30000,
	MAP_1_10 = 30001,
	MAP_2 = 30010,
	MAP_2_10 = 30011,
	MAP_3 = 30020,
	MAP_3_10 = 30021,
	MAP_4 = 30030,
	MAP_4_10 = 30031,
	MAP_5 = 30040,
	MAP_5_10 = 30041,
	MAP_6 = 30050,
	MAP_6_10 = 30051,
	MAP_7 = 30060,
	MAP_7_10 = 30061
}
