using UnityEngine;

public class FlyObjectColliderIn : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// A hit counts only while the object is in play, its data allows wall collision, and it agrees
	/// it can collide now.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		FlyObject component = collision.gameObject.GetComponent<FlyObject>();
		if (component != null && component.m_flag == FLY_FLAG.PLAY && component.m_fly_data.no_kabe_coli == 0 && component.IsCollisionOK())
		{
			component.SetHitCount(true, false);
		}
	}
}
