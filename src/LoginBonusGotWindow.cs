/*
 * Shows a dialog with the rewards the player got today and, if given, the next featured reward and
 * its calendar day. SetupInfo fills the labels and icons before the window opens. The OK button
 * closes it, and closing destroys the window and fires the caller's closed callback once.
 */
using System;
using UnityEngine;


public class LoginBonusGotWindow : WindowContentBase
{
    // @param label ラベル
    [SerializeField]
    protected UILabel m_got_item_text;

    // @param label ラベル
    [SerializeField]
    protected Transform m_got_item_icon_root;

    // @param label ラベル
    [SerializeField]
    protected UILabel m_next_item_caption;

    [SerializeField]
    protected UIGrid m_next_item_grid;

    // @param もどるButton
    [SerializeField]
    protected UIEventListener m_ok_button;
    [SerializeField]
    protected GameObject m_next_objects;

    /// <summary>
    /// Invoked once on destroy and then cleared.
    /// </summary>
    public event Action m_closed_delegate;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnOpend()
    {
        // The OK handler is assigned when the window opens, not in Awake.
        m_ok_button.onClick = (GameObject go) =>
        {
            Close();
        };

        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        // Closing always leads to destruction, so the window cannot be reopened.
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();

        // The callback runs after the base destroy.
        m_closed_delegate();
        m_closed_delegate = null;
    }

    public static LoginBonusGotWindow Open(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day, Action closed)
    {
        LoginBonusGotWindow window = Create<LoginBonusGotWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_got_window.prefab",
            PANEL_TYPE.UI_DIALOG);

        window.SetupInfo(today_bonus, next_bonus, next_day);

        // A null callback leaves the event unset.
        if (closed != null)
        {
            window.m_closed_delegate = closed;
        }

        window.Open();

        return window;
    }

    public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
    {
        m_window.TitleText = Localization.Get("LOGIN_BONUS_TODAY_CAPTION");

        // Without a next bonus, the whole next-reward section is hidden.
        if (next_bonus != null)
        {
            // 次回報酬
            m_next_item_caption.text = string.Format(Localization.Get("LOGIN_BONUS_NEXT_DAY"), next_day);
            foreach (SvItemData itemData in next_bonus.reward_list)
            {
                ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
                icon.SetItem(itemData);
                icon.SetButtonStyle(false);

                Transform iconTransform = icon.transform;
                iconTransform.parent = m_next_item_grid.transform;
                iconTransform.localPosition = Vector3.zero;
                iconTransform.localScale = Vector3.one;
            }
            // The grid lays out the new icons on its next update.
            m_next_item_grid.repositionNow = true;
        }
        else
        {
            m_next_objects.SetActive(false);
        }

        ItemIconLoginBonus got_icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);
        // The featured look is used when is_featured equals 1.
        got_icon.SetLoginBonus(today_bonus, false, today_bonus.is_featured == 1);
        got_icon.SetDepth(5);

        Transform trans = got_icon.transform;
        trans.parent = m_got_item_icon_root;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;

        string str = string.Empty;

        foreach (SvItemData itemData in today_bonus.reward_list)
        {
            // One line per reward, as name × count. The trailing newline is removed below.
            str += (ItemUtil.GetItemName(itemData.category, itemData.id) + "×" + itemData.num + "\n");
        }
        str = str.TrimEnd(new char[] { '\n' });

        m_got_item_text.text = str;
    }
}
