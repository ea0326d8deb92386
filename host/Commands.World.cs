using UnityEngine;

namespace Host
{
	// A press on a world object of the home base (a building, a ship, or a model part of one) or of a battle (a ship, the sea): the
	// finger lands on the screen point of the object's collider, is held a few frames as a finger's tap lasts, and the scene camera
	// hears the tap as NGUI's fall-through sends it (SimCamera.OnClick -> SimTapManager -> the game's ray to the object's collider;
	// BtlCamera.OnClick -> UIBtlTouchOperator, whose ray goes through NGUI's last touch position).
	// A drag of one: the finger goes down on the object, moves a frame at a time to the screen point of the world point X Z (at
	// the object's height) and is lifted, the scene camera hearing OnPress, OnDragStart, OnDrag, OnDragEnd and the release as
	// NGUI sends them (SimCamera.OnDrag -> SimTapManager -> the game's drag handlers).
	public static partial class Commands
	{
		const int DragFrames = 10, HoldFrames = 3;

		static partial void TapWorld(GameObject go, ref bool tapped)
		{
			Collider col = go.GetComponentInParent<Collider>();
			GameCamera cam = Object.FindObjectOfType<GameCamera>();
			if (col == null || cam == null || Camera.main == null) return;
			Vector3 screen = Camera.main.WorldToScreenPoint(col.bounds.center);
			var touch = new UICamera.MouseOrTouch { pos = new Vector2(screen.x, screen.y), current = cam.gameObject };
			UICamera.currentTouch = touch;
			UICamera.lastTouchPosition = touch.pos;
			UICamera.Notify(cam.gameObject, "OnPress", true);
			for (int i = 0; i < HoldFrames; i++) { EngineLoop.Step(); UICamera.currentTouch = touch; }
			UICamera.Notify(cam.gameObject, "OnPress", false);
			UICamera.Notify(cam.gameObject, "OnClick", null);
			UICamera.currentTouch = null;
			tapped = true;
		}

		// Prints where the object was when the finger went down and where it is once the drop has settled.
		public static string Drag(string path, float x, float z)
		{
			GameObject go = Find(path);
			if (go == null) return "nothing active at " + path + "\n";
			Collider col = go.GetComponentInParent<Collider>();
			SimCamera cam = Object.FindObjectOfType<SimCamera>();
			if (col == null || cam == null || Camera.main == null) return "no drag reaches " + path + "\n";
			Vector3 from = go.transform.position;
			Vector2 start = Camera.main.WorldToScreenPoint(col.bounds.center);
			Vector2 move = Camera.main.WorldToScreenPoint(new Vector3(x, from.y, z)) - Camera.main.WorldToScreenPoint(from);
			var touch = new UICamera.MouseOrTouch { pos = start, current = cam.gameObject };
			UICamera.currentTouch = touch;
			UICamera.Notify(cam.gameObject, "OnPress", true);
			UICamera.Notify(cam.gameObject, "OnDragStart", null);
			for (int i = 0; i < DragFrames; i++)
			{
				EngineLoop.Step();
				UICamera.currentTouch = touch;
				touch.pos += move / DragFrames;
				UICamera.Notify(cam.gameObject, "OnDrag", move / DragFrames);
			}
			UICamera.Notify(cam.gameObject, "OnDragEnd", null);
			UICamera.Notify(cam.gameObject, "OnPress", false);
			UICamera.currentTouch = null;
			Settle();
			Vector3 to = go.transform.position;
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: from {1} {2} to {3} {4}\n", path, from.x, from.z, to.x, to.z);
		}
	}
}
