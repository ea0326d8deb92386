/*
 * Fills the ship part of the ship info window for one user ship. SetData reads the ship from
 * UserDataManager, sets the name, HP, type and level at once, and queues WaitWindowAnimation on
 * m_Proc, whose Execute is called from Update. That step keeps both object panels transparent
 * while the window animation plays, then fades them in and queues SetObjIcons. SetObjIcons waits
 * until both panels are visible, then builds the base object and cannon icons from level data and
 * the sub object icons from the ship's slots. Choosing upgrade in a sub object's info window
 * spends gold through a server request; on success the object, its icon, the fleet's ship and the
 * HP row are refreshed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 艦情報の艦艇パーツ
/// </summary>
public class ShipInfoWindowShipPart : ShipInfoWindowPartBase
{
    [SerializeField]
    private UILabel m_ship_name;
    [SerializeField]
    private UILabel m_ship_total_hp_label;
    [SerializeField]
    private UILabel m_ship_total_hp_value;
    [SerializeField]
    private UISprite m_ship_total_hp_gauge_bg;
    [SerializeField]
    private UISprite m_ship_total_hp_gauge;
    [SerializeField]
    private UILabel m_ship_type;
    [SerializeField]
    private SetUIParam m_set_ui;
    [SerializeField]
    private UILabel m_baseobj_label;
    [SerializeField]
    private UIGrid m_baseobj_grid;
    [SerializeField]
    private UIPanel m_baseobj_panel;
    [SerializeField]
    private UIScrollView m_baseobj_view;
    [SerializeField]
    private UISprite m_baseobj_bg;
    [SerializeField]
    private UILabel m_shipobj_label;
    [SerializeField]
    private UIGrid m_shipobj_grid;
    [SerializeField]
    private UISprite m_shipobj_bg;
    [SerializeField]
    private UIScrollView m_shipobj_view;
    [SerializeField]
    private UIPanel m_shipobj_panel;

    private int m_ship_hp_max = 100000;

    /// <summary>
    /// Number of base slots read from level_data.base_obj in SetBaseObj, so that array needs at
    /// least this many entries.
    /// </summary>
    private int m_baseobj_max = 4;
    /// <summary>
    /// Sub object icons are created once and refilled by slot index 0 to 2 in SetShipObj.
    /// </summary>
    private int m_shipobj_max = 3;

    /// <summary>
    /// Null after SetData receives an id that is not in UserDataManager.Ships.
    /// </summary>
    private SvShipAllData m_user_ship_data;

    /// <summary>
    /// Holds the object between StartUpgrade and CallBackUpgrade, because the consume callback
    /// carries only the success flag and the response.
    /// </summary>
    private SvShipObjectOne m_last_upgrade_obj_data;

    /// <summary>
    /// Icon pools are created on first use and destroyed in OnClosed. Base icons sit under the
    /// panel and are moved into the grid only when a slot needs them.
    /// </summary>
    private ShipObjIcon[] m_baseobj_icon;
    private ShipObjIcon[] m_shipobj_icon;

    /// <summary>
    /// Base icons placed in the grid during this refresh; its Count picks the cannon's icon.
    /// </summary>
    private List<ShipObjIcon> m_used_baseobj_icons;

    /// <summary>
    /// HPゲージの初期化時の幅
    /// </summary>
    private int m_init_gauge_bg_width;

    private bool m_is_button;

    private Procedure m_Proc = new Procedure();

    void Awake()
    {
        // Captured once here so SetShipHp always scales from the prefab width and never from an
        // already scaled width.
        m_init_gauge_bg_width = m_ship_total_hp_gauge_bg.width;
        m_shipobj_label.text = Localization.Get("SHIP_OBJ_SUB_LIST");
        m_baseobj_label.text = Localization.Get("SHIP_OBJ_LIST_TITLE");
    }

    void Update()
    {
        m_Proc.Execute();
    }

    public void OnClosed()
    {

        if (m_baseobj_icon != null)
        {
            foreach (ShipObjIcon icon in m_baseobj_icon)
            {
                Destroy(icon.gameObject);
            }

            // Nulling the arrays makes the next SetObjIcons create fresh pools.
            m_baseobj_icon = null;
        }

        if (m_shipobj_icon != null)
        {
            foreach (ShipObjIcon icon in m_shipobj_icon)
            {
                Destroy(icon.gameObject);
            }

            m_shipobj_icon = null;
        }
    }

    #region データセットアップ
    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="id">SvShipAllData型, user_ship_id</param>
    public override void SetData(long id, bool is_button)
    {
        //IDで検索失敗時終了
        if (UserDataManager.Ships.ContainsKey(id))
        {
            m_user_ship_data = UserDataManager.Ships[id];
        }
        else
        {
            // An unknown id leaves the labels and icons as they were and queues no step.
            m_user_ship_data = null;
            return;
        }

        // 艦名
        SetShipName();
        // 総HP
        SetShipHp();
        // 艦種
        SetShipType();
        // レベル
        SetLevel();

        // Stored for SetObjIcons, which runs on a later frame and passes the flag to each sub
        // object icon.
        m_is_button = is_button;

        //ウィンドウの演出待機
        m_Proc.FuncExec = WaitWindowAnimation;
    }

    /// <summary>
    /// ウィンドウの表示演出を待つ
    /// </summary>
    private void WaitWindowAnimation()
    {
        // While the window animation plays, both panels are held at zero alpha every frame, so the
        // fade below starts from hidden.
        if (ShipInfoWindow.Instance.animation.isPlaying)
        {
            m_baseobj_panel.alpha = 0f;
            m_shipobj_panel.alpha = 0f;
            return;
        }

        //各おまけ表示しはじめ
        if (m_baseobj_panel.alpha < 1f)
        {
            // Fades a panel to full alpha over 0.2 seconds, but only if it is not already opaque.
            TweenAlpha.Begin(m_baseobj_panel.gameObject, 0.2f, 1f);
        }

        //各おまけ表示しはじめ
        if (m_shipobj_panel.alpha < 1f)
        {
            TweenAlpha.Begin(m_shipobj_panel.gameObject, 0.2f, 1f);
        }

        //艤装等を表示
        m_Proc.FuncExec = SetObjIcons;
    }

    /// <summary>
    /// 艤装等をセットアップ
    /// </summary>
    private void SetObjIcons()
    {
        // Waits until both fades have raised alpha above zero; until then this step is left in
        // place and repeats.
        if (m_shipobj_panel.alpha <= 0 ||
            m_baseobj_panel.alpha <= 0)
        {
            return;
        }

        m_Proc.Func = null;

        // 基礎艤装
        SetBaseObj();
        // 小艤装
        SetShipObj(m_is_button);
    }

    #region Set系
    /// <summary>
    /// 艦名
    /// </summary>
    private void SetShipName()
    {
        SvShipData ship_data = BaseDataManager.GetSvShipData(m_user_ship_data.ship_id);
        m_ship_name.text = ship_data.ship_name;
    }

    /// <summary>
    /// 艦の現在HP最大値
    /// </summary>
    private void SetShipHp()
    {
        //ラベル
        m_ship_total_hp_label.text = Localization.Get("SHIP_INFO_SHIP_TOTAL_HP");

        int now_hp = SimFunc.GetShipHP(m_user_ship_data);
        int mag_hp = SimFunc.GetShipHPMax(m_user_ship_data);

        //ステータス
        m_ship_total_hp_value.text = now_hp.ToString();

        //ゲージ
        m_ship_total_hp_gauge_bg.width = (int)(m_init_gauge_bg_width * ((float)mag_hp / (float)m_ship_hp_max));

        // Fill uses the same divisor as the width. Current HP at half of m_ship_hp_max gives a
        // fill of 0.5, whatever the background width.
        m_ship_total_hp_gauge.fillAmount = (float)now_hp / (float)m_ship_hp_max;
    }

    /// <summary>
    /// 艦艇の艦種をマッチング
    /// </summary>
    private void SetShipType()
    {
        ClShipData ship_data = DataTableManager.GetData<ClShipData>(m_user_ship_data.ship_id);

        string baseText = Localization.Get("SHIP_INFO_SHIP_TYPE");

        // The localized template receives the ship type name, looked up by its text uid.
        m_ship_type.text = string.Format(baseText, DataTableManager.GetText(ship_data.ship_type_name_uid));
    }

    /// <summary>
    /// レベル
    /// </summary>
    private void SetLevel()
    {
        m_set_ui.SetShip(m_user_ship_data.ship_id, m_user_ship_data.level);
    }
    #endregion

    #region 艤装およびアイコン作成系
    /// <summary>
    /// 基礎艤装情報をセットアップ
    /// </summary>
    private void SetBaseObj()
    {
        m_baseobj_label.text = Localization.Get("SHIP_OBJ_LIST_TITLE");

        if (m_baseobj_icon == null)
        {
            CreateBaseObjIcons();
        }

        // Runs on every refresh, so icons used for a previous ship are cleared before the slots
        // are refilled.
        BaseObjInit();

        m_used_baseobj_icons = new List<ShipObjIcon>();

        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_user_ship_data.ship_id, m_user_ship_data.level);

        //基礎艤装
        for (int i = 0; i < m_baseobj_max; i++)
        {
            // Zero marks an empty slot, and a filled slot uses the icon with its own index. For
            // example, base_obj {12, 7, 0, 0} shows icons 0 and 1, and a cannon would then take
            // icon 2.
            int obj_id = level_data.base_obj[i];
            if (obj_id != 0)
            {
                AddUsedIcon(m_baseobj_icon[i]);
                m_baseobj_icon[i].SetBaseObj(obj_id, m_user_ship_data.level, i, m_user_ship_data.ship_id, m_user_ship_data.level);
            }
        }

        //主砲
        if (IsHaveCannon(level_data))
        {
            // The cannon takes the first pool icon after the used base slots. The pool holds one
            // icon beyond m_baseobj_max, so this index stays inside it even when all slots are filled.
            int new_slot = m_used_baseobj_icons.Count;
            AddUsedIcon(m_baseobj_icon[new_slot]);
            m_baseobj_icon[new_slot].SetCannon(m_user_ship_data.ship_id, m_user_ship_data.level);
        }

        // Resets the scroll position and flags the grid to lay out the newly added icons.
        m_baseobj_view.ResetPosition();
        m_baseobj_grid.repositionNow = true;
    }

    /// <summary>
    /// 基礎艤装のアイコンを使用中として保存しておく
    /// </summary>
    private void AddUsedIcon(ShipObjIcon icon)
    {
        m_baseobj_grid.AddChild(icon.transform);
        // Scale is reset after AddChild reparents the icon into the grid.
        icon.transform.localScale = Vector3.one;
        icon.gameObject.SetActive(true);
        m_used_baseobj_icons.Add(icon);
    }

    /// <summary>
    /// 主砲を装備できるか
    /// </summary>
    private bool IsHaveCannon(ClShipLevelData level_data)
    {
        // Any positive cannon entry counts; an empty array means no cannon.
        foreach (int cannon in level_data.cannon)
        {
            if (cannon > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 基礎艤装アイコン生成
    /// </summary>
    private void CreateBaseObjIcons()
    {
        // Pool icons start under the panel rather than the grid.
        m_baseobj_icon = new ShipObjIcon[m_baseobj_max + 1];
        for (int i = 0; i < m_baseobj_icon.Length; ++i)
        {
            m_baseobj_icon[i] = ShipObjIcon.Create();
            m_baseobj_icon[i].transform.parent = m_baseobj_panel.transform;
            m_baseobj_icon[i].SetDepth(m_baseobj_bg);
            m_baseobj_icon[i].Extend_TouchInfoFrame();
        }
    }

    /// <summary>
    /// 基礎艤装周りの初期化
    /// </summary>
    private void BaseObjInit()
    {
        // Empties the grid's child list and moves every icon back under the panel, hidden, so
        // SetBaseObj rebuilds the grid from nothing.
        m_baseobj_grid.GetChildList().Clear();
        m_used_baseobj_icons = null;

        for (int i = 0; i < m_baseobj_icon.Length; i++)
        {
            m_baseobj_icon[i].transform.parent = m_baseobj_panel.transform;
            m_baseobj_icon[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 小艤装情報をセットアップ
    /// </summary>
    private void SetShipObj(bool is_button)
    {
        m_shipobj_label.text = Localization.Get("SHIP_OBJ_SUB_LIST");

        if (m_shipobj_icon == null)
        {
            CreateShipObjIcons();
        }

        for (int i = 0; i < m_shipobj_max; i++)
        {
            // Each refresh rebinds the slot data, the button flag and the click handler on the
            // same three icons.
            m_shipobj_icon[i].SetShipObj(m_user_ship_data, i, is_button);
            m_shipobj_icon[i].eventClicked = OpenObjInfo;
        }

        m_shipobj_view.ResetPosition();
        m_shipobj_grid.repositionNow = true;
    }

    /// <summary>
    /// 小艤装アイコン生成
    /// </summary>
    private void CreateShipObjIcons()
    {
        m_shipobj_icon = new ShipObjIcon[m_shipobj_max];
        for (int i = 0; i < m_shipobj_max; ++i)
        {
            m_shipobj_icon[i] = ShipObjIcon.Create();
            m_shipobj_grid.AddChild(m_shipobj_icon[i].transform);
            m_shipobj_icon[i].transform.localScale = Vector3.one;
            m_shipobj_icon[i].SetDepth(m_shipobj_bg);
        }
    }

    private void OpenObjInfo(IconBase icon)
    {
        // Finds the ship's object entry whose index matches the clicked icon's slot; if none
        // matches, no window opens.
        ShipObjIcon shipobj_icon = icon as ShipObjIcon;

        SvShipObjectOne obj_data = null;
        foreach (SvShipObjectOne data in m_user_ship_data.objdata)
        {
            if (data.index == shipobj_icon.m_slot)
            {
                obj_data = data;
                break;
            }
        }

        if (obj_data != null)
        {
            // Only the Upgrade reply starts an upgrade; any other reply does nothing here.
            Action<WindowResponse.Reply> close_act = (rep) =>
            {
                switch (rep)
                {
                    case WindowResponse.Reply.Upgrade:
                        StartUpgrade(obj_data);
                        break;
                }
            };

            SimObjInfoWindow.Open(obj_data, null, close_act);
        }
    }

    /// <summary>
    /// 艤装強化実行
    /// </summary>
    private void StartUpgrade(SvShipObjectOne obj_data)
    {
        m_last_upgrade_obj_data = obj_data;

        // Looks up the data for the next level. If it is null, no gold is spent and no request is
        // sent.
        SvShipObjectLevelData obj_level_data =
            BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);

        if (obj_level_data != null)
        {
            // Consumes the next level's gold cost together with the upgrade request for this user
            // ship object; CallBackUpgrade receives the result.
            ResourceConsumeManager.Consume(
                ConsumeType.Gold,
                obj_level_data.gold,
                null,
                true,
                GameUpgradeUserShipObjRequest.Create(obj_data.user_ship_obj_id),
                CallBackUpgrade
                );
        }
    }

    /// <summary>
    /// 強化実行コールバック
    /// </summary>
    private void CallBackUpgrade(bool success, ServerWebResponse response)
    {
        // On failure nothing changes and the pending object stays stored.
        if (success)
        {
            SeManager.PlayJingle("ME_03", false);

            SingletonBase<UIInstantMessage>.Instance.Add(
                Localization.Get("SHIP_OBJ_COMP_UPGRADE"),
                ColorType.InstMessage_Accept);

            SvShipObjectOne obj_data = m_last_upgrade_obj_data;

            // The local object advances one level and takes attack and HP from that level's data
            // before it is written back to UserDataManager.
            obj_data.level++;
            SvShipObjectLevelData next_data =
                BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level);
            obj_data.atk = next_data.atk;
            obj_data.hp = next_data.hp;
            UserDataManager.UpdateShipobj(obj_data, obj_data.user_ship_id);
            m_last_upgrade_obj_data = null;

            // Only the icon in the upgraded slot is redrawn at the new level.
            foreach (ShipObjIcon icon in m_shipobj_icon)
            {
                if (icon.m_slot == obj_data.index)
                {
                    icon.SetShipObj(obj_data.obj_id, obj_data.level, icon.m_slot);
                    break;
                }
            }

            // The fleet simulation's copy of this ship also receives the new object stats.
            SimShip[] ships = FleetSetManager.SimShipList.ToArray();
            foreach (SimShip ship in ships)
            {
                if (ship.m_user_ship_id == obj_data.user_ship_id)
                {
                    ship.UpdateShipObject(obj_data);
                    break;
                }
            }

            //ステータス更新
            SetShipHp();
        }
    }
    #endregion
    #endregion
}
