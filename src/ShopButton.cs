/*
 * Makes a button open the shop window outside the tutorial, then disables this component.
 */
using UnityEngine;
using System;

public class ShopButton : MonoBehaviour
{
	[SerializeField] private UIEventListener m_button;

	void Awake()
	{
		if ( m_button != null )
		{
			m_button.onClick = ( go ) =>
			{
				if (TutorialManager.IsTutorial)
				{
					return;
				}

				ShopWindow.Open( null, null );
			};
		}

		this.enabled = false;
	}
}
