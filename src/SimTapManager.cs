/*
 * Exposes one public delegate field per touch gesture so other components can assign handlers.
 * SimUI clears and reassigns these fields when the screen mode changes.
 */
using UnityEngine;

public class SimTapManager : MonoBehaviour {
	public	OnTapDelegate		onTapEvent;
	public	OnDragMoveDelegate	onDragMoveEvent;
	public	OnDragEndDelegate	onDragEndEvent;
	public	OnLongPressDelegate	onLongPressEvent;
	public	OnPressDelegate		onPressEvent;
	public	OnReleaseDelegate	onReleaseEvent;

	public delegate void OnTapDelegate(Vector2 tap_pos);
	public delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);
	public delegate void OnDragEndDelegate(Vector2 end_pos);
	public delegate void OnLongPressDelegate(Vector2 pos);
	public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	public delegate void OnReleaseDelegate(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
}//class SimTapManager{}
