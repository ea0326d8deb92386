/*
 * Fills the level, maximum level and name labels of a level display for a ship or a landmark, and
 * picks a decoration sprite from a colour table. SetShip and SetLandmark read the master data and
 * both go through Set, which shows the object and writes each label only when it is assigned.
 */
using UnityEngine;

// 右上に出る船の名前とか
public class SetUIParam : MonoBehaviour 
{

    /// <summary>
    /// 文言テーブル：
    /// 0:Lv
    /// 1:99
    /// 2:(最大99)
    /// 3:金剛型(4番船)
    /// </summary>
    [SerializeField]
    public UILabel m_level;
    [SerializeField]
    public UILabel m_level_value;
    [SerializeField]   
    public UILabel m_max_level_value;
    [SerializeField]   
    public UILabel m_name;
    [SerializeField]
    public UISprite m_level_deco;


    public void SetShip(int ship_id, int now_level)
    {
        // Example: a now_level of 0 is shown as 1, and anything above SimDef.SHIP_LEVEL_MAX is
        // shown as that maximum; SetLandmark passes its level through unclamped.
        int level = Mathf.Clamp(now_level, 1, SimDef.SHIP_LEVEL_MAX);

        SvShipData shipData = BaseDataManager.GetSvShipData(ship_id);

        // The maximum level is the number of entries in the ship's level table, not a stored
        // value.
        int max_level = shipData.level.Length;

        Set(level, max_level, shipData.ship_name);

        SetDeco(shipData.color);
    }

    public void SetLandmark(int landmark_id, int now_level)
    {
        SvLandmarkData landmarkData = BaseDataManager.GetBaseData().landmarkList[landmark_id];

        int max_level = landmarkData.level.Length;

        Set(now_level, max_level, landmarkData.landmark_name);

        // Landmarkの小物色は他に設定する所があるので、いまは仮
        SetDeco(0);
    }

    public void Set(int now_level, int max_level ,string name)
    {
        gameObject.SetActive(true);

        if (m_level != null)
        {
            m_level.text = Localization.Get("SHIP_SET_UI_LEVEL");
        }

        if (m_level_value != null)
        {
            m_level_value.text = now_level.ToString();
        }

        if (m_max_level_value != null) { 
            // The localized string is used as a format pattern, with max_level as its first
            // argument.
            string max_lv = Localization.Get("SHIP_SET_UI_MAX_LEVEL");
            m_max_level_value.text = string.Format(max_lv, max_level);
        }

        if (m_name != null)
        {
            m_name.text = name;
        }
    }


    void SetDeco(int color_id)
    {
        if (m_level_deco != null)
        {
            // The colour id selects a ColorTypeData row whose level_deco_tex_name becomes the
            // sprite name; nothing is looked up when no sprite is assigned.
            ColorTypeData deco_data = DataTableManager.GetData<ColorTypeData>(color_id);

            m_level_deco.spriteName = deco_data.level_deco_tex_name;
        }
    }

}
