/*
 * Runs a slide-out tab of shortcut buttons on the sim screen. LoadTab must be called first: it
 * wires each shortcut button's click handler, fills its localized label, and hooks the tab
 * handle's click and drag. Opening and closing go through PlayAnim, which plays the open or close
 * clip, tracks m_is_open, and points NGUI's UICamera.fallThrough at this object while open so that
 * stray clicks land on OnClick and close the tab. The friend, option, mail and item box buttons
 * close the tab before opening their window, while picture book and help open a web view dialog in
 * a named UIManager group.
 */
using UnityEngine;

public class SimMainUITab : MonoBehaviour 
{
	[SerializeField] private UIEventListener	m_tab_button;
	[SerializeField] private GameObject			m_tab_obj;

	// フレンドボタン.
	[SerializeField] private UIEventListener	m_friend_button;
	[SerializeField] private UILabel			m_friend_label;

	// オプションボタン.
	[SerializeField] private UIEventListener	m_option_button;
	[SerializeField] private UILabel			m_option_label;

	// メールボックスボタン.
	[SerializeField] private UIEventListener	m_mail_button;
	[SerializeField] private UILabel			m_mail_label;

	// アイテムボックスボタン.
	[SerializeField] private UIEventListener	m_item_box_button;
	[SerializeField] private UILabel			m_item_box_label;
	
	// 図鑑ボタン.
	[SerializeField] private UIEventListener	m_picture_book_button;
	[SerializeField] private UILabel			m_picture_bool_label;

	// ヘルプボタン.
	[SerializeField] private UIEventListener	m_help_button;
	[SerializeField] private UILabel			m_help_label;

	[SerializeField] private AnimationClip		m_open_anim;
	[SerializeField] private AnimationClip		m_close_anim;

	[SerializeField] private TweenPosition		m_tween;

	/// <summary>
	/// Open state, flipped only when a clip actually starts in OpenTab or CloseTab, or cleared by
	/// PlayTween.
	/// </summary>
	public bool	m_is_open = false;
	
	public GameObject TabButton { get { return m_tab_button.gameObject; } }

	public void LoadTab()
	{
		// フレンドボタンセットアップ.
		LoadFriendButton();

		// オプションボタンセットアップ.
		LoadOptionButton();

		// メールボックスボタンセットアップ.
		LoadMailButton();

		// アイテムボックスボタンセットアップ.
		LoadItemBoxButton();

		// 図鑑ボタンセットアップ.
		LoadPictureBookButton();

		// ヘルプボタンセットアップ.
		LoadHelpButton();

		m_tab_button.onClick = OnClickTabButton;
		m_tab_button.onDrag  = OnDragTabButton;
	}

	/**
	 *	@brief フレンドボタンセットアップ.
	 */
	private void LoadFriendButton()
	{
		// フレンドボタンのコールバック関数を登録.
		m_friend_button.onClick = OnClickFriendButton;

		// テキスト更新.
		m_friend_label.text = Localization.Get("SIM_UI_FRIEND");
	}

	/**
	 *	@brief オプションボタンセットアップ.
	 */
	private void LoadOptionButton()
	{
		// オプションボタンのコールバック関数を登録.
		m_option_button.onClick = OnClickOptionButton;

		// テキスト更新.
		m_option_label.text = Localization.Get("SIM_UI_OPTION");
	}

	/**
	 *	@brief メールボックスボタンセットアップ.
	 */
	private void LoadMailButton()
	{
		// メールボックスボタンのコールバック関数を登録.
		m_mail_button.onClick = OnClickMailButton;

		m_mail_label.text = Localization.Get("SIM_UI_MAIL_BOX");
	}

	/**
	 *	@brief アイテムボックスボタンセットアップ.
	 */
	private void LoadItemBoxButton()
	{
		// アイテムボックスボタンのコールバック関数を登録.
		m_item_box_button.onClick = OnClickItemBoxButton;

		m_item_box_label.text = Localization.Get("SIM_UI_ITEM_BOX");
	}

	/**
	 *	@brief 図鑑ボタンセットアップ.
	 */
	private void LoadPictureBookButton()
	{
		// 図鑑ボタンのコールバック関数を登録.
		m_picture_book_button.onClick = OnClickPicturebookButton;

		// テキスト更新.
		m_picture_bool_label.text = Localization.Get("SIM_UI_PICTURE_BOOK");
	}

	/**
	 *	@brief ヘルプボタンセットアップ.
	 */
	private void LoadHelpButton()
	{
		// ヘルプボタンのコールバック関数を登録.
		m_help_button.onClick = OnClickHelpButton;

		// テキスト更新.
		m_help_label.text = Localization.Get("SIM_UI_HELP");
	}

	/**
	 *	@brief タブを開閉.
	 */
	public void PlayAnim(bool open)
	{
		// 現在と違う場合.
		if(m_is_open != open)
		{
			// Requests equal to the current state are dropped above, so a double open or close
			// never pushes or pops twice through this path.
			if(open)
			{
				OpenTab();
			}
			else
			{
				CloseTab();
			}
		}
	}

	/**
	 *	@brief タブを開く.
	 */
	private void OpenTab()
	{
		// Push and the fallThrough change happen even when a clip is still playing; in that case
		// m_is_open stays false, so the next request still counts as an open.
		StaticManager.Push(gameObject);

		// 再生中ではない場合.
		if(!m_tab_obj.animation.isPlaying)
		{
			m_tab_obj.animation.Play(m_open_anim.name);
            m_is_open = true;
        }

		// While open, clicks that hit no collider go to this object, whose OnClick closes the tab.
		UICamera.fallThrough = gameObject;
	}

	/**
	 *	@brief タブを閉じる.
	 */
	private void CloseTab()
	{
		StaticManager.Pop(gameObject);

		// 再生中ではない場合.
		if(!m_tab_obj.animation.isPlaying)
		{
			m_tab_obj.animation.Play(m_close_anim.name);
            m_is_open = false;
        }

		// Hands unclaimed clicks back to the sim camera object.
		UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
	}

	/**
	 *	@brief アニメーション再生.
	 */
	public void PlayTween(bool forward, float delay)
	{
		// Hides the tab by tween without the close clip or Pop; the fallThrough is given back only
		// if this tab still holds it.
		if(m_is_open)
		{
			if(UICamera.fallThrough == gameObject)
			{
				UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
			}

			m_is_open = false;
		}

		m_tween.delay = delay;
		m_tween.Play(forward);
	}

	/**
	 *	@brief 開くボタンのコールバック関数.
	 */
	private void OnClickTabButton( GameObject go )
	{
		this.PlayAnim(!m_is_open);
	}

	private void OnDragTabButton(GameObject go, Vector2 delta)
	{
		// A drag step of more than 10 units to the right opens and more than 10 to the left
		// closes; for example, delta.x 12 opens, -12 closes and 6 does nothing.
		if (delta.x > 10f)
		{
			PlayAnim (true);
		}
		else if (delta.x < -10f) 
		{
			PlayAnim (false);
		}
	}

	/**
	 *	@brief フレンドボタンのコールバック関数.
	 */
	private void OnClickFriendButton( GameObject go )
	{
		// CloseTab is called directly, not via PlayAnim, so its Pop and fallThrough reset run
		// whether or not the tab was open.
		CloseTab ();
		FriendWindow.CreateAndOpen();
	}
	

	/**
	 *	@brief オプションボタンのコールバック関数.
	 */
	private void OnClickOptionButton( GameObject go )
	{
        CloseTab ();
        OptionWindow.CreateAndOpen();
	}

	/**
	 *	@brief メールボタンのコールバック関数.
	 */
	private void OnClickMailButton( GameObject go )
	{
        CloseTab ();
        PresentBoxWindow.CreateAndOpen();
	}

	/**
	 *	@brief アイテムボックスボタンのコールバック関数.
	 */
	private void OnClickItemBoxButton( GameObject go )
	{
		CloseTab ();
		ItemBoxWindow.CreateAndOpen ();
	}

	/**
	 *	@brief 図鑑ボタンのコールバック関数.
	 */
	private void OnClickPicturebookButton( GameObject go )
	{
		// The dialog is created inside a group whose name is the key that eventClose passes to
		// ClearGroup, so both strings must match for the close to remove it.
		UIManager.BeginGroup("picture_book");

		var obj = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab",
			PANEL_TYPE.UI_DIALOG, 
			UIAnchor.Side.Center,
			null);

		UIManager.EndGroup();

		var dlg = obj.GetComponent<PictureBookWebView> ();
		
		dlg.eventClose = ()=>
		{
			UIManager.ClearGroup("picture_book");
		};
	}

	/**
	 *	@brief ヘルプボタンのコールバック関数.
	 */
	private void OnClickHelpButton( GameObject go )
	{
		UIManager.BeginGroup("help");
		
		var obj = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Common/help.prefab",
			PANEL_TYPE.UI_DIALOG, 
			UIAnchor.Side.Center,
			null);

		UIManager.EndGroup();
		
		var dlg = obj.GetComponent<HelpWebView>();
		
		dlg.eventClose = ()=>
		{
			UIManager.ClearGroup("help");
		};
	}

	private void OnClick()
	{
		//閉じておく
		CloseTab();
	}

	private void SendMessageBack()
	{
		//閉じておく
		CloseTab();
	}
}
