/// <summary>
/// 課金ストアの窓口(購入成功の通知つき)
/// </summary>
public class InAppPurchaseControlJack : InAppPurchaseControl
{
	// 購入成功(取引情報、付与ジェム数、付与先)
	public System.Action<InAppPurchase.TransactionInfo?, int, int> purchaseSuccessDelegate;

	/// <summary>
	/// Hands the completed purchase to purchaseSuccessDelegate and does nothing when no handler is
	/// set.
	/// </summary>
	protected override void OnPurchased(InAppPurchase.TransactionInfo tinfo, int cp, int destination)
	{
		if (purchaseSuccessDelegate != null)
		{
			purchaseSuccessDelegate(tinfo, cp, destination);
		}
	}
}
