/*
 * Shows the login-bonus calendar with one icon per entry and marks today's entry as received.
 * After half a second it opens the got-rewards dialog on top. The calendar's close button stays
 * disabled until that dialog closes, and closing the calendar destroys it and fires the caller's
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginBonusWindow : WindowContentBase
{
    [SerializeField]
    protected UIGrid m_calendar_grid;

    // @param label ラベル
    [SerializeField]
    protected UILabel m_chain_text;

    // @param label ラベル
    [SerializeField]
    protected UILabel m_attention_text;

    public event Action m_closed_delegate;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();

        // Fires the caller's callback once, then clears it.
        m_closed_delegate();
        m_closed_delegate = null;
    }

    public static LoginBonusWindow Open(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar, Action closed)
    {
        LoginBonusWindow window = Create<LoginBonusWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_window.prefab",
            PANEL_TYPE.UI_DIALOG);

        window.SetupInfo(today_bonus, bonus_calendar);

        if (closed != null)
        {
            window.m_closed_delegate = closed;
        }

        window.Open();
        // Disabled after Open so the calendar cannot be closed before the got-rewards dialog is
        // dismissed.
        window.m_window.EnableCloseButton = false;

        return window;
    }

    public void SetupInfo(SvLoginBonus today_bonus, SvLoginBonus[] bonus_calendar)
    {
        m_window.TitleText = string.Format(Localization.Get("LOGIN_BONUS_CAPTION"), today_bonus.month);
        m_attention_text.text = Localization.Get("LOGIN_BONUS_ATTENTION");

        // i is the 1-based position in the calendar. today_pos is the position of today's entry,
        // and first_featured_pos is the first featured entry after it.
        int i = 0;
        int today_pos = 0;
        int first_featured_pos = 0;
        SvLoginBonus next_featured_bonus = null;

        foreach (SvLoginBonus bonus in bonus_calendar)
        {
            ItemIconLoginBonus icon = IconBase.Create<ItemIconLoginBonus>(IconType.ItemLoginBonus);

            GameObject go = icon.gameObject;
            Transform t = go.transform;
            t.parent = m_calendar_grid.transform;
            t.localScale = Vector3.one;
            icon.SetDepth(m_window.WindowSprite);

            bool is_got = false;
            // An entry counts as received only when its seq_no matches today's bonus.
            if (today_bonus.seq_no == bonus.seq_no)
            {
                is_got = true;
            }

            icon.SetLoginBonus(bonus, is_got, bonus.is_featured == 1);

            i++;
            // The featured check runs before today_pos is set in the same pass, so today's own
            // entry is not picked. Example: today at 3 and featured entries at 2 and 7 give 7.
            if (today_pos != 0 && first_featured_pos == 0 && bonus.is_featured == 1)
            {
                first_featured_pos = i;
                next_featured_bonus = bonus;
            }

            if (is_got)
            {
                today_pos = i;
            }
        }

        // The chain count shown is today's seq_no.
        m_chain_text.text = string.Format(Localization.Get("LOGIN_BONUS_CHAIN"), today_bonus.seq_no);
        m_calendar_grid.repositionNow = true;

        // If there is no featured entry after today, null and 0 are passed and the next-reward
        // section is hidden.
        StartCoroutine(OpenGotWindow(today_bonus, next_featured_bonus, first_featured_pos));
    }

    private IEnumerator OpenGotWindow(SvLoginBonus today_bonus, SvLoginBonus next_bonus, int next_day)
    {

        // A half-second delay before the dialog, letting the calendar appear first.
        yield return new WaitForSeconds(0.5f);

        LoginBonusGotWindow.Open(today_bonus, next_bonus, next_day, () =>
        {
            m_window.EnableCloseButton = true;
        });
    }
}
