public enum TutorialIntroDef
{
	/// <summary>
	/// Members are implicit from 0 and appear to run in play order, except OpMovie onward, which
	/// sit after SIM_1.
	/// </summary>
	DataTransferConfirmation,	// データ引き継ぎ確認
	TutorialDownload,			// チュ－トリアルダウンロード
	Drama_1_1a,					// チュ－トリアル宣言～宝抽選選択
	RTS_1,						// 宝抽選ゲーム～ゲーム終了演出まで
	Drama_1_1b,					// クエスト達成報告
	MAP_1,						// マップ2-1戦闘選択～出撃演出まで
	Drama_1_2a,					// 王様との会話～宝抽選選択
	RTS_2,						// 宝抽選2回目～結果表示まで
	Drama_1_2b,					// 船作り説明～ドロップキャンセル
	MAP_2,						// マップ1-1戦闘選択～出撃演出まで
	SIM_1,						// 母港へ～報酬演出まで
	OpMovie,					// オープニングムービー
	InputName,					// プレイヤー名入力
	WaitDownload,				// 本データ引き継ぎ待ち
	GameSummary,				// ゲーム説明
	End,

	/// <summary>
	/// None is pinned to 99, well outside the step range, so adding steps before End does not move
	/// it.
	/// </summary>
	None = 99,
}
