using UnityEngine;

/// <summary>
/// An item won in the battle, on the result's item page. It is added to the item icon it fills.
/// </summary>
public class UIResultGetItem : MonoBehaviour
{
	public UIResultItem m_owner;
	public ItemIcon m_item_icon;
	public SvItemData m_item_data;

	public void SetItemData(SvItemData item_data)
	{
		m_item_data = item_data;
		m_item_icon.SetItem(item_data);
	}
}
