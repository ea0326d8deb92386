/*
 * Window for a password transfer. OK stays disabled until the account id is non-empty and the
 * password has at least 6 characters. OK runs the transfer, and on success sets the NORMAL login
 * type, closes the window and starts a re-download. Closing by either button passes the accept
 * flag to the delegate given to Open, then destroys the window.
 */
using UnityEngine;
using System;

/// <summary>
/// データ引き継ぎのウィンドウ
/// </summary>
public class DataTransferWindow : WindowContentBase
{
    [SerializeField]
    protected UIInput m_password;
    [SerializeField]
    protected UIInput m_account_id;
    [SerializeField]
	protected UIEventListener m_back_button;
    [SerializeField]
	protected UIEventListener m_ok_button;

	//承認してクローズした場合trueにする
	private bool m_accept = false;

	private ConnectBase m_connecter = new ConnectBase();
    public event Action<bool> m_closed_delegate;

	protected override void Awake()
    {
        base.Awake();
		m_back_button.onClick = OnClickBack;
        m_ok_button.onClick = OnClickOk;
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
        EventDelegate.Add(m_account_id.onChange, OnChangedInput);
        EventDelegate.Add(m_password.onChange, OnChangedInput);
    }

	private void OnChangedInput()
	{
	    // Example: account id "a" with a 5-character password keeps OK disabled; a sixth character
	    // enables it.
	    if(m_password.value.Length >= 6 && m_account_id.value.Length > 0)
		{
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
		    m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

    protected override void OnClosed()
    {
		// Reports the result before the base close and DestroyWindow, which then clears the
		// delegate.
		if (m_closed_delegate != null)
		{
			m_closed_delegate(m_accept);
		}

		base.OnClosed();

		DestroyWindow();
    }
	
    public override void Close()
    {
        base.Close();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();
        m_closed_delegate = null;
    }

    public void Set()
    {
		m_window.TitleText = Localization.Get("OPTION_TRANSFER");
    }

    public static DataTransferWindow Open(Action<bool> closed)
    {
        DataTransferWindow mInstance = WindowBase.Create<DataTransferWindow>("Assets/Resources/Prefabs/Interfaces/Common/transfer_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
        if (closed != null)
        {
            // A null callback leaves the event unset, so closing reports nothing.
            mInstance.m_closed_delegate = closed;
        }

		mInstance.Set();
		mInstance.Open();
		
        return mInstance;
    }

	protected void OnClickOk(GameObject go)
	{
		SeManager.PlaySelect();
		// On failure nothing happens here: the window stays open and m_accept stays false.
		DataTransferUtil.AccountTransferWithPassword(m_account_id.value, m_password.value, () =>
		{
			// Marks the login as NORMAL before ReDownload, so WaitSnsLogin proceeds without an SNS
			// check.
			BootMain.m_sns_login_type = BootMain.SNS_LOGIN_TYPE.NORMAL;
			m_accept = true;
			Close();
			SceneManager.ReDownload();
		});
	}

	protected void OnClickBack(GameObject go)
	{
        m_accept = false;
		
		SeManager.PlayCancel();
		Close();
	}
}
