/*
 * Shows the terms-of-service dialog. Its accept button records consent on the server, and its
 * confirm button reveals an embedded web view of the terms. Open creates the window, stores the
 * optional callbacks, calls Set to fill the labels and wire the buttons, and then opens it.
 * OnOpend and OnClosed forward to those callbacks, and OnClosed then destroys the window. The web
 * view is instantiated once in Awake and stays hidden until confirm is pressed.
 */
using System;
using UnityEngine;

public class PolicyDialog : WindowContentBase
{
    // button
    public UIEventListener m_button_accept;
    // text
    public UICustomLabel m_text_accept;
    public UIEventListener m_button_confirm;
    // text
    public UICustomLabel m_text_confirm;

    public UICustomLabel m_text;
    public Transform m_buttons;
    public GameObject prefab_policy_webview;

    private System.Action eventOpend;
    private System.Action<WindowResponse.Reply> eventClosed;

    private WindowResponse.Reply m_reply;
    private GameObject go_policy_webview;

    protected override void Awake()
    {
        // Created in Awake so Set can hide it before the dialog first appears; it is placed at the
        // dialog's origin with unit scale.
        go_policy_webview = Instantiate(prefab_policy_webview);
        go_policy_webview.transform.parent = transform;
        go_policy_webview.transform.localPosition = Vector3.zero;
        go_policy_webview.transform.localScale = Vector3.one;
    }

    public void Set()
    {
        // 最初は非表示
        go_policy_webview.gameObject.SetActive(false);

        m_text.SetTagText(Localization.Get("POLICY_PLEASE_ACCEPT"));

        // ダイアログタイトル

        if (LoginMain.Instance != null &&
            LoginMain.Instance.tutorialData.intro_progress <= 0)
        {
            // The plain caption appears only when LoginMain exists and its intro progress is 0 or
            // less. A missing LoginMain, or any progress above 0, shows the renewed-terms caption.
            m_window_title = Localization.Get("POLICY_CAPTION");
        }
        else
        {
            m_window_title = Localization.Get("POLICY_CAPTION_RENEWED");
        }


        // The X button is off; within this class, only a successful accept calls Close.
        m_enable_x_button = false;

        // タイトル反映
        SetWindow(m_window);

        m_button_accept.onClick = OnClickAccept;
        m_button_confirm.onClick = OnClickConfirm;

        m_text_accept.text = Localization.Get("POLICY_BUTTON_ACCEPT");
        m_text_confirm.text = Localization.Get("POLICY_BUTTON_CHECK");
    }

    static public PolicyDialog Open(System.Action opened, System.Action<WindowResponse.Reply> closed)
    {
        string res_path = "Assets/Resources/Prefabs/Interfaces/Common/policy_dialog.prefab";

        // Window create (ResourceLoad -> SetPanelType -> RootAttach -> UIAnchorAttach -> SetDepth -> Hide)
        PolicyDialog win = WindowBase.Create<PolicyDialog>(res_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_policy");

        if (opened != null)
        {
            win.eventOpend = opened;
        }

        if (closed != null)
        {
            win.eventClosed = closed;
        }

        win.Set();

        win.Open();

        return win;
    }

    private void OnClickConfirm(GameObject go)
    {
        // 規約確認ボタンが押されたらロード開始してオブジェクトをアクティブに
        go_policy_webview.gameObject.SetActive(true);
    }
    private void OnClickAccept(GameObject go)
    {
        // The reply is set before the request, so the close callback reports Accept once the
        // server succeeds.
        m_reply = WindowResponse.Reply.Accept;
        ConnectBase con = new ConnectBase();
        con.Request(
            GameConcentToKiyakuRequest.Create(),
            (bool success, ServerWebResponse resp) =>
            {
                // If the request fails, the dialog stays open and accept can be pressed again.
                if(success)
                {
                    Close();
                }
            });
    }

    protected override void OnOpend()
    {
        base.OnOpend();

        if (eventOpend != null)
        {
            eventOpend();
        }
    }
    protected override void OnClosed()
    {
        base.OnClosed();

        if (eventClosed != null)
        {
            eventClosed(m_reply);
        }

        // Destroyed only after the callback has received m_reply.
        DestroyWindow();
    }

}
