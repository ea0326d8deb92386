using UnityEngine;

/// <summary>
/// UI of the home port's character mode. Like SimPubUI it has nothing to build; a drag in this mode
/// moves nothing.
/// </summary>
public class SimCharaUI : MonoBehaviour {

	public void Load () {
	}

	public void OnDragMove (Vector2 drag_pos, Vector2 delta) {
	}
}
