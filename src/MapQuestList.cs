/*
 * Holds the current map's quest list and opens MapQuestWindow over it, tracking an open flag so a
 * second Open does nothing. SetQuestList must supply the array before Open, because selection
 * indices refer back into it. A StartRTS selection records the quest and asks the resource manager
 * to spend its campaign-adjusted stamina cost. The callback always closes the list, then either
 * starts sortie selection, runs the debug skip, or clears the recorded quest when spending did not
 * succeed. Close restores the area title and camera and resets the open flag.
 */
using UnityEngine;

public class MapQuestList : MonoBehaviour
{
	private SvQuestAllData[] m_quest_list;

	public MapMain m_map_main;

	private bool m_is_open;

	public MapQuestWindow m_window;

	private int m_last_select_quest = -1;

	void Start()
	{
		m_is_open = false;
	}

	private void Update()
	{
	}

	public void SetQuestList(SvQuestAllData[] quest_list)
	{
		m_quest_list = quest_list;
	}

	public void Open()
	{
		if (m_is_open)
		{
			return;
		}
		m_last_select_quest = -1;
		m_is_open = true;

		m_map_main.m_map_ui.AvoidAreaTitle(true);
		// Close is also the window's closed callback, so a window that closes by itself still
		// restores the map state.
		m_window = MapQuestWindow.Open(m_quest_list, Selected, null, null, Close);
	}

	private void Selected(MapQuestWindowResponse.Reply rep, int index)
	{
		// The window reports a cell index that matches the position in m_quest_list.
		m_last_select_quest = index;
		if (rep == MapQuestWindowResponse.Reply.StartRTS)
		{
			QuestUtil.SetLastQuest(m_quest_list[m_last_select_quest].quest_id);
			ResourceConsumeManager.PlayInstruction(
				ConsumeType.Stamina,
				CampaignUtil.GetCost(QuestUtil.GetLastBaseQuest().stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, QuestUtil.GetLastAreaId()),
				(b) => {
					// Closing first, with rep StartRTS, also closes the quest window explicitly
					// before the battle flow starts.
					Close(rep);
					if (b)
					{
						// QUEST SKIP (debug): a start and an end request clear the quest without a battle.
						if (m_map_main.m_quest_skip)
						{
							m_map_main.m_map_communication.StartQuestBattleSkip(QuestUtil.GetLastQuestId());
							return;
						}
						GameWork.s_map_start_data.m_is_pvp_battle = false;

						TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] {
							TutorialIngameDef.MAP_SortieSelect,
							TutorialIngameDef.MAP_SortieSelect2,
							TutorialIngameDef.MAP_SortieSelect3
						});

						BtlStart.SortieSelect(QuestUtil.GetLastBaseQuest().max_sortie, m_map_main.SetDramaStartBeforeRTS);
					}
					else
					{
						QuestUtil.ClearLastQuest();
					}
				}
			);
		}
	}

	public void Close(MapQuestWindowResponse.Reply rep)
	{
		m_map_main.m_map_ui.AvoidAreaTitle(false);
		m_map_main.m_map_camera.RepositPosition();
		UIManager.ClearGroup("map_quest");
		// Only a StartRTS close starts here instead of in the window, so only then is the window
		// closed from this side.
		if (rep == MapQuestWindowResponse.Reply.StartRTS)
		{
			m_window.Close();
		}
		m_is_open = false;
	}

	public bool IsOpen()
	{
		return m_is_open;
	}
}
