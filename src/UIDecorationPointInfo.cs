/*
 * Gives the PvP point display the decoration points won or lost, read from the battle start data,
 * or an empty string when that data is missing.
 */
using UnityEngine;

public class UIDecorationPointInfo : UIPvPPointInfo
{
	protected override string GetWinPoint()
	{
		if( GameWork.s_btl_start_data != null
			&& GameWork.s_btl_start_data.pvp_point_data != null
			){
			return GameWork.s_btl_start_data.pvp_point_data.win_my_deco_point.ToString();
		}
		return string.Empty;
	}

	protected override string GetLosePoint()
	{
		if( GameWork.s_btl_start_data != null
			&& GameWork.s_btl_start_data.pvp_point_data != null
			){
			return GameWork.s_btl_start_data.pvp_point_data.lose_my_deco_point.ToString();
		}
		return string.Empty;
	}
}
