/// <summary>
/// Result item categories, split into crew, items and other entries.
/// </summary>
public enum RESULT_ITEM_TYPE
{
	CREW,
	ITEM,
	OTHER,
}
