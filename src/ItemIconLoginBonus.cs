/*
 * Shows one day of a login bonus on an item icon. The public SetLoginBonus reads the first reward
 * into the base item fields and fills the base display. It then hands over to the private
 * overload, which picks a single-item or multi-item look and applies the day title, rarity frame
 * and background, today animation and received tint. The day's SvLoginBonus is kept in
 * m_login_bonus_data and every later step reads it, so it must be stored before anything else
 * runs.
 */
using System;
using UnityEngine;

public class ItemIconLoginBonus : ItemIcon
{
    #region Inspector members

    [SerializeField] GameObject m_login_root;
    [SerializeField] UILabel m_login_title;
    [SerializeField] UISprite m_login_title_bg;
    [SerializeField] UISprite m_login_frame;
    [SerializeField] UILabel m_login_num;
    [SerializeField] GameObject m_login_anim_obj;

    #endregion

    #region Public members

    public const string NORMAL_BG_SPRITE_NAME = "rarity_bg_01";
    public const string RARE_BG_SPRITE_NAME = "rarity_bg_02";

    public const string NORMAL_FRAME_SPRITE_NAME = "common_frame_01";
    public const string RARE_FRAME_SPRITE_NAME = "login_item_frame_rare";

    #endregion

    #region Private members

    SvLoginBonus m_login_bonus_data;

    #endregion

    public override IconType IconType { get { return IconType.ItemLoginBonus; } }

    /// <summary>
    /// reward_list must hold at least one entry, since index 0 is read without a check. The base
    /// count is set to 1 here and replaced by the real amount in the single-reward branch.
    /// </summary>
    public void SetLoginBonus(SvLoginBonus bonus, bool today, bool rare)
    {        
        m_login_bonus_data = bonus;
        m_item_category = m_login_bonus_data.reward_list[0].category;
        m_item_id = m_login_bonus_data.reward_list[0].id;

        SetData(m_item_category);
        SetTrainingItem(1, m_item_id);
        SetLoginBonus(today, rare);
    }

    private void SetLoginBonus(bool is_today, bool is_rare)
    {
        // Two or more rewards collapse into one generic set texture, and the count label, category
        // sprite and unit widgets are hidden because no single reward describes the bundle.
        if (2 <= m_login_bonus_data.reward_list.Length)
        {
            if (m_unit_type != null)
            {
                m_unit_type.gameObject.SetActive(false);
                m_unit_frame.gameObject.SetActive(false);
            }
            string tex_path = "Assets/Download/Textures/Item/S/item_icon_itemset.png";
            SetTexture(tex_path);

            m_spr_category.gameObject.SetActive(false);
            m_login_num.gameObject.SetActive(false);

            if (m_animal_num != null)
            {
                SetTrainingItem(0, 0);
                m_animal_num.gameObject.SetActive(false);
            }
        }
        else
        {
            int num = m_login_bonus_data.reward_list[0].num;
            m_login_num.text = GetItemNum(num);
            SetIconSprite();

            SetTrainingItem(num, m_login_bonus_data.reward_list[0].id);
        }

        m_login_title.text = String.Format(Localization.Get("LOGIN_BONUS_DAY_OF"), m_login_bonus_data.seq_no);
        SetLoginBonusItemFrame(is_rare);
        SetLoginBonusItemNameBG(is_rare);
        m_login_anim_obj.SetActive(is_today);

        // A day is tinted grey only when it is received and is not today; for example is_received
        // 1 on today's entry keeps it white while the animation plays.
        SetLoginBonusReceived(m_login_bonus_data.is_received == 1 && !is_today);

        if (collider)
        {
            collider.enabled = false;
        }
    }

    /// <summary>
    /// お知らせアイコンアニメーションの切り替え
    /// </summary>
    private void SetLoginBonusAnimation(bool active)
    {
        m_login_anim_obj.SetActive(active);
    }

    /// <summary>
    /// 枠の切り替え
    /// </summary>
    private void SetLoginBonusItemFrame(bool rare)
    {
        m_login_frame.spriteName = rare ? RARE_FRAME_SPRITE_NAME : NORMAL_FRAME_SPRITE_NAME;
    }

    /// <summary>
    /// 背景の切り替え
    /// </summary>
    private void SetLoginBonusItemNameBG(bool rare)
    {
        m_login_title_bg.spriteName = rare ? RARE_BG_SPRITE_NAME : NORMAL_BG_SPRITE_NAME;
    }

    private void SetLoginBonusReceived(bool received)
    {
        var color = received ? Color.gray : Color.white;

        // GetComponentsInChildren without includeInactive returns widgets on active objects only,
        // so widgets hidden above are not tinted.
        foreach (var ui in m_login_root.GetComponentsInChildren<UIWidget>())
        {
            ui.color = color;
        }
    }
}
