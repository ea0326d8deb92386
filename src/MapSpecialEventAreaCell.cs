/*
 * Holds the widgets of a special event area cell. SetBG loads the PNG with the given name from the
 * EventBg download texture folder.
 */
using UnityEngine;

public class MapSpecialEventAreaCell : MonoBehaviour
{
	public UILabel m_title;
    public UILabel m_time_limit;
    public AsyncTexture m_texture;
	public GameObject m_badge;

	public void SetBG(string filename)
	{
		m_texture.SetTexture("Assets/Download/Textures/EventBg/"+ filename + ".png");
	}
}
