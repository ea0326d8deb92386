/*
 * Positions and rotates a tutorial arrow sprite so it points at a UI widget, a focus circle, a UI
 * GameObject or a 3D object. Every SetTarget variant first goes through SetParent, which moves the
 * arrow into the target's hierarchy and layer and resets its local scale and position. The widget
 * variant then places the arrow on the middle of the chosen edge and rotates it to face that side.
 * Create instantiates the prefab on the main UI layer and gives its panel a depth just under the
 * drama layer.
 */
using UnityEngine;

/***********************************
 * ユーザーに何かを指し示す
 **********************************/
public class PointingArrow : MonoBehaviour
{
	private UISprite	arrow = null;

	[HideInInspector]
	public 	UIPanel		panel = null;

	//--------------------------------------
	void Awake()
	{
		// The first UISprite found on this object or its children; SetParent relies on it.
		arrow = GetComponentInChildren<UISprite>();
		panel = GetComponent<UIPanel>();
	}

	//--------------------------------------
	void OnDestroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}

	/************************************************/
	public void SetTarget(UIWidget widget, UIAnchor.Side put_position, Vector3 offset)
	{
		SetParent(widget.transform.parent, widget.gameObject.layer);
		// NGUI orders local corners bottom-left, top-left, top-right, bottom-right, so each pair
		// below is one edge. For example, a 40x20 centred widget at (100,0) has its left-edge
		// midpoint at (-20,0), giving (80,0) plus offset.
		Vector3[] corners = widget.localCorners;
		switch(put_position)
		{
		case UIAnchor.Side.Left:
			transform.localPosition
			= widget.transform.localPosition + (corners[0] + corners[1]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			break;

		case UIAnchor.Side.Bottom:
			transform.localPosition
			= widget.transform.localPosition + (corners[0] + corners[3]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			break;
			
		case UIAnchor.Side.Top:
			transform.localPosition
			= widget.transform.localPosition + (corners[1] + corners[2]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			break;

		case UIAnchor.Side.Right:
			transform.localPosition 
			= widget.transform.localPosition + (corners[2] + corners[3]) * 0.5f + offset;
			transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
			break;
		}
	}

	/****************************************/
	public void SetTarget(FocusCircle circle, UIAnchor.Side put_position)
	{
		Vector3 offset = Vector3.zero;
		switch(put_position)
		{
		case UIAnchor.Side.Left:	offset = Vector3.left; break;
		case UIAnchor.Side.Bottom:	offset = Vector3.up * -1; break;
		case UIAnchor.Side.Top:		offset = Vector3.up; break;
		case UIAnchor.Side.Right:	offset = Vector3.left * -1; break;
		}
		// Each offset is a unit vector toward the chosen side, so multiplying by -20 pulls the
		// arrow 20 units back toward the circle; for example, Left gives (20,0,0).
		SetTarget(circle.circle, put_position, offset * -20f);
	}

	/*****************************************/
	public void SetTarget(GameObject go, Vector3 offset)
	{
		SetParent(go.transform.parent, go.layer);
		// The offset is in the target's local space.
		transform.transform.position = go.transform.TransformPoint(offset);
	}

	/*****************************************/
	public void SetTarget_3D(GameObject go, Vector3 offset)
	{
		Transform main = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		SetParent(main, 25);
		// Projects the 3D point through the scene camera and back through the UI camera; z = 1
		// sets the depth used for the unprojection.
		Vector3 screen_pos = Camera.main.WorldToScreenPoint(go.transform.position + offset);
		screen_pos.z = 1f;
		Vector3 world_pos = UIManager.MainCamera.ScreenToWorldPoint(screen_pos);
		transform.position = world_pos;
	}

	/********************************************/
	private void SetParent(Transform parent, int layer)
	{
		// The layer is set before reparenting so the arrow renders on the target's layer.
		NGUITools.SetLayer(gameObject, layer);
		transform.parent = parent;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		arrow.ParentHasChanged();
	}

	/********************************************/
	public void SetArrowRotation(UIAnchor.Side side)
	{
		switch(side)
		{
		case UIAnchor.Side.Left:
			transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			break;

		case UIAnchor.Side.Top:
			transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			break;

		case UIAnchor.Side.Bottom:
			transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			break;

		case UIAnchor.Side.Right:
			transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
			break;
		}
	}

	/**********************************************/
	public static PointingArrow Create()
	{
		Object prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_arrow_icon.prefab");
		GameObject go = UIManager.Create(prefab, PANEL_TYPE.UI_MAIN);
		PointingArrow arrow_ = go.GetComponent<PointingArrow>();
		// Sets the depth one below the drama layer's, so the arrow draws beneath that layer's
		// panels.
		arrow_.panel.depth = UIManager.GetLayerDepth(PANEL_TYPE.UI_DRAMA) - 1;
		return arrow_;
	}
}
