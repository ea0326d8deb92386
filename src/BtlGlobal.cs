/// <summary>
/// Battle-wide constants.
/// </summary>
public static class BtlGlobal
{
	/// <summary>
	/// Resources a battle shows amounts of, in the order of BtlUI.m_resource_amount; the first two
	/// follow RESOURCE_TYPE.
	/// </summary>
	public enum RESOURCE
	{
		GOLD,
		FOOD,
		EXP,
	}
}
