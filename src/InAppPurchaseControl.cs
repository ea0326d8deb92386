/*
 * Loads the server's product list, adds the store's prices, and runs a purchase in three server
 * and store steps. StartInitialize requests the list and asks InAppPurchase for the prices of its
 * ids. Only when those prices come back does it set m_products, which makes IsPrepared true and
 * lets GetProductInfo and SelectProduct work. In Purchase, each step runs in the previous step's
 * callback. Every failed step goes to Fail, which wraps a message in an exception for
 * PurchaseFailureDelegate, and success goes to the virtual OnPurchased.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 課金ストアの窓口。商品一覧と購入、購入前の年齢確認の呼び出しを受け持つ
/// </summary>
public class InAppPurchaseControl : SingletonBase<InAppPurchaseControl>
{
	/// <summary>
	/// ストアの商品情報
	/// </summary>
	public class ProductInfo
	{
		public string productID;
		public string name;
		public string price;
		public int cpBuy;
		public int cpFree;
		public int isItemset;		// 1ならアイテムセット
		public SvCpShopItemLimited limitedItem;
		public SvCpPrizepackData[] prizes;
		public int priority;
		public string img_name;
	}

	public delegate void RedistAgeAcceptDelegate(int year, int month, Action<bool, ServerWebResponse> finished);
	public delegate void RedistAgeDenyDelegate();

	// 年齢の入力を求める(入力されたら accept、断られたら deny)
	public Action<RedistAgeAcceptDelegate, RedistAgeDenyDelegate> PurchaseRedistAgeDelegate;
	// 購入失敗(取引情報、エラーコード、例外)
	public Action<InAppPurchase.TransactionInfo?, int, Exception> PurchaseFailureDelegate;
	// 購入前の確認。null なら確認せずに進む
	public Action<ProductInfo, Action<bool>> ConfirmPurchaseDelegate;

	/// <summary>
	/// Stays null until the price query answers, so null means not ready; StartInitialize replaces
	/// the whole list rather than editing it.
	/// </summary>
	private List<ProductInfo> m_products = null;
	private ConnectBase m_connect = new ConnectBase();

	// The store connection lasts as long as the app: once loaded (after the login) it leaves the
	// boot's additive scene, which the boot removes when it ends, and gets the store ready.
	private void Start()
	{
		transform.parent = null;
		StartInitialize();
	}

	/// <summary>
	/// ストアの準備(商品一覧の取得)。サーバの商品一覧に、ストアの価格を付ける
	/// </summary>
	public void StartInitialize()
	{
		m_connect.Request(IapCpProductListRequest.Create(GameDef.PLATFORM_ANDROID, GameDef.STORE_GOOGLE_PLAY), (success, res) =>
		{
			var list = success ? ((IapCpProductListResponse)res).product_list : null;
			// A failed request or a missing list leaves m_products as it was, so on the first load
			// the store stays unprepared.
			if (list == null)
			{
				return;
			}
			InAppPurchase.QueryPrices(Array.ConvertAll(list, p => p.product_id), prices =>
			{
				var products = new List<ProductInfo>();
				foreach (SvProductID p in list)
				{
					string price;
					// The price stays null when the store reports none for this id, and the
					// product is still listed.
					prices.TryGetValue(p.product_id, out price);
					products.Add(new ProductInfo { productID = p.product_id, name = p.item_name, price = price, cpBuy = p.cp_buy, cpFree = p.cp_free,
						isItemset = p.is_itemset, limitedItem = p.limited_item, prizes = p.prizes, priority = p.priority, img_name = p.img_name });
				}
				m_products = products;
			});
		});
	}

	public bool IsPrepared()
	{
		return m_products != null;
	}

	/// <summary>
	/// Appends to the caller's list without clearing it, and adds nothing before the store is
	/// ready.
	/// </summary>
	public void GetProductInfo(ref List<ProductInfo> infos)
	{
		if (m_products != null)
		{
			infos.AddRange(m_products);
		}
	}

	/// <summary>
	/// 購入開始。結果は各デリゲートで返る
	/// </summary>
	public void SelectProduct(string product_id)
	{
		// An unknown id and an unloaded store both end in the same failure, with no transaction.
		ProductInfo product = m_products == null ? null : m_products.Find(p => p.productID == product_id);
		if (product == null)
		{
			Fail(null, "store not prepared");
			return;
		}
		if (ConfirmPurchaseDelegate != null)
		{
			// A declined confirmation ends silently, without calling the failure delegate.
			ConfirmPurchaseDelegate(product, ok => { if (ok) Purchase(product); });
			return;
		}
		Purchase(product);
	}

	private void Purchase(ProductInfo product)
	{
		int lang = (int)SaveContext.language;
		m_connect.Request(GoogleStartIapPurchaseGoogleRequest.Create(lang, GameDef.PLATFORM_ANDROID, GameDef.STORE_GOOGLE_PLAY, product.productID), (success, res) =>
		{
			if (!success)
			{
				Fail(null, "purchase not started");
				return;
			}
			var start = (GoogleStartIapPurchaseGoogleResponse)res;
			// The age that sets the purchase limits is asked, and sent, where the server asks for it.
			if (start.need_parental_confirm != 0 && PurchaseRedistAgeDelegate != null)
			{
				// The deny callback does nothing, and either way this call returns without
				// starting the store purchase.
				PurchaseRedistAgeDelegate((year, month, finished) =>
				{
					m_connect.Request(IapUserAgeChangeExecRequest.Create(year, month), finished);
				}, () => { });
				return;
			}
			InAppPurchase.Purchase(product.productID, start.uniq_id, (tinfo, error_code) =>
			{
				// A null transaction counts as a cancel, and the store's error code is passed on.
				if (tinfo == null)
				{
					Fail(null, "purchase cancelled", error_code);
					return;
				}
				InAppPurchase.TransactionInfo t = tinfo.Value;
				m_connect.Request(GoogleCompleteIapPurchaseGoogleRequest.Create(lang, GameDef.PLATFORM_ANDROID, GameDef.STORE_GOOGLE_PLAY,
					BundleInfo.GetBundleIdentifier(), t.transactionID, t.receipt, 0), (done, complete) =>
				{
					if (!done)
					{
						// The transaction is passed here because the store purchase went through
						// but the server did not confirm it.
						Fail(tinfo, "purchase not completed");
						return;
					}
					var c = (GoogleCompleteIapPurchaseGoogleResponse)complete;
					OnPurchased(t, c.cp, c.cp_destination);
				});
			});
		});
	}

	/// <summary>
	/// 購入成功(cp は付与されるジェム数、destination は付与先)
	/// </summary>
	protected virtual void OnPurchased(InAppPurchase.TransactionInfo tinfo, int cp, int destination)
	{
	}

	private void Fail(InAppPurchase.TransactionInfo? tinfo, string message, int error_code = 0)
	{
		if (PurchaseFailureDelegate != null)
		{
			PurchaseFailureDelegate(tinfo, error_code, new InvalidOperationException(message));
		}
	}
}
