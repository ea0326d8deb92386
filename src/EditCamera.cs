/*
 * Eases a set of orthographic cameras toward a resting pose plus offsets built up from gestures.
 * FingerGestures handlers only write speed values. Exec then adds those speeds to the offsets,
 * shrinks each speed to a tenth, and moves the size, position and angles part way toward base plus
 * offset. Exec does nothing until it is called from outside; Init resets the state and snaps the
 * cameras with Exec(true). When m_tap_manager is set, the object registers as NGUI's fall-through
 * target and forwards unhandled clicks, presses and drags to that manager.
 */
using UnityEngine;

public class EditCamera : MonoBehaviour
{
	/// <summary>カメラ</summary>
	public Camera[] m_camera;

	/// <summary>
	/// This and the other m_base_* values form the resting pose that Exec eases toward before any
	/// gesture offsets are added.
	/// </summary>
	public float m_base_height;
	/// <summary>
	/// This is the fraction of the remaining gap that each Exec call closes. At 0.5, a gap of 10
	/// becomes 5 after one call and 2.5 after the next.
	/// </summary>
	public float m_rate = 0.5f;
	public float CAM_SPD_RATE;
	public float CAM_ZOOM_SPD_RATE;
	public float CAM_ANG_SPD_RATE;
	public float m_base_size = 50;
	public float m_base_yoko = 30;
	public float m_base_okuyuki = -120;
	public float DEF_CAM_POS_OFFSET_HEIGHT;
	public float DEF_CAM_POS_OFFSET_WIDTH;
    public bool m_enable_move = true;
	public bool m_enable_angle;
	public float m_base_angle_x;
	public float m_base_angle_y;
	public float m_base_angle_z;
	public SimTapManager m_tap_manager;

	Vector3 m_speed;
	private Vector3 m_CameraOffset = new Vector3(0, 1.5f, 0);

	/// <summary>
	/// These offsets are built up from gesture speeds and added to the base values to give each
	/// target.
	/// </summary>
	float m_add_height;
	float m_add_yoko;
	float m_add_okuyuki;
	float m_add_size;
	float m_add_ang_x;
	float m_add_ang_y;

	Vector3 m_tgt_pos;
	/// <summary>
	/// The gesture handlers set these speeds, and Exec consumes them and shrinks them.
	/// </summary>
	Vector3 m_cam_spd;
	float m_cam_zoom_spd;
	Vector3 m_cam_ang_spd;
	/// <summary>
	/// This flag is true between pinch begin and pinch end, and it blocks two-finger rotation while
	/// it is set.
	/// </summary>
	bool m_pinch_lock;

	/// <summary>
	/// These hold the current eased values that are applied to the cameras and the transform.
	/// </summary>
	float m_size;
	float m_height;
	float m_yoko;
	float m_okuyuki;

	float m_dist;
	float m_angle_x;
	float m_angle_y;
	float m_angle_z;

	/// <summary>
	/// At 1.0, the transform jumps straight to the computed target position instead of easing
	/// toward it.
	/// </summary>
	float OITUKI_RATE_NORMAL = 1.0f;

    public bool DragMovable
    {
        get;
        set;
    }

    public bool Zoomable
    {
        get;
        set;
    }

    /// <summary>
    /// Lock stops panning and zooming, but two-finger rotation still works because it does not
    /// check these flags.
    /// </summary>
    public void Lock()
    {
        DragMovable = false;
        Zoomable = false;
    }

    public void UnLock()
    {
        DragMovable = true;
        Zoomable = true;
    }

    void Awake()
    {
        UnLock();
    }

    void Start()
    {
    }

	void OnDestroy()
	{
		// The global fall-through target is cleared here whether or not this object was the one
		// that set it.
		UICamera.fallThrough = null;
	}

	public void Init()
	{
        foreach (Camera camera in m_camera)
        {
            // Exec drives zoom through orthographicSize, so each camera must be orthographic.
            camera.orthographic = true;
        }

		m_add_yoko = 0;
		m_add_okuyuki = 0;

		m_add_size = 0;

		m_add_height = 0;
		m_yoko = m_add_yoko;
		m_height = m_add_height;


		m_add_ang_x = 0;
		m_add_ang_y = 0;

		m_tgt_pos = Vector3.zero;
		m_cam_spd = Vector3.zero;
		m_cam_zoom_spd = 0;
		m_cam_ang_spd = Vector3.zero;

		m_pinch_lock = false;

		// 初期位置へ
		m_add_height = 0;
		// With the default m_base_yoko of 30, this offset gives a resting horizontal value of 30 +
		// (-30) = 0.
		m_add_yoko = -30f;

		m_size = m_base_size;
		m_height = m_base_height;
		m_yoko = m_base_yoko;
		m_okuyuki = m_base_okuyuki;

		m_dist = 0;
		m_angle_x = 0;
		m_angle_y = 0;
		m_angle_z = 0;
		// With force set, the easing factor is 1, so every value lands exactly on base plus
		// offset.
		Exec(true);
	}

    /// <summary>
    /// Each call pans and zooms by the stored speeds and then cuts those speeds to 10%. One impulse
    /// therefore adds about 1.11 times its size in total (1 + 0.1 + 0.01 + ...).
    /// </summary>
    public void Exec(bool force = false)
	{
		float spd = m_rate;

		if (force)
		{
			spd = 1f;
		}

		// 強制的に180度より大きくなっていたら調整する
		if (m_angle_y > 180)
		{
			// For example, 190 becomes -170.
			m_angle_y = m_angle_y - 360;
		}
		if (m_add_ang_y > 180)
		{
			m_add_ang_y = m_add_ang_y - 360;
		}

		// 加算値で押さえておいて、最終的にm_angle_yに許容値以上の値を
		// 無理やり入れて補正をかける

		if (m_add_ang_y >= 0)
		{
			// Only the branch for the current rotation direction is wrapped, so m_angle_y can wrap
			// on the side it is moving toward.
			if (m_angle_y < -180)
			{
				m_angle_y = 360 + m_angle_y;
			}
		}
		else
		{
			if (m_angle_y > 180)
			{
				m_angle_y = m_angle_y - 360;
			}
		}

		float spd_off = 20;

		// Panning scales with the orthographic size, so a zoomed-out view pans faster. For
		// example, a speed of 2 at size 50 adds 2 * 50 / 20 = 5.
		m_add_height += m_cam_spd.y * (m_size) / spd_off;
		m_add_yoko += m_cam_spd.x * (m_size) / spd_off;
		m_add_size += m_cam_zoom_spd;
		m_add_ang_x += m_cam_ang_spd.x;
		m_add_ang_y += m_cam_ang_spd.y;

		m_cam_spd *= 0.1f;
		m_cam_ang_spd *= 0.1f;
		m_cam_zoom_spd *= 0.1f;

		// Each value moves by (target - current) * spd. For example, size 50 with base 50, offset
		// 10 and spd 0.5 becomes 55.
		m_size += (m_base_size - m_size + m_add_size) * spd;
		m_height += (m_base_height - m_height + m_add_height) * spd;
		m_yoko += (m_base_yoko - m_yoko + m_add_yoko) * spd;
		m_okuyuki += (m_base_okuyuki - m_okuyuki + m_add_okuyuki) * spd;

		m_angle_x += (m_base_angle_x + m_add_ang_x - m_angle_x) * spd;
		m_angle_y += (m_base_angle_y + m_add_ang_y - m_angle_y) * spd;
		// The z angle has no gesture offset, so it only eases back to its base.
		m_angle_z += (m_base_angle_z - m_angle_z) * spd;

		// カメラのオフセット
		Vector3 cam_off = Vector3.zero;

		//	カメラがプレイヤーを見る回転を計算する
		Quaternion rot = Quaternion.identity;

		// cam_off is zero, so the offset is simply horizontal, height and depth.
		m_CameraOffset.Set(m_yoko + cam_off.x, m_height + cam_off.y, m_okuyuki);

		//	ターゲット方向ベクトル
		Vector3 viewVec = Vector3.zero;

		Quaternion camRotation = Camera.main.transform.rotation;

        //	全ての行列の合成 ( 線形変換した順から右から記述 )
        Matrix4x4 vecM44 = Matrix4x4.TRS(m_CameraOffset, Quaternion.identity, Vector3.one);
        Matrix4x4 rotM44 = Matrix4x4.TRS(Vector3.zero, camRotation, Vector3.one);
        // The translation column of rotation * translation equals the offset rotated by the main
        // camera's rotation. This makes the position follow the camera's own axes.
        Matrix4x4 tra = rotM44 * vecM44;

        Vector3 col = (Vector3)tra.GetColumn(3);
        viewVec += col;

		//	カメラのターゲットの座標
		Vector3 shiftedTargetPos = viewVec;

		//	カメラの座標
		Vector3 p = shiftedTargetPos - Camera.main.transform.forward * m_dist;

		// m_dist is zero after Init, so the target is the rotated offset itself.
		m_tgt_pos = p;

        float step = OITUKI_RATE_NORMAL;
		foreach ( Camera camera in m_camera )
		{
			// All cameras share one zoom level.
			camera.orthographicSize = m_size;
		}

		if ( m_enable_move )
		{
			// With step at 1.0, this line sets the position equal to the target.
			transform.position += ( m_tgt_pos - transform.position ) * step;

			// 高さは一定に
			Vector3 pp = transform.position;
			pp.Set(transform.position.x, m_tgt_pos.y, transform.position.z);
		}
		if ( m_enable_angle )
		{
			// rot is the identity, so only the eased angles reach the rotation.
			transform.rotation = Quaternion.Euler(m_angle_x + rot.eulerAngles.x, m_angle_y + rot.eulerAngles.y, m_angle_z + rot.eulerAngles.z);
		}
    }

    public void OnEnable()
    {
        // The subscriptions are matched one to one in OnDisable, so a disabled camera receives no
        // gestures.
        FingerGestures.OnDragMove += OnDragMove;
        FingerGestures.OnPinchMove += OnPinchMove;
        FingerGestures.OnPinchBegin += OnPinchBegin;
        FingerGestures.OnPinchEnd += OnPinchEnd;
        FingerGestures.OnTwoFingerDragMove += OnTwoFingerDragMove;

        SetFallThrough();
    }

    public void OnDisable()
    {
        FingerGestures.OnDragMove -= OnDragMove;
        FingerGestures.OnPinchMove -= OnPinchMove;
        FingerGestures.OnPinchBegin -= OnPinchBegin;
        FingerGestures.OnPinchEnd -= OnPinchEnd;
        FingerGestures.OnTwoFingerDragMove -= OnTwoFingerDragMove;
    }

    void SetFallThrough()
    {
        if (m_tap_manager != null)
        {
            // NGUI sends touches that hit no UI to this object. OnClick, OnPress, OnDrag and
            // OnDragEnd below call m_tap_manager without a null check, and this registration only
            // happens when it is set.
            UICamera.fallThrough = gameObject;
        }
    }

    void OnTap(Vector2 pos)
    {
    }

    // ゲーム内カメラの移動処理
    void OnDragMove(Vector2 pos, Vector2 delta)
    {
        if (DragMovable)
        {
            // The delta is negated so the view moves against the drag. For example, a delta x of
            // 10 with a rate of 0.1 gives a speed of -1.
            m_cam_spd.x = -delta.x * CAM_SPD_RATE;
            m_cam_spd.y = -delta.y * CAM_SPD_RATE;
        }
    }

    void OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        m_pinch_lock = true;
    }

    void OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        m_pinch_lock = false;
    }

    void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (Zoomable)
        {
            // A positive pinch delta lowers the size offset, which shrinks orthographicSize.
            m_cam_zoom_spd = -delta * CAM_ZOOM_SPD_RATE;
        }
    }

    void OnTwoFingerDragMove(Vector2 pos, Vector2 delta)
    {
        if (!m_pinch_lock)
        {
            // Vertical drag tilts around x and horizontal drag turns around y. The result shows
            // only when m_enable_angle is true.
            m_cam_ang_spd.x = -delta.y * CAM_ANG_SPD_RATE;
            m_cam_ang_spd.y = delta.x * CAM_ANG_SPD_RATE;
        }
    }

    void OnClick()
    {
        // The screen position of the current touch is forwarded.
        if (m_tap_manager.onTapEvent != null)
        {
            m_tap_manager.onTapEvent(UICamera.currentTouch.pos);
        }
    }

    /// <summary>
    /// タッチ押下、離し
    /// </summary>
    /// <param name="isPressed"> 押され:true、離れ:false</param>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Only the press is forwarded, always with index 0; releases are not reported.
            if (m_tap_manager.onPressEvent != null)
                m_tap_manager.onPressEvent(0, UICamera.currentTouch.pos);
        }
    }

    /// <summary>
    /// 押されている間（classify Press）で呼ばれるやつ
    /// </summary>
    /// <param name="delta">一つ前と比べた差分</param>
    void OnDrag(Vector2 delta)
    {
        // Only the delta carries information here, since the position is always passed as zero.
        if (m_tap_manager.onDragMoveEvent != null)
            m_tap_manager.onDragMoveEvent(Vector2.zero, delta);
    }

    void OnDragStart()
    {
    }

    void OnDragEnd()
    {
        if (m_tap_manager.onDragEndEvent != null)
        {
            // The final touch position is passed to the manager's drag-end handler.
            m_tap_manager.onDragEndEvent(UICamera.currentTouch.pos);
        }
    }
}
