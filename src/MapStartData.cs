/// <summary>
/// Plain holder for data carried into map startup, such as battle return state, PvP and revenge ids
/// and a quest to open. The constructor sets only the battle-return and PvP flags.
/// </summary>
public class MapStartData
{
	public bool m_is_battle_return;
	public bool m_is_battle_cleared;
	public long m_quest_battle_id;
	public bool m_is_pvp_battle;
    public bool m_is_revenge_battle;
    public int  m_is_pvp_user_id;
    public long m_revenge_battle_id;

    public bool m_is_open_quest;
	public int m_open_quest_area;
	public int m_open_quest_hub;
	public int m_open_quest_id;

    public MapStartData()
	{
		m_is_battle_return = false;
        m_is_pvp_battle = false;
	}
}
