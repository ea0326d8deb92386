/*
 * Icon for a ship: a texture by ship id and level, a level label, a colour frame, an optional hero
 * portrait of the first soldier, and overlays for selection, defeat and HP. SetShip with full
 * server data stores it in m_sv_ship_all_data, which SetHeroIcon later reads. The id-and-level
 * overload sets that field to null, so SetHeroIcon needs a prior data-based SetShip. Blocking
 * selection is handed to a ShipIconExtend_UnableSelect component added on demand.
 */
using System;
using BitEnumExtension;
using UnityEngine;

/// <summary>
/// 艦船アイコン
/// </summary>
public class ShipIcon : IconBase
{
    #region Inspector members
    [SerializeField] UILabel m_ship_level;
    [SerializeField] UILabel m_common_label;
    [SerializeField] UILabel m_shortage_label;
    [SerializeField] UISprite m_selected_single;
    [SerializeField] UISprite m_ship_type_frame;
    [SerializeField] Transform m_hero_node;
    [SerializeField] GameObject m_defeat_obj;

    [SerializeField] UISlider m_gauge_hp;

    #endregion

    #region Public members
    public SvShipAllData m_sv_ship_all_data;

    public HeroIcon m_hero_icon;

    /// <summary>
    /// Selection is held only by the active state of the marker sprite, so there is no separate
    /// flag to keep in sync.
    /// </summary>
    public bool Selected
    {
        get
        {
            return m_selected_single.gameObject.activeSelf;
        }
        set
        {
            m_selected_single.gameObject.SetActive(value);
        }
    }

    public override IconType IconType { get { return IconType.Ship; } }
    public static ShipIcon Create()
    {
        return (ShipIcon)Create(IconType.Ship);
    }
    #endregion

    #region Private members

    
    protected override void Awake()
    {
        base.Awake();
    }

    public void SetShip(SvShipAllData ship_data, bool is_button = true)
    {
        SetButtonStyle( is_button );
        // A null ship hides the texture and level and shows the common label instead, which
        // SetNone then fills with the not-set text.
        SetWidgets(ship_data != null);
        m_defeat_obj.gameObject.SetActive(false);
        m_gauge_hp.gameObject.SetActive(false);
        Selected = false;

        if (ship_data != null)
        {
            m_sv_ship_all_data = ship_data;
            SetTexture(ship_data.ship_id, ship_data.level);
            SetLevel(ship_data.level);
            SetFrameColor(ship_data.ship_id);
        }
        else
        {
            SetNone();
        }
    }

    public void SetShip(int ship_id, int level, bool is_button = true)
    {
        Selected = false;
        SetButtonStyle(is_button);

        SetWidgets(true);
        m_defeat_obj.gameObject.SetActive(false);
        m_gauge_hp.gameObject.SetActive(false);
        m_sv_ship_all_data = null;

        SetTexture(ship_id, level);
        SetLevel(level);
        SetFrameColor(ship_id);
    }

    void SetWidgets(bool active)
    {
        m_main_texture.gameObject.SetActive(active);
        m_ship_level.gameObject.SetActive(active);
        // The common label is shown exactly when the main widgets are hidden; the shortage label
        // is always hidden here.
        m_common_label.gameObject.SetActive(!active);
        m_shortage_label.gameObject.SetActive(false);
    }

    public void SetTexture(int ship_id, int level)
    {
        SetTexture(ShipBase.GetShipTexturePath(ship_id, level));
    }

    public void SetLevel(int level)
    {
        string str = Localization.Get("COMMON_ICON_LEVEL");
        m_ship_level.text = string.Format(str, level);
    }

    /// <summary>
    /// レベル表記を非表示にする
    /// </summary>
    public void DisableLevel()
    {
        m_ship_level.gameObject.SetActive(false);
    }

    public void SetFrameColor(int ship_id)
    {
        // shipList is indexed by ship_id, and the ship's color key selects the ColorTypeData whose
        // frame sprite name is used.
        var ship_data = BaseDataManager.GetBaseData().shipList[ship_id];
        var color_type_data = DataTableManager.GetData<ColorTypeData>(ship_data.color);
        m_ship_type_frame.spriteName = color_type_data.ship_icon_frame_name;
    }

    public void SetHeroIcon()
    {
        // Only the first soldier is considered, and a hero_id of 0 counts as no hero.
        if (m_sv_ship_all_data.soldiers != null &&
            0 < m_sv_ship_all_data.soldiers.Length &&
            m_sv_ship_all_data.soldiers[0].hero.hero_id != 0)
        {
            if (m_hero_icon != null)
            {
                if (m_hero_icon.SvData.id == m_sv_ship_all_data.soldiers[0].hero.hero_id)
                {
                    return;
                }
                Destroy(m_hero_icon.gameObject);
            }

            System.Boolean is_awoken = HeroUtil.IsAwoken(m_sv_ship_all_data.soldiers[0].hero.hero_id);
            m_hero_icon = HeroIcon.Create();
            m_hero_icon.SetHero(m_sv_ship_all_data.soldiers[0].hero, is_awoken, false);
            m_hero_icon.SetActiveHeroLevel(false);
            m_hero_icon.SetActiveRarityStars(false);
            // Depth is 5 above the button sprite so the portrait draws over the ship icon.
            m_hero_icon.SetDepth(m_button_sprite.depth + 5);
            m_hero_icon.SetActiveCollider(false);

            Transform t = m_hero_icon.transform;
            t.parent = m_hero_node;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // The new child is added after the colour inheritance was set up, so the colour is
            // pushed again to reach it.
            gameObject.GetComponent<NGUIColorInheritance>().ForceUpdateColor();
        }
        else
        {
            if (m_hero_icon != null)
            {
                Destroy(m_hero_icon.gameObject);
                m_hero_icon = null;
            }
        }
    }

    public void SetNone()
    {
        m_common_label.text = Localization.Get("SHIP_INFO_NOT_SET");
    }

    public void SetDefeat()
    {
        m_defeat_obj.gameObject.SetActive(true);
        SetButtonStyle(false);
    }

    /// <summary>
    /// hp is written straight to UISlider.value, so it is a fraction from 0 to 1.
    /// </summary>
    public void SetHP(float hp)
    {
        m_gauge_hp.gameObject.SetActive(true);
        m_gauge_hp.value = hp;
    }

    /// <summary>
    /// 選択不可能 (出撃アイコン)
    /// </summary>
    /// <param name="situation">状況</param>
    public void Extend_UnableSelect(ShipIconExtend_UnableSelect.Situation situation)
    {
        var ext = gameObject.GetComponent<ShipIconExtend_UnableSelect>();
        if (ext == null)
        {
            ext = gameObject.AddComponent<ShipIconExtend_UnableSelect>();
        }
        ext.situation = situation;

        // None disables the component without calling Apply, so the icon is left as it is. Any
        // other value enables it, and Apply sets the blocked state.
        if (situation == ShipIconExtend_UnableSelect.Situation.None)
        {
            ext.enabled = false;
        }
        else
        {
            ext.enabled = true;
            ext.Apply();
        }
    }

    /// <summary>
    /// 再表示更新
    /// </summary>
    public void Extend_UnableSelect_Refresh()
    {
        var ext = gameObject.GetComponent<ShipIconExtend_UnableSelect>();
        if (ext == null)
        {
            ext = gameObject.AddComponent<ShipIconExtend_UnableSelect>();
        }
        // Apply itself turns the component off again when no situation flag matches.
        ext.enabled = true;
        ext.Apply();
    }
    #endregion
}
