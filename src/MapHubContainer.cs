/*
 * Component on each hub prefab that holds the sprites, labels, animations and buttons MapHub
 * drives; on the 2D icon it also keeps the icon over its 3D map point.
 */
using UnityEngine;

public class MapHubContainer : MonoBehaviour
{
	public int m_index = 0;
	public UIButton m_icon_button;
	public GameObject m_icon_button_object;
	public UILabel m_icon_label;
	public UISprite m_map_point;
	public UISprite m_map_point_eff;
	public Animation m_map_point_animation;
	public GameObject m_badge_base;
	public UILabel m_badge_text;
	public GameObject m_map_treasure;
	public Animation m_map_treasure_animation;
	public UIButton m_map_tresure_button;
	public GameObject m_map_treasure_enable;
	public GameObject m_map_treasure_disable;
	public GameObject m_map_tresure_arrow;
	public GameObject m_icon_next;

	public Transform m_trans_3d;
	public Transform m_trans_2d;
	public bool m_invisible = false;

	/// <summary>
	/// Projects the 3D point to screen pixels and shows the icon only within 64 pixels beyond each
	/// edge: on a 1920-wide screen x=1984 still shows and x=1990 hides. Does nothing once
	/// m_invisible is set.
	/// </summary>
	public void UpdatePosition()
	{
		if( m_trans_2d != null && !m_invisible )
		{
			Vector3 v = SingletonBase<MapMain>.Instance.m_map_camera.m_camera.WorldToScreenPoint( m_trans_3d.position );
			const int SCREEN_MARGIN = 64;
			if( v.x >= -SCREEN_MARGIN && v.y >= -SCREEN_MARGIN && v.x <= Screen.width + SCREEN_MARGIN && v.y <= Screen.height + SCREEN_MARGIN )
			{
				if( !gameObject.activeSelf )
				{
					gameObject.SetActive(true);
				}
				m_trans_2d.position = UIManager.MainCamera.ScreenToWorldPoint( v );
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
