/*
 * A base for info frames opened from an icon: subclasses open and close the frame, and SetPosition
 * places it on the icon and pushes it back onto the screen.
 */
using UnityEngine;

public abstract class TouchInfoFrameBase : MonoBehaviour
{
	#region Public

	public UISprite m_bg;

	public abstract void Open(IconBase target_icon);

	public abstract void Close();

	#endregion

	#region Protected Method

	protected void SetPosition(GameObject icon)
	{
		Transform myTransform = transform;
		myTransform.position = icon.transform.position;
		myTransform.localScale = Vector3.one;
	
		// Checks the background corner at index 1. If it is left of the screen, the frame shifts
		// right by its width; if it is above the screen, the frame shifts down by its height.
		Vector3 bottomRight_sp = UIManager.MainCamera.WorldToScreenPoint(m_bg.worldCorners[1]) ;
		if(bottomRight_sp.x < 0 )
		{
			myTransform.localPosition += new Vector3( m_bg.width, 0, 0);
		}

		if (Screen.height < bottomRight_sp.y)
		{
			myTransform.localPosition += new Vector3(0, -m_bg.height, 0);
		}
	}

	#endregion

}
