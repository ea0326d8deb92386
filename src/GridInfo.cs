/*
 * Describes one grid cell by its x and z indices, its height, its jump permission, its panel type
 * and a no-entry flag.
 */
using UnityEngine;


public class GridInfo
{
	public int				grid_x;
	public int				grid_z;
	public int				height;				// 立方体で値にまとめられている

	public GRID_JUMP_FLAG	jump_flag;			// ジャンプの許可
	public GRID_PANEL_TYPE	panel_type;			// パネルタイプ
	public bool				no_entry;			// 進入禁止
};
