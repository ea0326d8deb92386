/*
 * Passes clicks on the serialized listener to touch_event. Init removes every subscriber, and Show
 * and Hide toggle the whole object.
 */
using UnityEngine;

public class EditBG : MonoBehaviour
{
    [SerializeField] UIEventListener m_event;

    public event System.Action touch_event;

    void Awake()
    {
        // イベントリスナー登録
        m_event.onClick = OnTouch;
    }

    void OnTouch(GameObject obj)
    {
        if (touch_event != null)
            touch_event();
    }

    public void Init()
    {
        touch_event = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
