/*
 * Empty component that only requires a Camera on its GameObject.
 */
using UnityEngine;

namespace CysaRix {
	[RequireComponent(typeof(Camera))]
	public class HGCaptureMovie : MonoBehaviour {

	}
}
