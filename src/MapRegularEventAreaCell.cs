/*
 * Holds the widgets of a regular event area cell. SetBG picks one of two background sprite names,
 * so index must be 0 or 1.
 */
using UnityEngine;

public class MapRegularEventAreaCell : MonoBehaviour
{
	public UILabel m_title;
	public GameObject m_badge;

	public UISprite m_area_bg;
	public UIButtonLock_Tutorial m_tutorial_lock;

	public void SetBG(int index)
	{
		string[] text = new string[]{
			"event_bg_01",
			"event_bg_02"
		};
		m_area_bg.spriteName = text[index];
	}

}
