/*
 * Shows a two-tab dialog of daily missions and achievements fetched from the server, and lets the
 * player claim their rewards. CreateAndOpen builds the tab window from a prefab and attaches this
 * component. It then calls Load, SetActive and Open in that order, because Load fetches the
 * AchievementTabWindow that the other two use. When the window opens, OnOpen resets the tab badges
 * and sends two requests; their callbacks store m_achievement and m_dailymission, update the badge
 * counts, and the daily-mission reply builds the list for whichever tab is selected. Claims go
 * through the same ConnectBase, which refuses a new claim while a request is running, and closing
 * aborts any pending request before destroying the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementWindow : MonoBehaviour
{
    /// <summary>
    /// Tab indices, used both as toggle positions when setting up the tabs and as the values
    /// compared against GetSelectedToggleIndex in SetList.
    /// </summary>
    private struct TabType
    {
        public const int DailyMission = 0;
        public const int Achivement = 1;
    };

    private AchievementTabWindow m_window;
    /// <summary>
    /// Latest achievement list from the server; it stays null until the first reply arrives, and
    /// CreateAchievementCell and GetReceivableAchievementCount treat null as an empty list.
    /// </summary>
    private SvAchievement[] m_achievement;
    /// <summary>
    /// Latest daily-mission list; null until its reply arrives, and treated as empty by
    /// SetDailyMissionCell and GetReceivableDailyMissionCount.
    /// </summary>
    private SvDailyMission[] m_dailymission;
    /// <summary>
    /// One connector carries every request from this window, so its IsConnecting flag guards all
    /// claims and OnClose aborts whatever is in flight.
    /// </summary>
    private ConnectBase m_Connector = new ConnectBase();
    /// <summary>
    /// Maps achievement_id to the cell built for it, so a refreshed list can rewrite the existing
    /// cells in place; if an id appears twice, only the last cell built for it is kept.
    /// </summary>
    private Dictionary<int, AchievementCell> m_achievement_cells = new Dictionary<int, AchievementCell>();
    
    public static AchievementWindow CreateAndOpen()
    {
        AchievementTabWindow window =
            (AchievementTabWindow)FullWindowBase.CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Sim/achievement_tab_list.prefab", PANEL_TYPE.UI_DIALOG);

        // SetDelegate runs before this component is added, so the window is already set up when
        // Load registers OnOpen and OnClose.
        window.SetDelegate();

        AchievementWindow achievementWindow = window.gameObject.AddComponent<AchievementWindow>();
        achievementWindow.Load();
        achievementWindow.SetActive(true);
        achievementWindow.Open();

        return achievementWindow;
    }

    /// <summary>
    /// Must run before SetActive, Open or any callback, because they all use m_window. Registers
    /// OnOpen and OnClose with the window's opened and closed delegates, and sets up the two tabs
    /// with their captions and toggle handlers.
    /// </summary>
    public void Load()
    {
        m_window = GetComponent<AchievementTabWindow>();
        m_window.OpenedDelegate += OnOpen;
        m_window.ClosedDelegate += OnClose;
        m_window.SetDisableDragIfFits(true);

        m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);
        // The daily tab starts selected, so when the daily-mission reply arrives, SetList shows
        // daily missions unless the player has switched tabs by then.
        m_window.SelectToggle(TabType.DailyMission);
        m_window.SetToggleText(TabType.DailyMission, Localization.Get("DAILY_EVENT_CAPTION"));
        m_window.SetToggleText(TabType.Achivement, Localization.Get("ACHIVEMENT_CAPTION"));
        m_window.SetToggleChangeEvent(TabType.DailyMission, OnClickDailyMission);
        m_window.SetToggleChangeEvent(TabType.Achivement, OnClickAchievement);
        m_window.SetCampaign();
    }

    public void SetActive(bool is_active)
    {
        m_window.m_full_window.gameObject.SetActive(is_active);
    }

    public void Open()
    {
        SetActive(true);
        m_window.Open();
    }

    /// <summary>
    /// Runs on each opening: it clears both badges, requests the tutorial step, and refetches both
    /// lists, so the badges are set again from fresh server data.
    /// </summary>
    private void OnOpen()
    {
        // バッジ初期化
        m_window.SetToggleMarkNum(TabType.DailyMission, 0);
        m_window.SetToggleMarkNum(TabType.Achivement, 0);

        TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.SIM_DailyMission );

        SimMain.GetSimMain().m_sim_com.CollectResources();

        var sendData = GameGetUserAchievementRequest.Create();
        m_Connector.Request(sendData,
                                 delegate(bool success, ServerWebResponse response)
                                 {
                                     // Unity's overloaded equality makes this true once the
                                     // component has been destroyed, for example when the window
                                     // closed before the reply came back; the callback then does
                                     // nothing.
                                     if (this == null)
                                         return;
                                        
                                     // This callback does not check success. On failure, res_data
                                     // may be null, and the list is left as it was.
                                     GameGetUserAchievementResponse res_data = response as GameGetUserAchievementResponse;
                                     if (res_data == null)
                                         return;
                                     m_achievement = res_data.achievements;
                                     SetAchivementBadge();
                                 },
                                 false, true);

        // Sent right after the achievement request without waiting for it. Only this reply calls
        // SetList, so if the achievement tab is selected and the achievement reply has not arrived
        // yet, CreateAchievementCell finds m_achievement null and builds nothing.
        var sendData2 = GameGetUserDailyMissionRequest.Create();
        m_Connector.Request(sendData2,
                                 delegate(bool success, ServerWebResponse response)
                                 {
                                     if (this == null)
                                         return;
                                     if(success == false)
                                         return;
                                         
                                    GameGetUserDailyMissionResponse res_data = response as GameGetUserDailyMissionResponse;
                                    m_dailymission = res_data.missions;
                                    SetDailyMissionBadge();
                                     
                                    SetList();
                                 },
                                 false, true);
    }

    /// <summary>
    /// Aborts first so that pending replies do not act on a window that is about to be destroyed.
    /// The global Achieve badge is cleared only when neither list has anything left to claim; the
    /// counts come from whatever data is held, so a list that never arrived counts as zero.
    /// </summary>
    private void OnClose()
    {
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }

        bool badgeValid = false;
        badgeValid |= (0 < GetReceivableDailyMissionCount());
        badgeValid |= (0 < GetReceivableAchievementCount());
        // Invalidation is skipped when no SimNewBadgeManager instance exists.
        if (!badgeValid && SingletonBase<SimNewBadgeManager>.Instance != null)
        {
            SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(SimNewBadgeManager.BadgeDef.Achieve);
        }

        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
    }

    /// <summary>
    /// Rebuilds only for the toggle that became selected; the call reporting the other tab's
    /// deselection is ignored, so the grid is not cleared twice.
    /// </summary>
    private void OnClickAchievement(bool is_selected)
    {
        if (is_selected)
        {
            m_window.RemoveChildAll();
            CreateAchievementCell();
        }
    }

    private void OnClickDailyMission(bool is_selected)
    {
        if (is_selected)
        {
            m_window.RemoveChildAll();
            SetDailyMissionCell();
        }
    }

    /// <summary>
    /// Builds the cells for the selected tab; any index other than Achivement falls back to daily
    /// missions.
    /// </summary>
    private void SetList()
    {
        int tabIndex = m_window.GetSelectedToggleIndex();
        switch (tabIndex)
        {
            case TabType.Achivement:
                CreateAchievementCell();
                break;

            case TabType.DailyMission:
            default:
                SetDailyMissionCell();
                break;
        }
    }

    /// <summary>
    /// Does nothing while m_achievement is null. Touch is locked before the first cell is added and
    /// unlocked only in the grid's onReposition handler set below, so the list can't be tapped
    /// while it is being laid out. Every achievement gets a cell, including completed ones.
    /// </summary>
    private void CreateAchievementCell()
    {
        if (m_achievement != null)
        {
            UIManager.LockTouch();
            GameObject obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/achievement_cell.prefab") as GameObject;


            int count = 0;
            foreach (SvAchievement data in m_achievement)
            {
                GameObject cell = SceneManager.Instantiate(obj) as GameObject;
                m_window.AddChild(cell.transform);
                AchievementCell dec = cell.GetComponent<AchievementCell>();

                SetAchievementCellOne(data, dec);

                // UpdateAchievementCell later finds the cell through this id entry.
                m_achievement_cells[data.achievement_id] = dec;

                count += data.progress_max;

            }
            
            // The all-complete text is always hidden here, because achievements stay listed even
            // when they are complete.
            m_window.m_text_full_complete.gameObject.SetActive(false);
            m_window.SetScrollBarEnable(true);
            
            m_window.SetCustomSort(AchievementCell.CompareFunc);
            m_window.SetRepositionNow();

            // Assigning the handler replaces the earlier one rather than adding to it, so each
            // rebuild leaves exactly one handler; it releases the touch lock taken at the start of
            // this method.
            m_window.m_ui_grid.onReposition = () =>
                                              {
                                                  UIManager.UnlockTouch();
                                                  m_window.ResetPostion();
                                              };




        }
    }
    
    /// <summary>
    /// Rewrites the existing cells from refreshed data and then re-sorts them. It creates no cells
    /// and looks each id up with the indexer, so it expects CreateAchievementCell to have
    /// registered a cell for every achievement_id in the new list.
    /// </summary>
    private void UpdateAchievementCell()
    {

        int count = 0;
        foreach (SvAchievement data in m_achievement)
        {
            AchievementCell dec = m_achievement_cells[data.achievement_id];
            SetAchievementCellOne(data, dec);

            count += data.progress_max;

        }

        m_window.SetRepositionNow();

    }

    /// <summary>
    /// Only the first entry of reward_list is shown; a null or empty list shows reward 0, 0, 0.
    /// </summary>
    private void SetAchievementCellOne(SvAchievement achievement, AchievementCell dec)
    {
        dec.SetWindow(this, achievement);
        dec.SetName(achievement.title_text);
        dec.SetDescription(achievement.explain_text);
        dec.SetProgress(achievement.val, achievement.next_val);
        dec.SetTypeProgress(achievement.progress, achievement.progress_max);
        if (achievement.reward_list != null && achievement.reward_list.Length > 0)
        {
            dec.SetReward(achievement.reward_list[0].category, achievement.reward_list[0].id,
                            achievement.reward_list[0].num);
        }
        else
        {
            // 報酬なし
            dec.SetReward(0, 0, 0);
        }
        // Claimable means is_receivable equals 1; any other value shows the cell as not claimable.
        dec.SetComplete((achievement.is_receivable == 1), false);

        
        // Full completion needs nothing left to claim and progress at or past progress_max. For
        // example, progress 3 of 3 with is_receivable 0 is fully complete, while 3 of 3 with
        // is_receivable 1 shows as claimable instead.
        dec.SetFullComplete(achievement.is_receivable == 0 && !(achievement.progress < achievement.progress_max));
        
    }
    
    /// <summary>
    /// Ignored while any request on the shared connector is running, so a quick double tap sends
    /// only one claim. When the reply comes back, the game-service achievement named by gpgsid is
    /// set if gpgsid is non-empty, the received message is shown, and the whole list is fetched
    /// again so that cell states and the badge follow the server.
    /// </summary>
    public void GetAchievementReward(SvAchievement achievement, GameObject go)
    {
        if (m_Connector.IsConnecting)
        {
            return;
        }

        var sendData = GameReceiveUserAchievementItemRequest.Create(achievement.achievement_id);
        m_Connector.Request(sendData,
                                 delegate(bool success, ServerWebResponse response)
                                 {
                                     if (this == null)
                                         return;

                                     if (achievement.gpgsid != null &&
                                           achievement.gpgsid.Length > 0)
                                     {
                                         GooglePlayGameServiceUtil.SetAchiveMent(achievement.gpgsid);
                                     }

                                     SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ACHIVEMENT_REWARD_RECEIVED"), ColorType.InstMessage_Accept);

                                     UpdateAchievementList();
                                 },
                                 false, true);

    }

    /// <summary>
    /// Fetches the achievements again, then updates the badge and the existing cells in place. If
    /// the reply is not an achievement response, the held list is left as it was.
    /// </summary>
    void UpdateAchievementList()
    {
        var sendData = GameGetUserAchievementRequest.Create();
        m_Connector.Request(sendData,
                                 delegate(bool success, ServerWebResponse response)
                                 {
                                     if (this == null)
                                         return;
                                     GameGetUserAchievementResponse res_data = response as GameGetUserAchievementResponse;
                                     if (res_data == null)
                                         return;
                                     m_achievement = res_data.achievements;
                                     
                                     SetAchivementBadge();
                                    
                                     UpdateAchievementCell();
                                     
                                 },
                                 false, true);
    }

    /// <summary>
    /// Counts the entries whose is_receivable equals 1, or returns 0 when no list has arrived; for
    /// example, flags 1, 0, 1 give 2.
    /// </summary>
    private int GetReceivableAchievementCount()
    {
        if (m_achievement == null)
        {
            return 0;
        }
        int count = 0;

        foreach (SvAchievement data in m_achievement)
        {
            if (data.is_receivable == 1)
            {
                count++;
            }
        }

        return count;
    }
    private void SetAchivementBadge()
    {
        m_window.SetToggleMarkNum(TabType.Achivement, GetReceivableAchievementCount());
    }






    /// <summary>
    /// Skips missions already received, so when every mission has been claimed the count stays 0,
    /// the all-complete text is shown and the scroll bar is disabled. Touch locking follows
    /// CreateAchievementCell, except that here the position is reset before the unlock.
    /// </summary>
    private void SetDailyMissionCell()
    {
         if (m_dailymission != null)
        {
            UIManager.LockTouch();
            GameObject obj = ResourceLoader.Load(
                "Assets/Resources/Prefabs/Interfaces/Sim/daily_event_cell.prefab") as GameObject;

            int count = 0;
            foreach (SvDailyMission data in m_dailymission)
            {
                // Received missions are left out of the grid, but they stay in m_dailymission.
                if ( (data.is_received == 1) )
                {
                    continue;
                }

                count++;

                GameObject cell = SceneManager.Instantiate(obj) as GameObject;
                m_window.AddChild(cell.transform);
                DailyEventCell dec = cell.GetComponent<DailyEventCell>();

                dec.SetWindow(this, data);
                dec.SetName(data.title_text);
                dec.SetDescription(data.explain_text);
                dec.SetProgress(data.val, data.max_val);
                dec.SetReward(data.reward_list, m_window.IsCampainActive());
                dec.SetComplete(
                                 (data.is_completed == 1),
                                 false
                                 );
            }
            
            if (count == 0)
            {
                m_window.m_text_full_complete.gameObject.SetActive(true);
                m_window.SetScrollBarEnable(false);
            }
            else
            {
                m_window.m_text_full_complete.gameObject.SetActive(false);
                m_window.SetScrollBarEnable(true);
            }
            
            m_window.SetCustomSort(DailyEventCell.CompareFunc);
            m_window.SetRepositionNow();

            m_window.m_ui_grid.onReposition = () =>
                                              {

                                                  m_window.ResetPostion();
                                                  UIManager.UnlockTouch();
                                              };

            


        }
   }
    
    /// <summary>
    /// Refuses while a request is pending, and for missions that are already received or not yet
    /// completed, so only claimable missions reach the server. The claim also sends the ID of the
    /// daily-mission reward-rate campaign.
    /// </summary>
    public void GetDailyMissionReward(SvDailyMission mission, GameObject go)
    {
        if (m_Connector.IsConnecting)
        {
            return;
        }
        if (mission.is_received == 1 || mission.is_completed == 0)
        {
            return;
        }

        var sendData = GameReceiveUserDailyMissionItemRequest.Create(mission.mission_id, CampaignUtil.GetCampaignID(CampaignTypeDef.DAILY_MISSION_REWARD_RATE));
        m_Connector.Request(sendData,
                                 delegate(bool success, ServerWebResponse response)
                                 {
                                     if (this == null)
                                         return;

                                     // Nothing changes locally unless the claim succeeded.
                                     if (success)
                                     {
                                         // Marking the mission received locally lowers the badge
                                         // count and blocks a repeat claim without fetching the
                                         // list again.
                                         mission.is_received = 1;
                                         // Checked before the removal: if this cell is the last
                                         // child, removing it empties the list, so the
                                         // all-complete text is shown. For example, one remaining
                                         // cell gives a child count of 1, and the text appears.
                                         if (m_window.GetChildCount() == 1)
                                         {
                                             m_window.m_text_full_complete.gameObject.SetActive(true);
                                         }
                                         m_window.RemoveChild(go.transform);
                                         UnityEngine.Object.Destroy(go);
                                         
                                         m_window.SetRepositionNow();
                                         SetDailyMissionBadge();

                                         SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("ACHIVEMENT_REWARD_RECEIVED"), ColorType.InstMessage_Accept);

                                     }
                                 },
                                 false, true);

    }

    /// <summary>
    /// Counts missions that are completed but not yet received; for example, completed 1 and
    /// received 0 counts, while 1/1 and 0/0 do not.
    /// </summary>
    private int GetReceivableDailyMissionCount()
    {
        if (m_dailymission == null)
        {
            return 0;
        }
        int count = 0;

        foreach (SvDailyMission data in m_dailymission)
        {
            if ((data.is_completed == 1) && (data.is_received == 0))
            {
                count++;
            }
        }

        return count;
    }

    private void SetDailyMissionBadge()
    {
        m_window.SetToggleMarkNum(TabType.DailyMission, GetReceivableDailyMissionCount());
    }
}
