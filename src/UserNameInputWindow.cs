/*
 * Dialog window for entering or changing the user name. The submit button is enabled only for a
 * non-empty name that differs from the stored one. Submitting asks for confirmation, and a Yes
 * sends the registration request. On success the name goes into user data and OnFinished is queued
 * on m_Proc. Update runs it to raise eventFinished and close the window, and OnClosed clears the
 * event and destroys the window.
 */
using UnityEngine;
using System;

public class UserNameInputWindow : WindowContentBase
{
	public event Action eventFinished;

	[SerializeField]
	private UIInput		m_input = null;				//	名前入力欄
	[SerializeField]
	private UIButton	m_button = null;			//　決定ボタン

	[SerializeField]
	private GameObject	m_signage_txt = null;		//　案内テキスト

	//　最初のとき、あるいは変更時
	//　存在する名前。あるいは空文字列
	private string		m_old_user_name;

	ConnectBase m_Connector = new ConnectBase();	// 通信管理クラス
	Procedure m_Proc = new Procedure();				// シーケンシャル処理

	//--------------------------------------------------
	// 名前入力欄に書かかれている名前
	//  空白は切る
	//--------------------------------------------------
	private string UserName { get
		{
			// The button check and the server request both use this trimmed and escaped value, not
			// the raw input.
			string userName = m_input.value.TrimEnd();
			userName = InputValidator.Escape(userName);
			return userName;
		} }

	public static UserNameInputWindow CreateAndOpen()
	{
		UserNameInputWindow userNameInputWindow = WindowBase.Create<UserNameInputWindow>("Assets/Resources/Prefabs/Interfaces/Common/user_name_input_window.prefab",
		                                                                                 PANEL_TYPE.UI_DIALOG,
		                                                                                 UIAnchor.Side.Center);
		userNameInputWindow.Open();
		return userNameInputWindow; 
	}

	protected override void Awake()
	{
		base.Awake();
		//ウィンドウのタイトル
		m_window_title = Localization.Get("USER_NAME_INPUT_WINDOW_TITLE");
		
		//inputlabelの初期化
		m_input.label.text = string.Empty;
		
		//inputを変更したときと、ボタンを押した時のエベント登録
		EventDelegate.Add(m_input.onChange, OnInputChanged);
		EventDelegate.Add(m_button.onClick, OnClicked_InputWindow);
		m_input.onValidate = InputValidator.OnValidate_HasCharacter;
		
		//記録しておく名前
		m_old_user_name = string.Empty;
		bool bEnableClose = false;
		bool bEnableSignage = true;
		//二回目以降の起動ではXボタンを表示する
		if (TutorialManager.IsIntroDone == true)
		{
			m_old_user_name = UserDataManager.Param.name;
			bEnableClose = true;
			bEnableSignage = false;
		}
		
		m_enable_x_button = bEnableClose;
		
		//Inputの初期化
		m_input.value = m_old_user_name;
		
		//作った名前を表示していいときに、説明文章を隠す
		m_signage_txt.SetActive(bEnableSignage);


		// ボタンなどの初期設定
		OnInputChanged();

		m_Proc.Func = null;
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	//コールバック
	protected override void OnClosed()
	{
		m_Proc.Func = null;
		eventFinished = null;

		base.OnClosed();
		DestroyWindow();

	}

	//コールバック
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	void Update()
	{
		m_Proc.Execute();
	}

	// 名前登録のリクエスト
	void RegisterUserName()
	{
		// Without a common URL no request is sent, so this path never reaches eventFinished.
		if (NetworkContext.commonURL == string.Empty)
		{
			return;
		}
		
		m_Connector.Request(GameInputUserNameRequest.Create(UserName), CallbackRegisterUserName);
	}

	// 名前登録のコールバック
	void CallbackRegisterUserName(bool success, ServerWebResponse response)
	{
		if (success == true)
		{
			// データベースのパラメータを書き換える
			UserDataManager.Param.name = UserName;
			// Finishing is deferred to the next Update through m_Proc rather than run inside the
			// network callback.
			m_Proc.Func = OnFinished;
		}
		else
		{
			// On failure nothing is queued and the window stays open, so the player can submit
			// again.
			m_Proc.Func = null;
		}
	}

	//入力欄が変更されたときの処理
	void OnInputChanged()
	{
		bool bEnable = false;

		if (UserName.Length > 0)
		{
			// Example: if the stored name is typed back unchanged, the button stays disabled.
			bEnable = (UserName != m_old_user_name) ? true: false;
		}

		m_button.isEnabled = bEnable;
	}
	
	
	//決定ボタンを押したときの処理
	void OnClicked_InputWindow()
	{
		UIDialogData data = new UIDialogData(
			Localization.Get("USER_NAME_INPUT_CONFIRM_TITLE"),
			string.Format(Localization.Get("USER_NAME_INPUT_CONFIRM_CONTEXT"),UserName),
			DialogBase.Type.NoYes,
			Localization.Get("DIALOG_BUTTON_YES"),
			Localization.Get("DIALOG_BUTTON_NO"));

		var dialog =  DialogMessage.Open(data, null, OnClicked_ConfirmDialog);
		dialog.m_window.AndroidBackKeyDelegate = () =>
		{
			dialog.m_window.SendMessage("OnClickClose", dialog.gameObject,SendMessageOptions.DontRequireReceiver);
		};
	}
	
	//確認ダイアログの返答
	void OnClicked_ConfirmDialog(WindowResponse.Reply reply)
	{
		// Only YES starts registration. Any other reply leaves the window as it is.
		if (reply != WindowResponse.Reply.YES)
		{
			return;
		}
		RegisterUserName();
	}

	// 名前専用ウィンドウの終了時
	void OnFinished()
	{
		if (eventFinished != null)
		{
			eventFinished();
		}

		base.Close();
	}
}
