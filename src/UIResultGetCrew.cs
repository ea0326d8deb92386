using UnityEngine;

/// <summary>
/// A crew member won in the battle, on the result's item page. It is added to the crew icon it
/// fills.
/// </summary>
public class UIResultGetCrew : MonoBehaviour
{
	public CrewIcon m_crew_icon;
	public long m_user_crew_id;

	public void SetCrewData(long user_crew_id)
	{
		m_user_crew_id = user_crew_id;
		m_crew_icon.SetCrew(user_crew_id, false);
	}
}
