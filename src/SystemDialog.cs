/*
 * System-level dialog with a message and one or two buttons, shown on the UI_SYSTEM layer. Open
 * instantiates the prefab, fills it with Set and opens it. Opening and closing each play a tween,
 * and Opening and Closing return early until OnTweenFinished sets m_tween_finished, so the base
 * steps finish only after the animation. While the dialog exists the back key stays locked, and
 * each ActionWebView found at open is disabled. Closing re-enables them and destroys the object.
 */
using UnityEngine;

public class SystemDialog : WindowSystem
{

	[SerializeField]	private UILabel 			m_lbl_context;

	[SerializeField]	private UIEventListener 	m_btn_deny;
	[SerializeField]	private UILabel				m_lbl_deny;

	[SerializeField]	private UIEventListener 	m_btn_accept;
	[SerializeField]	private UILabel				m_lbl_accept;

	[SerializeField]	private UIEventListener 	m_btn_long;
	[SerializeField]	private UILabel				m_lbl_long;

	[SerializeField]	private UIPlayTween		 	m_tween;
	[SerializeField]	private UIScrollView		 	m_scroll_view;


	private bool m_tween_finished = false;

	private ActionWebView[] webview;

	protected override void Awake()
	{
		m_Locked = true;
		m_tween.onFinished.Add(new EventDelegate(OnTweenFinished));

		// Paired with UnlockBackKey in OnDestroy, so the lock lasts as long as the dialog object
		// does.
		StaticManager.LockBackKey();

		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		StaticManager.UnlockBackKey();
	}

	protected override void OnClose()
	{
		base.OnClose();

		// Clearing the flag makes Closing wait for this reverse tween. With resets turned off, the
		// tween plays back from the opened state rather than snapping to the start.
		m_tween_finished = false;
		m_tween.resetOnPlay = false;
		m_tween.resetIfDisabled = false;
		m_tween.playDirection = AnimationOrTween.Direction.Reverse;
		m_tween.Play(true);
	}

	//============================ Anime Event ====================================================
	private void OnTweenFinished()
	{
		m_tween_finished = true;
	}
	protected override void Closing()
	{
		if(!m_tween_finished)
		{
			return;
		}
		base.Closing();

		// enable webviews.
		if(this.webview != null)
		{
			foreach(var item in this.webview)
			{
				// Entries destroyed while the dialog was open compare equal to null in Unity and
				// are skipped.
				if(item != null)
				{
					item.enabled = true;
				}
			}
		}

		Destroy(this.gameObject);
	}

	protected override void OnOpen()
	{	
		base.OnOpen();

		// disable webviews.
		this.webview = FindObjectsOfType<ActionWebView>();
		if(this.webview != null)
		{
			foreach(var item in this.webview)
			{
				item.enabled = false;
			}
		}

		m_tween_finished = false;
		m_tween.Play(true);
	}

	protected override void Opening()
	{
		if(!m_tween_finished)
		{
			return;
		}
		base.Opening();
	}


	public void Set(string message, System.Action opened, System.Action closed, System.Action okButton, string okText , System.Action cancelButton = null, string cancelText = null, bool cancel_not_close = false)
	{
		m_lbl_context.text = message;
		// When the text is taller than the visible panel, the content is pivoted to the top and
		// reset so that reading starts at the first line.
		if(m_scroll_view.panel.height < m_lbl_context.height){
			m_scroll_view.contentPivot = UIWidget.Pivot.Top;
			m_scroll_view.ResetPosition();
		}
		m_ClosedDelegate = closed;
		m_OpenedDelegate = opened;
		// A non-empty cancelText selects two-button mode; otherwise only okText and okButton are
		// used.
		if( cancelText != null && cancelText != string.Empty )
		{
			this.SetTwoButtons(okText, okButton,cancelText, cancelButton, cancel_not_close);
		}
		else
		{
			this.SetOneButton(okText, okButton );
		}
	}

	private void SetTwoButtons(string okText, System.Action okButton, string cancelText, System.Action cancelButton, bool cancel_not_close = false )
	{
		// A null okText puts the cancel action on the long button alone. The cancel sound plays
		// only when a callback is given, and cancel_not_close keeps the dialog open after the
		// callback runs.
		if(okText == null)
		{
			m_lbl_long.text = cancelText;
			m_btn_long.gameObject.SetActive(true);
			m_btn_long.onClick = (GameObject go)=>
			{
				if(cancelButton != null)
				{
					SeManager.PlayCancel();
					cancelButton();
				}
				if(!cancel_not_close)
				{
					this.Close();
				}
			};
		}
		else
		{
			m_lbl_deny.text = cancelText;
			m_btn_deny.gameObject.SetActive(true);
			m_btn_deny.onClick = (GameObject go)=>
			{
				if(cancelButton != null)
				{
					SeManager.PlayCancel();
					cancelButton();
				}
				if(!cancel_not_close)
				{
					this.Close();
				}
			};
			
			m_lbl_accept.text = okText;
			m_btn_accept.gameObject.SetActive(true);
			m_btn_accept.onClick = (GameObject go)=>
			{
				if(okButton != null)
				{
					SeManager.PlaySelect();
					okButton();
				}
				// The accept button always closes the dialog, even without a callback.
				this.Close();
			};
		}
	}

	private void SetOneButton(string okText, System.Action okButton)
	{
		// An empty okText hides the only button, so the dialog can then be closed only from code.
		if(!string.IsNullOrEmpty(okText))
		{
			m_lbl_long.text = okText;
			m_btn_long.gameObject.SetActive(true);
			m_btn_long.onClick = (GameObject go)=>
			{
				SeManager.PlaySelect();
				if(okButton != null)
				{
					okButton();
				}
				this.Close();
			};
		}
		else
		{
			m_btn_long.gameObject.SetActive(false);
		}
	}
	
	public static SystemDialog Open(string message, System.Action opened, System.Action closed, System.Action okButton, string okText , System.Action cancelButton = null, string cancelText = null, bool cancel_not_close = false)
	{
		
		string path = "Assets/Resources/Prefabs/Interfaces/Common/system_window.prefab";
		Object asset = ResourceLoader.Load(path);
		GameObject systemDialogObject = (GameObject)Instantiate(asset);
		Transform canvas = UIManager.GetAnchorTransform(PANEL_TYPE.UI_SYSTEM, UIAnchor.Side.Center);

		UIManager.SetParent(systemDialogObject.transform, canvas);
		
		SystemDialog systemDialog = systemDialogObject.GetComponent<SystemDialog>();
		systemDialog.Set(message,opened,closed, okButton, okText, cancelButton, cancelText , cancel_not_close);
		systemDialog.Open();

		return systemDialog;
	}

}
