/*
 * Hosts the three-tab item box: consumable items, wanted posters and drawings. The tabs are stored
 * in an array indexed by the TabType constants. CreateAndOpen builds the window from a prefab, and
 * Load wires the tab labels and toggle events. Selecting a tab disables the other tabs, reloads
 * the chosen tab's data, rebuilds its cells or shows an empty message, and gives the tab callbacks
 * to refresh the list or close the window. Closing the window destroys its UI object.
 */
using UnityEngine;

public class ItemBoxWindow : MonoBehaviour
{
    [SerializeField]
    public UILabel   m_title;
    [SerializeField]
    public GameObject m_cell;

    private ScrollListWithTabWindow m_window;

    /// <summary>
    /// The array order must match the TabType values and the empty-text keys in OnClickTab, because
    /// one toggle index selects from all three.
    /// </summary>
    private ItemBoxTab[] m_tabs = new ItemBoxTab[TAB_NUM] {
                                   new ItemBoxTabItem(),
                                   new ItemBoxTabWantedPoster(),
                                   new ItemBoxTabDrawing() };

    private struct TabType
    {
        public const int Item         = 0;
        public const int WantedPoster = 1;
        public const int Drawing      = 2;
    }

    // 作成と開く
    public static ItemBoxWindow CreateAndOpen()
    {
        // プレハブからScrollListWithTabWindowを作成
        ScrollListWithTabWindow fullWindow = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Sim/item_box_list.prefab",
            PANEL_TYPE.UI_DIALOG);

        // Load has to run before SetActive and Open, because both use m_window, which Load
        // assigns.
        fullWindow.SetDelegate();
        fullWindow.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);

        // アイテム
        ItemBoxWindow window = fullWindow.gameObject.GetComponent<ItemBoxWindow>();
        window.Load();
        window.SetActive(true);
        window.Open();

        return window;
    }

    // ロード
    public void Load()
    {
        m_window = GetComponent<ScrollListWithTabWindow>();

        m_window.OpenedDelegate += OnOpen;
        m_window.ClosedDelegate += OnClose;

        // タブ
        m_window.SetToggleText(TabType.WantedPoster, Localization.Get("ITEM_BOX_CAPTION_WANTED_POSTER"));
        m_window.SetToggleText(TabType.Drawing, Localization.Get("ITEM_BOX_CAPTION_DRAWING"));
        m_window.SetToggleText(TabType.Item, Localization.Get("ITEM_BOX_CAPTION_ITEM"));

        m_window.SetToggleMarkNum(TabType.WantedPoster, 0);
        m_window.SetToggleMarkNum(TabType.Drawing, 0);
        m_window.SetToggleMarkNum(TabType.Item, 0);

        m_window.SetToggleChangeEvent(TabType.WantedPoster, OnClickTab);
        m_window.SetToggleChangeEvent(TabType.Drawing, OnClickTab);
        m_window.SetToggleChangeEvent(TabType.Item, OnClickTab);

        // The item tab starts selected.
        m_window.SelectToggle(TabType.Item);
        m_window.SelectReserve(TabType.Item);
    }

    // 表示と非表示
    public void SetActive(bool is_active)
    {
        m_window.m_full_window.gameObject.SetActive(is_active);
    }

    // 開く
    public void Open()
    {
        SetActive(true);
        m_window.Open();
    }

    // 開いた
    private void OnOpen()
    {
    }

    // 閉じる
    private void OnClose()
    {
        // Closing destroys the full window object, so each use of the box needs a new
        // CreateAndOpen.
        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
    }

    private const int TAB_NUM = 3;

    // タブクリック
    private void OnClickTab(bool b)
    {
        // Only the toggle being turned on rebuilds. A false event is ignored.
        if (b)
        {
            int current_index = m_window.GetSelectedToggleIndex();
            for (int i = 0; i < TAB_NUM; ++i)
            {
                if (i != current_index)
                {
                    // Every tab except the current one is disabled before the current tab rebuilds
                    // its list.
                    m_tabs[i].DisableTab();
                }
            }

            // タイトル
            m_title.text = m_window.GetToggleText(current_index);

            // アイテムデータ読み込みと、リスト作成
            m_tabs[current_index].LoadItemData();
            // CreateCell returns false when the tab has no data, and then the centre label shows
            // the empty text for that tab index.
            if (!m_tabs[current_index].CreateCell(m_cell, m_window.GetListNode()))
            {
                string[] key = new string[] { "ITEM_BOX_EMPTY_TEXT_ITEM",
                                              "ITEM_BOX_EMPTY_TEXT_WANTED_POSTER",
                                              "ITEM_BOX_EMPTY_TEXT_DRAWING"};
                m_window.SetCenterLabelText(Localization.Get(key[current_index]));
            }
            else
            {
                m_window.HideCenterLabel();
            }

            // リロードを登録
            m_tabs[current_index].m_refesh_callback = ListRefreshCallback;

            // 閉じるを登録
            m_tabs[current_index].m_close_callback = CloseRequestCallback;

            m_window.SetRepositionNow();
            m_window.ResetPostion();

            // Each time the grid repositions, the scrollbars are updated to the new list size.
            m_window.m_ui_grid.onReposition = () =>
            {
                m_window.m_scroll_view.UpdateScrollbars();
            };
        }
    }

    // リストリフレッシュ
    private void ListRefreshCallback()
    {
        // 現在選択しているタブを取得
        int current_index = m_window.GetSelectedToggleIndex();

        // 今のタブを非アクティブにする
        m_tabs[current_index].DisableTab();

        // リフレッシュ
        OnClickTab(true);
    }

    // 閉じる
    private void CloseRequestCallback()
    {
        m_window.Close();
    }
}
