/*
 * Base for icons with a new mark: subclasses implement UpdateNerMark, which Start calls once, and
 * call SetNum to set the count label and show the mark.
 */
using UnityEngine;


public abstract class UIIconNewMarkBase : MonoBehaviour
{
    [SerializeField] GameObject m_new_mark;

    [SerializeField] UILabel m_num_label;


	protected abstract void UpdateNerMark();

	/// <summary>
	/// 初期化時にマークの更新
	/// </summary>
	void Start()
	{
		UpdateNerMark();
	}

	protected void SetNum(int num )
    {
        if (m_num_label != null)
        {
            m_num_label.text = num.ToString();
        }
        SetActive( num > 0 );
    }

    void SetActive( bool is_active )
    {
        m_new_mark.SetActive( is_active );
    }
}
