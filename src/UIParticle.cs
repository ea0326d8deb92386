using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Particle")]
[RequireComponent(typeof(ParticleSystem))]
public class UIParticle : UIWidget
{
	/// <summary>
	/// Material used by the mesh renderer.
	/// </summary>

	override public Texture mainTexture
	{
		get { return particleSystem.renderer.sharedMaterial.mainTexture; }
		set { throw new System.NotImplementedException(GetType() + " has no mainTexture setter"); }
	}

	/// <summary>
	/// Material used by the mesh renderer.
	/// </summary>

	override public Material material
	{
		get { return particleSystem.renderer.sharedMaterial; }
		set { throw new System.NotImplementedException(GetType() + " has no material setter"); }
	}

	/// <summary>
	/// Shader used by the rendered material.
	/// </summary>

	override public Shader shader
	{
		get { return particleSystem.renderer.sharedMaterial.shader; }
		set { throw new System.NotImplementedException(GetType() + " has no shader setter"); }
	}

	int storedRenderQ = 3000;

	void LateUpdate ()
	{
		// Skipped in edit mode, so editor previews keep the material's own queue.
		if (!Application.isPlaying) return;

		if (drawCall == null)
			return;

		// The particle queue is one below the draw call, so particles draw just behind the widgets
		// of that call. Example: a draw call at 3010 sets the particles to 3009.
		if (storedRenderQ < this.drawCall.renderQueue - 1) {
			this.renderer.material.renderQueue = this.drawCall.renderQueue - 1;
			storedRenderQ = this.drawCall.renderQueue - 1;
		}
	}

	#region Variable

	/// <summary>
	/// UIMesh's needs to return true to be put into the render queue.
	/// </summary>

	public override bool hasVertices { get { return true; } }

	#endregion // Variable

}
