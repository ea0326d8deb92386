/*
 * Table of battle camera motion names, looked up by index.
 */
using UnityEngine;


// カメラモーション名テーブル
public class CBtlCamMotionName
{	
	/// <summary>
	/// Callers use the array position as the index, so inserting a name shifts every later one.
	/// </summary>
	public static string[] s_btl_cam_motion_name_tbl = new string[] 
    {
        "camera_explode_shake",          // 爆発
        "camera_full_broken",          // 轟沈
        "camera_half_broken",          // 半壊
        "camera_shake",          // 揺れ
	};
}
