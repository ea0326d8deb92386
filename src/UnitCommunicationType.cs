/// <summary>
/// ユニットコミュニケーションデータ
/// </summary>
public enum UnitCommunicationType
{
	/// <summary>
	/// Starts at 0, unlike UNIT_COMMU_TYPE, which starts at 1.
	/// </summary>
	Encounter,		// 出会い
	Awakening,		// 覚醒
	HeroLevel,		// ヒーローレベル
	CrewTotalLevel,	// クルーレベルの合算
	HomeportLevel,	// 母港レベル
}
