/*
 * Runs the open and close state of a window across frames and blocks touches behind windows. Open
 * and Close put Opening or Closing into m_Proc.Func, and Update calls m_Proc.Execute each frame.
 * Each step clears Func when it finishes, so a non-null Func marks a transition as in progress. An
 * Open or Close asked for during a transition is stored as a request flag and carried out when the
 * current step ends. The static s_list holds the open windows: the first to open saves and clears
 * UICamera.fallThrough, and the last to close restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowSystem : MonoBehaviour
{
    [SerializeField]
    public UIEventListener[] m_CloseButtons;
	protected System.Action<GameObject> m_CloseButtonDelegate;
	protected bool m_Locked = false;

	protected System.Action m_OpenedDelegate = null;
	protected System.Action m_ClosedDelegate = null;
	protected Procedure m_Proc = new Procedure();

	public bool BackKeyLock { set { m_Locked = value; } get { return m_Locked; } }

    static List<WindowSystem> s_list = new List<WindowSystem>();
    static GameObject s_pre_fallThrough = null;


	public System.Action<GameObject> CloseButtonDelegate {
		get { return m_CloseButtonDelegate; } 
		set { m_CloseButtonDelegate = value; }
	}
	public System.Action OpenedDelegate { 
		get { return m_OpenedDelegate; } 
		set { m_OpenedDelegate = value; }
	}
	public System.Action ClosedDelegate { 
		get { return m_ClosedDelegate; }
		set { m_ClosedDelegate = value; }
	}

	/// <summary>
	/// Delegate equality compares method and target, so this matches the Action that Open stored.
	/// </summary>
	public bool IsOpening { get { return m_Proc.Func == new System.Action( Opening ); } }
	public bool IsClosing { get { return m_Proc.Func == new System.Action( Closing ); } }

    protected bool m_RequestClose = false;
    protected bool m_RequestOpen = false;

	protected System.Action m_AndroidBackKeyDelegate = null;
	public System.Action AndroidBackKeyDelegate { set { m_AndroidBackKeyDelegate = value; } }


	bool is_showing = false;

    protected virtual void Awake()
	{
        // Close returns at once while is_showing is false, so this lets a new window be closed
        // before it was ever opened.
        is_showing = true; // set true on awake not false.
		if( m_CloseButtons != null )
		{
			foreach( var CloseButton in m_CloseButtons )
			{
				if( CloseButton == null )
				{
					continue;
				}
				CloseButton.onClick = OnClickClose;
			}
		}
		m_AndroidBackKeyDelegate = OnAndroidBackKey_DefaultAction;
	}

	protected virtual void OnDestroy()
	{
        StaticManager.Pop( gameObject );
		m_CloseButtonDelegate = null;
		m_Proc.Func = null;
        m_Proc = null;

		m_OpenedDelegate = null;
		m_ClosedDelegate = null;
        m_CloseButtons = null;
		m_AndroidBackKeyDelegate = null;
        // Removing the window here, before the restore, lets a window destroyed while open give
        // back background touches if it was the last one.
        s_list.Remove( this );
        RestoreBackgroundTouch();
	}

	protected virtual void Update()
	{
		m_Proc.Execute();
	}

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Opening()
	{
        // A Close asked for during opening runs now, after Func is cleared so that Close does not
        // just queue it again.
        if( m_RequestClose )
        {
            m_Proc.Func = null;
            m_RequestClose = false;
            Close();
        }
        else
        {
            m_Proc.Func = null;
            // A window is listed once, and background touches are blocked only when it is added.
            if( !s_list.Contains( this ) )
            {
                s_list.Add( this );
                KillBackgroundTouch();
            }
            UIManager.ForceUnlockTouch();
            if( m_OpenedDelegate != null )
            {
                m_OpenedDelegate();
            }
        }
	}

	protected virtual void Closing()
	{
        if( m_RequestOpen )
        {
            m_Proc.Func = null;
            m_RequestOpen = false;
            Open();
        }
        else
        {
            m_Proc.Func = null;

            StaticManager.Pop( gameObject );
            s_list.Remove( this );
            RestoreBackgroundTouch();
            // Closing releases the touch lock that Close took.
            UIManager.UnlockTouch();
            is_showing = false;
            if( m_ClosedDelegate != null )
            {
                m_ClosedDelegate();
            }
        }
    }

    void KillBackgroundTouch()
    {
        // The saved fallThrough is taken only when the first window opens; later windows would
        // otherwise overwrite it with the null set below.
        if( s_list.Count == 1 )
        {
            s_pre_fallThrough = UICamera.fallThrough;
        }
        UICamera.fallThrough = null;
        if( SingletonBase<FingerGestureHandler>.Instance != null )
        {
            FingerGestureHandler.Events[1].Enabled = false;
        }
    }

    void RestoreBackgroundTouch()
    {
        // Touches come back only when no window stays open, and only if fallThrough is still null.
        if( s_list.Count == 0 )
        {
            if( UICamera.fallThrough == null )
            {
                UICamera.fallThrough = s_pre_fallThrough;
            }
            if( SingletonBase<FingerGestureHandler>.Instance != null )
            {
                FingerGestureHandler.Events[1].Enabled = true;
            }
        }
    }

	protected virtual void OnClickClose(GameObject go)
    {
        // The close delegate runs after Close; go can be null when this comes from the back key.
        SeManager.PlayCancel();
		Close();
        if( m_CloseButtonDelegate != null )
        {
            m_CloseButtonDelegate( go );
        }   
    }

    protected virtual void OnOpen()
    {
    }

    protected virtual void OnClose()
    {
    }

    protected virtual void OnAndroidBackKey_DefaultAction ()
	{
        // The back key does nothing during a transition or while locked.
        if( m_Proc.Func != null )
        {
            return;
        }
        if( m_Locked == true )
	    {
		    return;
	    }
        if (TutorialManager.IsTutorial)
        {
            ApplicationQuitConfirmDialog.Open();
        }
        else if( m_CloseButtons != null && m_CloseButtons.Length > 0 && m_CloseButtons[ 0 ] != null )
        {
            // Outside the tutorial, the back key acts as a click on the first close button, or
            // with a null object if there is none.
            OnClickClose( m_CloseButtons[ 0 ].gameObject );
        }
        else
        {
            OnClickClose( null );
        }
    }

    void SendMessageBack()
    {
        // Runs the installed back-key handler, which is the default action from Awake unless the
        // AndroidBackKeyDelegate setter replaced it.
        if( m_AndroidBackKeyDelegate != null )
        {
            m_AndroidBackKeyDelegate();
        }
    }

	public void Open()
	{
        // While a transition runs, the open is only requested; Closing calls Open once it ends.
        if( m_Proc.Func != null)
		{
            m_RequestOpen = true;
            return;
		}

        is_showing = true;
        SeManager.PlayOpenWindow();

        StaticManager.Push( gameObject );
		UIManager.LockTouch ();
        // Opening clears any stored close request.
        m_RequestClose = false;
		m_Proc.Func = Opening;

        OnOpen();
	}

	public void Close()
	{
        if( !is_showing )
		{
			return;
		}

        if( m_Proc.Func != null )
		{
            m_RequestClose = true;
            return;
		}

        // Closing clears any stored open request.
        m_RequestOpen = false;
		m_Proc.Func = Closing;

        UIManager.LockTouch ();

        OnClose();
	}
}
