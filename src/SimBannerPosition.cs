/*
 * Holds a set local position and a flag raised on every enable; SetPos moves the object there and
 * lowers the flag.
 */
using UnityEngine;

public class SimBannerPosition : MonoBehaviour
{
	[SerializeField]
	private Collider m_col = null;
	[SerializeField]
	private Vector3 m_pos = Vector3.zero;

	public bool reposition = false;

	private UIPlayerParameter ui_param;
	private BoxCollider m_limit_col;

	private void OnEnable()
	{
		reposition = true;
	}

	private void Update()
	{
	}

	private void SetPos()
	{
		transform.localPosition = m_pos;
		reposition = false;
	}
}
