/*
 * Wraps a content prefab in a shared window frame and plays its open and close animations. Create
 * loads and instantiates the content, instantiates the frame prefab, and SetContent moves the
 * frame into the content's place and puts the content under the window sprite. When the content
 * has a WindowContentBase, it is configured and sized from that. Opening and closing use either an
 * Animation clip (played backwards to close) or a UIPlayTween, plus a TweenAlpha fade on the wall
 * sprite. The Opening and Closing steps inherited from WindowSystem return early on every frame
 * until IsAnimating reports nothing running, and only then finish the transition.
 */
using UnityEngine;
using ExtensionMethods;

public class WindowBase : WindowSystem
{
	
	[SerializeField]
	protected string			m_AnimationName = null;
    [SerializeField]
    protected UISprite      m_WindowSprite;
    [SerializeField]
    protected UISprite      m_TitleSprite;
    [SerializeField]
    protected UISprite      m_WallSprite;
    [SerializeField]
    protected UILabel       m_Title;
    [SerializeField]
    protected Collider      m_ColliderWall;
    [SerializeField]
    protected Collider      m_ColliderButton;
    [SerializeField]
	protected GameObject	m_Contents;
    [SerializeField]
    protected UIEventListener m_BackButton;

    protected Animation m_Anim = null;
    protected AnimationState m_AnimState = null;
    protected UIPlayTween m_Tween = null;
    /// <summary>
    /// Cleared only by OnTweenFinished; while true, IsAnimating keeps Opening and Closing from
    /// finishing.
    /// </summary>
    protected bool m_TweenPlaying = false;

    protected UITweener m_WallAnim = null;
    /// <summary>
    /// Cleared only by OnWallTweenFinished; it holds transitions open the same way as
    /// m_TweenPlaying.
    /// </summary>
    protected bool m_WallAnimPlaying = false;

    public UISprite WindowSprite { get { return m_WindowSprite; } }

    public bool EnableWall
    {
        get
        {
            return m_ColliderWall.enabled;
        }
        set
        {
            m_ColliderWall.enabled = value;
        }
    }

    public bool VisibleWall
    {
        get
        {
            // The wall counts as visible whenever a sprite name is set; the setter switches
            // between WALL_SPRITE_NAME and null.
            return m_WallSprite.spriteName != null;
        }
        set
        {
            if( value == true )
            {
                m_WallSprite.spriteName = WALL_SPRITE_NAME;
            }
            else
            {
                m_WallSprite.spriteName = null;
            }
        }
    }

    public bool EnableCloseButton
    {
        get
        {
            return m_ColliderButton.gameObject.activeSelf;
        }
        set
        {
            // Hiding the close button also locks the back key, since WindowSystem's default
            // back-key action returns while m_Locked is set.
            m_Locked = !value;
            m_ColliderButton.gameObject.SetActive( value );
        }
    }

    public string TitleText
    {
        get
        {
            if (m_Title != null)
            {
                return m_Title.text;
            }
            return string.Empty;
        }
        set
        {
            if (m_Title != null)
            {
                m_Title.text = value;
                // The title background shows only for non-null, non-empty text. Setting a title
                // needs m_TitleSprite whenever m_Title is assigned.
                if ((value != null) && (value != string.Empty))
                {
                    m_TitleSprite.enabled = true;
                }
                else
                {
                    m_TitleSprite.enabled = false;
                }
            }
        }
    }

    static Object s_prefab = null;

    private const string DEFAULT_ANIMATION_NAME = "CommonWindowOpen";
    private const string WALL_SPRITE_NAME = "common_part_bg";

    protected override void Awake()
    {
        // Anchors on the buttons stay off until SetSize knows the real window size.
        SetButtonsAnchorEnable( false );

		if (string.IsNullOrEmpty(m_AnimationName))
		{
			m_AnimationName = DEFAULT_ANIMATION_NAME;
		}

        // The wall sprite must carry a TweenAlpha; its finish callback is what clears
        // m_WallAnimPlaying.
        m_WallAnim = m_WallSprite.gameObject.GetComponent<TweenAlpha>();
        m_WallAnim.onFinished.Add( new EventDelegate( OnWallTweenFinished ) );
        m_TweenPlaying = false;
        m_WallAnimPlaying = false;

		m_Anim = GetComponentInChildren<Animation>();
		if (null != m_Anim)
		{
			m_AnimState = m_Anim[m_AnimationName];
            // A clip that plays by itself starts the wall fade with it; otherwise the fade waits
            // for OnOpen.
            if( m_Anim.playAutomatically == true )
            {
                m_WallAnim.enabled = true;
                m_WallAnimPlaying = true;
                m_WallAnim.Play();
            }
            else
            {
                m_WallAnim.enabled = false;
            }
        }
        else
        {
            // Without an Animation, a UIPlayTween on this object is required. It is started
            // forward at once, with the wall fade alongside.
            m_Tween = GetComponent<UIPlayTween>();
            m_Tween.trigger = AnimationOrTween.Trigger.OnActivate;
            m_Tween.playDirection = AnimationOrTween.Direction.Forward;
            m_Tween.includeChildren = true;
            m_Tween.onFinished.Add( new EventDelegate( OnTweenFinished ) );
            if( m_Tween.trigger == AnimationOrTween.Trigger.OnActivate )
            {
                m_TweenPlaying = true;
                m_Tween.Play( true );

                m_WallAnim.enabled = true;
                m_WallAnimPlaying = true;
            }
            else
            {
                m_WallAnim.enabled = false;
            }
        }
        
        if (m_BackButton != null)
        {
            m_BackButton.gameObject.SetActive(false);
        }
        if (m_TitleSprite != null)
        {
            this.TitleText = string.Empty;
        }
		// Runs last, so WindowSystem wires the close buttons and marks the window as showing after
		// the animation setup above.
		base.Awake();
	}


	protected override void OnDestroy()
	{
		m_Contents = null;
		m_AnimationName = null;
		m_Anim = null;
		m_AnimState = null;

		base.OnDestroy();
	}

	public static T Create<T>( string content_prefab_name, Transform parent, string go_name = null ) where T : MonoBehaviour
	{
		var pre = ResourceLoader.Load( content_prefab_name );
		var obj = (GameObject)GameObject.Instantiate( pre );
        if (go_name != null)
        {
            obj.name = go_name;
        }
        // go_name, when given, renames the content instance before it is wrapped.
        return Create<T>(obj, parent);
	}

    public static T Create<T>( string content_prefab_name, PANEL_TYPE layer = PANEL_TYPE.UI_DIALOG, UIAnchor.Side anchor = UIAnchor.Side.Center, string go_name = null ) where T : MonoBehaviour
    {
        var pre = ResourceLoader.Load( content_prefab_name );
        var obj = (GameObject)GameObject.Instantiate( pre );
        if (go_name != null)
        {
            obj.name = go_name;
        }
        // The parent is the UIManager anchor for the chosen layer and side; the window is then
        // shifted so it sits inside that side.
        var parent = UIManager.GetAnchorTransform( layer, anchor );
        var c = Create<T>(obj, parent);
        // After wrapping, obj sits under the window sprite, so the WindowBase is found among its
        // parents.
        WindowBase tmp = NGUITools.FindInParents<WindowBase>( obj );
        tmp.SetPositionRelativeTo( anchor );
        return c;
    }

    public static T Create<T>( GameObject content, Transform parent ) where T : MonoBehaviour
    {
        // The frame prefab is loaded on the first call only and cached in s_prefab for all
        // windows.
        if( s_prefab == null )
        {
            // NOTE : load when only called first
            string path = "Assets/Resources/Prefabs/Interfaces/Common/window.prefab";
            s_prefab = ResourceLoader.Load( path );
        }
        var pre = GameObject.Instantiate( s_prefab ) as GameObject;
        pre.name = "window_" + content.name;
        // Scale is saved before reparenting and written back after, so the content keeps its
        // prefab scale under the new parent.
        Vector3 scale = content.transform.localScale;
        content.transform.parent = parent;
        if (parent != null)
        {
            Utility.SetLayerRecursively(content, parent.gameObject.layer, true);
        }
        content.transform.localScale = scale;
        var wobj = pre.GetComponent<WindowBase>();
        wobj.SetContent(content);
        UIManager.Manage( pre, true );
        pre.transform.localPosition = Vector3.zero;
        // Returns null when the content has no component of type T.
        return content.GetComponent( typeof( T ) ) as T;
    }

    public static void Destroy( GameObject window )
    {
        UIManager.DestroyUIObject( window.gameObject );
    }

    public void SetPositionRelativeTo( UIAnchor.Side anchor )
    {
        // Returns without moving anything when the content has no WindowContentBase; m_Contents
        // must already be set by SetContent.
        WindowContentBase c = m_Contents.GetComponent<WindowContentBase>();
        if( c == null )
        {
            return;
        }
        Vector3 offset = Vector3.zero;
        // Moves the window half its size inward from the anchored edge. For example, a 400x300
        // window at TopLeft gets an offset of (200, -150); Center gets no offset.
        if( anchor == UIAnchor.Side.TopLeft || anchor == UIAnchor.Side.Left || anchor == UIAnchor.Side.BottomLeft )
        {
            offset.x = c.m_window_size.x * 0.5f;
        }
        else if( anchor == UIAnchor.Side.TopRight || anchor == UIAnchor.Side.Right || anchor == UIAnchor.Side.BottomRight )
        {
            offset.x = -c.m_window_size.x * 0.5f;
        }
        if( anchor == UIAnchor.Side.Top || anchor == UIAnchor.Side.TopLeft || anchor == UIAnchor.Side.TopRight )
        {
            offset.y = c.m_window_size.y * -0.5f;
        }
        else if( anchor == UIAnchor.Side.Bottom || anchor == UIAnchor.Side.BottomLeft || anchor == UIAnchor.Side.BottomRight )
        {
            offset.y = c.m_window_size.y * 0.5f;
        }

        m_WindowSprite.transform.localPosition += offset;
        m_ColliderWall.gameObject.transform.position = Vector3.zero;
    }

    public void SetContent( GameObject content )
    {
        m_Contents = content;
        if( content != null )
        {
            Utility.SetLayerRecursively( base.gameObject, content.layer, true );
            // The frame takes over the content's parent, position and scale, and the content
            // becomes a child of the window sprite.
            base.transform.parent = content.transform.parent;
            base.transform.localPosition = content.transform.localPosition;
            base.transform.localScale = content.transform.localScale;
            content.transform.parent =  m_WindowSprite.transform;
            // This far-off position is replaced with zero before the call ends, by SetSize at its
            // end or by the else branch below.
            content.transform.localPosition = Vector3.up * 10000000;
            content.transform.localScale = Vector3.one;
            var cc = content.GetComponent<WindowContentBase>();
            if( cc != null )
            {
                // SetWindow opens or closes the window before SetSize sizes it.
                cc.SetWindow( this );
                SetSize( cc );
            }
            else
            {
                content.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            //window sizeの指定ができない
        }
    }

    public void SetSize( WindowContentBase wcb )
    {
        var collider = m_WindowSprite.gameObject.GetComponent<BoxCollider>();
        if( collider == null )
        {
            collider = m_WindowSprite.gameObject.AddComponent<BoxCollider>();
        }
        var size = new Vector3( wcb.m_window_size.x, wcb.m_window_size.y, 0f );
        collider.size = size;
        // The sprite size is the content size truncated to whole units; for example, 400.7 becomes
        // 400.
        m_WindowSprite.width = (int)wcb.m_window_size.x;
        m_WindowSprite.height = (int)wcb.m_window_size.y;
        // Both button objects need a UIAnchor. With runOnlyOnce set, each button repositions once
        // against the new sprite size.
        SetButtonsAnchorEnable( true );
        if( m_Contents != null )
        {
            m_Contents.transform.localPosition = Vector3.zero;
        }
    }

    private void SetButtonsAnchorEnable( bool enable )
    {
        if( m_BackButton != null )
        {
            var anc = m_BackButton.gameObject.GetComponent<UIAnchor>();
            anc.runOnlyOnce = enable;
            anc.enabled = enable;
        }
        if( m_ColliderButton != null )
        {
            var anc = m_ColliderButton.gameObject.GetComponent<UIAnchor>();
            anc.runOnlyOnce = enable;
            anc.enabled = enable;
        }
    }

	protected override void OnOpen()
	{
		base.OnOpen();

		if (null != m_Anim)
		{
			// Opening plays the clip forward from its start; OnClose plays it backwards from its
			// end.
			m_AnimState.speed = 1f;
			m_AnimState.time = 0;
   			m_Anim.Play(m_AnimationName);
		}
        else if( m_Tween != null )
        {
            m_TweenPlaying = true;
            m_Tween.Play( true );
        }

        if( m_WallAnim != null )
        {
            m_WallAnimPlaying = true;
            m_WallAnim.Play();
        }
    }

	protected override void OnClose()
	{
        base.OnClose();

		if (null != m_Anim)
		{
			m_AnimState.speed = -1f;
			m_AnimState.time = m_AnimState.length;
			m_Anim.Play(m_AnimationName);
		}
        else if( m_Tween != null )
        {
            m_TweenPlaying = true;
            m_Tween.Play( false );
        }


        if (m_WallAnim != null)
        {
            m_WallAnimPlaying = true;
            // Play(false) runs the wall fade in reverse for closing.
            m_WallAnim.Play( false );
        }
    }

	protected override void Opening()
	{
        if( m_WindowSprite.panel != null )
        {
            // Repaints the panel on each frame of the transition.
            m_WindowSprite.panel.Invalidate( true );
        }

		// Returning here leaves Opening as the pending step, so it runs again next frame until
		// nothing is animating.
		if (IsAnimating())
		{
			return;
		}

		base.Opening();
	}

    bool IsAnimating()
    {
        if( m_Anim != null && m_Anim.IsPlaying( m_AnimationName ) == true )
        {
            return true;
        }
        if( m_TweenPlaying == true )
        {
            return true;
        }
        if (m_WallAnimPlaying == true)
        {
            return true;
        }
        return false;
    }

	protected override void Closing()
	{
        if( m_WindowSprite.panel != null )
        {
            m_WindowSprite.panel.Invalidate( true );
        }

		// The same three checks as IsAnimating, holding the close back until all animations have
		// ended.
		if (null != m_Anim)
		{
			if (m_Anim.IsPlaying(m_AnimationName))
			{
				return;
			}
		}

        if( m_TweenPlaying == true )
        {
            return;
        }

        if (m_WallAnimPlaying == true)
        {
            return;
        }

		base.Closing();
	}

    private void OnTweenFinished()
    {
        m_TweenPlaying = false;
    }

    private void OnWallTweenFinished()
    {
        m_WallAnimPlaying = false;
    }

    protected override void OnClickClose( GameObject go )
	{
        // With the close button off, clicks on the wall do not close the window.
        if( EnableCloseButton == false && go.GetInstanceID() == m_ColliderWall.gameObject.GetInstanceID() )
        {
            return;
        }

        // Clicks during an open or close animation are ignored.
        if( IsAnimating() == true)
        {
            return;
        }

		base.OnClickClose( go );
	}
}

public class WindowResponse
{
    /// <summary>
    /// Both events start as empty actions, so they can be invoked without a null check.
    /// </summary>
    public System.Action eventOpend = () => { };
    public System.Action<Reply> eventClosed = (Reply rep) => { };

    public enum Reply
    {
        Accept,
        Deny,
        Cancel,
        // Other names that callers use for the accept (yes/OK/right-hand) button.
        OK = Accept, Ok = Accept, YES = Accept, Yes = Accept, kYes = Accept,
        POSITIVE = Accept, Positive = Accept, Approve = Accept, Upgrade = Accept, RIGHT_BUTTON = Accept,
    }
}
