/*
 * Displays one stat row of a ship object: a title, a before value and an after value. Awake stores
 * the prefab colors of the after and before labels. Each Setup uses them to show the after value
 * either highlighted, with the after color and an outline, or plain, with the before color and no
 * outline.
 */
using UnityEngine;

/// <summary>
/// 艤装情報のステータスコンポーネント
/// </summary>
public class ShipObjInfoCellStatus : MonoBehaviour
{
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_before_value;
    [SerializeField]
    private UICustomLabel m_after_value;

    private Color m_init_after_color;
    private Color m_init_before_color;

    void Awake()
    {
        // Both labels are read here without a null check, unlike in the setters, so they must be
        // assigned.
        m_init_after_color = m_after_value.color;
        m_init_before_color = m_before_value.color;
    }

    /// <summary>
    /// タイトルと値をそのままセットアップする
    /// 改造前と改造後の値
    /// </summary>
    public void Setup(string title, int before, int after)
    {
        SetTitle(title);
        SetBefore(before.ToString());
        SetAfter(after.ToString(), before != after);
    }

    /// <summary>
    /// タイトルと値をそのままセットアップする
    /// 改造前と改造後の値
    /// </summary>
    public void Setup(string title, string before, string after)
    {
        SetTitle(title);
        SetBefore(before);
        SetAfter(after, before != after);
    }

    /// <summary>
    /// タイトルと必要な値だけ(昇格等で変化がない場合はこちら)
    /// </summary>
    public void Setup(string title, string value)
    {
        SetTitle(title);
        // The before label is blanked and the single value goes into the after label,
        // unhighlighted.
        SetBefore(string.Empty);
        SetNoChange(value);
    }

    /// <summary>
    /// タイトルセット
    /// </summary>
    private void SetTitle(string title)
    {
        if (m_title != null)
        {
            m_title.text = title;
        }
    }

    /// <summary>
    /// 改造前の値セット
    /// </summary>
    private void SetBefore(string before)
    {
        if (m_before_value != null)
        {
            m_before_value.text = before;
        }
    }

    /// <summary>
    /// 改造後の値セット
    /// </summary>
    private void SetAfter(string after, bool is_up)
    {
        if (m_after_value != null)
        {
            //改造後の値
            string baseText = Localization.Get("SHIP_OBJ_AFTER_VALUE");
            // The after value is inserted into the localized after-value template.
            m_after_value.SetTagText(string.Format(baseText, after));

            //パラがないなら装飾消す
            if (is_up && after == Localization.Get("SHIP_OBJ_VALUE_NULL"))
            {
                // Example: before 10 and after 12 is highlighted. An after equal to the
                // placeholder text is shown plain, even though it differs from before.
                is_up = false;
            }

            //文字装飾
            m_after_value.effectStyle = is_up ? UILabel.Effect.Outline : UILabel.Effect.None;

            //改造後の値色
            Color col = is_up ? m_init_after_color : m_init_before_color;
            m_after_value.color = col;
        }
    }

    /// <summary>
    /// 値変化しない項目のセット
    /// </summary>
    private void SetNoChange(string value)
    {
        if (m_after_value != null)
        {
            m_after_value.SetTagText(value);
            m_after_value.effectStyle = UILabel.Effect.None;
            m_after_value.color = m_init_before_color;
        }
    }
}
