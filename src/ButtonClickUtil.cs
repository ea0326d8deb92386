/*
 * Drives the game's UI from test code by replaying button presses without real input. Each static
 * method finds its target when it is called, through a singleton such as MapMain or BtlUI, a
 * FindObjectOfType search, or GameObject.Find plus a child path. It then fires the handler in one
 * of three ways: SendMessage("OnClick") on a GameObject, onClick.Invoke on a button delegate, or
 * TestUtil.Invoke and TestUtil.GetValue with the member named as a string. No state is kept
 * between calls, so each method works only while the screen holding its target is open. The
 * methods that return bool report whether the target was found, so a caller can poll them until
 * that screen appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// *****************************************************
/// UI操作用ユーティリティ
/// *****************************************************
/// </summary>
public class ButtonClickUtil
{
    /// <summary>
    /// Root name passed to GameObject.Find before every left-tab path such as
    /// "anc_left/tab/grid/root_shop" is resolved beneath it; Find matches only active objects, so
    /// those methods need this root to be active.
    /// </summary>
    private const string SIM_MAIN_UI = "sim_main_ui";

    #region マップタブ
    /// <summary>
    /// Forwards straight to the map's own button handler, passing area_index and hub_id on without
    /// any range check here.
    /// </summary>
    public static void OnClickQuestOpen(int area_index, int hub_id)
    {
        SingletonBase<MapMain>.Instance.m_map_func.OnClickMapButton( area_index , hub_id );
    }
    #endregion

    #region クエスト詳細情報ウィンドウ
    public static void OnClickQuestDetailOpen(int index)
    {
        // index goes straight into m_quest_cell, so an index outside its bounds throws instead of
        // being skipped.
        SingletonBase<MapMain>.Instance.m_map_quest_list.m_window.m_quest_cell[index].Open();
    }

    //出撃スタートボタン
    public static void OnClickQuestDetailStart(int index)
    {
        // The cell is fetched only so that its m_button_start can be passed as the argument to
        // "OnClicked" on map_quest_info; nothing is called on the cell itself.
        QuestCell cell = SingletonBase<MapMain>.Instance.m_map_quest_list.m_window.m_quest_cell[index];

        // The target method is given as a string, so the compiler does not check that "OnClicked"
        // still exists on MapQuestInfo.
        TestUtil.Invoke<MapQuestWindow.MapQuestInfo>(SingletonBase<MapMain>.Instance.m_map_quest_list.m_window.map_quest_info,
                                                                                                              "OnClicked",
                                                                                                              new object[] { cell.m_button_start });
    }
    #endregion

    #region 出撃確認ウィンドウ
    public static void OnClickSortieSelectPoolShipList(int index)
    {
        // m_ship_pool_object_list is read by name and cast to List<ShipIcon>; index picks the pool
        // icon whose click is replayed, and an index out of range throws.
        List<ShipIcon> pool_ship_list = (List<ShipIcon>)TestUtil.GetValue<SortieSelectWindow>(SortieSelect.m_window, "m_ship_pool_object_list");
        TestUtil.Invoke<SortieSelectWindow>(SortieSelect.m_window,
                                                                "OnClickPoolShipIcon",
                                                                new object[] { pool_ship_list[index] });
    }
    //出撃スタートボタン
    public static void OnClickSortieSelectStart()
    {
        // The window's own GameObject is passed as the argument to OnClickStartBtn.
        TestUtil.Invoke<SortieSelectWindow>(SortieSelect.m_window,
                                                         "OnClickStartBtn",
                                                         new object[] { SortieSelect.m_window.gameObject });
    }
    //出撃助っ人クリック
    public static void OnClickSortieSelectFriend()
    {
        //helper ボタン取得
        GameObject root_system_dialog = GameObject.Find("sortie_helper_button_cell(Clone)");
        //　クリック
        root_system_dialog.gameObject.SendMessage("OnClick");
    }
    #endregion

    #region ドラマスキップボタン
    //ドラマスキップボタンクリック
    public static bool OnClickDramaSkip()
    {
        //「skip」ボタン取得
        GameObject parts_skip_bottom = GameObject.Find("skip");

        // GameObject.Find returns null when no active object is named "skip", and that is the only
        // case reported as false, which lets a caller poll until a skip control is shown.
        if (parts_skip_bottom != null)
        {
            // FindChild with a plain name searches only the direct children of "skip"; a "skip"
            // object without a "button" child throws here rather than returning false.
            GameObject btn_skip = parts_skip_bottom.transform.FindChild("button").gameObject;
            //　クリック
            btn_skip.gameObject.SendMessage("OnClick");
            return true;
        }
        return false;
    }
    #endregion

    #region 戦闘ボタン
    //戦闘画面「START 」ボタンクリック
    public static void OnClickBattleStart()
    {
        // Invokes the button's onClick delegate directly, with the button's GameObject as the
        // argument, so no input event is involved.
        BtlUI.Instance.m_start_btn.onClick.Invoke(BtlUI.Instance.m_start_btn.gameObject);
    }
    //戦闘画面「スキップ 」ボタンクリック
    public static void OnClickBattleEnd()
    {
        // Uses the delegate on m_battle_end_btn, so it needs that field assigned on the current
        // BtlUI instance.
        BtlUI.Instance.m_battle_end_btn.onClick.Invoke(BtlUI.Instance.m_battle_end_btn.gameObject);
    }
    //トロフィー付与後の「確認」ボタンクリック
    public static void OnClickBattleEndOK()
    {
        // Reaches the confirm button through currentOpenDialog, so it acts on whichever dialog
        // BtlUI has recorded as open and needs one to be recorded.
        BtlUI.Instance.currentOpenDialog.m_confirm.m_button_confirm.onClick.Invoke(BtlUI.Instance.currentOpenDialog.m_confirm.m_button_confirm.gameObject);
    }
    //戦闘結果画面で「結果」ボタンクリック
    public static void OnClickBattleResultNext()
    {
        var btlmain = BtlMain.GetBtlMain();
        // m_ui_result is read by name and cast to UIResult; the next button's delegate is then
        // invoked with the button's own GameObject.
        var result_ui = (UIResult)TestUtil.GetValue<BtlMain>(btlmain, "m_ui_result");
        result_ui.m_next_button.onClick.Invoke(result_ui.m_next_button.gameObject);
    }
    //戦闘結果で「申請する」クリック
    public static void OnClickBattleResultFriendYes()
    {
        var btlmain = BtlMain.GetBtlMain();
        var result_friend_ui = (UIResultFriend)TestUtil.GetValue<BtlMain>(btlmain, "m_ui_result_friend");
        // Two name-based reads lead from BtlMain to the friend-request UI and then to its
        // m_request_button listener, whose GameObject becomes the argument to "OnClicked_Request".
        UIEventListener request_button_ui = (UIEventListener)TestUtil.GetValue<UIResultFriend>(result_friend_ui, "m_request_button");

        TestUtil.Invoke<UIResultFriend>(result_friend_ui, "OnClicked_Request", new object[]{ request_button_ui.gameObject });
    }
    //戦闘結果で「申請しない」クリック
    public static void OnClickBattleResultFriendNo()
    {
        var btlmain = BtlMain.GetBtlMain();
        var result_friend_ui = (UIResultFriend)TestUtil.GetValue<BtlMain>(btlmain, "m_ui_result_friend");
        // Same path as the request helper, differing only in reading m_cancel_button and calling
        // "OnClicked_Cancel".
        UIEventListener cancel_button_ui = (UIEventListener)TestUtil.GetValue<UIResultFriend>(result_friend_ui, "m_cancel_button");

        TestUtil.Invoke<UIResultFriend>(result_friend_ui, "OnClicked_Cancel", new object[] { cancel_button_ui.gameObject });
    }
    #endregion

    #region 共通ダイアログボタン
    //はい/いいえダイアログ表示中の「はい」ボタンクリック
    public static bool OnClickYesNoDialogYes()
    {
        // FindObjectOfType returns one active DialogBase or null; when several are open, this code
        // does not choose which one is used.
        DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            // The yes and no helpers both call the same "OnClicked" on m_noYes and differ only in
            // the button passed as the argument: m_button_accept here, m_button_deny below.
            TestUtil.Invoke<DialogBase.NoYesDialog>(dialog.m_noYes,
                                                                           "OnClicked",
                                                                           new object[] { dialog.m_noYes.m_button_accept.gameObject });
            // true means a DialogBase was found and the handler was invoked, not that the dialog
            // has closed.
            return true;
        }
        return false;
    }
    //はい/いいえダイアログ表示中の「いいえ」ボタンクリック
    public static bool OnClickYesNoDialogNo()
    {
        DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            TestUtil.Invoke<DialogBase.NoYesDialog>(dialog.m_noYes,
                                                                          "OnClicked",
                                                                          new object[] { dialog.m_noYes.m_button_deny.gameObject });
            return true;
        }
        return false;
    }
    //OK確認ダイアログ
    public static bool OnClickConfirmDialogOK()
    {
        DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            // Uses the same DialogBase lookup as the yes/no pair but drives m_confirm with
            // m_button_confirm; it does not check which kind of dialog the found DialogBase is
            // showing.
            TestUtil.Invoke<DialogBase.ConfirmDialog>(dialog.m_confirm,
                                                                            "OnClicked",
                                                                            new object[] { dialog.m_confirm.m_button_confirm.gameObject });
            return true;
        }
        return false;
    }
    //システムメッセージダイアログ
    public static bool OnClickSystemDialogOK()
    {
        DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
        if (dialog != null)
        {
            // Targets the m_system sub-dialog; as with the other dialog helpers, false only means
            // that no DialogBase exists.
            TestUtil.Invoke<DialogBase.SystemDialog>(dialog.m_system,
                                                                           "OnClicked",
                                                                           new object[]{ dialog.m_system.m_button_confirm.gameObject });
            return true;
        }
        return false;
    }
    #endregion

    #region 】基地ボタン
    //海上基地ボタン
    public static void OnClickSim2Map()
    {
        //マップボタン取得
        SimMainUI sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        // m_map_button is read by name only so that its GameObject can be passed as the argument
        // to "OnClickMapButton" on the same SimMainUI.
        UIEventListener map_button = (UIEventListener)TestUtil.GetValue<SimMainUI>(sim_main_ui, "m_map_button");

        TestUtil.Invoke<SimMainUI>(sim_main_ui,
                                                "OnClickMapButton",
                                                new object[]{ map_button.gameObject });
    }
    //PVPボタン
    public static void OnClickSim2PvP()
    {
        //pvpボタン取得
        GameObject root_pvp_button = GameObject.Find("pvp_button");
        // "pvp_button" must be active for Find to see it; the PvPButton component on it receives
        // the call, and the found GameObject itself is passed as the argument.
        PvPButton pvp_button = root_pvp_button.GetComponent<PvPButton>();

        TestUtil.Invoke<PvPButton>(pvp_button,
                                                "OnClickPvPButton",
                                                new object[] { root_pvp_button });
    }
    //ミッション/プレゼントボタン
    public static void OnClickSim2Mission()
    {
        //ミッションボタン取得
        SimMainUI sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        // Same pattern as the map button, using m_mission_button and "OnClickMissionButton".
        UIEventListener mission_button = (UIEventListener)TestUtil.GetValue<SimMainUI>(sim_main_ui, "m_mission_button");

        TestUtil.Invoke<SimMainUI>(sim_main_ui,
                                                "OnClickMissionButton",
                                                new object[]{ mission_button.gameObject });
    }
    #endregion

    #region 」提督書・設計図・アイテムボックスボタン
    //「提督書・設計図・アイテムボックスボタン」
    public static bool OnClickSimUI2ItemBox()
    {
        // Returns false when "root_item_box" is not active; otherwise SendMessage calls OnClick on
        // every component of that object that defines it.
        GameObject item_button = GameObject.Find("root_item_box");
        if (item_button != null)
        {
            item_button.SendMessage("OnClick");
            return true;
        }
        else
        {
            return false;
        }
    }
    //アイテムボックス内トグル
    public enum ToggleItemBox
    {
        /// <summary>
        /// Member order is the tab index handed to SelectToggle: TEHAISHO is 0, SEKKEIZU is 1 and
        /// ITEM is 2, so reordering the members changes which tab gets selected.
        /// </summary>
        TEHAISHO,
        SEKKEIZU,
        ITEM,

        /// <summary>
        /// MAX equals the number of real tabs, 3, and is not itself a tab.
        /// </summary>
        MAX
    }
    public static void OnClickItemBoxToggle(ToggleItemBox toggle)
    {
        // Selects a tab on the first ScrollListWithTabWindow found. The mission, option, friend,
        // ranking and log toggles use the same lookup, so the intended window must be the only one
        // open, and with none the call on null throws.
        ScrollListWithTabWindow parts_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        parts_window.SelectToggle((int)toggle);
    }
    #endregion

    #region 」艦隊編成
    //艦隊編成ボタン
    public static void OnClickBuildButton()
    {
        //艦隊編成ボタン取得
        SimMainUI sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        // Reads m_build_button by name and passes its GameObject as the argument to SimMainUI's
        // "OnClickBuildButton".
        UIEventListener build_button = (UIEventListener)TestUtil.GetValue<SimMainUI>(sim_main_ui, "m_build_button");

        TestUtil.Invoke<SimMainUI>(sim_main_ui,
                                                "OnClickBuildButton",
                                                new object[] { build_button.gameObject });
    }
    //艦隊編成 「旗艦」クリック
    public static void OnSelectTabItem(int select_item_idx)
    {
        SimMainUI sim_main_ui = SimMain.GetSimMain().GetSimUI.m_sim_main_ui;
        // m_select_tab_menu and then its list's m_items are read by name, and select_item_idx
        // indexes that items list.
        SelectTabMenu select_tab_menu = (SelectTabMenu)TestUtil.GetValue<SimMainUI>(sim_main_ui, "m_select_tab_menu");
        SelectTabMenuList select_tab_menu_list = select_tab_menu.m_list;
        List<SelectTabMenuListItem> items = (List<SelectTabMenuListItem>)TestUtil.GetValue<SelectTabMenuList>(select_tab_menu_list, "m_items");

        // Returns without clicking when the list is missing or too short: with 3 items, indices 0
        // to 2 click and index 3 returns.
        if (items == null || items.Count <= select_item_idx)
        {
            return;
        }

        // The chosen item's icon part is both the object invoked and, through its GameObject, the
        // argument to "OnClickItem".
        TestUtil.Invoke<SelectTabItemPart>(items[select_item_idx].icon, // 旗艦
                                           "OnClickItem",
                                           new object[] { items[select_item_idx].icon.gameObject });
    }
    //艦隊編成 「改」クリック
    public static void OnClickShipUpgrade()
    {
        FleetSetUI fleetset_ui = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui;
        // The fleet set UI's own GameObject is passed as the argument to "OnUpgradeButton".
        TestUtil.Invoke<FleetSetUI>(fleetset_ui, "OnUpgradeButton", new object[] { fleetset_ui.gameObject });
    }
    //艦隊編成 「改」ボタンクリック(改修ウィンドウ)
    public static void OnClickShipUpgrade_ShipUpgradeInfoWindow()
    {
        // Targets the static ShipUpgradeInfoWindow.Instance rather than searching the scene,
        // passing its UpgradeButton to "OnUpgrade".
        TestUtil.Invoke<ShipUpgradeInfoWindow>(ShipUpgradeInfoWindow.Instance, "OnUpgrade", new object[] { ShipUpgradeInfoWindow.Instance.UpgradeButton });
    }
    //艦隊編成 「艦船選択」リストボタンクリック
    public static void OnSelectSimShip(long user_ship_id)
    {
        FleetSetManager fleetset_manager = SimMain.GetSimMain().GetFleetSetManager;
        // user_ship_id is passed on to SelectShip with no check that it is listed.
        fleetset_manager.SelectShip(user_ship_id);  // OnClickEvent が private なので、直接コール
    }
    #endregion

    #region 」戦績サマリーウィンドウ
    /// <summary>
    /// DAILY_MISSION is tab 0 and ACHIEVMENT is tab 1; MAX equals the count, 2.
    /// </summary>
    public enum ToggleMission
    {
        DAILY_MISSION,
        ACHIEVMENT,

        MAX
    }
    public static void OnClickMissionToggle(ToggleMission toggle)
    {
        // Uses the same first-found ScrollListWithTabWindow lookup as the item box toggle.
        ScrollListWithTabWindow achievement_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        achievement_window.SelectToggle((int)toggle);
    }
    #endregion

    #region 」左下タブ
    //「左下タブ」開くボタン
    public static void OnClickTabOpen()
    {
        // GameObject.Find returns null when the root is absent or inactive, and the next line then
        // throws.
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        // Each slash in the path steps down one child level from the root; a missing segment makes
        // FindChild return null and .gameObject throw.
        GameObject bottom_tab_button = root_sim_main_ui.transform.FindChild("anc_left/tab/tab_bg").gameObject;
        bottom_tab_button.SendMessage("OnClick");
    }

    //「居酒屋」ボタン
    public static void OnClickSimUI2Sakaba()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        // The left-tab buttons are siblings under "anc_left/tab/grid" and differ only in the last
        // path segment.
        GameObject sakaba_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_gacha").gameObject;
        sakaba_button.SendMessage("OnClick");
    }
    //「お買い物」ボタン
    public static void OnClickLeftTab2Shop()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        GameObject shop_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_shop").gameObject;
        shop_button.SendMessage("OnClick");
    }
    //「オプション」ボタン
    public static void OnClickLeftTab2Option()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        GameObject option_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_option").gameObject;
        option_button.SendMessage("OnClick");
    }
    //「オプションウィンドウ」内トグル
    public enum ToggleOption {
        /// <summary>
        /// PROFILE is tab 0, SETTING is 1 and OTHER is 2; MAX equals 3.
        /// </summary>
        PROFILE,
        SETTING,
        OTHER,

        MAX
    }
    public static void OnClickOptionToggle(ToggleOption toggle)
    {
        ScrollListWithTabWindow option_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        option_window.SelectToggle((int)toggle);
    }

    //「開発」ボタン
    public static void OnClickLeftTab2Compose()
    {
        //「開発」ボタン(サブメニュー)
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        // Unlike most left-tab items, the path goes down to a "btn" child below root_compose, so
        // OnClick is sent to that child and not to the root.
        GameObject compose_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_compose/btn").gameObject;
        compose_button.SendMessage("OnClick");
    }
    //「艦船一覧」ボタン
    public static void OnClickLeftTab2HeroList()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        GameObject hero_list_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_hero_list").gameObject;
        hero_list_button.SendMessage("OnClick");
    }
    //「ともだち」ボタン
    public static void OnClickLeftTab2Friend()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        // The local is named option_button but points at root_friend.
        GameObject option_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_friend").gameObject;
        option_button.SendMessage("OnClick");
    }
    //「ともだちウィンドウ」内トグル
    public enum ToggleFriend {
        /// <summary>
        /// MANAGE_FRIEND is tab 0, WAITING_APPROVAL is 1 and SEARCH_FRIEND is 2; MAX equals 3.
        /// </summary>
        MANAGE_FRIEND,
        WAITING_APPROVAL,
        SEARCH_FRIEND,

        MAX
    }
    public static void OnClickFriendToggle(ToggleFriend toggle)
    {
        ScrollListWithTabWindow friend_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        friend_window.SelectToggle((int)toggle);
    }
    //「提督スカウト」ボタン
    public static void OnClickLeftTab2Scout()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        // As with compose, the click goes to the "btn" child below root_scout.
        GameObject scout_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_scout/btn").gameObject;
        scout_button.SendMessage("OnClick");
    }
    //「メールボックス」ボタン
    public static void OnClickLeftTab2Mailbox()
    {
        GameObject root_sim_main_ui = GameObject.Find(SIM_MAIN_UI);
        GameObject mailbox_button = root_sim_main_ui.transform.FindChild("anc_left/tab/grid/root_mailbox").gameObject;
        mailbox_button.SendMessage("OnClick");
    }
    #endregion

    #region 」PVP画面
    //ランキングボタン
    public static void OnClickPvP2Ranking()
    {
        GameObject root_pvp_menu = GameObject.Find("pvp_menu");
        // Ranking, log and exchange buttons are paths under "pvp_menu"; the defense-setting
        // helpers below use the same three relative paths under their own root.
        GameObject ranking_button = root_pvp_menu.transform.FindChild("root_ranking/root_button").gameObject;
        ranking_button.SendMessage("OnClick");
    }
    //「ランキング」トグル
    public enum ToggleRanking
    {
        /// <summary>
        /// ALL_RANKING is tab 0, MY_RANKING is 1 and RANKING_HOUSYU is 2; MAX equals 3.
        /// </summary>
        ALL_RANKING,
        MY_RANKING,
        RANKING_HOUSYU,
        MAX
    }
    public static void OnClickRankingToggle(ToggleRanking toggle)
    {
        ScrollListWithTabWindow ranking_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        ranking_window.SelectToggle((int)toggle);
    }
    //ランキング画面で「交換所」ボタン
    public static void OnClickExchangePoint()
    {
        RankingTabListWindow ranking_window = UnityEngine.Object.FindObjectOfType<RankingTabListWindow>();
        // Needs an active RankingTabListWindow; unlike most calls here, TestUtil.Invoke gets no
        // argument array.
        TestUtil.Invoke<UIEventListener>(ranking_window.m_point_shop_button, "OnClick");
    }

    //戦歴ボタン
    public static void OnClickPvP2Log()
    {
        GameObject root_pvp_menu = GameObject.Find("pvp_menu");
        // Log uses "root_log/button" while ranking uses "root_ranking/root_button", and each path
        // must match the object hierarchy exactly.
        GameObject log_button = root_pvp_menu.transform.FindChild("root_log/button").gameObject;
        log_button.SendMessage("OnClick");
    }
    //戦策ログ内トグル
    public enum ToggleLog {
        /// <summary>
        /// DEFENSE_LOG is tab 0 and ATTACK_LOG is 1; MAX equals 2.
        /// </summary>
        DEFENSE_LOG,
        ATTACK_LOG,

        MAX
    }
    public static void OnClickLogToggle(ToggleLog toggle)
    {
        ScrollListWithTabWindow log_window = UnityEngine.Object.FindObjectOfType<ScrollListWithTabWindow>();
        log_window.SelectToggle((int)toggle);
    }

    //交換所ボタン
    public static void OnClickPvP2PointExchange()
    {
        GameObject root_pvp_menu = GameObject.Find("pvp_menu");
        GameObject point_exchange_button = root_pvp_menu.transform.FindChild("root_item_point/button").gameObject;
        point_exchange_button.SendMessage("OnClick");
    }
    //防衛隊設定ボタン
    public static void OnClickPvP2DefenseSetting()
    {
        GameObject root_defense_setting = GameObject.Find("root_defense_setting");
        // GetComponentInChildren checks the root first and then its descendants, and returns the
        // first UIEventListener it finds, so that one is clicked when several exist.
        UIEventListener visual_button = root_defense_setting.GetComponentInChildren<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(visual_button, "OnClick");
    }
    //防衛隊設定メニューで「交換所」ボタン
    public static void OnClickDefenseSetting2PointExchange()
    {
        GameObject root_menu = GameObject.Find("defense_setting_menu");
        GameObject point_exchange_button = root_menu.transform.FindChild("root_item_point/button").gameObject;
        point_exchange_button.SendMessage("OnClick");
    }
    //防衛隊設定メニューで「戦歴ボタン」
    public static void OnClickDefenseSetting2Log()
    {
        GameObject root_menu = GameObject.Find("defense_setting_menu");
        GameObject log_button = root_menu.transform.FindChild("root_log/button").gameObject;
        log_button.SendMessage("OnClick");
    }
    //防衛隊設定メニューで「ランキングボタン」
    public static void OnClickDefenseSetting2Ranking()
    {
        GameObject root_menu = GameObject.Find("defense_setting_menu");
        GameObject ranking_button = root_menu.transform.FindChild("root_ranking/root_button").gameObject;
        ranking_button.SendMessage("OnClick");
    }
    //防衛隊設定メニューで「PVP」ボタン
    public static void OnClickDefenseSetting2PvP()
    {
        //pvpボタン取得
        GameObject root_menu = GameObject.Find("defense_setting_menu");
        GameObject pvp_button = root_menu.transform.FindChild("root_pvp/root_button").gameObject;
        pvp_button.SendMessage("OnClick");
    }
    //防衛隊設定メニューで「閉じる」ボタン
    public static void OnClickButtonDefenseSettingClose()
    {
        //閉じるボタン取得
        GameObject root_menu = GameObject.Find("window_sortie_select_window(Clone)");
        // The close button is found under the "window_sortie_select_window(Clone)" instance;
        // "(Clone)" is the suffix Unity adds to instantiated copies.
        GameObject close_button = root_menu.transform.FindChild("window_bg/close_button").gameObject;
        close_button.SendMessage("OnClick");
    }
    #endregion

    #region マップ画面
    //【海上基地】ボタン
    public static void OnClickMap2Sim()
    {
        // The map UI's sim button GameObject is passed as the argument to "OnClickSimButton".
        TestUtil.Invoke<MapUI>(SingletonBase<MapMain>.Instance.m_map_ui,
                                                        "OnClickSimButton",
                                                        new object[]{ SingletonBase<MapMain>.Instance.m_map_ui.m_obj_sim_button.gameObject });
    }
    //【大本営】ボタン
    public static void OnClickMap2PvP()
    {
        // Same as the sim button, using m_obj_pvp_button and "OnClickPvPButton".
        TestUtil.Invoke<MapUI>(SingletonBase<MapMain>.Instance.m_map_ui,
                                                        "OnClickPvPButton",
                                                        new object[]{ SingletonBase<MapMain>.Instance.m_map_ui.m_obj_pvp_button.gameObject });
    }
    #endregion

    #region 基地の岸壁ボタン
    //居酒屋ボタン
    public static void OnClickSim2Sakaba()
    {
        // GetIcon selects the icon by SIM_ICON_TYPE, and null is passed where other calls pass an
        // argument array.
        SimIcon icon_target = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.PUB);
        TestUtil.Invoke<SimIcon>(icon_target, "OnClick", null);
    }

    //宿屋ボタン
    public static void OnClickSim2Yadoya()
    {
        SimIcon icon_target = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);
        TestUtil.Invoke<SimIcon>(icon_target, "OnClick", null);
    }
    //訓練所ボタン
    public static void OnClickSim2Kunrenjo()
    {
        SimIcon icon_target = SimMain.GetSimMain().GetIconManager.GetIcon(SIM_ICON_TYPE.TRAINING);
        TestUtil.Invoke<SimIcon>(icon_target, "OnClick", null);
    }
    #endregion

    #region 」共通プレイヤー情報パラメータ
    //「プレイヤー情報」ボタン
    public static void OnClickSimPlParam2LeaderSelect()
    {
        // The instantiated "common_pl_parameter(Clone)" object is the shared root, and each of the
        // three buttons is a path under its anc_top_left child.
        GameObject common_pl_parameter = GameObject.Find("common_pl_parameter(Clone)");
        GameObject player_info = common_pl_parameter.transform.FindChild("anc_top_left/root_prof").gameObject;
        player_info.SendMessage("OnClick");
    }

    //「スタミナ」ボタン
    public static void OnClickSimPlParam2StaminaWindow()
    {
        GameObject common_pl_parameter = GameObject.Find("common_pl_parameter(Clone)");
        GameObject stamina_button = common_pl_parameter.transform.FindChild("anc_top_left/root_resource_stamina/button").gameObject;
        stamina_button.SendMessage("OnClick");
    }

    //「ジュエル」ボタン
    public static void OnClickSimPlParam2ShopWindow()
    {
        GameObject common_pl_parameter = GameObject.Find("common_pl_parameter(Clone)");
        GameObject jewel_button = common_pl_parameter.transform.FindChild("anc_top_left/root_resource_gem/button").gameObject;
        jewel_button.SendMessage("OnClick");
    }
    #endregion

    #region 」ガチャ
    public static void OnClickGacha2Scout()
    {
        //ガチャUI取得
        GachaUI gacha_ui = UnityEngine.Object.FindObjectOfType<GachaUI>();
        // Does nothing when no GachaUI is active and gives the caller no result to detect that.
        if(gacha_ui != null)
        {
            TestUtil.Invoke<GachaUI>(gacha_ui, 
                                                     "OnClicked_GoScout", 
                                                     new object[]{ gacha_ui.m_btn_scout.gameObject });
        }
    }
    public static void OnClickGacha2Shop()
    {
        //ガチャUI取得
        GachaUI gacha_ui = UnityEngine.Object.FindObjectOfType<GachaUI>();
        if(gacha_ui != null)
        {
            // m_btn_shop is read by name, while m_btn_scout above is accessed directly; in both
            // cases the button's GameObject is the argument.
            UIEventListener btn_shop = (UIEventListener)TestUtil.GetValue<GachaUI>(gacha_ui, "m_btn_shop");
            TestUtil.Invoke<GachaUI>(gacha_ui, 
                                                     "OnClicked_Shop", 
                                                     new object[]{ btn_shop.gameObject });
        }
    }
    #endregion

    #region シミュレーション画面
    //「提督チャットボタン」 クリック
    public static void OnClickSim2Chat()
    {
        GameObject parts_chat_gameobject = GameObject.Find("root_chat");
        // Clicks the first UIEventListener found on "root_chat" or its descendants.
        UIEventListener chat_window_button = parts_chat_gameobject.GetComponentInChildren<UIEventListener>();
        TestUtil.Invoke<UIEventListener>(chat_window_button, "OnClick");
    }
    #endregion

    #region チャット画面
    //チャット画面閉じるボタン
    public static void OnClickChatClose()
    {
        // Closes the first active WindowBase found, which is the chat window only when no other
        // WindowBase is open; does nothing if none exists.
        WindowBase chat_window = UnityEngine.Object.FindObjectOfType<WindowBase>();
        if(chat_window != null)
        {
            //戻る　ボタン
            chat_window.Close();
        }
    }
    #endregion

    #region リソースウィンドウ
    public static void OnClickResourceBackButton()
    {
        // Any active FullWindow is treated as the resource window, and its m_close_button is the
        // argument to "OnClickCloseButton".
        FullWindow resource_window = UnityEngine.Object.FindObjectOfType<FullWindow>();
        if(resource_window != null)
        {
            //戻る　ボタン
            TestUtil.Invoke<FullWindow>(resource_window,
                                                        "OnClickCloseButton",
                                                        new object[]{ resource_window.m_close_button.gameObject });
        }
    }
    #endregion

    #region ログインボーナス
    // 「受け取りました」ウィンドウ　OKボタン　
    public static void OnClickLoginBonusGotWindowOKButton()
    {
        //「OK」ボタン
        GameObject login_bonus_got_window = GameObject.Find("login_bonus_got_window(Clone)");
        // Unlike the back-button helpers below, this path has no null check, so the got window
        // must be active when it is called.
        login_bonus_got_window.transform.FindChild("button").gameObject.SendMessage("OnClick");
    }
    //「戻る」ボタン
    public static void OnClickLoginBonusWindowBackButton()
    {
        LoginBonusWindow login_bonus_window = UnityEngine.Object.FindObjectOfType<LoginBonusWindow>();
        if(login_bonus_window != null)
        {
            // Close is called on the window directly rather than through a button handler, and
            // nothing happens if the window is absent.
            login_bonus_window.Close();
        }
    }
    #endregion

    #region インフォメーションウィンドウ
    //「戻る」ボタン
    public static void OnClickInfoWindowBackButton()
    {
        InfoWindow info_window = UnityEngine.Object.FindObjectOfType<InfoWindow>();
        if(info_window != null)
        {
            info_window.Close();
        }
    }
    #endregion

    #region マップクリアウィンドウ
    //マップクリア演出画面のタップ
    public static void OnTapClearDirection()
    {
        GameObject root_questclear_direction = GameObject.Find("questclear_animation");
        MapQuestClearDirection clear_direction = root_questclear_direction.GetComponent<MapQuestClearDirection>();

        // The tap is replayed through the m_wall listener, read by name from the
        // MapQuestClearDirection on "questclear_animation", which must be active and carry that
        // component.
        UIEventListener wall = (UIEventListener)TestUtil.GetValue<MapQuestClearDirection>(clear_direction, "m_wall");
        TestUtil.Invoke<UIEventListener>(wall, "OnClick", null);
    }

    //「艦を選択」ボタン
    public static void OnClickQuestClearShipWindow()
    {
        GameObject root_questclear_ship_window = GameObject.Find("questclear_ship_window(Clone)");
        GameObject button = root_questclear_ship_window.transform.FindChild("root/button").gameObject;

        UIEventListener event_listener = button.GetComponent<UIEventListener>();

        // The UIEventListener on "root/button" inside the ship window clone gets "OnClick" with a
        // null argument array.
        TestUtil.Invoke<UIEventListener>(event_listener, "OnClick", null);
    }
    #endregion
}
