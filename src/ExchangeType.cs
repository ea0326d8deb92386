/// <summary>
/// Three exchange resources: gold, food, and time.
/// </summary>
public enum ExchangeType
{
	GOLD,
	FOOD,
	TIME
}
