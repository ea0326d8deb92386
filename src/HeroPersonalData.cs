using System.Collections.Generic;

/// <summary>
/// 個別会話 + 遺跡イベントによくつかう ヒーローのデータ集
/// </summary>
public class HeroPersonalData
{
	/// <summary>
	/// Holds hero data grouped for personal talk and ruin events.
	/// </summary>
	public SvHeroPersonalData m_personal_data;
	public List<SvQuestData> m_awakening_quests = new List<SvQuestData>();
	public List<SvHeroData> m_heroes = new List<SvHeroData>();
}
