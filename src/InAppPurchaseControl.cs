// Stands in for the store connection: it never gets prepared, so there are no products and a purchase fails (a test may set a lineup and the answer).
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
	/// Set only by a test: the lineup the store then offers, and whether a purchase goes through.
	/// </summary>
	public static List<ProductInfo> s_test_products = null;
	public static bool s_test_purchase_succeeds = false;

	private List<ProductInfo> m_products = null;
	private bool m_age_entered = false;

	// The store connection lasts as long as the app: once loaded it leaves the boot's additive
	// scene, which the boot removes when it ends.
	private void Start()
	{
		transform.parent = null;
	}

	/// <summary>
	/// ストアの準備(商品一覧の取得)
	/// </summary>
	public void StartInitialize()
	{
		m_products = s_test_products;
	}

	public bool IsPrepared()
	{
		return m_products != null;
	}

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
		ProductInfo product = m_products == null ? null : m_products.Find(p => p.productID == product_id);
		if (product == null)
		{
			Fail("store not prepared");
			return;
		}
		if (ConfirmPurchaseDelegate != null)
		{
			ConfirmPurchaseDelegate(product, ok => { if (ok) Purchase(product); });
			return;
		}
		Purchase(product);
	}

	private void Purchase(ProductInfo product)
	{
		// The age that sets the purchase limits is asked, and sent, before the first purchase.
		if (!m_age_entered && PurchaseRedistAgeDelegate != null)
		{
			PurchaseRedistAgeDelegate((year, month, finished) =>
			{
				new ConnectBase().Request(IapUserAgeChangeExecRequest.Create(year, month), (success, res) =>
				{
					m_age_entered = success;
					finished(success, res);
				});
			}, () => { });
			return;
		}
		if (!s_test_purchase_succeeds)
		{
			Fail("purchase failed");
			return;
		}
		var tinfo = new InAppPurchase.TransactionInfo();
		tinfo.productID = product.productID;
		OnPurchased(tinfo, product.cpBuy + product.cpFree);
	}

	/// <summary>
	/// 購入成功(cp は付与されるジェム数)
	/// </summary>
	protected virtual void OnPurchased(InAppPurchase.TransactionInfo tinfo, int cp)
	{
	}

	private void Fail(string message)
	{
		if (PurchaseFailureDelegate != null)
		{
			PurchaseFailureDelegate(null, 0, new InvalidOperationException(message));
		}
	}
}
