/*
 * Places up to two ring objects, an outer and an inner one, around a point lifted above the floor
 * and scaled to given ranges, and turns every ring off on Hide.
 */
using UnityEngine;

public class AttackRangeCircle : MonoBehaviour
{
    //========================================================================

    private enum CircleType
    {
        Outer,
        Inner,
        Max
    }

    /// <summary>
    /// Indexed by CircleType, so element 0 is the outer ring and element 1 the inner one; Show does
    /// nothing unless the array has at least two elements.
    /// </summary>
    public GameObject[] m_circles;

    //========================================================================
    //                      PUBLIC
    //========================================================================

    /// <summary>
    /// 攻撃範囲リングを表示
    /// </summary>
    /// <param name="pos">ポジション.</param>
    /// <param name="outer_range">外範囲.</param>
    /// <param name="inner_range">内範囲.</param>
    public void Show(Vector3 pos, float outer_range, float inner_range)
    {
        if (m_circles != null && m_circles.Length >= 2)
        {
            // Clearing first means a ring left on by an earlier call stays off when its range is
            // now zero or below.
            Hide();

            // 床より少し上にしておく
            pos.y += 5f;
            this.transform.position = pos;

            if (outer_range > 0f)
            {
                // The scale is the diameter, twice the range: a range of 10 gives a local scale of
                // 20 on every axis.
                m_circles[(int)CircleType.Outer].transform.localScale = Vector3.one * (outer_range * 2f);

                m_circles[(int)CircleType.Outer].SetActive(true);
            }

            if (inner_range > 0f)
            {
                m_circles[(int)CircleType.Inner].transform.localScale = Vector3.one * (inner_range * 2f);

                m_circles[(int)CircleType.Inner].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 攻撃範囲リングを隠す
    /// </summary>
    public void Hide()
    {
        if (m_circles != null)
        {
            foreach(GameObject o in m_circles)
            {
                o.SetActive(false);
            }
        }
    }
}
