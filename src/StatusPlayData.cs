/*
 * Holds one status effect's play record: its effect slot, timers, the frame it was first
 * registered, the object that applied it, and its repeat count and coefficient.
 */
using UnityEngine;

[System.Serializable]
public class StatusPlayData
{
	public int id;
	public int eff_play_stock_idx;
	public float time;
	public float gap_time;									//	エフェクト出すまでの待ち時間
	public float wait_time;									//	エフェクト出すまでの終了時間

	public int start_frame;									// 最初に登録したフレーム
	public BtlObject atk_object;							// バフかけた奴
	public int plus_count;									// +何回した再生か
	public float coef;										// +計算の時の係数

	/// <summary>
	/// coef resets to 1.0f rather than 0, and eff_play_stock_idx resets to -1, while every other
	/// field goes to zero or null.
	/// </summary>
	public void Init()
	{
		id = 0;
		time =  0.0f;
		gap_time = 0.0f;
		eff_play_stock_idx =  -1;
		wait_time = 0.0f;
		start_frame = 0;
		atk_object = null;
		plus_count = 0;
		coef = 1.0f;
	}
};
