/*
 * Builds the hidden item info frame and, when an icon is held, fills the frame's name and
 * explanation from the icon's item data and hands the icon to SetPosition.
 */
using UnityEngine;

/// <summary>
/// Frame shown while an item icon is held: the item's name and explanation (item_info_frame).
/// </summary>
public class UIResultGetItemWindow : TouchInfoFrameBase
{
	public UILabel m_title;
	public UILabel m_text;

	public static UIResultGetItemWindow Create()
	{
		GameObject obj = UIManager.Create(CUIPrefabName.ITEM_INFO_FRAME, PANEL_TYPE.UI_DIALOG);
		obj.SetActive(false);
		return obj.GetComponent<UIResultGetItemWindow>();
	}

	public override void Open(IconBase target_icon)
	{
		ItemIcon icon = target_icon as ItemIcon;
		// An icon that is not an ItemIcon, or one without item data, leaves both labels empty.
		SvItemData data = (icon != null) ? icon.SvData : null;
		m_title.text = (data != null) ? ItemUtil.GetItemName(data.category, data.id) : string.Empty;
		m_text.text = (data != null) ? ItemUtil.GetItemExplanation(data.category, data.id) : string.Empty;
		SetPosition(target_icon.gameObject);
	}

	public override void Close()
	{
	}
}
