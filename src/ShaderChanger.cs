/*
 * Runs once on start, swapping shaders on groups of objects to match the shader quality option,
 * then disables itself. Each group lists its shaders by quality level; a group with no shader at
 * that level stays unchanged. Renderers under the group's objects are grouped by shared material,
 * so each material gets one copy with the new shader, shared by all its renderers.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Velrenia/System/ShaderChanger")]
public class ShaderChanger : MonoBehaviour
{
	[System.Serializable]
	public class ChangerObjects
	{
		public GameObject[]	 gameObjects;
		public Shader[]		 shaders;
	}

	public ChangerObjects[]	m_ChangerObjects;

	void Start()
	{
		ChangeShader();
		enabled = false;
	}

	private void ChangeShader()
	{
		// Negative quality values clamp to index 0.
		int shaderQuality = Mathf.Max( 0, (int)OptionContext.shaderQuality );
		foreach( var objects in m_ChangerObjects )
		{
			if( shaderQuality >= objects.shaders.Length ) continue;
			if( objects.shaders[shaderQuality] == null ) continue;

			Shader shader = objects.shaders[shaderQuality];

			Dictionary<Material, List<Renderer>> renderers = new Dictionary<Material, List<Renderer>>();
			foreach( var go in objects.gameObjects )
			{
				var rs = go.GetComponentsInChildren<Renderer>();
				foreach( var r in rs ) {
					var mat = r.sharedMaterial;
					if(!renderers.ContainsKey(mat)){ renderers[mat] = new List<Renderer>(); }
					renderers[mat].Add(r);
				}
			}


			foreach( var mat in renderers.Keys )
			{
				var newMat	    = new Material(mat);
				newMat.shader	= shader;
				newMat.name	   += "(replaced)";

				foreach( var r in renderers[mat] ) {
					r.sharedMaterial = newMat;
				}
			}
		}
	}
}
