/*
 * Base for the content placed inside a WindowBase frame. It holds the window's size and title, and
 * whether the wall and close button are enabled and shown. SetWindow, called by
 * WindowBase.SetContent, pushes these settings onto the frame and opens or closes it. The Set
 * methods store each value and forward it to the frame if one is attached, so they take effect
 * before or after wrapping.
 */
using UnityEngine;

public class WindowContentBase : UIWidget
{
    /// <summary>
    /// Read by WindowBase for the frame size and the anchor offset.
    /// </summary>
    public Vector2 m_window_size;

    [SerializeField]
    protected string m_window_title;

    [HideInInspector]
    public WindowBase m_window;

    [SerializeField]
    protected bool m_enable_wall = true;
    [SerializeField]
    protected bool m_visible_wall = true;

    [SerializeField]
    protected bool m_enable_x_button = true;

    [SerializeField]
    public bool m_open_default = true;

    public virtual void Open()
    {
        if( m_window != null )
        {
            m_window.Open();
        }
    }

    public virtual void Close()
    {
        if( m_window != null )
        {
            m_window.Close();
        }
    }

    public virtual void DestroyWindow()
    {
        // Needs m_window, which is set only by SetWindow.
        WindowBase.Destroy( m_window.gameObject );
    }

    protected virtual void OnReplied( WindowResponse.Reply rep )
    {
        // Only Cancel closes by default; other replies do nothing unless a subclass overrides
        // this.
        if( rep == WindowResponse.Reply.Cancel )
        {
            Close();
        }
    }

    public void SetWindow( WindowBase window )
    {
        m_window = window;
        m_window.OpenedDelegate = OnOpend;
        m_window.ClosedDelegate = OnClosed;
        m_window.TitleText = m_window_title;
        m_window.EnableCloseButton = m_enable_x_button;
        m_window.EnableWall = m_enable_wall;
        m_window.VisibleWall = m_visible_wall;
        // m_open_default decides whether the window starts opening or closing once attached.
        if( m_open_default )
        {
            m_window.Open();
        }
        else
        {
            m_window.Close();
        }

        // WindowSystem.OnClickClose calls Close before this delegate. Because the closing step is
        // then pending, the Close reached through OnReplied only sets the close request.
        m_window.CloseButtonDelegate = ( GameObject go ) => { OnReplied( WindowResponse.Reply.Cancel ); };
    }

    public void SetTitle( string title )
    {
        if( m_window != null )
        {
            m_window.TitleText = title;
        }
        m_window_title = title;
    }

    public void SetEnableCloseButton( bool enable )
    {
        if( m_window != null )
        {
            m_window.EnableCloseButton = enable;
        }
        m_enable_x_button = enable;
    }

    public void SetEnableWall( bool enable )
    {
        if( m_window != null )
        {
            m_window.EnableWall = enable;
        }
        m_enable_wall = enable;
    }

    public void SetVisibleWall( bool visible )
    {
        if( m_window != null )
        {
            m_window.VisibleWall = visible;
        }
        m_visible_wall = visible;
    }

    protected virtual void OnOpend()
    {

    }

    protected virtual void OnClosed()
    {

    }

    /// <summary>
    /// The window content subclasses create themselves through this; it is WindowBase's layer form.
    /// </summary>
    public static T Create<T>( string content_prefab_name, PANEL_TYPE layer, UIAnchor.Side anchor = UIAnchor.Side.Center, string go_name = null ) where T : MonoBehaviour
    {
        // layer has no default here, unlike WindowBase.Create.
        return WindowBase.Create<T>( content_prefab_name, layer, anchor, go_name );
    }
}
