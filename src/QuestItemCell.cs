/*
 * Fills one row of the item detail list: it makes an item icon, places it under the icon root with
 * a reset transform, and sets the item's name.
 */
using UnityEngine;


/// <summary>
/// 委託アイテム詳細画面のセル
/// </summary>
public class QuestItemCell : MonoBehaviour
{
	#region serialize members

	[SerializeField]
	protected Transform m_icon_root;
	[SerializeField]
	protected UILabel m_name;

	#endregion serialize members


	#region public methods

	public void SetData( SvItemData item )
	{
		// アイコン生成
		ItemIcon icon = IconBase.Create<ItemIcon>( IconType.Item );
		icon.SetItem( item );
		// This extends the touch-info frame of the icon.
		icon.Extend_TouchInfoFrame();

		// アイコン付け替え
		GameObject icon_object = icon.gameObject;
		Transform icon_trans = icon_object.transform;
		// Local position, rotation and scale are reset after re-parenting so the icon sits at the
		// root's origin.
		icon_trans.parent = m_icon_root;
		icon_trans.localPosition = Vector3.zero;
		icon_trans.localRotation = Quaternion.identity;
		icon_trans.localScale = Vector3.one;

		// 名前をセット
		m_name.text = ItemUtil.GetItemName( item.category, item.id );
	}

	#endregion public methods

}
