/*
 * Fades a sail and its parent mesh as the main camera's orthographic size changes. Each frame the
 * size is mapped to an alpha offset: above the start size the offset is the maximum, below the end
 * size it is the minimum, and in between it is interpolated. The offset is written to the
 * "_AlphaOffset" float of the materials, but only when it differs from the last value written.
 */
using UnityEngine;

public class Sail : MonoBehaviour {

    private MeshRenderer parentMeshRenderer;
    private MeshRenderer meshRenderer;
    private float alpha_offset_old = 0.0f;

    /// <summary>
    /// Range of the offset. With the defaults it goes from -1 when zoomed in to 2 when zoomed out.
    /// </summary>
    public  float m_max_alpha_offset = 2.0f;
    public  float m_min_alpha_offset = -1.0f;

    /// <summary>
    /// Orthographic sizes that bound the fade. The start size is larger than the end size.
    /// </summary>
    public  float m_transparent_start = 55.0f;
    public  float m_transparent_end = 35.0f;



    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        // The parent object has to have a MeshRenderer, or later accesses throw.
        parentMeshRenderer = transform.parent.gameObject.GetComponent<MeshRenderer>();
        // Because the stored value starts at 0, an offset of exactly 0 on the first frame is not
        // written.
        alpha_offset_old = 0.0f;
    }
	
	// Update is called once per frame
	void Update () {
        SetAlphaOffset(CaleAlphaOffset());
	}

    private float CaleAlphaOffset()
    {
        // Camera.main is read every frame, so a main camera must exist.
        float   cool = Camera.main.orthographicSize;
        // Example: a size of 60 returns the maximum of 2, and a size of 30 returns the minimum of
        // -1.
        if ( cool > m_transparent_start )
        {
            return m_max_alpha_offset;
        }
        else if ( cool < m_transparent_end )
        {
            return m_min_alpha_offset;
        }
        else
        {
            float   cool_diff = ( cool - m_transparent_end );
            // Divides by the range width. For example, a size of 45 gives 10/20 = 0.5,
            // so the offset is 0.5, and at 55 the offset is 2.
            return Mathf.Lerp( m_min_alpha_offset , m_max_alpha_offset , cool_diff / ( m_transparent_start - m_transparent_end ) );
        }
    }

    private void SetAlphaOffset ( float alpha_offset )
    {
        // Exact float comparison. While the camera size stays in a clamped range, the offset is
        // identical, so nothing is written.
        if ( alpha_offset_old != alpha_offset )
        {
            if ( renderer.material )
            {
                renderer.material.SetFloat ("_AlphaOffset", alpha_offset);
            }
            // Every material on the parent renderer gets the same offset.
            foreach (var material in parentMeshRenderer.materials)
            {
                material.SetFloat("_AlphaOffset", alpha_offset);
            }

            // Both renderers are switched off only when the offset is below -1. Otherwise both are
            // switched back on.
            if(alpha_offset < -1.0f)
            {
                this.meshRenderer.enabled = false;
                this.parentMeshRenderer.enabled = false;
            }
            else
            {
                this.meshRenderer.enabled = true;
                this.parentMeshRenderer.enabled = true;
            }

            // 古い値を保存しておく
            alpha_offset_old = alpha_offset;
        }
    }
}
