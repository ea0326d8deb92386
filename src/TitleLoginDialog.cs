/*
 * A login choice dialog offering normal login, Facebook and Google Play. OpenDialog creates the
 * window from its prefab, stores the optional open and close callbacks, wires the buttons in Setup
 * and opens it. OnClosed passes m_reply to the close callback and destroys the window. Normal
 * login only records the login type and closes. Each social button first signs in if needed, then
 * transfers the locally stored account id to the social id. In the transfer's completion callback
 * it records the login type, closes the dialog and calls SceneManager.ReDownload.
 */
using System;
using UnityEngine;

public class TitleLoginDialog : WindowContentBase
{
    [SerializeField]
    private UIEventListener m_normal_login;
    [SerializeField]
    private UIEventListener m_facebook;
    [SerializeField]
    private UIEventListener m_google_plus;
    [SerializeField]
    private UIButton m_google_btn;

    private System.Action eventOpend;
    private System.Action<WindowResponse.Reply> eventClosed;

    private WindowResponse.Reply m_reply;

    public void Setup()
    {
        SetTitle(Localization.Get("TITLE_LOGIN_TITLE"));

        m_normal_login.onClick = OnClickNormalLogin;
        m_facebook.onClick = OnClickFacebook;
        m_google_plus.onClick = OnClickGooglePlus;

        m_google_btn.normalSprite = "icon_google_play";
    }

    static public TitleLoginDialog OpenDialog(System.Action opened, System.Action<WindowResponse.Reply> closed)
    {
        // Window create (ResourceLoad -> SetPanelType -> RootAttach -> UIAnchorAttach -> SetDepth -> Hide)
        TitleLoginDialog win = WindowBase.Create<TitleLoginDialog>(
            "Assets/Resources/Prefabs/Interfaces/Option/login_window_01.prefab",
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center, "dialog_title_login");

        if (opened != null)
        {
            win.eventOpend = opened;
        }

        if (closed != null)
        {
            win.eventClosed = closed;
        }

        win.Setup();

        win.Open();

        return win;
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

        DestroyWindow();
    }

    private void OnClickNormalLogin(GameObject go)
    {
        // Stores the choice in BootMain's static field before closing.
        BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.NORMAL;

        Close();
    }

    private void OnClickFacebook(GameObject go)
    {
        // Defined first, so both branches below, already logged in or logging in now, run the same
        // transfer.
        Action transferWithFB = () =>
        {
            // The id stored on this device is passed as the old account to move.
            String old_id = PlayerPrefs.GetString("account_id");

            //Facebook連携によるアカウント引継ぎ処理
            bool is_equivalent = DataTransferUtil.AccountTransferWithFacebookID(
                old_id,
                SingletonBase<FacebookManager>.Instance.UserIdHashed,
                () =>
                {
                    // Runs only when the transfer utility invokes this callback. The login type is
                    // recorded before Close, and ReDownload runs last.
                    BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.FACEBOOK;
                    Close();
                    SceneManager.ReDownload();
                });

        };


        if (!SingletonBase<FacebookManager>.Instance.IsLoggedIn)
        {
            // ログインしているかどうか判別（ログインしていなければ、ログインさせる）
            SingletonBase<FacebookManager>.Instance.Login(
                (FacebookManager.LoginResult resultID, FBResult resultStruct) =>
                {
                    // Any other login result leaves the dialog open with nothing transferred.
                    if (resultID == FacebookManager.LoginResult.Success)
                    {
                        transferWithFB();
                    }
                });
        }
        else
        {
            transferWithFB();
        }
    }

    private void OnClickGooglePlus(GameObject go)
    {
        // Same sequence as Facebook, but it uses the hashed Google Play id and records the GOOGLE
        // login type.
        Action transtferWithGooglePlay = () =>
        {
            String old_id = PlayerPrefs.GetString("account_id");

            //Google連携によるアカウント引継ぎ処理
            bool is_equivalent = DataTransferUtil.AccountTransferWithGoogleID(
                old_id,
                GooglePlayGameServiceUtil.UserIdHashed,
                () =>
                {
                    BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.GOOGLE;
                    Close();
                    SceneManager.ReDownload();
                });
        };

        // The transfer action itself is passed to SignIn as its callback.
        // GooglePlayGameServiceUtil decides when to invoke it, and no result is checked here.
        if (!GooglePlayGameServiceUtil.IsSignIn())
        {
            GooglePlayGameServiceUtil.SignIn(transtferWithGooglePlay);
        }
        else
        {
            transtferWithGooglePlay();
        }
    }
}
