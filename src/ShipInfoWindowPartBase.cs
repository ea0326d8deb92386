/*
 * Base for the parts of the ship info window. Setup wires the optional close button to the given
 * callback and keeps the owning window. It then passes the id and button flag to SetData, which
 * subclasses override to fill their content.
 */
using UnityEngine;
using System;

/// <summary>
/// 艦情報パーツの基底クラス
/// </summary>
public class ShipInfoWindowPartBase : MonoBehaviour
{
    public enum ShipInfoType
    {
        SHIP,
        HERO
    }

    [SerializeField]
    private UIEventListener m_close_button;

    protected ShipInfoWindow m_window;

    public virtual void Setup(long id, Action<GameObject> close, ShipInfoWindow window, bool is_button = true)
    {
        if (close != null && m_close_button != null)
        {
            m_close_button.onClick = (go) => close(go);
        }

        m_window = window;

        SetData(id, is_button);
    }

    public virtual void SetData(long id, bool is_button)
    {
    }

    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
