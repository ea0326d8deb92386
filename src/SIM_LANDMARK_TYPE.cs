/// <summary>
/// Landmark types (SvLandmarkData.type) of the resource ships: 5 earns gold, 6 food.
/// </summary>
public enum SIM_LANDMARK_TYPE
{
	SC_RESOURCE_SHIP_GOLD = 5,
	SC_RESOURCE_SHIP_FOOD = 6,
}
