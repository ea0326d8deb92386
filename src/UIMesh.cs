using UnityEngine;

/// <summary>
/// Add this script to a game object with a mesh in order to see it as part of the UI.
/// </summary>

[AddComponentMenu("NGUI/UI/NGUI Mesh")]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class UIMesh : UIWidget
{
	/// <summary>
	/// Material used by the mesh renderer.
	/// </summary>

	override public Texture mainTexture
	{
		get { return renderer.sharedMaterial.mainTexture; }
		set { throw new System.NotImplementedException(GetType() + " has no mainTexture setter"); }
	}

	/// <summary>
	/// Material used by the mesh renderer.
	/// </summary>

	override public Material material
	{
		get { return renderer.sharedMaterial; }
		set { throw new System.NotImplementedException(GetType() + " has no material setter"); }
	}

	/// <summary>
	/// Shader used by the rendered material.
	/// </summary>

	override public Shader shader
	{
		get { return renderer.sharedMaterial.shader; }
		set { throw new System.NotImplementedException(GetType() + " has no shader setter"); }
	}

	/// <summary>
	/// Starts at 3000, and LateUpdate only ever raises it. The material's queue follows the draw
	/// call upward but never drops back down.
	/// </summary>
	int storedRenderQ = 3000;

	/// <summary>
	/// UIMesh's needs to return true to be put into the render queue.
	/// </summary>

	public override bool hasVertices { get { return true; } }

	void LateUpdate ()
	{
		UIRect _parent = parent;
		// With no parent the alpha is 0, so the mesh is drawn fully transparent until it sits
		// under a UI rect.
		float _finalAlpha = (_parent != null ? _parent.CalculateFinalAlpha(0) : 0f);
		// renderer.material gives a per-object material instance, so the alpha set here does not
		// change the shared material that the getters above return.
		this.renderer.material.SetFloat ("_Alpha", _finalAlpha);

		if (drawCall == null)
			return;

		// The mesh draws in the same queue as its widget draw call, so it sorts among the UI.
		// Example: a draw call at 3005 moves the mesh from 3000 to 3005.
		if (storedRenderQ < this.drawCall.renderQueue) {
			this.renderer.material.renderQueue = this.drawCall.renderQueue;
			storedRenderQ = this.drawCall.renderQueue;
		}
	}
	/// <summary>
	/// Notification sent to widgets when they should mark themselves as dirty.
	/// </summary>

	public void SetDirty()
	{
		// Both NGUI notifications simply rerun the per-frame alpha and queue sync.
		LateUpdate ();
	}

	/// <summary>
	/// Notification sent from the widget's panel letting it know that it should re-clip itself.
	/// </summary>

	public void Refresh()
	{
		LateUpdate ();
	}
}
