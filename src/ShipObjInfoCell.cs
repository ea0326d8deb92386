/*
 * Fills one cell that describes a ship object: its name, its icon, an optional open level label,
 * and up to m_status.Length rows of stat values before and after a level step. There are three
 * entry points. SetupInfo with an object id and level covers an object that cannot be equipped on
 * the ship. SetupInfo with a ship and slot picks an opened, next-level, later-level or hidden
 * layout from the ship's level table. SetupInfoCannon covers the main cannon. All layouts go
 * through shared name, texture and status helpers, and SetStatus reads the ship id from
 * m_user_ship_data, which only the slot overload assigns and which stays from an earlier call.
 */
using System;
using UnityEngine;

/// <summary>
/// 艤装のステータス情報一つ分
/// </summary>
public class ShipObjInfoCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_obj_name;
    [SerializeField]
    private SimShipObjectIcon m_ship_obj_icon;
    [SerializeField]
    private UILabel m_open_level_label;
    [SerializeField]
    private ShipObjInfoCellStatus[] m_status;

    /// <summary>
    /// While this is null, SetStatus passes -1 as the ship id.
    /// </summary>
    private SvShipAllData m_user_ship_data;

    /// <summary>
    /// その項目の代替用データ
    /// </summary>
    private string ValueNull
    {
        get
        {
            // Localized placeholder that GetParamStr substitutes for an empty parameter string and
            // that SetStatus compares against.
            return Localization.Get("SHIP_OBJ_VALUE_NULL");
        }
    }

    /// <summary>
    /// 艦に装備できない艤装用のセットアップ
    /// </summary>
    public void SetupInfo(int obj_id, int level)
    {
        // ラベル非表示
        SetNoneLabel();
        //アイコンテクスチャ
        SetTexture(obj_id, level + 1, true);
        //ステータス
        SetStatus(obj_id, level, level + 1);
        //艤装名
        SetName(obj_id);
    }

    /// <summary>
    /// 艦に装備できる艤装用のセットアップ
    /// </summary>
    public void SetupInfo(SvShipAllData ship_all_data, int slot)
    {
        m_user_ship_data = ship_all_data;

        //基礎艤装
        ClShipLevelData ship_level_data =
            DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, ship_all_data.level);
        // The slot already holds an object at the current level, so it is shown with current and
        // next level values.
        if (ship_level_data.base_obj[slot] != 0)
        {
            // 開放済み
            SetupOpened(ship_level_data.base_obj[slot], ship_all_data.level);
        }
        else
        {
            int obj_id;
            int open_level;
            // Example: at level 3 with the slot empty, an object first found at level 4 gives the
            // next-level layout. One first found at level 6 gives the not-open layout, with the
            // label showing 6. If none is found, the cell is hidden.
            if (GetOpenLevel(ship_all_data, slot, out obj_id, out open_level))
            {
                if (open_level == ship_all_data.level + 1)
                {
                    // 次のレベルで開放
                    SetupNextOpen(obj_id, ship_all_data.level);
                }
                else
                {
                    // 開放までしばらくかかる
                    SetupNotOpen(obj_id, open_level);
                }
            }
            else
            {
                SetDisable();
            }
        }
    }

    /// <summary>
    /// 主砲はこのセットアップを用いる
    /// </summary>
    public void SetupInfoCannon(SvShipAllData ship_all_data)
    {
        // ラベル非表示
        SetNoneLabel();

        //艤装名
        string name = ShipObjectUtil.GetMainCannonName(ship_all_data.ship_id, ship_all_data.level + 1);
        SetName(name);

        //アイコンテクスチャ
        string path = ShipObjectUtil.GetMainCannonTexturePath(ship_all_data.ship_id, ship_all_data.level + 1);
        // Name and texture come from the next level, matching the after column of the status row.
        m_ship_obj_icon.SetTexture(path);

        //ステータス
        SetStatusCannon(ship_all_data.ship_id, ship_all_data.level, ship_all_data.level + 1);
    }

    /// <summary>
    /// 開放されている ステータスが一定のものはセットアップを用いる
    /// </summary>
    private void SetupOpened(int obj_id, int now_level)
    {
        // ラベル非表示
        SetNoneLabel();

        //艤装名
        SetName(obj_id);

        //アイコンテクスチャ
        SetTexture(obj_id, now_level + 1, true);

        //ステータス
        SetStatus(obj_id, now_level, now_level + 1);
    }

    /// <summary>
    /// 未開放情報用のセットアップ
    /// ステータスは固定
    /// </summary>
    private void SetupNotOpen(int obj_id, int open_level)
    {
        // ラベル表示
        SetNoneLabel(open_level);

        //艤装名
        SetName(obj_id);

        //アイコンテクスチャ
        SetTexture(obj_id, open_level, false);

        //ステータス
        SetStatus(obj_id, -1, -1);
    }

    /// <summary>
    /// 次のレベルで開放される艤装用のセットアップ
    /// </summary>
    private void SetupNextOpen(int obj_id, int now_level)
    {
        // ラベル非表示
        SetNoneLabel();

        //艤装名
        SetName(obj_id);

        //アイコンテクスチャ
        SetTexture(obj_id, now_level + 1, true);

        //ステータス
        SetStatus(obj_id, -1, now_level + 1);
    }

    /// <summary>
    /// 未開放情報が全くない場合は使用されない情報として処理
    /// </summary>
    private void SetDisable()
    {
        // Nothing in this class sets the cell active again after this.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 開放レベルを取得する
    /// ただし、再改造は考慮しない(再改造すると全くいじれないスロットが存在するため)
    /// </summary>
    private bool GetOpenLevel(SvShipAllData ship_all_data, int slot, out int obj_id, out int open_level)
    {
        // Scans from the next level up to one below SHIP_LEVEL_MAX and stops at the first level
        // whose slot holds an object. If it reaches the end, both outputs stay zero and the method
        // returns false.
        open_level = 0;
        obj_id = 0;
        for (int lv = ship_all_data.level + 1; lv < SimDef.SHIP_LEVEL_MAX; lv++)
        {
            ClShipLevelData ship_level_data =
                DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, lv);
            if (ship_level_data.base_obj[slot] != 0)
            {
                open_level = lv;
                obj_id = ship_level_data.base_obj[slot];
                break;
            }
        }

        return open_level != 0 && obj_id != 0;
    }

    /// <summary>
    /// ラベル表示非表示切り替え
    /// </summary>
    private void SetNoneLabel(int open_level = 0)
    {
        if (m_open_level_label != null)
        {
            // open_level 0, the default, hides the label; any other value shows it, formatted with
            // that level.
            m_open_level_label.gameObject.SetActive(!(open_level == 0));

            if (open_level != 0)
            {
                string next_open = Localization.Get("SHIP_UPGRADE_OPEN_LEVEL");
                m_open_level_label.text = string.Format(next_open, open_level);
            }
        }
    }

    /// <summary>
    /// 艤装名テキストセット用
    /// </summary>
    private void SetName(int obj_id)
    {
        SvShipObjectData obj_data = BaseDataManager.GetSvShipObjectData(obj_id);
        SetName(obj_data.obj_name);
    }

    /// <summary>
    /// 艤装名テキストセット
    /// </summary>
    private void SetName(string name)
    {
        if (m_obj_name != null)
        {
            m_obj_name.text = name;
        }
    }

    /// <summary>
    /// テクスチャのセットアップ
    /// ActiveかDisableかで画質が異なる
    /// </summary>
    private void SetTexture(int obj_id, int level, bool is_open)
    {
        if (m_ship_obj_icon != null)
        {
            // Opened objects get the full texture; not-open ones get the SetTextureThin variant.
            if (is_open)
            {
                m_ship_obj_icon.SetTexture(obj_id, level);
            }
            else
            {
                m_ship_obj_icon.SetTextureThin(obj_id, level);
            }
        }
    }

    /// <summary>
    /// ステータスセットアップ
    /// </summary>
    private void SetStatus(int obj_id, int now_level, int next_level)
    {
        // Every row is hidden first, so rows from an earlier setup do not stay visible.
        foreach (ShipObjInfoCellStatus stat in m_status)
        {
            stat.gameObject.SetActive(false);
        }

        int ship_id = m_user_ship_data != null ? m_user_ship_data.ship_id : -1;

        // type enum分
        int i = 0;
        // Visits types by casting 0 to count minus 1, so the enum's values must form that
        // contiguous range for every type to be reached.
        int enum_values_size = Enum.GetValues(typeof(SHIP_OBJ_INFO_TYPE)).Length;
        for (int j = 0; j < enum_values_size; ++j)
        {
            // Stops once every row is used; any remaining types get no row.
            if (i >= m_status.Length)
            {
                break;
            }

            SHIP_OBJ_INFO_TYPE type = (SHIP_OBJ_INFO_TYPE)j;

            //名前
            string name = ShipObjectUtil.GetParamTitle(type);
            //前の値
            string before = GetParamStr(type, obj_id, now_level, ship_id, now_level);
            //後の値
            string after = GetParamStr(type, obj_id, next_level, ship_id, next_level);

            //0でない数値のみ入れていく
            if (before == ValueNull && after == ValueNull)
            {
                // Types with no value on either side take no row, so i advances only for rows that
                // are shown and the rows stay packed from index 0.
                continue;
            }

            //標準を外す情報はafterを消しておく
            if (type == SHIP_OBJ_INFO_TYPE.RANGE ||
                type == SHIP_OBJ_INFO_TYPE.INTERVAL)
            {
                // RANGE and INTERVAL show only the current value, because an empty after makes
                // SetParam pick the single-value Setup.
                after = string.Empty;
            }

            //挿入
            SetParam(i, name, before, after);

            ++i;
        }
    }

    /// <summary>
    /// ステータスセットアップ 主砲用
    /// </summary>
    private void SetStatusCannon(int ship_id, int now_level, int next_level)
    {
        // The cannon shows a single ATTACK row at index 0.
        foreach (ShipObjInfoCellStatus stat in m_status)
        {
            stat.gameObject.SetActive(false);
        }

        //名前
        string name = ShipObjectUtil.GetParamTitle(SHIP_OBJ_INFO_TYPE.ATTACK);
        //前の値
        string before = ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(ship_id, now_level));
        //後の値
        string after = ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(ship_id, next_level));

        //挿入
        SetParam(0, name, before, after);
    }

    /// <summary>
    /// 少し冗長ではあるが、わかりやすくするためにメソッド化
    /// </summary>
    private string GetParamStr(SHIP_OBJ_INFO_TYPE type, int obj_id, int obj_level, int ship_id, int ship_level)
    {
        string value = ShipObjectUtil.GetParameter(type, obj_id, obj_level, ship_id, ship_level);
        // An empty result becomes the localized placeholder, so callers compare against ValueNull
        // rather than against an empty string.
        if (value == string.Empty)
        {
            value = ValueNull;
        }

        return value;
    }

    /// <summary>
    /// 艤装のステータスをセットアップする
    /// </summary>
    private void SetParam(int index, string title, string before, string after = "")
    {
        // Indexes past the last row are ignored.
        if (index < m_status.Length)
        {
            //表示ON
            m_status[index].gameObject.SetActive(true);

            // An empty after shows before as an unchanged value through the two-argument Setup.
            if (after != string.Empty)
            {
                m_status[index].Setup(title, before, after);
            }
            else
            {
                m_status[index].Setup(title, before);
            }
        }
    }
}
