/*
 * Pans, zooms and bounds an orthographic camera over a set of NGUI widgets. Awake makes this
 * object UICamera.fallThrough, so press and drag events reach OnPress and OnDrag. OnDrag moves the
 * camera through OnDragSub and builds momentum, which Update decays and applies through
 * InterpolatePosition. Pinch callbacks from the Camera slot of FingerGestureHandler change
 * orthographicSize between the min and max sizes. Widgets added with AddWidgets define the area
 * that ConstrainToBounds keeps in view. MoveHorizontal tweens position, size and rotation and
 * saves the start values that RepositPosition tweens back to.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour
{
    public float m_max_camera_size = 2.0f;
    public float m_min_camera_size = 1.0f;
    public float m_init_camera_size = 2.0f;
    public float m_camera_distanse = 500.0f;
	public UIRoot m_root;
	public float m_momentum_amount = 35f;
	public Camera m_camera;
	protected Transform m_transform;
	protected List<UIWidget> m_widgets = new List<UIWidget>();
	protected Bounds m_bounds;
    /// <summary>
    /// World-space box of each widget, in the same order as m_widgets, rebuilt only by
    /// CalculateWidgets.
    /// </summary>
    protected Bounds[] m_bounds_one;
	/// <summary>
	/// Drag velocity in screen pixels, stored with the opposite sign to the finger delta and
	/// consumed by InterpolatePosition.
	/// </summary>
	protected Vector2 m_momentum = Vector2.zero;
	protected float m_size_org;
	protected Vector3 m_position_org;
	protected Quaternion m_rotation_org;
	protected float m_duraration;
	protected bool m_drag_started;
	protected bool m_pressed;
	/// <summary>
	/// True from pinch begin to pinch end; it blocks OnDrag and makes IsMoving report true.
	/// </summary>
	protected bool m_pinch_lock;


	protected bool m_is_freeze_x;
	protected bool m_is_freeze_y;

	protected float m_drag_scale;

	void Awake()
	{
		// NGUI sends touches that hit no collider to the fall-through object, which is how OnPress
		// and OnDrag get called here.
		UICamera.fallThrough = gameObject;
	}

	void OnDestroy()
	{
		UICamera.fallThrough = null;
	}

	public virtual void Start () {

		m_is_freeze_x = false;
		m_is_freeze_y = false;

		m_camera = GetComponent<Camera>();
		m_transform = transform;

        m_camera.orthographicSize = m_init_camera_size;
    }

    public virtual void Update () {
		InterpolatePosition();
    }

	void OnEnable()
	{
		// If the gesture singleton does not exist yet, pinch zoom stays unconnected until the
		// component is enabled again.
		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchMove += OnPinchMove;
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchBegin += OnPinchBegin;
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchEnd += OnPinchEnd;
		}
	}
	void OnDisable()
	{
		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchMove -= OnPinchMove;
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchBegin -= OnPinchBegin;
			FingerGestureHandler.Events[(int)FingerGestureHandler.Event.Type.Camera].OnPinchEnd -= OnPinchEnd;
		}
	}

    public void AddWidgets( UIWidget widget ) {
        if( !m_widgets.Contains( widget ) )
            m_widgets.Add( widget );
    }

    /// <summary>
    /// Caches both the combined world box and one box per widget; these caches change only when
    /// this is called.
    /// </summary>
    public void CalculateWidgets() {
        m_bounds = CalculateListWidgetsBounds( m_widgets );
        m_bounds_one = new Bounds[m_widgets.Count];
        for( int i = 0; i < m_widgets.Count; i++ ) {
            m_bounds_one[i] = CalculateWidgetBounds( m_widgets[i] );
        }
    }

    private Bounds CalculateListWidgetsBounds( List<UIWidget> widgets ) {
        if( widgets.Count == 0 ) {
            return new Bounds( Vector3.zero, Vector3.zero );
        }

        Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
        Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );

        for( int i = 0, c = widgets.Count; i < c; ++i ) {
            UIWidget w = widgets[i];
            // Disabled widgets add nothing; an empty list returns a zero box at the origin
            // instead.
            if( !w.enabled ) continue;
            Vector3[] corners = w.worldCorners;
            for( int j = 0; j < 4; ++j ) {
                max = Vector3.Max( corners[j], max );
                min = Vector3.Min( corners[j], min );
            }
        }

        var bounds = new Bounds(min, Vector3.zero);
        bounds.Encapsulate( max );
        return bounds;
    }

	private Bounds CalculateListWidgetsScreenBounds( List<UIWidget> widgets ) {
		if( widgets.Count == 0 ) {
			return new Bounds( Vector3.zero, Vector3.zero );
		}
		
		Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
		Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );
		
		for( int i = 0, c = widgets.Count; i < c; ++i ) {
			UIWidget w = widgets[i];
			if( !w.enabled ) continue;
			Vector3[] corners = w.worldCorners;
			for( int j = 0; j < 4; ++j ) {
				// Corners are projected to pixel coordinates so the result can be compared with
				// Screen.width and Screen.height.
				Vector3 corner = m_camera.WorldToScreenPoint(corners[j]);
                max = Vector3.Max( corner, max );
                min = Vector3.Min( corner, min );
			}
		}
		
		var bounds = new Bounds(min, Vector3.zero);
		bounds.Encapsulate( max );
		
		return bounds;
	}

	private Bounds CalculateWidgetBounds( UIWidget w ) {
        Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
        Vector3 max = new Vector3( float.MinValue, float.MinValue, float.MinValue );
        // Unlike the list versions, this includes the widget even when it is disabled.
        Vector3[] corners = w.worldCorners;
        for( int j = 0; j < 4; ++j ) {
            max = Vector3.Max( corners[j], max );
            min = Vector3.Min( corners[j], min );
        }
        var bounds = new Bounds( min, Vector3.zero );
        bounds.Encapsulate( max );

        return bounds;
    }

    /// <summary>
    /// カメラ座標指定
    /// </summary>
    public void SetPosition( Vector3 pos ) {
		m_transform.position = CalcPosition( pos );
	}

	private Vector3 GetOffsetPos( Vector3 pos ) {
		// カメラの回転の逆を取って、カメラから見たオフセット座標を得る

		// matrix
		var matrix1 = Matrix4x4.TRS( pos, Quaternion.identity, Vector3.one );
		var matrix2 = Matrix4x4.TRS( Vector3.zero, m_transform.rotation, Vector3.one );
		// Rotation times translation leaves the rotated translation in column 3, so this returns
		// the camera rotation applied to pos.
		var posM = matrix2 * matrix1;
		return posM.GetColumn( 3 );
	}

	private Vector3 CalcPosition( Vector3 pos ) {
		// 世界の回転に依存しないように、カメラの強制で逆回転をかける
		var coursePos = Quaternion.Inverse( m_transform.rotation ) * pos;
		// GetOffsetPos re-applies the rotation undone here, so the two cancel and pos is moved
		// back along forward by m_camera_distanse; with no rotation and distance 500, (10, 20, 0)
		// becomes (10, 20, -500).
		var offsetPos = GetOffsetPos( coursePos );
		var newPos = offsetPos - m_transform.forward * m_camera_distanse;
		return newPos;
	}

	/// <summary>
	/// カメラ移動を水平に行う
	/// </summary>
	/// <param name="pos">移動座標</param>
	/// <param name="rot">移動回転</param>
	/// <param name="cam_size">移動視界サイズ</param>
	/// <param name="duraration">移動 時間</param>
	public void MoveHorizontal( Vector3 pos, Quaternion rot, float cam_size, float duraration, UITweener.Method method = UITweener.Method.EaseInOut ) {
		m_size_org = m_camera.orthographicSize;
		m_position_org = m_transform.position;
		m_rotation_org = m_transform.rotation;
		m_duraration = duraration;


		// The target is computed with the current rotation, not rot, and tp is kept so IsMoving
		// can see the tween running.
		tp = TweenPosition.Begin( gameObject, m_duraration, CalcPosition(pos) );
		tp.worldSpace = true;
		tp.SetStartToCurrentValue();
		tp.method = method;

		to = TweenOrthoSize.Begin( gameObject, m_duraration, cam_size );
		to.SetStartToCurrentValue();
		to.method = method;

		tr = TweenRotation.Begin( gameObject, m_duraration, rot );
		tr.SetStartToCurrentValue();
		tr.method = method;


	}

	private SpringPosition sp;
	private TweenPosition tp;
	private TweenOrthoSize to;
	private TweenRotation tr;

	public void RepositPosition()
	{
		// Tweens back to the values saved by the last MoveHorizontal, over the same duration.
		tp = TweenPosition.Begin( gameObject, m_duraration, m_position_org );
		tp.worldSpace = true;
		tp.SetStartToCurrentValue();
		
		to = TweenOrthoSize.Begin( gameObject, m_duraration, m_size_org );
		to.SetStartToCurrentValue();
		
		tr = TweenRotation.Begin( gameObject, m_duraration, m_rotation_org );
		tr.SetStartToCurrentValue();
	}


	/// <summary>
	/// ドラッグで動いた量に対し、ワールド空間上でどのくらい移動したか
	/// </summary>
	float CalculateDragScale()
	{
		if( m_root == null )
		{
			Bounds screenBounds = CalculateListWidgetsScreenBounds( m_widgets );
			return m_bounds.size.x / screenBounds.size.x;
		}
		return m_root.pixelSizeAdjustment;
	}

	void OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		m_pinch_lock = true;
	}

	void OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		m_pinch_lock = false;
	}

	public virtual void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		Camera cam = m_camera;
		
		float oldSize = cam.orthographicSize;
		float newSize = oldSize;
		
		// Example: with Screen.height 1000, delta 100 and size 2, the size drops by 0.2 to 1.8
		// before clamping; a positive delta zooms in.
		newSize -= delta/Screen.height * oldSize;
		newSize = Mathf.Clamp( newSize, m_min_camera_size, m_max_camera_size );
		
		float diffSize = oldSize - newSize;
		
		cam.orthographicSize = newSize;
		
		Vector2 midPos = ( fingerPos1 + fingerPos2 ) / 2.0f;
		Vector2 screenCenter = new Vector2( Screen.width / 2, Screen.height / 2 );
		
		var diff = screenCenter - midPos;
		
		// The offset from finger midpoint to screen centre is scaled by the size change, 0.2 / 1.8
		// in the example, so OnDragSub shifts the camera toward the midpoint when zooming in and
		// away when zooming out.
		diff *= diffSize / newSize;
		
		OnDragSub( diff );

		// ピンチインしたら、画面外にカメラがあったら画面内に収めるために補正をかける
		ConstrainToBounds (true);
	}

    public bool IsMoving() {
        if( sp != null && sp.enabled ) {
            return true;
        }
        if( tp != null && tp.enabled ) {
            return true;
        }
        if( m_momentum.magnitude > 0.01f ) {
            return true;
        }
		if( m_drag_started ) {
			return true;
		}
		if( m_pinch_lock ) {
			return true;
		}

        return false;
    }

	/// <summary>
	/// 押し始め
	/// </summary>
	public virtual void OnPress( bool isPressed ) {
		if( isPressed ) {
			m_drag_started = false;
		}

		m_pressed = isPressed;

		if( isPressed ) {
			// Pressing cancels momentum and any spring-back so the view stops under the finger.
			m_momentum = Vector2.zero;
			if( sp != null ) {
				sp.enabled = false;
			}
		} else {
			if( m_drag_started ) {
                // Releasing after a real drag springs back into bounds instead of snapping.
                ConstrainToBounds( false );
				m_drag_started = false;
			}
		}
	}

	/// <summary>
	/// ドラッグ中
	/// </summary>
	public virtual void OnDrag( Vector2 delta ) {

		if(m_pinch_lock) return;

		if( !m_drag_started ) {
			// The first drag event only marks the drag as started; its delta is dropped.
			m_drag_started = true;
			return;
		}

		if( m_is_freeze_x ) {
			delta.x = 0;
		}
		if( m_is_freeze_y ) {
			delta.y = 0;
		}

		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

        // After the move, momentum becomes m_momentum - 0.67 * 0.005 * m_momentum_amount * delta;
        // with the default 35, a delta of (10, 0) from rest leaves (-1.1725, 0).
        OnDragSub( delta );
        // delta に知覚速度を追加していく
        m_momentum = Vector2.Lerp( m_momentum, m_momentum - delta * ( 0.005f * m_momentum_amount ), 0.67f );
	}


	private void OnDragSub(Vector2 delta)
	{
		if( m_is_freeze_x ) {
			delta.x = 0;
		}
		if( m_is_freeze_y ) {
			delta.y = 0;
		}

		// システム操作? : カメラを移動
		Vector3 screenPoint = m_camera.WorldToScreenPoint( m_transform.position );
		// Shifting the camera's screen point against the delta and projecting back keeps its
		// depth, so the content follows the finger.
		Vector3 from = new Vector3 ( delta.x, delta.y, 0.0f);
		screenPoint -= from;
		m_transform.position = m_camera.ScreenToWorldPoint (screenPoint);
	}
	
	/// <summary>
	/// ドラッグ後、補正
	/// </summary>
	private void InterpolatePosition() {
		float delta = RealTime.deltaTime;
		if( m_pressed ) {
			if( sp != null ) {
				sp.enabled = false;
			}
		} else if( m_momentum.magnitude > 0.01f ) {
			// SpringDampen returns this frame's share of the momentum and shrinks m_momentum in
			// place; negating it restores the drag direction.
			Vector2 velocity = NGUIMath.SpringDampen( ref m_momentum, 9.0f, delta );
            OnDragSub( -velocity );
            if( sp == null || !sp.enabled ) {
				// While coasting, bounds are corrected immediately each frame unless a spring-back
				// is already running.
				ConstrainToBounds( true );
			}
			return;
		}
		NGUIMath.SpringDampen( ref m_momentum, 9.0f, delta );
	}

	protected Vector3 CalculateConstrainOffset() {
		Bounds bounds = CalculateListWidgetsScreenBounds( m_widgets );

		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		
		Vector3 totalOffset = Vector3.zero;

		// Starting from the origin's screen point makes the later ScreenToWorldPoint yield a
		// world-space displacement from the origin, not a position.
		totalOffset = m_camera.WorldToScreenPoint(totalOffset);
		
		// 移動幅を計算しやすいようにスクリーン座標に変換して計算
		if (min.x > 0.0f) { // minが正であれば、左、下に余白がある
			// A left gap is closed first, and a right gap only when there is no left gap; min.x 40
			// gives -40, and subtracting its world value brings the left edge to the screen edge.
			totalOffset.x -= min.x;
		} else if( max.x < Screen.width ) { // 正ではないがmaxの解像度が短くない
			totalOffset.x += Screen.width - max.x;
		}
		
		if( max.y < Screen.height ) {
			totalOffset.y += Screen.height - max.y;
		} else if( min.y > 0f ) {
			totalOffset.y -= min.y;
		}
		
		// 移動した量をスクリーン座標からワールド座標に変換
		Vector3 worldOffset = m_camera.ScreenToWorldPoint(totalOffset);
		
		return worldOffset;
	}

	/// <summary>
	/// はみ出してた時の補正
	/// </summary>
	public bool ConstrainToBounds( bool immediate ) {
		// Returns true only when a correction is applied or started; a non-immediate one stores
		// its SpringPosition in sp so OnPress can stop it and IsMoving can report it.
		Vector3 offset = CalculateConstrainOffset();

		// If it's close enough, don't bother constraining
		if (offset.sqrMagnitude > 0.00001f)
		{
			if (immediate)
			{
				// Apply the offset directly
				m_transform.position -= offset;
			}
			else
			{
				// Spring back into place
				sp = SpringPosition.Begin(gameObject, m_transform.position - offset, 13f);
				sp.worldSpace = true;
			}
			return true;
		}
		return false;
	}
}
