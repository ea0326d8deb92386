/*
 * Holds the labels for the reward end time, the rank and the display period.
 */
using UnityEngine;

public class RankingRewardInfo : MonoBehaviour 
{
	public UILabel m_end_time;				// 配布終了時間
	public UILabel m_rank;					// ランク
	public UILabel m_reward_duraration;		// 報酬表示期間
	
}
