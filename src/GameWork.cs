/*
 * Keeps battle and map hand-off data in static fields across scenes; Clear, run at singleton wake,
 * resets them to null or fresh objects and clears QuestUtil's last quest.
 */
using UnityEngine;


/// <summary>
/// ゲームシーンを跨いで共有できるデータ
/// </summary>
public class GameWork : SingletonBase<GameWork>
{
	// バトル開始
	public static BtlStartData s_btl_start_data = null; //マップ上のオブジェクトからバトルに飛んだ時に使用するデータ
	// バトル結果
	public static BtlResultData s_btl_result_data = null;

    // マップ開始
    public static MapStartData s_map_start_data = null; 
	protected override void OnSingletonAwake()
	{
		Clear();
	}

	public void Clear()
	{
		s_btl_start_data = null;
		s_map_start_data = new MapStartData();
        s_btl_result_data = new BtlResultData();

        QuestUtil.ClearLastQuest();
    }
}
