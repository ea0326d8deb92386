/*
 * Icon for a ship part or main cannon, also used to show a locked slot with the level that unlocks
 * it. The Set methods fill public ids and levels that GetTitle, GetFlavor and GetParam read later
 * to build text, branching on the cannon flag. After a texture load, Update runs a step through
 * m_proc each frame until the main texture is fully opaque.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船体パーツ
/// </summary>
public class ShipObjIcon : IconBase
{
    #region Inspector members

    [SerializeField] GameObject m_level_obj;
    [SerializeField] UILabel m_level_label;
    [SerializeField] UILabel m_common_label;
    [SerializeField] UISprite m_build_icon;

    #endregion

    #region Public members

    public int m_slot;              // スロット位置
    public int m_obj_id;            // パーツid
    public int m_level;             // パーツレベル
    public int m_ship_id;           // 艦船id
    public int m_ship_level;        // 艦船レベル

    public bool IsCannon { get { return m_is_cannon; } }
    public override IconType IconType { get { return IconType.Obj; } }



    public static ShipObjIcon Create()
    {
        return (ShipObjIcon)Create(IconType.Obj);
    }
    #endregion

    #region Private members

    /// <summary>
    /// Set to true only by SetCannon, and cleared by Init and when a regular part is set.
    /// </summary>
    private bool m_is_cannon;
    private Procedure m_proc = new Procedure(); 

    protected override void Awake()
    {
        base.Awake();        
    }
    protected override void Update()
    {
        base.Update();

        // The common label is forced back to white every frame, overriding any tint that reaches
        // it.
        if (m_common_label != null && m_common_label.color != Color.white)
        {
            m_common_label.color = Color.white;
        }

        m_proc.Execute();
    }

    void Init()
    {
        // -1 marks every id and level as unset.
        m_slot = -1;
        m_obj_id = -1;
        m_level = -1;
        m_ship_id = -1;
        m_ship_level = -1;
        m_is_cannon = false;
    }

    public void SetBaseObj(int obj_id, int level, int slot, int ship_id, int ship_level, bool is_button = true)
    {
        Init();

        // An obj_id of 0 leaves all fields at -1 and changes no widget.
        if (obj_id != 0)
        {
            m_slot = slot;
            m_obj_id = obj_id;
            m_level = level;
            m_ship_id = ship_id;
            m_ship_level = ship_level;

            SetButtonStyle( is_button );
            m_level_obj.gameObject.SetActive(false);
            m_common_label.gameObject.SetActive(false);
            m_build_icon.gameObject.SetActive(false);
            SetTexture(obj_id, level);
        }
        
    }

    public void SetCannon(int ship_id, int level, bool is_button = true)
    {
        Init();

        // The single level serves as both part level and ship level, and the cannon lookups read
        // both.
        m_level = level;
        m_ship_level = level;
        m_ship_id = ship_id;

        SetButtonStyle(is_button);
        m_level_obj.gameObject.SetActive(false);
        m_common_label.gameObject.SetActive(false);
        m_build_icon.gameObject.SetActive(false);

        SetTexture(ShipObjectUtil.GetMainCannonTexturePath(ship_id, level));

        m_is_cannon = true;
    }

    public void SetShipObj(int obj_id, int level, int slot = 0, bool is_button = true)
    {
        gameObject.SetActive( true );
        // Init is not called, so m_ship_id and m_ship_level keep their values from earlier calls,
        // and GetParam passes them on.
        m_is_cannon = false;

        m_slot = slot;
        m_obj_id = obj_id;
        m_level = level;

        SetButtonStyle( is_button );
        m_level_obj.gameObject.SetActive(true);

        SvShipObjectData so = BaseDataManager.GetSvShipObjectData(obj_id);
        int max_level = so.level.Length;

        // The build marker shows while the part is below its last level, where max_level is the
        // count of level entries; for example level 3 of 5 shows it and level 5 hides it.
        m_build_icon.gameObject.SetActive( level < max_level );

        m_common_label.gameObject.SetActive(false);

        SetTexture(obj_id, level);

        GreyedOut(false);

        SetLevel(obj_id, level);
    }

    /// <summary>
    /// パーツ情報を与えて表示する
    /// </summary>
    /// <param name="user_ship_data"></param>
    /// <param name="slot"></param>
    public void SetShipObj(SvShipAllData user_ship_data, int slot, bool is_button = true)
    {
        gameObject.SetActive(true);

        var obj_data = GetShipObjDataSlot(user_ship_data, slot);
        if (obj_data != null )
        {
            SetShipObj((int)obj_data.obj_id, obj_data.level, slot, is_button);
        }
        else
        {
            // A slot without a part shows the level at which it unlocks, or hides the whole icon
            // if no later level unlocks it.
            SetOpenLevel(user_ship_data, slot);
        }
    }

    SvShipObjectOne GetShipObjDataSlot(SvShipAllData user_ship_data, int slot)
    {
        if (user_ship_data.objdata != null)
        {
            foreach (var obj in user_ship_data.objdata)
            {
                // Matched by each entry's index field, not by position in objdata; a null objdata
                // yields no part.
                if (obj.index == slot)
                {
                    return obj;
                }
            }
        }

        return null;
    }

    void SetOpenLevel(SvShipAllData user_ship_data, int slot)
    {
        SetButtonStyle(false);
        m_level_obj.gameObject.SetActive(false);
        m_build_icon.gameObject.SetActive(false);
        m_common_label.gameObject.SetActive(true);

        int open_level;
        int obj_id;
        if (TryGetOpenLevel(user_ship_data.ship_id, user_ship_data.level, slot, out open_level, out obj_id))
        {
            string str = Localization.Get("SHIP_OBJ_OPEN_LEVEL");
            m_common_label.text = string.Format(str, open_level);

            // The locked slot previews the part at level 1, greyed out.
            SetTexture(obj_id, 1);
            GreyedOut(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void GreyedOut(bool grey)
    {
        m_button_sprite.color = grey ? Color.grey : Color.white;
    }

    bool TryGetOpenLevel(int ship_id, int now_level, int slot, out int open_level, out int obj_id)
    {
        open_level = 0;
        obj_id = 0;

        var sv_ship_data = BaseDataManager.GetSvShipData(ship_id);
        int max_level = sv_ship_data.level.Length;
        // Scans from the current level up to max_level minus 1 for the first level whose obj_list
        // has a nonzero id at slot. For example now_level 2, max_level 5: levels 2, 3 and 4 are
        // checked, and if level 3 lists id 40 at the slot, open_level is 3 and obj_id 40. A list
        // too short for slot counts as empty.
        for (int i = now_level; i < max_level; i++)
        {
            var sv_level_data = BaseDataManager.GetSvShipLevelData(ship_id, i);
            if (sv_level_data != null &&
                sv_level_data.obj_list.Length > slot &&
                sv_level_data.obj_list[slot] != 0)
            {
                open_level = i;
                obj_id = sv_level_data.obj_list[slot];
                return true;
            }
        }
        return false;
    }

    void SetTexture(int obj_id, int level)
    {
        var tex_path = ShipObject.GetShipObjctTexturePath(obj_id, level);        
        SetTexture(tex_path);

        // The wait step is installed only when a path exists; Update then runs it each frame.
        if (tex_path != null)
        {
            m_proc.Func = WaitSetTexture;
        }
    }

    void WaitSetTexture()
    {
        // Returns and runs again next frame until the main texture is fully opaque.
        if (m_main_texture.alpha < 1f)
            return;

        // Alpha is set to 0.9 and then 1, so the sprite's alpha changes before ending opaque; the
        // step then removes itself.
        m_button_sprite.alpha = 0.9f;
        m_button_sprite.alpha = 1f;

        m_proc.Func = null;
    }

    /// <summary>
    /// レベル表記
    /// </summary>
    void SetLevel(int obj_id, int level)
    {
        var sv_ship_object_data = BaseDataManager.GetSvShipObjectData(obj_id);

        int max_level = sv_ship_object_data.level.Length;
        string str = Localization.Get("SHIP_OBJ_LEVEL_PER_MAX");
        // Formats the current level over max_level, the number of level entries.
        m_level_label.text = string.Format(str, level, max_level);
    }

    public string GetTitle()
    {
        if (IsCannon)
        {
            return ShipObjectUtil.GetMainCannonName(m_ship_id, m_ship_level);
        }

        return ShipObjectUtil.GetObjName(m_obj_id);
    }

    public string GetFlavor()
    {
        if (IsCannon)
        {
            // For a cannon the text comes from the first cannon id in the ship's level data; if
            // either lookup returns null, the part flavor for m_obj_id is returned.
            var ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, m_ship_level);
            if (ship_level_data != null)
            {
                var ship_cannon_data = DataTableManager.GetData<ClShipCannonData>(ship_level_data.cannon[0]);
                if (ship_cannon_data != null)
                {
                    return DataTableManager.GetText(ship_cannon_data.text_uid);
                }
            }
        }
        return ShipObjectUtil.GetFlavor(m_obj_id);
    }

    public string GetParam()
    {
        string param = string.Format(Localization.Get("SHIP_OBJ_LEVEL"), m_level);

        Dictionary<string, string> dic = new Dictionary<string, string>();

        if (IsCannon)
        {
            dic.Add(ShipObjectUtil.GetParamTitle(SHIP_OBJ_INFO_TYPE.ATTACK), ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(m_ship_id, m_ship_level)));
        }
        else
        {
            dic = ShipObjectUtil.GetParamDic(m_obj_id, m_level, m_ship_id, m_ship_level);
        }

        if (dic != null)
        {
            int cnt = 0;
            // Entries are laid out two per line: even positions start a new line, and odd ones
            // follow after a space. Keys A, B and C give the level line, then A:x B:y, then C:z.
            foreach (string a in dic.Keys)
            {
                if (cnt % 2 == 0)
                {
                    param += "\n";
                }
                else
                {
                    param += " ";
                }
                param += a + ":" + dic[a];

                cnt++;
            }
        }

        return param;
    }
    #endregion
}
