public enum TutorialType
{
	/// <summary>
	/// Intro is 0 and the default.
	/// </summary>
	Intro,	// オープニング
	Ingame,	// インゲーム
}
