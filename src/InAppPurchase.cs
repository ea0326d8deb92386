// Stands in for the store plug-in's purchase types (the game only passes its transaction record on).
/// <summary>
/// ストアの購入情報
/// </summary>
public class InAppPurchase
{
	/// <summary>
	/// 1件の取引
	/// </summary>
	public struct TransactionInfo
	{
		public string productID;
	}
}
