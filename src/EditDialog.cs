/*
 * Shows a yes/no message. Awake wires the two buttons to ok_event and no_event. Init clears the
 * label and drops every subscriber, so calling it before subscribing keeps earlier handlers from
 * firing again. Show and Hide toggle the whole object.
 */
using UnityEngine;

public class EditDialog : MonoBehaviour
{
    [SerializeField] UILabel m_message;
    [SerializeField] UIEventListener m_ok_button;
    [SerializeField] UIEventListener m_no_button;

    public event System.Action ok_event;
    public event System.Action no_event;

    void Awake()
    {
        // イベントリスナー登録
        m_ok_button.onClick = OnClick_OK;
        m_no_button.onClick = OnClick_NO;
    }

    public void Init()
    {
        m_message.text = string.Empty;

        ok_event = null;
        no_event = null;
    }

    public void SetMsg(string msg)
    {
        m_message.text = msg;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnClick_OK(GameObject obj)
    {
        if (ok_event != null)
            ok_event();
    }

    void OnClick_NO(GameObject obj)
    {
        if (no_event != null)
            no_event();
    }
}
