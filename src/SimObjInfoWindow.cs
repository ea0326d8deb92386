/*
 * Dialog showing a ship object's level and its upgrade button. Open builds the window from a
 * prefab, stores an optional reply callback, opens it and then fills it through SetInfo, which
 * picks between the max level display and the upgrade cost for the next level. Pressing upgrade
 * sends Accept to that callback, and closing sends Deny. Only one instance is kept in the static
 * Instance, which is cleared when the window closes.
 */
using System;
using UnityEngine;

public class SimObjInfoWindow : WindowContentBase
{
    /// <summary>
    /// Holds the first window to wake; later copies destroy their own game object in Awake.
    /// </summary>
    private static SimObjInfoWindow instance;
    /// <summary>
    /// Receives Accept from the upgrade button or Deny from Close; set by Open and dropped in
    /// OnClosed.
    /// </summary>
    public event Action<WindowResponse.Reply> eventWindowResponce;

    /// <summary>
    /// 監視インスタンスを取得する.
    /// </summary>
    public static SimObjInfoWindow Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField]
    public ShipObjInfoCell m_obj_info_cell;

    [SerializeField]
    public UIButton m_upgrade_button;
    [SerializeField]
    public UILabel m_upgrade_label;
    [SerializeField]
    public UICustomLabel m_upgrading_label;
    [SerializeField]
    public UICustomLabel m_upgrade_cost;


    [SerializeField]
    private UILabel m_now_level;
    [SerializeField]
    private UILabel m_next_level;

    public SvShipObjectOne m_obj_data;
    public SimShipInfoSubObjCell m_sub_obj_cell;

    protected override void Awake()
    {
        base.Awake();

        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy (this.gameObject);
        }
    }
    
    protected override void OnOpend ()
    {
        base.OnOpend ();
    }
    
    protected override void OnClosed ()
    {
        base.OnClosed ();

        // Clearing the static slot lets the next window created become Instance.
        instance = null;
        eventWindowResponce = null;
        DestroyWindow ();
    }

    public static SimObjInfoWindow Open(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell, Action<WindowResponse.Reply> closed = null)
    {
        var window = WindowBase.Create<SimObjInfoWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_info_window.prefab", 
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center,
            null);
        
        if( closed != null )
        {
            window.eventWindowResponce = closed;
        }
        
        window.Open();

        window.SetInfo(obj_data, cell);
        
        return window;
    }

    public void SetInfo(SvShipObjectOne obj_data, SimShipInfoSubObjCell cell)
    {
        m_obj_data = obj_data;
        m_sub_obj_cell = cell;

        // オブジェクト情報セル
        m_obj_info_cell.SetupInfo(obj_data.obj_id, obj_data.level);

        // 最大レベル
        SvShipObjectData obj_data_sv = BaseDataManager.GetSvShipObjectData(obj_data.obj_id);
        // Levels are counted by the length of the server level array, so an object at level 5 with
        // 5 entries is shown as max.
        int max_level = obj_data_sv.level.Length;
        if (obj_data.level == max_level)
        {
            this.SetLevelMax();
        }
        else
        {
            // アップグレードボタン更新
            this.SetUpgradeButton(obj_data);
        }

        // lv
        this.SetLevel(obj_data.level, max_level);

        // タイトル
        string title = Localization.Get("SHIP_OBJ_TITLE");
        this.SetTitle( string.Format(title, ShipObjectUtil.GetObjName(obj_data.obj_id)) );
    }

    /// <summary>
    /// レベル設定
    /// </summary>
    /// <param name="now_level"></param>
    /// <param name="max_level"></param>
    private void SetLevel(int now_level, int max_level)
    {
        string format = Localization.Get("SHIP_OBJ_LEVEL");

        // 現在のレベル
        m_now_level.text = string.Format(format, now_level);

        // 次のレベル
        int next_level = (now_level + 1 > max_level)? max_level : now_level + 1;
        // The next level shown is clamped to max_level: level 3 of 5 shows 4, and level 5 of 5
        // shows 5 again.
        m_next_level.text = string.Format(format, next_level);
    }

    /// <summary>
    /// アップグレードボタン設定
    /// </summary>
    /// <param name="obj_data"></param>
    private void SetUpgradeButton(SvShipObjectOne obj_data)
    {
        // Looks up the data for level+1; when none exists, nothing in the button changes, neither
        // the labels nor the listener.
        var obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);
        if (obj_level_data != null)
        {
            m_upgrading_label.gameObject.SetActive(false);
            m_upgrade_label.gameObject.SetActive(true);
            m_upgrade_label.text = Localization.Get("SHIP_OBJ_UPGRADE");
            string cost = Localization.Get("SHIP_OBJ_UPGRADE_COST");
            // The cost is the gold of the next level, formatted by SimFunc.GetResourcesStr into
            // the localized cost text.
            m_upgrade_cost.SetTagText(string.Format(cost, SimFunc.GetResourcesStr(obj_level_data.gold)));
            // The click goes through UIEventListener on the button's object, replacing any earlier
            // handler.
            UIEventListener.Get(m_upgrade_button.gameObject).onClick = OnClickUpgradeBtn;
        }
    }

    /// <summary>
    /// レベルマックス表示
    /// </summary>
    private void SetLevelMax()
    {
        m_upgrade_label.gameObject.SetActive( false );
        m_upgrade_cost .gameObject.SetActive( false );
        
        m_upgrading_label.gameObject.SetActive( true );
        m_upgrading_label.SetTagText( Localization.Get("SHIP_OBJ_LEVEL_MAX") );

        // 無効にする
        SetActiveButotn(m_upgrade_button.gameObject, false);

        // ボタンイベントをなくす
        UIEventListener.Get(m_upgrade_button.gameObject).onClick = null;

    }

    // UIButtonが付いているボタンを有効化/無効化する
    private void SetActiveButotn(GameObject button_obj, bool active){
        // Every UIButton on the object is toggled, since one object can carry several.
        UIButton[] uibuttons = button_obj.GetComponents<UIButton>();
        for( int i = 0; i < uibuttons.Length; ++i )
        {
            uibuttons[i].isEnabled = active;
        }
    }

    /// <summary>
    /// アップグレードボタンクリックされた
    /// </summary>
    /// <param name="go"></param>
    protected void OnClickUpgradeBtn(GameObject go)
    {
        SeManager.PlaySelect();

        if( eventWindowResponce != null )
        {
            eventWindowResponce(WindowResponse.Reply.Accept);
        }
            
        // Closes through m_window rather than this class's Close, so this path itself plays no
        // cancel sound and sends no Deny.
        m_window.Close();
    }

    public override void Close ()
    {
        // Sends Deny to the caller's callback, when one is set, before the underlying window
        // closes.
        SeManager.PlayCancel();
        
        if( eventWindowResponce != null )
        {
            eventWindowResponce(WindowResponse.Reply.Deny);
        }

        m_window.Close ();
    }
}
