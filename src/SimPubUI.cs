/*
 * Declares Load, Init and Exec entry points, each with an empty body.
 */
using UnityEngine;

public class SimPubUI : MonoBehaviour {

	public void Load () {
	}

	public void Init () {
	}

	public void Exec () {
	}
}
