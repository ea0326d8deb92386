/// <summary>
/// エディットリスト基底部品.
/// </summary>

using UnityEngine;

/// <summary>
/// Common reset for list rows: Init sets m_index to 0, empties m_txt and removes any click handler,
/// so a reused row cannot fire an earlier callback.
/// </summary>
public class EditListPartBase : MonoBehaviour
{
    public int m_index;
    public UILabel m_txt;
    public UIEventListener m_button;

    // 初期化.
    public virtual void Init()
    {
        m_index = 0;
        if (m_txt)
        {
            m_txt.text = string.Empty;
        }
        if (m_button)
        {
            m_button.onClick = null;
        }
    }
}
