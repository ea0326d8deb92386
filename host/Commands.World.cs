using UnityEngine;

namespace Host
{
	// A press on a world object of the home base (a building, a ship, or a model part of one): the
	// finger lands on the screen point of the object's collider, and the scene camera hears the tap as NGUI's fall-through sends it
	// (SimCamera.OnClick -> SimTapManager -> the game's ray to the object's collider).
	public static partial class Commands
	{
		static partial void TapWorld(GameObject go, ref bool tapped)
		{
			Collider col = go.GetComponentInParent<Collider>();
			SimCamera cam = Object.FindObjectOfType<SimCamera>();
			if (col == null || cam == null || Camera.main == null) return;
			Vector3 screen = Camera.main.WorldToScreenPoint(col.bounds.center);
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(screen.x, screen.y), current = cam.gameObject };
			UICamera.Notify(cam.gameObject, "OnPress", true);
			UICamera.Notify(cam.gameObject, "OnPress", false);
			UICamera.Notify(cam.gameObject, "OnClick", null);
			UICamera.currentTouch = null;
			tapped = true;
		}
	}
}
