/*
 * Sim-view camera built on GameCamera. Start adds layers 0, 17 and 18 to the culling mask and
 * layer 18 to the UI event mask. It copies size and distance limits from initialPos and places the
 * camera before base.Start runs. Touch callbacks forward clicks, presses, drags and drag ends to
 * the SimTapManager delegates on the same object. Drags move the camera only while DragMovable is
 * true, and the camera is then pushed back inside its bounds.
 */
using UnityEngine;
public class SimCamera : GameCamera
{
	public BtlCameraData initialPos;
	private SimTapManager m_tap_manager;
	private UICamera m_ui_camera;
	
	public bool DragMovable { get; set; }
	
	#region Event Method
	public override void Start()
	{
		m_ui_camera = this.gameObject.GetComponent<UICamera>();
		DragMovable = true;
		m_tap_manager = this.gameObject.GetComponent<SimTapManager>();
		m_camera.cullingMask |= 1 << 0;
		m_camera.cullingMask |= 1 << 17;
		m_camera.cullingMask |= 1 << 18;
		m_ui_camera.eventReceiverMask |= 1 << 18;
		
		m_max_camera_size = this.initialPos.max_size;
		m_min_camera_size = this.initialPos.min_size;
		m_init_camera_size = this.initialPos.size;
		m_camera_distanse = this.initialPos.dist;
		
		CalcInitPosition();
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}
	#endregion //Event Method

	#region Private Method
	private Vector3 GetOffsetPos()
	{
		// Only the translation column of the product is used, which is the offset (width, height,
		// depth) rotated by the camera's rotation. With identity rotation, the offset comes back
		// unchanged.
		Matrix4x4 offset_offset = Matrix4x4.TRS(new Vector3(this.initialPos.width, this.initialPos.height, this.initialPos.depth), Quaternion.identity, Vector3.one);
		Matrix4x4 cam_rot = Matrix4x4.TRS(Vector3.zero, m_camera.transform.rotation, Vector3.one);
		Matrix4x4 m = cam_rot * offset_offset;
		return (Vector3)m.GetColumn(3);
	}

	
	private void CalcInitPosition()
	{
		// The rotation must be set first because GetOffsetPos and the forward vector both depend
		// on it.
		m_camera.transform.rotation = Quaternion.Euler(initialPos.angle_x, initialPos.angle_y, initialPos.angle_z);
		
		var center_pos = GetOffsetPos();
		
		// The camera is backed off along its own forward by dist, so the offset centre lies dist
		// units straight ahead.
		var initial_pos = center_pos - m_camera.transform.forward * initialPos.dist;
		m_camera.transform.position = initial_pos;
		
	}
	
	/// <summary>
	/// OnClick is reached through NGUI's message to the object under the touch. It reports the
	/// current touch position.
	/// </summary>
	private void OnClick()
	{
		if (m_tap_manager.onTapEvent != null)
		{
			m_tap_manager.onTapEvent(UICamera.currentTouch.pos);
		}
	}
	#endregion //Private Method
	
	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);

		// Only the press-down edge is forwarded, always with id 0.
		if (m_tap_manager.onPressEvent != null && isPressed)
		{
			m_tap_manager.onPressEvent(0, UICamera.currentTouch.pos);
		}
	}

	public override void OnDrag(Vector2 delta)
	{
		if (DragMovable)
		{
			base.OnDrag(delta);

			// Constrain the camera to target's bounds
			Vector3 constraint = CalculateConstrainOffset();

			// Corrections smaller than this threshold are ignored. When the camera is pushed back,
			// momentum is cleared so it does not keep sliding past the bounds.
			if (constraint.sqrMagnitude > 0.00001f)
			{
				m_transform.position -= constraint;
				m_momentum = Vector2.zero;
			}
		}

		// The drag delegate is called even when DragMovable is false, so listeners still get the
		// delta.
		if (m_tap_manager.onDragMoveEvent != null)
		{
			m_tap_manager.onDragMoveEvent(Vector2.zero, delta);
		}
	}

	private void OnDragStart()
	{
	}

	private void OnDragEnd()
	{
		if (m_tap_manager.onDragEndEvent != null)
		{
			m_tap_manager.onDragEndEvent(UICamera.currentTouch.pos);
		}
	}

	public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		base.OnPinchMove(fingerPos1, fingerPos2, delta);
	}
}
