/*
 * Fills the level-up popup text: a stamina-full line, plus stamina and friend cap lines when their
 * values are positive.
 */
using UnityEngine;

public class UIResultLevelAnim : MonoBehaviour
{
    // レベルアップ文言.
    public UILabel         m_levelup_label;
    // 閉じる為のリスナー.
    public UIEventListener m_levelup_listener;

    /// <summary>
    /// レベルアップ時の文言を設定する（0以下の値は表示しない）
    /// </summary>
    public void SetLevelUpAnimText(int stamina_max, int friend_max)
    {
        string text = Localization.Get("DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_STAMINA_FULL");

        // スタミナ上限アップ
        if (stamina_max > 0)
        {
            text = text + "\n" + Localization.Get("DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_STAMINA_UP");
            // The replacement runs over all the text built so far. A value of 0 or less, such as
            // -1, adds no line.
            text = text.Replace("{0}", stamina_max.ToString());
        }

        // フレンド上限アップ
        if (friend_max > 0)
        {
            text = text + "\n" + Localization.Get("DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_FRIEND");
            text = text.Replace("{1}", friend_max.ToString());
        }

        m_levelup_label.text = text;
    }
}
