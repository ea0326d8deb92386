/*
 * Draws a rectangular line grid on the XZ plane in world space each time the object renders, using
 * immediate-mode GL lines with one colour per direction. Awake supplies a fallback material and an
 * identity matrix. Draw first applies either a per-render alpha fade that eventually hides the
 * grid or a ping-pong flash. It then emits lines running along z, stepped across the width, and
 * lines running along x, stepped across the height.
 */
using UnityEngine;

public class DrawGrid : MonoBehaviour{

	public Material m_line_mat = null;
	public Vector3 m_start_pos = Vector3.zero;			// 開始位置
	public int m_interval = 1;							// ブロック間隔
	public int m_height = 10;							// 高さ
	public int m_width = 10;							// 幅
	public Color m_color_w = Color.white;				// 横線の色
	public Color m_color_h = Color.white;				// 縦線の色
	public bool m_show = true;							// 描画対象
	public bool m_show_h = true;						// 横線表示
	public bool m_show_w = true;						// 縦線表示
	public bool m_fade_out = false;						// 線がフェードアウトしていく
	public bool m_flash = true;							// 線が点滅する
	public float m_flash_speed = 0.5f;					// 点滅スピード

	private Matrix4x4 m_mtx;
	
	//--------------------------------------------------

	void Awake()
	{
		if(m_line_mat == null){
			m_line_mat = CreateLineMaterial(Color.white);
		}
		// The identity transform means m_start_pos and the sizes are used directly as world
		// coordinates.
		m_mtx = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
	}
	
	//--------------------------------------------------

	void OnRenderObject()
	{
		if(!m_show) return;
		Draw();
	}
	
	//--------------------------------------------------

	void Draw()
	{
		GL.PushMatrix();
		GL.MultMatrix(m_mtx);

		if(m_fade_out){
			// Alpha falls by 10% per render. Starting from 1.0, it reaches 0.9^22 ≈ 0.098 on the
			// 22nd call, which is below 0.1 and hides the grid.
			m_color_w.a *= 0.9f;
			m_color_h.a *= 0.9f;

			if((m_color_w.a < 0.1f) || (m_color_h.a < 0.1f)){
				m_show = false;
			}
		}else if(m_flash){
			// PingPong runs 0→1→0, so at a speed of 0.5 a full cycle takes 4 seconds. The clamp
			// keeps the lines at least 10% visible.
			float alpha = Mathf.PingPong(Time.time * m_flash_speed, 1);
			alpha = Mathf.Clamp(alpha, 0.1f, 1);
			m_color_w.a = alpha;
			m_color_h.a = alpha;
		}

		// Light None
		m_line_mat.color = m_color_w;
		m_line_mat.SetPass(0);
		
		Vector3 start;
		Vector3 end;

		// 横描画
		if(m_show_h){
			start = m_start_pos;
			end = m_start_pos;
			end.z += m_height;
			// m_interval must be non-zero. Integer division applies: a width of 10 with an
			// interval of 3 gives 3, so four lines are drawn at x offsets 0, 3, 6 and 9, and none
			// at 10.
			int h_line_count = m_width / m_interval;
			for(int i=0; i<= h_line_count; ++i){
				DrawLine(start, end);
				start.x += m_interval;
				end.x += m_interval;
			}
		}else if(m_show_w){
			// With only the other direction enabled, just the two border lines at the start and
			// end of the width are drawn.
			start = m_start_pos;
			end = m_start_pos;
			end.z += m_height;
			DrawLine(start, end);
			start.x += m_width;
			end.x += m_width;
			DrawLine(start, end);
		}
		
		// Light None
		m_line_mat.color = m_color_h;
		m_line_mat.SetPass(0);

		// 縦描画
		if(m_show_w){
			start = m_start_pos;
			end = m_start_pos;
			end.x += m_width;
			int w_line_count = m_height / m_interval;
			for(int i=0; i<= w_line_count; ++i){
				DrawLine(start, end);
				start.z += m_interval;
				end.z += m_interval;
			}
		}else if(m_show_h){
			start = m_start_pos;
			end = m_start_pos;
			end.x += m_width;
			DrawLine(start, end);
			start.z += m_height;
			end.z += m_height;
			DrawLine(start, end);
		}
		
		GL.PopMatrix();
	}
	
	//--------------------------------------------------
	
	void DrawLine(Vector3 start, Vector3 end)
	{
		GL.Begin(GL.LINES);
		GL.Vertex(start);
		GL.Vertex(end);
        GL.End();
	}
	
	public static Material CreateLineMaterial(Color color){
		// Builds an alpha-blended, unlit material from inline shader source, with the given colour
		// baked in as _Color.
		return new Material("Shader \"Lines/Background\" { " +
			"Properties { _Color (\"Main Color\", Color) = (" + color.r + "," + color.g + "," + color.b + "," + color.a + ") } " +
			"SubShader { Pass { " +
			"ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 " +
			"Color[_Color] " +
			"}}}");
	}

}
