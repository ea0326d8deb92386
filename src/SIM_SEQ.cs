using UnityEngine;

public enum SIM_SEQ
{
	/// <summary>
	/// Stages run in order from table load to play.
	/// </summary>
	NONE,
	LOAD_TBL,		// データテーブルロード中
	LOAD,			// データロード・生成中
	INIT,			// 初期化終了まで
	PLAY,			// 初期化終了
}
