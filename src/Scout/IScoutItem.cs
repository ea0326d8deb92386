/*
 * Exposes the category that decides how a cell's item is bought.
 */
namespace Scout
{
	/// <summary>
	/// スカウト画面・装飾ポイントショップのセルが持つ商品。種類で購入処理が分かれる
	/// </summary>
	public interface IScoutItem
	{
		PurchaceCategory PurchaseCategory { get; }
	}
}
