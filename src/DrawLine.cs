/*
 * Draws one thick line segment as an additive GL quad between two points while the component is
 * enabled. Show stores the endpoints and width and enables the component, and Hide disables it.
 * Start builds the additive material that OnRenderObject needs, and rendering is skipped until
 * that material exists.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour {

	public Vector3 m_start_pos = new Vector3();
	public Vector3 m_end_pos = new Vector3();
	public float m_line_width = 0.5f;
	public Color m_line_color = new Color();
	public Material m_mat = null;

	//--------------------------------------------------

	public void Show(Vector3 start_pos, Vector3 end_pos, float line_width){
		m_start_pos = start_pos;
		m_end_pos = end_pos;
		m_line_width = line_width;
		enabled = true;
	}

	//--------------------------------------------------
	
	public void Hide(){
		enabled = false;
	}

	//--------------------------------------------------
	// Use this for initialization
	void Start () {
		m_mat = CreateLineMaterialAdd(m_line_color);
		// The hide flags keep the generated material and shader out of the hierarchy and stop them
		// from being saved.
		m_mat.hideFlags = HideFlags.HideAndDontSave;
		m_mat.shader.hideFlags = HideFlags.HideAndDontSave;
	}
	//--------------------------------------------------

	public Material CreateLineMaterial(Color color){
		return new Material("Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = (" + color.r + "," + color.g + "," + color.b + "," + color.a + ") } " +
			"SubShader { Pass { " +
			"Cull off ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 " +
			"Color[_Color] " +
			"}}}");
	}
	//--------------------------------------------------

	public Material CreateLineMaterialAdd(Color color){
		return new Material("Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = (" + color.r + "," + color.g + "," + color.b + "," + color.a + ") } " +
			"SubShader { Pass { " +
			"Cull off ZWrite on Blend One One Colormask RGBA Lighting Off Offset 1, 1 " +
			"Color[_Color] " +
			"}}}");
	}

	//--------------------------------------------------

	void OnRenderObject()
	{
		if(m_mat == null)
		{
			return;
		}

		// ラインを引く
		m_mat.SetPass(0);
		GL.PushMatrix();
		GL.Begin(GL.QUADS);

		// GL.Color tints the vertices; the material's own colour was fixed to m_line_color in
		// Start.
		GL.Color(m_line_color);
		DrawQuad(m_start_pos, m_end_pos, m_line_width);

		GL.End();
		GL.PopMatrix();
	}
	
	//--------------------------------------------------

	private void DrawQuad(Vector3 v0, Vector3 v1,float lineWidth)
	{
		// a = (v1.z − v0.z, 0, v0.x − v1.x), which is perpendicular to the segment in the XZ
		// plane. For example, (0,0,0) to (10,0,0) gives (0,0,−10), scaled to m_line_width, so the
		// quad spans z ±0.5 at the default width. Ends with equal x and z give a zero vector and a
		// flat quad.
		Vector3 a = new Vector3(v1.z, v1.y, v0.x) - new Vector3(v0.z, v0.y, v1.x);
		// The half-width comes from m_line_width, not from the lineWidth argument.
		a = a.normalized * m_line_width;

		GL.Vertex3(v0.x + -a.x, v0.y + -a.y, v0.z + -a.z);
		GL.Vertex3(v0.x + a.x, v0.y + a.y, v0.z + a.z);
		GL.Vertex3(v1.x + a.x, v1.y + a.y, v1.z + a.z);
		GL.Vertex3(v1.x + -a.x, v1.y + -a.y, v1.z + -a.z);
	}
	
	//--------------------------------------------------

}
