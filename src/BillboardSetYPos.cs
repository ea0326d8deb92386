using UnityEngine;

public class BillboardSetYPos : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// The world height is passed to the shader every frame, and this also creates a material
		// instance per object.
		renderer.material.SetFloat("_OffsetY",transform.position.y);
	}
}
