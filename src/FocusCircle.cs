/*
 * Draws a focus ring over a target object and turns taps on the ring's own collider into actions
 * on that target. Create loads the prefab onto the main UI layer; the caller then uses SetTarget
 * for UI objects or SetTarget_3D for world objects, which sizes the ring and tap box and stores
 * the tap callback. While a target is set, OnUpdate moves the ring each frame, and hover, press
 * and scroll on the tap box are passed on to the target by SendMessage.
 */
using System;
using UnityEngine;

public class FocusCircle : UIWidget
{
	public UITexture	circle;

	[SerializeField]
	private BoxCollider	tapRegion;
	[SerializeField]
	private UIEventListener	tapListner;

	private GameObject	target = null;
	private Vector3	offset;

	public static event Action					eventSet;
	public Action<GameObject>	eventTouched = null;

	private UIPanel		m_panel;

	/// <summary>
	/// Chooses how SetPosition maps the target each frame; set by whichever SetTarget variant ran
	/// last.
	/// </summary>
	private bool		m_is_3d;

	////////////////////////////////
	// UIWidget function
	////////////////////////////////
	protected override void Awake()
	{
		base.Awake();
		tapListner.onClick = _OnClick;
		tapListner.onDrag = _OnDrag;
		tapListner.onHover = _OnHover;
		tapListner.onPress = _OnPress;
		tapListner.onScroll = _OnScroll;

		// Create and SetTarget_3D both read m_panel, so they rely on Awake having already run on
		// the instance.
		m_panel = cachedGameObject.GetComponent<UIPanel>();
	}

	private void OnDestroy()
	{
		UIManager.DestroyUIObject( this.gameObject );
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (this.target != null) {
			SetPosition(m_is_3d);
		}
	}

	private void SetPosition(bool is_3d) {
		if (is_3d) {
			// World path: project the target point through the main scene camera, bring it back
			// into the UI camera's world at screen depth 1, then flatten z so the ring lies on the
			// UI plane.
			Vector3	screen_pos = Camera.main.WorldToScreenPoint(target.transform.position + offset);
			screen_pos.z = 1;
			Vector3	pos = UIManager.MainCamera.ScreenToWorldPoint(screen_pos);
			pos.z = 0;
			circle.transform.position = pos;
		}
		else {
			// UI path: offset is in the target's local space, so it scales and rotates with the
			// target.
			circle.transform.position = target.transform.TransformPoint(offset);
		}
	}

	public void SetTarget(GameObject target, int spr_width, int spr_height, Vector3 offset, Action<GameObject> tap_responce = null)
	{
		this.target = target;
		this.offset	= offset;
		m_is_3d = false;

		SetPosition(m_is_3d);

		int	col_width = 0;
		int	col_height = 0;
		// The tap box copies the first BoxCollider on the target or its children, truncated to
		// ints (120.7 x 40.2 becomes 120 x 40); with no collider it is 0 x 0.
		BoxCollider	col = target.gameObject.GetComponentInChildren<BoxCollider>();
		if (col != null) {
			col_width = (int)col.size.x;
			col_height = (int)col.size.y;
		}

		SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);

		this.eventTouched = tap_responce;

		// eventSet is static, so its listeners hear every retarget of any FocusCircle instance.
		if (eventSet != null) {
			eventSet();
		}
	}

	public void SetTarget_3D(GameObject target, int spr_width, int spr_height, 
		Vector3 offset, int col_width, int col_height,
		Action<GameObject> tap_responce = null)
	{
		this.target = target;
		this.offset	= offset;

		Transform	parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		this.SetParent(parent, 25);

		// One above the depth that Create assigns; both stay below the drama layer's depth.
		m_panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;

		m_is_3d = true;

		SetPosition(m_is_3d);

		SetSize(spr_width, spr_height);
		SetTapRegion(col_width, col_height, Vector3.zero);

		this.eventTouched = tap_responce;

		if (eventSet != null) {
			eventSet();
		}
	}

	private void SetParent(Transform parent, int layer)
	{
		NGUITools.SetLayer(this.gameObject, layer);

		this.transform.parent = parent;
		this.transform.localScale = Vector3.one;
		this.transform.localPosition = Vector3.zero;

		// Called after the reparent so the widget reacts to its new parent.
		ParentHasChanged();
	}

	private void SetSize(int spr_width, int spr_height)
	{
		this.circle.width = spr_width;
		this.circle.height = spr_height;
		// _Aspect is width over height as floats, so 200 x 100 gives 2; a height of 0 gives
		// infinity or NaN rather than an exception.
		this.circle.material.SetFloat("_Aspect", (float)spr_width / spr_height);
		this.circle.material.SetFloat("_LineWidth", (float)spr_height);
	}

	public void SetTapRegion(int col_width, int col_height, Vector3 offset)
	{
		// Keeps the collider's existing z size; the center is replaced by offset, which both
		// SetTarget paths pass as zero.
		Vector3 size = tapRegion.size;
		size.x = col_width;
		size.y = col_height;
		tapRegion.size = size;

		tapRegion.center = offset;
	}

	/// <summary>
	/// The callback receives the stored target, not the tap box that was clicked.
	/// </summary>
	private void _OnClick(GameObject go)
	{
		if (eventTouched != null) {
			eventTouched(target);
		}
	}

	private void _OnHover(GameObject go, bool isOver)
	{
		if (this.target == null)	return;
		this.target.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
	}
	private void _OnPress(GameObject go, bool isPressed)
	{
		if (this.target == null)	return;
		this.target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}
	private void _OnScroll(GameObject go, float delta)
	{
		if (this.target == null)	return;
		this.target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}
	private void _OnDrag(GameObject go, Vector2 delta)
	{
		if (this.target == null)	return;
	}

	////////////////////////////////
	// static function
	////////////////////////////////
	public static FocusCircle Create()
	{
		var res = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_focus_circle.prefab");
		GameObject obj = UIManager.Create(res, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		FocusCircle focus_circle = obj.GetComponent<FocusCircle>();
		focus_circle.m_panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 2;

		return focus_circle;
	}
}
