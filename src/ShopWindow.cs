/*
 * Full-screen shop that lists store products and runs the purchase flow. Awake builds the product
 * list from the in-app purchase service, sorted by priority. Start waits for the default shop
 * image to load, then creates one ShopItemCell per product in the grid. A cell tap goes through
 * OnItemClicked, a confirmation dialog, an extra confirmation for item packs, and then ProcessBuy,
 * which registers callbacks on the purchase service singleton and selects the product.
 * m_attempt_to_buy marks a purchase in progress and blocks further taps until success, failure or
 * a refused age entry clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Shop;

/// <summary>
/// ショップ
/// </summary>
public class ShopWindow : FullWindowBase
{

	/// <summary>
	/// Image preloaded in Start and unloaded in OnClosed; it matches the default img_name of
	/// ShopItem.
	/// </summary>
	public const string DEFAULT_IMG_NAME = "shop_gem_01";

    [UnityEngine.SerializeField] private TokushouhouWebView m_tokushou_webview;
    [UnityEngine.SerializeField] private UIEventListener m_tokushou_button;
    [UnityEngine.SerializeField] private UnityEngine.GameObject m_cell_btn_prefab;
    [UnityEngine.SerializeField] private UIGrid m_grid;

    [UnityEngine.SerializeField] private UnityEngine.GameObject storeUnableObject;

    /// <summary>
    /// Callbacks set through SetEvent; m_closed receives m_answer when the window closes.
    /// </summary>
    private System.Action<Reply> m_closed;
    private System.Action m_opened;
    public enum Reply
    {
        Canceled,
        Purchased,
        /// <summary>
        /// OK is another name for Purchased and shares its value.
        /// </summary>
        OK = Purchased,
    }

    /// <summary>
    /// Starts as Canceled, the enum's first value, so closing without a purchase reports Canceled.
    /// </summary>
    private Reply m_answer;

    //===============================================================
    // UnityMessage
    //===============================================================
    protected override void Awake()
    {
        base.Awake();

        // The lineup is built in Awake, so it exists before Start creates the cells from it.
        BuildLineupData();
        // The terms web view starts hidden. The terms button shows it, and the web view's own
        // close handler hides it again.
        m_tokushou_webview.gameObject.SetActive(false);
        m_tokushou_button.onClick = OnClick_Tokushou;

        storeUnableObject.SetActive(false);
    }

    IEnumerator Start()
    {
		// Waits for the default shop image asset before building cells, whose SetItem loads
		// textures from that same folder.
		yield return StartCoroutine(AssetBundleManager.WaitForLoad(ShopItemCell.ASSETBUNDLE_FILE_PATH + DEFAULT_IMG_NAME + ".png", false));
        CreateLineupCell();

        // The overlay marks the store as unavailable whenever the STORE function is disabled.
        if( storeUnableObject != null )
        {
            bool store_enable = GameFunction.IsEnabled( GameFunction.EnableType.STORE );
            storeUnableObject.SetActive(! store_enable );
        }

        // Resets the grid's parent to the origin once the cells are added.
        m_grid.transform.parent.localPosition = UnityEngine.Vector3.zero;

    }

	protected override void OnClickClose(UnityEngine.GameObject go)
	{
		base.OnClickClose(go);

		// Closing via the close button records Canceled as the answer.
		m_answer = Reply.Canceled;
	}

    protected override void OnClosed()
    {
        base.OnClosed();


		// Releases the preloaded default image and runs the pending asset unload.
		AssetBundleManager.UnloadFile(ShopItemCell.ASSETBUNDLE_FILE_PATH + DEFAULT_IMG_NAME + ".png");
		AssetBundleManager.UnloadExec();


        // The caller learns whether a purchase happened: Purchased only after PurchaseSuccess,
        // Canceled otherwise.
        if (m_closed != null)
        {
            m_closed(m_answer);
        }

		var purchase = (InAppPurchaseControlJack)SingletonBase<InAppPurchaseControl>.Instance;
		purchase.purchaseSuccessDelegate = null; // マスタデータ再取得で上書きされる前にコールバック受け取りを解除しておく

		// The window is destroyed last, after the callback and the delegate cleanup.
		this.DestroyFullWindow();
    }

    protected override void OnOpened()
    {
        base.OnOpened();

        if (m_opened != null)
        {
            m_opened();
        }

    }


    //===============================================================
    // private method
    //===============================================================
    void CreateLineupCell()
    {
        // When the STORE function is disabled, only Offer items get cells. GetIapLineupData
        // produces only Cp and ItemPack items, so the grid is then left empty.
        foreach (ShopItem item in m_items)
        {
            if( ! GameFunction.IsEnabled( GameFunction.EnableType.STORE ) )
            {
                if (item.type != ShopItemType.Offer)
                {
                    continue;
                }
            }
            var cell_go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(m_cell_btn_prefab);
            var cell = cell_go.GetComponent<ShopItemCell>();
            // If the prefab lacks ShopItemCell, setup is skipped but the object is still added to
            // the grid.
            if (cell != null)
            {
                cell.SetItem(item);
                cell.eventCellClicked = OnItemClicked;
                // Collider width matches the grid cell width, so the tap area covers one column.
                cell.SetColliderWidth(m_grid.cellWidth);
            }
            // Scale is reset after AddChild, which reparents the cell.
            m_grid.AddChild(cell_go.transform);
            cell_go.transform.localScale = UnityEngine.Vector3.one;
        }
    }

    private void OnItemClicked(ShopItem item)
    {
        // Taps are ignored while a purchase is in progress, and Offer items never open a dialog.
        if (m_attempt_to_buy != null)
        {
            return;
        }

        if (item.type == ShopItemType.Offer)
        {
			return;
        }
		
        OpenConfirmDialog(item);
    }

    private void OpenConfirmDialog(ShopItem item)
    {
        // Each part stays empty unless its condition holds. Unused {pay}, {free}, {itemset},
        // {once} and {omake} markers in the dialog text are therefore replaced with nothing.
        string omake = string.Empty;
        string pay = string.Empty;
        string free = string.Empty;
        string itemset = string.Empty;

        // Example: num_pay 5000 and num_free 0 fill only {pay}, and {free} becomes empty.
        if (0 < item.num_pay)
        {
            pay = "<icon=font_gem_icon_24>" + string.Format(Localization.Get("SHOP_CONFIRM_PAY"), SimFunc.GetResourcesStr(item.num_pay));
        }

        if (0 < item.num_free)
        {
            free = "<icon=font_gem_icon_24>" + string.Format(Localization.Get("SHOP_CONFIRM_FREE"), SimFunc.GetResourcesStr(item.num_free));
        }

        if (item.type == ShopItemType.ItemPack)
        {
            itemset = Localization.Get("SHOP_CONFIRM_ITEMSET");
            string itemset_item = string.Empty;
            // Item pack prizes become one line each (icon tag plus localized count). The trailing
            // newline is trimmed, then the lines are inserted into the localized item-set text as
            // {0}. With no prizes the part is empty.
            if (item.prizes != null)
            {
				foreach (SvCpPrizepackData s_prize in item.prizes)
                {
					string num = string.Format(Localization.Get("SHOP_GEM_UNIT"), s_prize.prize_num);
                    itemset_item += IconTagDef.Get_24(s_prize.prize_type) + num + "\n";
                }
                itemset_item = itemset_item.TrimEnd('\n');
                itemset = string.Format(itemset, itemset_item);
            }
            else
            {
                itemset = itemset_item;
            }
        }
        else if (item.type == ShopItemType.Cp)
        {
            // Cp items list every prize the same way under the localized bonus text; with no
            // prizes {omake} stays empty.
            if (item.prizes != null && 0 < item.prizes.Length)
            {
                string format = string.Empty;
                format = Localization.Get("SHOP_CONFIRM_OMAKE");
                foreach (SvCpPrizepackData s_prize in item.prizes)
                {
					string num = string.Format(Localization.Get("SHOP_GEM_UNIT"), s_prize.prize_num);
                    omake += IconTagDef.Get_24(s_prize.prize_type) + num + "\n";
                }
                omake = omake.TrimEnd('\n');
                omake = string.Format(format, omake);
            }
        }

        string once = string.Empty;
        if (item.limited_item != null && item.limited_item.is_first_only == 1)
        {
            once = Localization.Get("SHOP_CONFIRM_ONCE");
        }    

        // ダイアログデータ取得
        var dialog_data = DataTableManager.GetData<UIDialogData>(30);
        // Title, body and button texts are localization keys taken from the dialog data row.
        string title = Localization.Get(dialog_data.title);
        string context = Localization.Get(dialog_data.context);
        context = context.Replace("{pay}", pay)
                        .Replace("{free}", free)
                        .Replace("{itemset}", itemset)
                        .Replace("{once}", once)
                        .Replace("{omake}", omake);
        // The trim removes blank lines left behind when trailing placeholders were empty.
        context = context.TrimEnd('\n');

        DialogMessage.Open(dialog_data.dialog_type, context, title,
            Localization.Get(dialog_data.btn_txt_accept),
            Localization.Get(dialog_data.btn_txt_deny),
            null,
            (rep) =>
            {
                // Only YES continues. Other replies change nothing, so another tap can reopen the
                // dialog.
                if (rep == WindowResponse.Reply.YES)
                {
                    OnConfirmed(item);
                }
            },
            NGUIText.Alignment.Left,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG, true);
    }

    private void OnConfirmed(ShopItem item)
    {
		// ６００円パックの最終確認
		if( item.type == ShopItemType.ItemPack )
		{
            // Item packs need a second YES before buying. Cp items below buy straight after the
            // first dialog, and any other type does nothing.
            DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_CONFIRM_STARTER_PACK, null, (rep) =>
            {
                if (rep == WindowResponse.Reply.YES)
                {
                    // Setting m_attempt_to_buy before ProcessBuy blocks further taps and lets
                    // RedistAge retry with the same item.
                    m_attempt_to_buy = item;
                    ProcessBuy(m_attempt_to_buy);
                }
            });
		}
		// それ以外
		else if( item.type == ShopItemType.Cp )
		{
			m_attempt_to_buy = item;
			ProcessBuy(m_attempt_to_buy);
		}
    }

    /// <summary>
    /// 購入に使った商品
    /// </summary>
    private ShopItem m_attempt_to_buy;

    private void ProcessBuy(ShopItem item)
    {
        // All callbacks are registered before SelectProduct so the service reports back to this
        // window. The success callback lives on the InAppPurchaseControlJack subclass, hence the
        // cast.
        InAppPurchaseControl.Instance.PurchaseRedistAgeDelegate = RedistAge;

        var purchase = (InAppPurchaseControlJack)SingletonBase<InAppPurchaseControl>.Instance;
        purchase.purchaseSuccessDelegate = PurchaseSuccess;

        InAppPurchaseControl.Instance.PurchaseFailureDelegate = PurchaseFailed;

        InAppPurchaseControl.Instance.ConfirmPurchaseDelegate = null; // 確認画面スキップ

        // Starts the store purchase for the product id; the result arrives through the callbacks
        // registered above.
        InAppPurchaseControl.Instance.SelectProduct(item.product_id);
    }

    private void RedistAge(InAppPurchaseControl.RedistAgeAcceptDelegate accept, InAppPurchaseControl.RedistAgeDenyDelegate deny)
    {
        // Age entry window. On YES, year and month go to accept, whose completion re-runs
        // ProcessBuy with the stored item. On any other reply the attempt is cleared, Canceled is
        // recorded and deny is called.
        RedistAgeWindow.Open((rep, year, month) =>
        {
            if (rep == WindowResponse.Reply.YES)
            {
                accept(year, month, (success, res) =>
                {
                    // 購入処理を再実行
                    ProcessBuy(m_attempt_to_buy);
                });
            }
            else
            {
                m_attempt_to_buy = null;    // 購入に使っていた商品をリセット
                m_answer = Reply.Canceled;
                deny();
            }
        });
    }

    private void PurchaseSuccess(InAppPurchase.TransactionInfo? tinfo, int cp, int destination)
    {
        // Clearing the attempt and recording Purchased before Close means OnClosed reports
        // Purchased to the caller.
        m_attempt_to_buy = null;
        m_answer = Reply.Purchased;
        this.Close();
    }

    private void PurchaseFailed(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception)
    {
        m_attempt_to_buy = null;    // 購入に使っていた商品をリセット
        m_answer = Reply.Canceled;

        // Shows the incomplete-purchase dialog; the shop stays open, so another item can be tried.
        DialogMessage.Open(DIALOG_KIND.SHOP_PURCHASE_UNCOMPLETE, null, null);
    }

    public void SetEvent(System.Action opend, System.Action<Reply> closed)
    {
        m_opened = opend;
        m_closed = closed;
    }
    void OnClick_Tokushou(UnityEngine.GameObject go)
    {
        SeManager.PlayOpenWindow();
        // Activating the web view object shows the terms page; its OnEnable re-applies the
        // remembered visibility.
        m_tokushou_webview.gameObject.SetActive(true);
    }

    /// <summary>
    /// IAP(userId.storekit)の商品一覧取得
    /// </summary>
    /// <returns></returns>
    ShopItem[] GetIapLineupData()
    {
        // 商品一覧リクエスト前はリスト作らないで返す
        if (!InAppPurchaseControl.Instance.IsPrepared())
        {
            // Returns an empty array, so the lineup and grid stay empty when the purchase service
            // is not prepared.
            return new ShopItem[0];
        }

        List<InAppPurchaseControl.ProductInfo> pro_infos = new List<InAppPurchaseControl.ProductInfo>();
        // Product info is filled into the list passed by ref; one ShopItem is built per entry, in
        // the same order.
        InAppPurchaseControl.Instance.GetProductInfo(ref pro_infos);

        ShopItem[] items = new ShopItem[pro_infos.Count];
        for (int i = 0; i < items.Length; i++)
        {
            InAppPurchaseControl.ProductInfo pro_info = pro_infos[i];
            items[i] = new ShopItem();

            // ダミー価格の場合は、ストア非接続を表示
            if (string.IsNullOrEmpty(pro_info.price) || pro_info.price == "\0")
            {
                items[i].price = "￥0" + "\n(ストア非接続)";
            }
            else
            {
                items[i].price = pro_info.price;
            }

            items[i].num_free = pro_info.cpFree;
            items[i].num_pay = pro_info.cpBuy;
            items[i].name = pro_info.name;
            items[i].product_id = pro_info.productID;
            // isItemset of 1 makes an ItemPack and any other value a Cp item; Offer is never
            // produced here.
            items[i].type = pro_info.isItemset == 1 ? ShopItemType.ItemPack : ShopItemType.Cp;
            items[i].limited_item = pro_info.limitedItem;
            items[i].prizes = pro_info.prizes;
            items[i].priority = pro_info.priority;

            // An empty img_name keeps the default shop_gem_01 image.
            if (!string.IsNullOrEmpty(pro_info.img_name))
            {
                items[i].img_name = pro_info.img_name;
            }
        }

        return items;
    }

    /// <summary>
    /// デバッグ用リスト
    /// </summary>
    /// <returns></returns>
    ShopItem[] GetDebugLineup()
    {
        ShopItem[] items = new ShopItem[6];

        items[0] = new ShopItem();
        items[0].price = "￥1,000";
        items[0].num_pay = 5000;
        items[0].num_free = 50;
        items[0].type = ShopItemType.Cp;

        items[1] = new ShopItem();
        items[1].price = "$1.00";
        items[1].num_pay = 5000;
        items[1].num_free = 50;
        items[1].type = ShopItemType.Cp;

        items[2] = new ShopItem();
        items[2].price = "₩10,000";
        items[2].num_pay = 5000;
        items[2].num_free = 50;
        items[2].type = ShopItemType.Cp;

        items[3] = new ShopItem();
        items[3].price = "€1.00";
        items[3].num_pay = 5000;
        items[3].num_free = 50;
        items[3].type = ShopItemType.Cp;

        items[4] = new ShopItem();
        items[4].price = "￡1.00";
        items[4].num_pay = 5000;
        items[4].num_free = 50;
        items[4].type = ShopItemType.Cp;

        items[5] = new ShopItem();
        items[5].price = Localization.Get("SHOP_NOAH_ITEM");
        items[5].num_pay = 100000;
        items[5].num_free = 50;
        items[5].type = ShopItemType.Cp;

        return items;
    }

    void BuildLineupData()
    {
        // The list is rebuilt from scratch each time this runs.
        m_items = new List<ShopItem>();
        m_items.AddRange(GetIapLineupData());

        // Sorts by ascending priority, so lower values come first. For example, priorities 1 and 3
        // give 1 - 3 = -2, placing 1 before 3. Null entries compare as equal.
        m_items.Sort((a, b) =>
        {
            if (a == null || b == null)
            {
                return 0;
            }
            return a.priority - b.priority;
        });
    }

    //===============================================================
    // static method
    //===============================================================
    public static ShopWindow Open(System.Action opened, System.Action<Reply> closed)
	{
        // Creates the window from its prefab on the dialog panel. The callbacks are set before
        // Open, so they are in place whenever OnOpened and OnClosed run; then the full window is
        // shown and SetDelegate is called.
        string path = "Assets/Resources/Prefabs/Interfaces/Shop/shop_window.prefab";
        // ウインドウ生成
        var shop_window = (ShopWindow)CreateContentAndFullWindow(path, PANEL_TYPE.UI_DIALOG);

		shop_window.SetEvent(opened, closed);

		shop_window.Open();
        shop_window.SetActiveFullWindow(true);
        shop_window.SetDelegate();

        return shop_window;
    }

    //===============================================================
    // private member
    //===============================================================
    private List<ShopItem> m_items;


}
