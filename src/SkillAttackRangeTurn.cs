/*
 * Lays out a turn indicator: the root sits 20 units back on z, and the left and right parts sit at
 * minus and plus rot on x, e.g. 5 gives -5 and 5.
 */
using UnityEngine;

public class SkillAttackRangeTurn : MonoBehaviour 
{
	public GameObject m_root;
	public GameObject m_left;
	public GameObject m_right;

	public void SetAngle( float rot ){

		Vector3 vec = Vector3.zero;
		
		vec.z = -20.0f;
		m_root.transform.localPosition = vec;

		float coef = 1.0f;
		vec = Vector3.zero;
		vec.x = -rot * coef;
		m_left.transform.localPosition = vec;
		vec = Vector3.zero;
		vec.x = rot * coef;
		m_right.transform.localPosition = vec;
	}
}
