/*
 * Button that recovers stamina. Outside tutorials, a tap finds the shop product with item category
 * 19 and id 0, stores its product id and gem price, and opens the recovery dialog. The dialog's
 * reply either buys that product through a CpConsume with the stamina campaign id and discounted
 * cost, or, if the player holds a specific item, sends a use-item request.
 */
using UnityEngine;


/// <summary>
/// スタミナ回復ボタン
/// </summary>
public class StaminaButton : MonoBehaviour
{
	[SerializeField]
	private UIEventListener m_button = null;

	// プレイヤーデータ
	private int m_fill_cp = 0;  // 充填で必要なジェム数
	private int m_stamina_gem_full_id = 0;

	// クラス
	private CpConsume m_cp_consumer = null;
	protected ConnectBase m_connecting = null;

	private void Awake()
	{
		if (m_button != null)
		{
			m_button.onClick = (go) =>
			{
				// チュートリアル中はタップ禁止
				if (TutorialManager.IsTutorial)
				{
					return;
				}

				SvShopProduct[] shop_product_list = BaseDataManager.GetBaseData().shopProductList;
				SvShopProduct pdata = System.Array.Find(shop_product_list, (SvShopProduct a) => {
					return a.item.category == 19 && a.item.id == 0;
				});

				// Product id and price are kept in fields so OnDialogClosed can use them after the
				// dialog closes.
				m_stamina_gem_full_id = pdata.product_id;
				m_fill_cp = pdata.req_gem;

				// ダイアログを開く
				StaminaRecoveryDialog.Open(m_fill_cp, null, true, false, OnDialogClosed);
			};
		}

		// The component is disabled at once; the click handler still works because the listener
		// invokes it.
		enabled = false;
	}

	/// <summary>
	/// スタミナ回復ダイアログの回答を受け取る
	/// </summary>
	private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
	{
		if (rep == StaminaRecoveryDialog.Reply.UseCp)
		{// ジェムで回復
			m_cp_consumer = new CpConsume();

			// スタミナ全回復商品を購入
			m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE)));
			// The charged amount is the stored gem price after the stamina campaign's discount.
			m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.STAMINA_DISCOUNT_RATE), null);
		}
		else if (rep == StaminaRecoveryDialog.Reply.UsePotion)
		{// 魔力の小粒を使用して回復
			SvItemData stamina_potion = UserDataManager.GetItemData(8, 0);
			// The item path is taken only when at least one is held.
			if (stamina_potion != null && stamina_potion.num > 0)
			{
				m_connecting = new ConnectBase();

				// The local count drops when the response callback runs, not when the request is
				// sent.
				m_connecting.Request(
					GameUseItemRequest.Create(8, 0),
					(bool success, ServerWebResponse res) =>
					{
						// 所持数を減らしておく
						stamina_potion.num--;
					});
			}
		}
	}
}
