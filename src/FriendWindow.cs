/*
 * Adds a three-tab friend panel (friend list, received requests, search by friend code) onto a
 * tabbed scroll-list window. CreateAndOpen builds the window, Load wires the tabs and a recycled
 * cell list, and OnOpen copies the user's friend profiles into m_friend_all_list, sorted by last
 * play time, which every tab then filters. Server actions (release, accept, deny, request, search)
 * share one connector; each action stores a pending delegate that its success callback runs before
 * rebuilding the selected tab. New marks are counted from is_new flags and cleared per tab when it
 * is left; on close or visit, a read request is sent for the groups that were cleared.
 */
using System;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

public class FriendWindow : MonoBehaviour
{
    /// <summary>
    /// Values of SvFriendProfileData.status that the window tells apart; profiles with any other
    /// status stay in m_friend_all_list but show on neither list tab.
    /// </summary>
    public class FriendStatus
    {
        public const int RecievedApproval = 2;
        public const int Friend = 3;
    }

    /// <summary>
    /// Tab indices, matching the toggle order set up in Load.
    /// </summary>
    public class TabType
    {
        public const int FriendList = 0;
        public const int FriendApproval = 1;
        public const int FriendSearch = 2;
    }

    /// <summary>
    /// Codes sent with the read request; Both is the sum of FriendOnly and ApprovalOnly.
    /// </summary>
    public class ReadTarget
    {
        public const int FriendOnly = 1;
        public const int ApprovalOnly = 2;
        public const int Both = 3;
    }

    /// <summary>
    /// Handed to UIDynamicContent in Load as itemsParLine and itemLines.
    /// </summary>
    private const int DYNAMIC_CONTENTS_ITEMS_PAR_LINE = 1;
    private const int DYNAMIC_CONTENTS_ITEM_LINE = 7;

    private ScrollListWithTabWindow     m_window = null;
    private UIDynamicContent            m_dynamic_content = null;
    
    private GameObject  m_friend_list_cell_prefab = null;
    private GameObject  m_friend_search_prefab  = null;
    
    private int m_my_friend_code = 0;
    /// <summary>
    /// Master copy of the profiles; m_friend_list and m_approval_list are filtered views rebuilt
    /// each time a list tab is filled, and the scroll callbacks index into those views.
    /// </summary>
    private List<SvFriendProfileData>   m_friend_all_list      = null;
    private List<SvFriendProfileData>   m_friend_list          = null;
    private List<SvFriendProfileData>   m_approval_list        = null;
    /// <summary>
    /// User ids that CanRequest refuses: every profile present at open, plus users requested in
    /// this session; a released friend is removed again.
    /// </summary>
    private List<int>                  m_request_ignore_user_id_list = null;
    private FriendSearch                m_friend_search = null;

    /// <summary>
    /// Last search result and the single cell reused to show it.
    /// </summary>
    private SvFriendProfileData m_find_friend = null;
    private FriendCell m_find_friend_cell = null;

    /// <summary>
    /// Pending local updates, each set just before its request and cleared by itself once the
    /// success callback runs it.
    /// </summary>
    private System.Action               m_RelasedFunc = null;
    private System.Action               m_ApprovedFunc = null;
    private System.Action               m_RequestedFunc = null;
    private System.Action               m_DenyedFunc = null;

    /// <summary>
    /// New-entry counts shown as tab marks; the m_exist flags record that a tab's marks were
    /// cleared locally, so the read request must include that group.
    /// </summary>
    private int m_friend_new_count       = 0;
    private int m_approval_new_count     = 0;
    private bool m_exist_friend_new      = false;
    private bool m_exist_approval_new    = false;
    private bool m_event_open_flag       = false;

    private int m_total_wanted_count = 0;

    /// <summary>
    /// One connector shared by every request; aborted on close.
    /// </summary>
    private ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// ヘルパーの作成と表示
    /// </summary>
    /// <returns></returns>
    public static FriendWindow CreateAndOpen()
    {
        // Builds the tabbed list window from its prefab as a dialog-layer full window.
        ScrollListWithTabWindow window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
        window.SetDelegate();

        // Load runs before Open so OnOpen is already subscribed when the window opens.
        FriendWindow helper_window = window.gameObject.AddComponent<FriendWindow>();
        helper_window.Load();
        helper_window.Open();

        return helper_window;
    }
    /// <summary>
    /// ロード
    /// </summary>
    public void Load()
    {
        m_window = GetComponent<ScrollListWithTabWindow>();
        
        // OnOpen fills the data each time the window opens; OnClose tears the window down.
        m_window.OpenedDelegate += OnOpen;
        m_window.ClosedDelegate += OnClose;
        m_window.SetDisableDragIfFits(true);

        m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);
        m_window.SelectToggle(0);
        m_window.SetToggleText(0, Localization.Get("FRIEND_TAB_FRIEND_LIST"));
        m_window.SetToggleText(1, Localization.Get("FRIEND_TAB_FRIEND_APPROVAL"));
        m_window.SetToggleText(2, Localization.Get("FRIEND_TAB_FRIEND_SEARCH"));
        m_window.SetToggleChangeEvent(0, OnClickFriendListTab);
        m_window.SetToggleChangeEvent(1, OnClickFriendApprovalTab);
        m_window.SetToggleChangeEvent(2, OnClickFriendSearchTab);
        
        // Marks start at zero until OnOpen counts the new entries.
        m_window.SetToggleMarkNum(0, 0);
        m_window.SetToggleMarkNum(1, 0);
        m_window.SetToggleMarkNum(2, 0);
        
        m_friend_list_cell_prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/friend_list_cell.prefab");
        m_friend_search_prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/friend_search.prefab");

        // The bar is detached from the scroll view and its listeners cleared; at the end of Load
        // it is given to UIDynamicContent instead.
        m_window.m_scroll_view.verticalScrollBar = null;
        if (m_window.m_scroll_bar.onChange != null)
        {
            m_window.m_scroll_bar.onChange.Clear();
        }

        // Cell size comes from the grid's cell size, floored to whole pixels (e.g. 300.6 becomes
        // 300).
        m_dynamic_content = m_window.m_ui_grid.gameObject.AddComponent<UIDynamicContent>();
        m_dynamic_content.itemWidth = Mathf.FloorToInt(m_window.m_ui_grid.cellWidth);
        m_dynamic_content.itemHeight = Mathf.FloorToInt(m_window.m_ui_grid.cellHeight);
        m_dynamic_content.itemsParLine = DYNAMIC_CONTENTS_ITEMS_PAR_LINE;
        m_dynamic_content.itemLines = DYNAMIC_CONTENTS_ITEM_LINE;
        m_dynamic_content.prefab = m_friend_list_cell_prefab;
        m_dynamic_content.mScrollBar = m_window.m_scroll_bar;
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

    private void OnOpen()
    {
        // The list is copied and sorted first, because the label, ignore list, counts and contents
        // that follow all read m_friend_all_list.
        m_my_friend_code = UserDataManager.FriendCode;
        // A separate list, so local removals also have to be applied to UserDataManager.Friends,
        // as the release and deny delegates do.
        m_friend_all_list = new List<SvFriendProfileData>(UserDataManager.Friends.Values);
        m_friend_all_list.Sort(OrderDescByLastPlayTime);
        UpdateFirnedListTabLabel();
        CreateRequestIgnoreUserIdList();
        CalcNewMarkNum();
        SetNewMarkNum();
        SetContents();
    }
    private void OnClose()
    {
        // A request still in flight is aborted before the window is destroyed.
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }
        // Clears the still-selected tab's new marks and sends a read request if any group was
        // cleared.
        UpdateNewCount();
        if (SingletonBase<SimNewBadgeManager>.Instance != null)
        {
            SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(SimNewBadgeManager.BadgeKind.SNS);
        }
        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
    }

    private void ReleaseFriendRequest(int user_id)
    {
        m_Connector.Request(GameReleaseFriendRequest.Create(user_id), CallbackReleaseFriendRequest, false);
    }
    /// <summary>
    /// On success, runs the pending delegate to update local lists, then clears and rebuilds the
    /// selected tab; on failure, local state stays as it was.
    /// </summary>
    private void CallbackReleaseFriendRequest(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            m_RelasedFunc();
            m_window.RemoveChildAll();
            SetContents();
        }
    }
    private void AcceptFriendRequest(int user_id)
    {
        m_Connector.Request(GameAcceptFriendRequestRequest.Create(user_id), CallbackAcceptFriendRequest, false);
    }
    /// <summary>
    /// Same pattern as the release callback, for accepting a request.
    /// </summary>
    private void CallbackAcceptFriendRequest(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            m_ApprovedFunc();
            m_window.RemoveChildAll();
            SetContents();
        }
    }
    private void DenyFriendRequest(int user_id)
    {
        m_Connector.Request(GameDenyFriendRequestRequest.Create(user_id), CallbackDenyFriendRequest, false);
    }
    /// <summary>
    /// Same pattern as the release callback, for denying a request.
    /// </summary>
    private void CallbackDenyFriendRequest(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            m_DenyedFunc();
            m_window.RemoveChildAll();
            SetContents();
        }
    }
    private void SearchFriendRequest(int friend_code)
    {
        m_Connector.Request(GameSearchFriendRequest.Create(friend_code), CallbackSearchFriendRequest, false);
    }
    private void CallbackSearchFriendRequest(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            // The result is stored even if empty; SetFriendSearchResult decides whether it counts
            // as found.
            GameSearchFriendResponse search_response = (GameSearchFriendResponse)response;
            
            m_find_friend = search_response.friend;
            SetFriendSearchResult();
        }
    }
    private void RequestFriendRequest(int user_id)
    {
        // Sent through FriendUtil's helper on the shared connector rather than through Request
        // directly.
        FriendUtil.CreateRequestFriend(m_Connector, CallbackRequestFriendRequest)
            .SendRequest(user_id);
    }
    private void CallbackRequestFriendRequest(bool success, ServerWebResponse response)
    {
        if (success == true)
        {
            m_RequestedFunc();
            m_window.RemoveChildAll();
            SetContents();
        }
    }
    private void ReadFriendRequest(int target)
    {
        m_Connector.Request(GameReadFriendRequest.Create(target), CallbackReadFriendRequest, false, false);
    }
    private void CallbackReadFriendRequest(bool success, ServerWebResponse response)
    {
    }


    /// <summary>
    /// Called with true for the tab being selected and false for the tab being left; leaving the
    /// tab clears its new marks.
    /// </summary>
    private void OnClickFriendListTab(bool is_selected)
    {
        if (is_selected == true)
        {
            m_window.HideCenterLabel();
            m_window.RemoveChildAll();
            // Old cells and scroll position are reset before the list is rebuilt from index 0.
            m_dynamic_content.GetChildren().Clear();
            m_dynamic_content.mScrollBar.value = 0f;

            SetFriendList();
            HideFriendSearch();
        }
        else
        {
            UpdateNewCount(TabType.FriendList);
        }
    }
    private void OnClickFriendApprovalTab(bool is_selected)
    {
        if (is_selected == true)
        {
            m_window.HideCenterLabel();
            m_window.RemoveChildAll();
            m_dynamic_content.GetChildren().Clear();
            m_dynamic_content.mScrollBar.value = 0f;

            SetFriendApprovalList();
            HideFriendSearch();
        }
        else
        {
            UpdateNewCount(TabType.FriendApproval);
        }
    }
    /// <summary>
    /// Leaving the search tab clears nothing, since it carries no new marks.
    /// </summary>
    private void OnClickFriendSearchTab(bool is_selected)
    {
        if (is_selected == true)
        {
            m_window.HideCenterLabel();
            m_window.RemoveChildAll();
            m_dynamic_content.GetChildren().Clear();
            m_dynamic_content.mScrollBar.alpha = 0f;

            SetFriendSearch();
        }
    }

    /// <summary>
    /// NEW件数計算
    /// </summary>
    private void CalcNewMarkNum()
    {
        // Counts is_new == 1 per status; e.g. two new friends and one new request give marks 2 and
        // 1.
        m_friend_new_count = 0;
        m_approval_new_count = 0;

        foreach (SvFriendProfileData profile in m_friend_all_list)
        {
            if (profile.status == FriendStatus.Friend)
            {
                if (profile.is_new == 1)
                {
                    m_friend_new_count++;
                }
            }
            else if (profile.status == FriendStatus.RecievedApproval)
            {
                if (profile.is_new == 1)
                {
                    m_approval_new_count++;
                }
            }
        }
    }
    private void SetNewMarkNum()
    {
        m_window.SetToggleMarkNum(0, m_friend_new_count);
        m_window.SetToggleMarkNum(1, m_approval_new_count);
    }
    private void SetContents()
    {
        // Rebuilds the selected tab; an unknown index falls back to the friend list.
        int selected_tab_index = m_window.GetSelectedToggleIndex();
        switch (selected_tab_index)
        {
        case 0 :
        default:
            SetFriendList();
            break;
        case 1 :
            SetFriendApprovalList();
            break;
        case 2 :
            SetFriendSearch();
            break;
        }
    }

    private void SetFriendList()
    {
        // Nothing to show before OnOpen has filled the master list.
        if (m_friend_all_list == null)
        {
            return;
        }
        
        // In this mode the player's own profile is placed first, then the friends, because
        // ScrollIn_FriendList treats index 0 as the player.
        if (m_event_open_flag == true)
        {
            m_friend_list = new List<SvFriendProfileData>();
            m_friend_list.AddRange(m_friend_all_list.Where(item => item.user_id == UserDataManager.UserID).ToList());
            m_friend_list.AddRange(m_friend_all_list.Where(item => item.status == FriendStatus.Friend && item.user_id != UserDataManager.UserID).ToList());

            // Sum of wanted_count over the built list, handed to every cell.
            m_total_wanted_count = GetFriendTotalWantedCount();
        }
        else
        {
            m_friend_list = m_friend_all_list.Where(item => item.status == FriendStatus.Friend).ToList();
        }
        
        // An empty list shows the centre support label instead of cells.
        if (m_friend_list.Count() > 0)
        {
            m_dynamic_content.Initialize(m_friend_list.Count(), ScrollIn_FriendList, ScrollOut_FriendList);
        }
        else
        {
            SetUserSupportText(Localization.Get("FRIEND_ZERO_SUPPORT_MSG"));
        }
    }

    private int GetFriendTotalWantedCount()
    {
        int total_wanted_count = 0;

        foreach (SvFriendProfileData friend in m_friend_list)
        {
            total_wanted_count += friend.wanted_count;
        }

        return total_wanted_count;
    }

    /// <summary>
    /// Called by UIDynamicContent for each cell scrolling into view; the main action releases the
    /// friend and the sub action opens their share quest.
    /// </summary>
    private void ScrollIn_FriendList(int index, Transform go)
    {
        SvFriendProfileData data = m_friend_list[index];
        FriendCell cell = go.GetComponent<FriendCell>();

        // Only the first row is set up as the player's own cell.
        bool is_player_data = (index == 0);
        cell.Init(is_player_data);
        cell.SetFrinedData(data, m_window.GetSelectedToggleIndex());
        cell.eventVisitAction += VisitFriend;
        cell.eventMainAction += RelaseFriend;
        cell.eventSubAction += JumpFriendShare;

        cell.m_total_wanted_count = m_total_wanted_count;
    }
    /// <summary>
    /// Cells leaving the view are disposed so they can be reused.
    /// </summary>
    private void ScrollOut_FriendList(int index, Transform go)
    {
        FriendCell cell = go.GetComponent<FriendCell>();
        cell.Dispose();
    }

    private void SetFriendApprovalList()
    {
        if (m_friend_all_list == null)
        {
            return;
        }
        // Only received requests; the main action accepts and the sub action denies.
        m_approval_list = m_friend_all_list.Where(item => item.status == FriendStatus.RecievedApproval).ToList();

        if (m_approval_list.Count() > 0)
        {
            m_dynamic_content.Initialize(m_approval_list.Count(), ScrollIn_FriendApprovalList, ScrollOut_FriendApprovalList);
        }
        else
        {
            SetUserSupportText(Localization.Get("FRIEND_APPROVAL_ZERO_SUPPORT_MSG"));
        }
    }
    private void ScrollIn_FriendApprovalList(int index, Transform go)
    {
        SvFriendProfileData data = m_approval_list[index];
        FriendCell cell = go.GetComponent<FriendCell>();
        cell.Init(false);
        cell.SetFrinedData(data, m_window.GetSelectedToggleIndex());
        cell.eventVisitAction += VisitFriend;
        cell.eventMainAction += ApprovedFriend;
        cell.eventSubAction += DenyFriend;
    }
    private void ScrollOut_FriendApprovalList(int index, Transform go)
    {
        FriendCell cell = go.GetComponent<FriendCell>();
        cell.Dispose();
    }

    private void SetFriendSearch()
    {
        // The search panel is created once, anchored at the centre, and only reactivated on later
        // visits.
        if (m_friend_search == null)
        {
            GameObject go = SceneManager.Instantiate(m_friend_search_prefab) as GameObject;
            m_friend_search = go.GetComponent<FriendSearch>();
            m_window.AddAnchorChild(go.transform, ScrollListWindow.Anchor.Center);

            m_friend_search.SetMyFriendCode(m_my_friend_code);
            // Submitting a code in the panel sends the search request.
            m_friend_search.eventSearch += SearchFriendRequest;
        }
        m_friend_search.SetActive(true);
    }
    private void SetFriendSearchResult()
    {
        if (ExistSearchFriend() == true)
        {
            // One result cell is created on first use and then reused for every search.
            if (m_find_friend_cell == null)
            {
                GameObject go = SceneManager.Instantiate(m_friend_list_cell_prefab) as GameObject;
                m_find_friend_cell = go.GetComponent<FriendCell>();
                m_friend_search.AddCell(m_find_friend_cell.transform);
            }
            m_find_friend_cell.Init(false);
            // Lets the cell ask whether this user may still be requested.
            m_find_friend_cell.CanRequest += CanRequest;
            m_find_friend_cell.SetFrinedData(m_find_friend, m_window.GetSelectedToggleIndex());
            m_find_friend_cell.eventVisitAction += VisitFriend;
            m_find_friend_cell.eventMainAction += RequestedFriend;
            m_find_friend_cell.SetActive(true);
            m_friend_search.SetSearchResult(true);
        }
        else
        {
            // When nothing was found, the old result cell is hidden.
            if (m_find_friend_cell != null)
            {
                m_find_friend_cell.SetActive(false);
            }
            m_friend_search.SetSearchResult(false);
        }
    }

    private void VisitFriend(SvFriendProfileData data)
    {
        // New marks are flushed before leaving the window to visit.
        UpdateNewCount();
        FriendUtil.VisitFriend(data, m_Connector);
    }
    private void RelaseFriend(SvFriendProfileData data)
    {
        // Local removal is deferred into a delegate that runs only after the server confirms; it
        // drops the user from both lists, the ignore list and user data, so they can be searched
        // for and requested again.
        System.Action release_delegate = delegate()
        {
            int user_id = data.user_id;
            m_friend_all_list.Remove(data);
            m_friend_list.Remove(data);
            m_request_ignore_user_id_list.Remove(user_id);
            UserDataManager.Friends.Remove(user_id);

            UpdateFirnedListTabLabel();
            CalcNewMarkNum();
            SetNewMarkNum();

            m_RelasedFunc = null;
        };
        m_RelasedFunc = release_delegate;
        ReleaseFriendRequest(data.user_id);
    }
    private void ApprovedFriend(SvFriendProfileData data)
    {
        System.Action approved_delegate = delegate()
        {
            // Becomes a friend marked new, so it appears with a new mark on the friend list tab;
            // it stays in the master list.
            data.status = FriendStatus.Friend;
            data.is_new = 1;
            m_approval_list.Remove(data);

            UpdateFirnedListTabLabel();
            CalcNewMarkNum();
            SetNewMarkNum();
            
            m_ApprovedFunc = null;
        };
        m_ApprovedFunc = approved_delegate;
        AcceptFriendRequest(data.user_id);
    }
    private void DenyFriend(SvFriendProfileData data)
    {
        System.Action deny_delegate = delegate()
        {
            // Removed from the master list and user data; the ignore list is left as it is.
            m_friend_all_list.Remove(data);
            UserDataManager.Friends.Remove(data.user_id);
            
            CalcNewMarkNum();
            SetNewMarkNum();
            
            m_DenyedFunc = null;
        };
        m_DenyedFunc = deny_delegate;
        DenyFriendRequest(data.user_id);
    }
    private void RequestedFriend(SvFriendProfileData data)
    {
        System.Action request_delegate = delegate()
        {
            // The found profile joins the master list and ignore list, and the list is resorted to
            // keep the play-time order.
            m_friend_all_list.Add(data);
            m_request_ignore_user_id_list.Add(data.user_id);
            m_friend_all_list.Sort(OrderDescByLastPlayTime);
            FriendUtil.OpenRequestedCompleteDialog(data.name, null, null);
            // The result cell's button 0 is disabled and the stored result cleared once the
            // request succeeds.
            m_find_friend_cell.UpdateButtonState(0, false);
            m_find_friend = null;
            m_RequestedFunc = null;
        };
        m_RequestedFunc = request_delegate;
        RequestFriendRequest(data.user_id);
    }

    /// <summary>
    /// シェアクエスト再生チェック
    /// </summary>
    /// <param name="data"></param>
    private void JumpFriendShare(SvFriendProfileData data)
    {
        if (FriendUtil.CanPlayShareQuest(data) == true)
        {
            //Update NEW Count before jump away.
            UpdateNewCount();

            //遷移
            QuestUtil.JumpFriendShareHub(data.share_quest_position_id);
        }
        else
        {
            //時間切れダイアログの表示
            UIDialogData dialog = new UIDialogData(null, Localization.Get("FRIEND_SHARE_QUEST_TIMEUP_DIALOG_CONTEXT"),
                DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), null);

            DialogMessage.Open(dialog, null, null);
        }
    }

    /// <summary>
    /// 友達検索の一時非表示
    /// </summary>
    private void HideFriendSearch()
    {
        // Unity's object check is false when the panel has not been created.
        if (m_friend_search)
        {
            m_friend_search.SetActive(false);
        }
    }

    /// <summary>
    /// 友達リクエスト無視するユーザIDのリストを作成する
    /// </summary>
    private void CreateRequestIgnoreUserIdList()
    {
        // Every profile at open, whatever its status, blocks a new request to that user.
        m_request_ignore_user_id_list = new List<int>(m_friend_all_list.Count);

        foreach (SvFriendProfileData profile in m_friend_all_list)
        {
            m_request_ignore_user_id_list.Add(profile.user_id);
        }
    }

    /// <summary>
    /// 友達リクエストの可不可
    /// </summary>
    /// <param name="user_id"></param>
    /// <returns></returns>
    private bool CanRequest(int user_id)
    {
        // Before the ignore list exists, no request is allowed.
        if (m_request_ignore_user_id_list != null)
        {
            return !m_request_ignore_user_id_list.Contains(user_id);
        }
        
        return false;
    }

    /// <summary>
    /// 検索結果の判定
    /// </summary>
    /// <returns></returns>
    private bool ExistSearchFriend()
    {
        if (m_find_friend != null)
        {
            // A result needs a positive user id and a non-empty name; e.g. user_id 0 counts as not
            // found.
            return (m_find_friend.user_id > 0 && string.IsNullOrEmpty(m_find_friend.name) == false);
        }
        return false;
    }
    
    /// <summary>
    /// 既読化対象を取得する
    /// </summary>
    /// <returns></returns>
    private int GetReadTarget()
    {
        // Both flags set gives 3; none set gives -1, which UpdateNewCount skips.
        if (m_exist_friend_new == true && m_exist_approval_new == true)
        {
            return ReadTarget.Both;
        }
        else if (m_exist_friend_new == true)
        {
            return ReadTarget.FriendOnly;
        }
        else if (m_exist_approval_new == true)
        {
            return ReadTarget.ApprovalOnly;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// NEW件数更新
    /// </summary>
    private void UpdateNewCount()
    {
        // First clears the selected tab's marks, which may set its flag, then sends one read
        // request covering every group cleared while the window was open.
        int selected_tab_index = m_window.GetSelectedToggleIndex();
        UpdateNewCount(selected_tab_index);

        int target = GetReadTarget();
        if (target > 0)
        {
            ReadFriendRequest(target);
        }
    }
    private void UpdateNewCount(int tab_index)
    {
        // The search tab or an unknown index leaves exist false, so nothing changes.
        bool exist = false;
        int updatedStatus = 0;
        switch (tab_index)
        {
        case TabType.FriendList:
            exist = (m_friend_new_count > 0);
            updatedStatus = FriendStatus.Friend;
            break;
        case TabType.FriendApproval:
            exist = (m_approval_new_count > 0);
            updatedStatus = FriendStatus.RecievedApproval;
            break;
        case TabType.FriendSearch:
        default:
            break;
        }

        if (exist)
        {
            if (updatedStatus == FriendStatus.Friend)
            {
                m_exist_friend_new = true;
            }
            if (updatedStatus == FriendStatus.RecievedApproval)
            {
                m_exist_approval_new = true;
            }

            // Clears is_new on every profile with that status, then recounts, so this tab's mark
            // drops to 0.
            foreach (SvFriendProfileData item in m_friend_all_list)
            {
                if (item.status == updatedStatus)
                {
                    item.is_new = 0;
                }
            }
            CalcNewMarkNum();
            SetNewMarkNum();
        }
    }

    /// <summary>
    /// リストタブの表記更新
    /// </summary>
    private void UpdateFirnedListTabLabel()
    {
        // Counts only confirmed friends; e.g. 12 friends with a max of 50 gives the tab text
        // followed by "(12/50)".
        int count = 0;
        foreach (SvFriendProfileData data in m_friend_all_list)
        {
            if (data.status == FriendStatus.Friend)
            {
                count++;
            }
        }

        // The max shows as 0 when no friend summary is loaded.
        int max = (UserDataManager.FriendSummary != null) ? UserDataManager.FriendSummary.friend_num_max : 0;
        string label = Localization.Get("FRIEND_TAB_FRIEND_LIST");
        label += string.Format("({0}/{1})", count, max);

        m_window.SetToggleText(TabType.FriendList, label);
    }

    /// <summary>
    /// 最終プレイ時間でソート降順の比較
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int OrderDescByLastPlayTime(SvFriendProfileData a, SvFriendProfileData b)
    {
        // The same object compares equal; otherwise the later last_play_time sorts first, and
        // equal times return 1.
        if (a == b)
        {
            return 0;
        }

        if(a.last_play_time > b.last_play_time)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    private void SetUserSupportText(string text)
    {
        // Shown on empty list tabs and hidden again by each tab change.
        m_window.SetCenterLabelText(text);
    }
    
    private SvFriendProfileData GetFriendProfile_PlayerData()
    {
        SvFriendProfileData data = new SvFriendProfileData();
        return data;
    }
}
