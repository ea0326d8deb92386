/*
 * One row of the area selection list: title and production labels, a completion icon, a badge and
 * an indexed background sprite.
 */
using UnityEngine;

public class MapAreaJumpCell : MonoBehaviour
{
	public UILabel m_title = null;
	public UICustomLabel m_product_gold = null;
	public UICustomLabel m_product_food = null;

	public UISprite	m_complete_icon = null;
	public GameObject m_badge = null;

	public UISprite m_area_bg = null;
	/// <summary>
	/// Indexes 0 to 6 choose a sprite; a larger index leaves the current sprite unchanged.
	/// </summary>
	public void SetBG(int bg_index)
	{
		string[] bg_sprite = {
			"area_bg_01","area_bg_02","area_bg_03","area_bg_04","area_bg_05","area_bg_06","area_bg_07",
		};
		if( bg_index < bg_sprite.Length)
		{
			m_area_bg.spriteName = bg_sprite[bg_index];
		}
	}

}
