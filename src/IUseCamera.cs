/*
 * Contract for objects that render through a camera, which can be set implicitly or passed in
 * explicitly.
 */
using UnityEngine;

public interface IUseCamera {
	void SetCamera();
	void SetCamera( Camera c );
	Camera RenderCamera { get; set; }
}
