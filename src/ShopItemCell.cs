/*
 * Shows one shop product as a tappable cell. It displays the price, gem totals with a paid and
 * bonus breakdown, an optional bonus-prize line, a first-purchase sale badge and a product image
 * loaded from the shop texture folder. ShopWindow instantiates a cell per product, calls SetItem
 * with the ShopItem, assigns eventCellClicked and sets the collider width. A tap then passes the
 * stored ShopItem to that callback. Awake caches the child BoxCollider, so SetColliderWidth works
 * only after Awake has run.
 */
using System;
using UnityEngine;
using Shop;

/// <summary>
/// ショップアイテムCell
/// </summary>
public class ShopItemCell : MonoBehaviour
{
	/// <summary>
	/// AssetBundle名用ファイルパス
	/// </summary>
	public const string ASSETBUNDLE_FILE_PATH = "Assets/Download/Textures/Shop/";

	//===============================================================
	// SerializeField
	//===============================================================
	/// <summary>
	/// 商品名
	/// </summary>
	[SerializeField] UILabel m_title;

	/// <summary>
	/// 要件和
	/// </summary>
	[SerializeField] UICustomLabel m_total_num;

	/// <summary>
	/// 内訳
	/// </summary>
	[SerializeField] UILabel m_breakdown;

	/// <summary>
	/// 価格ラベル
	/// </summary>
	[SerializeField] UILabel m_label_price;

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField] UIEventListener m_button;

	/// <summary>
	/// おまけ
	/// </summary>
	[SerializeField] GameObject m_omake;

    /// <summary>
    /// おまけ商品名
    /// </summary>
    [SerializeField] UILabel m_omake_name;

    /// <summary>
    /// おまけ商品数
    /// </summary>
    [SerializeField] UICustomLabel m_omake_num;

	/// <summary>
	/// セール
	/// </summary>
	[SerializeField] GameObject m_sale;

	/// <summary>
	/// セールラベル
	/// </summary>
	[SerializeField] UILabel m_sale_label;

	/// <summary>
	/// 画像
	/// </summary>
	[SerializeField] UITexture m_texture;

	//===============================================================
	// property
	//===============================================================
	/// <summary>
	/// セルがクリックされたときに呼ばれるあれ
	/// </summary>
	public Action<ShopItem> eventCellClicked;

	//===============================================================
	// UnityMessage
	//===============================================================
	void Awake()
	{
		// The collider found among the children is cached for SetColliderWidth.
		m_collider = GetComponentInChildren<BoxCollider>();
		// Assignment replaces any handlers already on the listener rather than adding one.
		m_button.onClick = OnCellClicked;
		m_omake.gameObject.SetActive(false);
	}

	//===============================================================
	// method
	//===============================================================
	/// <summary>
	/// コライダーの横幅を変更する
	/// </summary>
	public void SetColliderWidth(float width)
	{
		// Only the x size changes; y and z are kept. The Vector3 struct is copied, edited and
		// written back because the property returns a copy.
		Vector3 size = m_collider.size;
		size.x = width;
		m_collider.size = size;
	}

	/// <summary>
	/// 商品情報をセット
	/// </summary>
	public void SetItem(ShopItem item)
	{
		// Stored so OnCellClicked can hand it back.
		m_item = item;

		m_label_price.text = item.price;
        // Title and bonus row are hidden first; only the ItemPack and Cp branches turn them back
        // on.
        m_title.gameObject.SetActive(false);
        m_omake.SetActive(false);

		switch (item.type)
		{
			// Offer cells clear both gem labels, use a fixed free-gem image and return early. The
			// sale badge and img_name texture below are therefore never applied to them.
			case ShopItemType.Offer:
				m_total_num.SetTagText(string.Empty);
				m_total_num.inspectorText = string.Empty;
				m_breakdown.text = string.Empty;
				string path = ASSETBUNDLE_FILE_PATH + "shop_gem_free_img";
				m_texture.mainTexture = ResourceLoader.Load(path + ".png") as Texture2D;
                return;
			case ShopItemType.Cp:
				// Total gems is paid plus free, e.g. 5000 + 50 = 5050, formatted by
				// SimFunc.GetResourcesStr into the localized unit text. The breakdown shows both
				// parts, as "(5000+50" followed by the localized bonus word and ")".
				string num = string.Format(Localization.Get("SHOP_GEM_UNIT"), SimFunc.GetResourcesStr(item.num_pay + item.num_free));
				string total_num = "<icon=font_gem_icon_24>" + num;
				m_total_num.SetTagText(total_num);
				m_total_num.inspectorText = total_num;
				string breakdown = string.Format("({0}+{1}{2})", item.num_pay, item.num_free, Localization.Get("SHOP_OMAKE"));
				m_breakdown.text = breakdown;

				// Only the first prize is shown. Its icon tag comes from IconTagDef.Get_20 by
				// prize type and is written before the count.
				if (item.prizes != null && 0 < item.prizes.Length)
				{
					m_omake.SetActive(true);
					SvCpPrizepackData s_prize = item.prizes[0];
					m_omake_name.text = s_prize.prize_name;
					// おまけがジェムならジェムのアイコンを
					string kind = IconTagDef.Get_20(s_prize.prize_type);
			        m_omake_num.SetTagText("+" + kind + s_prize.prize_num);
				}
                break;
			case ShopItemType.ItemPack:
                // Item packs hide the breakdown line and move the two-line total label into its
                // place.
                m_breakdown.gameObject.SetActive(false);

				string _num = string.Format(Localization.Get("SHOP_GEM_UNIT"), SimFunc.GetResourcesStr(item.num_pay + item.num_free));
				string _num_total = "<icon=font_gem_icon_20>" + _num;
				string _total_num = _num_total + "\n<icon=font_item_itemset_icon_20>" + Localization.Get("SHOP_ITEMSET");
				m_total_num.SetTagText(_total_num);
				m_total_num.inspectorText = _total_num;
				m_total_num.transform.localPosition = m_breakdown.transform.localPosition;

                m_title.gameObject.SetActive(true);
                m_title.text = item.name;
                break;
		}

		m_sale.SetActive(false);
		// The sale badge shows only when is_first_only is exactly 1, using the item's message as
		// its text.
		if (item.limited_item != null && item.limited_item.is_first_only == 1)
		{
			m_sale.SetActive(true);
			m_sale_label.text = item.limited_item.message;
		}

		// The image path is the folder + img_name + .png; img_name keeps its default shop_gem_01
		// when the store gave none.
		m_texture.mainTexture = ResourceLoader.Load(ASSETBUNDLE_FILE_PATH + item.img_name + ".png") as Texture2D;
	}

	//===============================================================
	// private method
	//===============================================================
	void OnCellClicked(GameObject go)
	{
		// The select sound plays only when a listener is attached.
		if (eventCellClicked != null)
		{
			SeManager.PlaySelect();
			eventCellClicked(m_item);
		}
	}

	//===============================================================
	// private member
	//===============================================================
	ShopItem m_item;
	BoxCollider m_collider;
}
