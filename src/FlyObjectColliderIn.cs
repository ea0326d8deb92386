/*
 * Registers a hit on any colliding FlyObject that is in the PLAY state, has no_kabe_coli equal to
 * 0 and passes IsCollisionOK.
 */
using UnityEngine;

public class FlyObjectColliderIn : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		FlyObject flyObject = collision.gameObject.GetComponent<FlyObject>();
		if (flyObject != null && flyObject.m_flag == FLY_FLAG.PLAY && flyObject.m_fly_data.no_kabe_coli == 0 && flyObject.IsCollisionOK())
		{
			flyObject.SetHitCount(true, false);
		}
	}
}
