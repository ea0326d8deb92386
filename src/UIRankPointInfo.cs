/// <summary>
/// Returns the rank points for a win and for a loss from the battle start data, or an empty string
/// when that data or its PvP point data is null.
/// </summary>
public class UIRankPointInfo : UIPvPPointInfo
{
	protected override string GetWinPoint()
	{
		if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null)
		{
			return GameWork.s_btl_start_data.pvp_point_data.win_my_rank_point.ToString();
		}
		return string.Empty;
	}

	protected override string GetLosePoint()
	{
		if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null)
		{
			return GameWork.s_btl_start_data.pvp_point_data.lose_my_rank_point.ToString();
		}
		return string.Empty;
	}
}
