/// <summary>
/// @brief ゲーム内で作成して持っておくべきデータのクラストップ ここから絶対に継承する
/// </summary>
public abstract class BaseDataBase
{
	/// <summary>
	/// それぞれのデータの持つパラメータを Binaryに変換する
	/// これが置いてある目的はServer会話ようのやつをどこでも使える
	/// Factoryを持っておく
	/// </summary>
	public abstract void ConvertBaseDataToBinaryData(BinaryData bd);
}
