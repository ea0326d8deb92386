/*
 * Each LateUpdate, after the camera has moved, sets the object's rotation to the main camera's
 * rotation turned 180 degrees about Y.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour
{
	private Quaternion m_qRot;

	void Start ()
	{
		m_qRot	=	Quaternion.Euler(new Vector3( 0.0f, 180.0f, 0.0f ));
	}

	void LateUpdate()
	{
		Camera cam = Camera.main;
		if (cam != null)
		{
			transform.rotation	= cam.transform.rotation * m_qRot;
		}
	}
}
