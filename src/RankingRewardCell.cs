/*
 * Fills one reward tier row with an item icon, the names of up to two items and the rank range
 * that earns them.
 */
using UnityEngine;

public class RankingRewardCell : MonoBehaviour 
{
	public UILabel m_item_name1;			// アイテム名1（チケット等）
	public UILabel m_item_name2;			// アイテム名2（資源等）
	public UILabel m_rank;					// 順位

	public Transform m_icon_root;			// アイコン入れ

	// まとめて渡す 内容取って中で表示するようにすると、何かとめんどくさい
	public void SetupCell ( int rank_min, int rank_max, SvItemData[] items ) {
		ItemIcon icon = IconBase.Create<ItemIcon> (IconType.Item);
		icon.SetButtonStyle (false);
		// A single item is shown on the icon itself, while two or more items give the icon
		// SetItem(-1, 0, 0).
		if (items.Length == 1) {
			icon.SetItem (items [0]);
		} else {
			icon.SetItem (-1, 0, 0);
		}
		// The first item is read unconditionally, so items must contain at least one element.
		m_item_name1.text = ItemUtil.GetItemName (items [0].category, items [0].id) + "×" + items [0].num;	// 文字列を受けたい

		if (items.Length >= 2) {		// 2つ以上のときだけ　（以上、3つ以上もあるか、もしもの場合は「・・・」扱い）
			m_item_name2.text = ItemUtil.GetItemName (items [1].category, items [1].id) + "×" + items [1].num;	// 文字列を受けたい
		} else {
			m_item_name2.text = string.Empty;
		}

		Transform t = icon.transform;
		t.parent = m_icon_root;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;

		string rank_info_text = Localization.Get ("RANKING_INFO_RANK");		// LocalizationをStaticプロパティにされて僕はとっても怒っているのだわ
		if (rank_min == rank_max) {
			m_rank.text = string.Format( rank_info_text, rank_min );
		} else {
			// When the two ranks differ, each one goes through the same localized template and the
			// results are joined with "～".
			m_rank.text = string.Format( rank_info_text, rank_min ) + "～" + string.Format( rank_info_text, rank_max );
		}
	}
}
