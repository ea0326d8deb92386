/*
 * Holds static results for a "helped" notice: the caller first sets the borrowed count and item
 * rewards, then Check shows one dialog listing each reward, or skips it, and End resets the state
 * and marks it done.
 */
using UnityEngine;

public class HelpedInfo
{
    /// <summary>
    /// -1 means no count has been set.
    /// </summary>
    static int s_borrowed_num = -1;
    static bool s_done = false;
    static SvItemData[] s_item_reward_list = null;

    public static void SetItemRewardList(SvItemData[] item_reward_list)
    {
        s_item_reward_list = item_reward_list;
    }
    public static void SetBorrowedNum(int borrowed_num)
    {
        s_borrowed_num = borrowed_num;
    }
    public static bool IsDone()
    {
        return s_done;
    }

    public static void Check()
    {
        // Shows the dialog only with a positive count, at least one reward and no earlier run;
        // otherwise it just ends.
        if (0 < s_borrowed_num && 0 < s_item_reward_list.Length && false == s_done)
        {
            string reward_str = string.Empty;
            foreach (var item_reward in s_item_reward_list)
            {
                // One line per reward: the category's icon tag followed by the amount.
                reward_str += string.Format("{0}{1}\n", IconTagDef.Get_24(item_reward.category), item_reward.num);
            }
            UIDialogData dialog = new UIDialogData(
                Localization.Get("HELPED_INFO_TITLE"),
                string.Format(Localization.Get("HELPED_INFO_CONTEXT"), s_borrowed_num, reward_str),
                DialogBase.Type.Confirm,
                Localization.Get("DIALOG_BUTTON_OK"),
                null);
            System.Action<WindowResponse.Reply> reply_func = delegate (WindowResponse.Reply reply)
            {
                // End runs only once the dialog is answered, so IsDone stays false while it is
                // open.
                End();
            };
            DialogMessage.Open(dialog, null, reply_func);
        }
        else
        {
            End();
        }        
    }

    static void End()
    {
        s_done = true;
        s_item_reward_list = null;
        s_borrowed_num = -1;
    }
}
