/// <summary>
/// Pairs a tab entry's data with the icon part showing it.
/// </summary>
public class SelectTabMenuListItem
{
	public TabItemData ItemData;

	public SelectTabItemPart icon;
}
