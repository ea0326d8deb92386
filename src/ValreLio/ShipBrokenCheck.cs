/*
 * A button toggles a ship part between intact and broken. Breaking hides the first node whose name
 * contains objNodeName and spawns a particle effect at its position under the same parent.
 * Restoring shows the node again and destroys that effect.
 */
using UnityEngine;

namespace ValreLio
{
	public class ShipBrokenCheck : MonoBehaviour
	{
		public GameObject brokenEffectPrefab;
		public GameObject ship;
		public string objNodeName = "_baseobjroot_03_";
		GameObject hideNode;
		bool isBroken;
		GameObject eff;

		void Start ()
		{
			hideNode = SearchNode (ship.transform, objNodeName);
		}

		/// <summary>
		/// Depth-first search that matches by substring, checks a node before its children, and
		/// returns null when nothing matches.
		/// </summary>
		GameObject SearchNode (Transform trans, string name)
		{
			GameObject ret = null;
			if (trans.gameObject.name.Contains (name)) {
				return trans.gameObject;
			}
			foreach (Transform child in trans.transform) {
				ret = SearchNode (child, name);
				if (ret != null) {
					return ret;
				}
			}
			return null;
		}

		void OnGUI ()
		{
			if (GUI.Button (new Rect (10, 10, 100, 100), "Break")) {
				isBroken = !isBroken;
				if (isBroken) {
					hideNode.SetActive (false);
					eff = Instantiate (brokenEffectPrefab) as GameObject;
					eff.transform.position = hideNode.transform.position;
					eff.transform.parent = hideNode.transform.parent;
					ParticleSystem[] pss = eff.GetComponentsInChildren<ParticleSystem> ();
					foreach (ParticleSystem ps in pss) {
						ps.Play ();
					}
				} else {
					hideNode.SetActive (true);
					Destroy (eff);
					eff = null;
				}
			}
		}
	}
}
