using UnityEngine;

/// <summary>
/// ユーザーCP情報
/// </summary>
public class SvUserCP
{
	public int cp_free;                 //< 無料CP
	public int cp_buy;                  //< 有料CP
	/// <summary>
	/// The total is sent as its own field, so it is not computed here from cp_free and cp_buy.
	/// </summary>
	public int cp_total;                //< 合計CP
}
