/*
 * Shadow variant for flying characters that places the shadow on whichever ship cell is found
 * under the character's feet, not the ship cell the character is moving toward. Its height is
 * always that cell's centre height, whatever the air flag says.
 */
using UnityEngine;

// キャラの影だが、飛行中は船のセルの上に影を作る
public class CharaShadowFly : CharaShadow
{
	// 猫が乗っている海と船の上にOKな処理だが、飛行なので、下から常に影を描く処理
	public override bool IsBoardingShip( out Ship ship, out int cell_idx, Vector3 my_pos)
	{
		int			msp_player_idx	= -1;
		int			ship_idx		= -1;
		int			ship_cell_idx	= -1;
		float		out_ship_ray_y	= 0f;

		// ボーディング用の処理を使うと、着地前に着地先の座標にシャドウがスライドしてしまう
		// 飛行中の移動先の船を参照せずに、下から常に影を描く処理
		if ( Owner.m_move_controller.CalcMyFootCellInfo( out msp_player_idx, out ship_idx, out ship_cell_idx, out out_ship_ray_y) )
		{
			ship		= Owner.GetBtlPlayer( msp_player_idx).m_ship[ship_idx];
			cell_idx	= ship_cell_idx;
			return true;
		}
		ship		= null;
		cell_idx	= -1;
		return false;
	}

	// 少しだけ上の座標にするだけのシンプルな処理
	public override float SetPosYShadowShip( Ship ship, int cell_idx, bool air, Vector3 my_pos)
	{
		// The air flag and my_pos are ignored here; the height comes only from the cell found
		// under the feet.
		Vector3		out_ship_pos = ship.Grid.GetCellCenter( cell_idx) ;
		float		out_ship_y = out_ship_pos.y ;

		return out_ship_y;
	}
}
