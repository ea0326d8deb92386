/*
 * Shows a straight attack-range arrow whose length is clamped to a minimum, plus a turn effect
 * created once beside it, and lets a drag re-aim both around the y axis while keeping their x
 * tilt.
 */
using UnityEngine;

public class SkillAttackRangeStraight : MonoBehaviour 
{ 
	public const float CRAD_SCALE_Z = 100.0f;
	public const float MIN_SCALE_Z = 20.0f;
	
	public GameObject m_arrow_obj;
	
	// エフェクト系.
	public GameObject m_turn_prefab = null;
	private GameObject m_turn_obj = null;

	// メンバ変数.
	private Vector3 m_rot;

	// 射線の表示.
	public void Show( Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn )
	{ 
		// Length never goes below MIN_SCALE_Z: 8 becomes 20, 50 stays 50.
		scale_z = BtlFunc.Maxf( scale_z, MIN_SCALE_Z );
		m_rot.x = rot_x;
		m_rot.y = rot_y;
		m_arrow_obj.SetActive( true );
		m_arrow_obj.transform.position = pos;
		m_arrow_obj.transform.localRotation = Quaternion.Euler(m_rot);
		m_arrow_obj.transform.localScale = new Vector3(30.0f, 30.0f, scale_z);
		// The material gets the length over the fixed width of 30, e.g. 60 gives 2.
		renderer.material.SetFloat( "_LineScaleZ", scale_z / 30.0f );

		// ターンエフェクト.
		if( m_turn_obj == null ){
			m_turn_obj = SceneManager.Instantiate( m_turn_prefab ) as GameObject;
			m_turn_obj.transform.parent = m_arrow_obj.transform.parent.transform;
		}
		if( m_turn_obj != null ){
			m_turn_obj.SetActive( turn );
			m_turn_obj.transform.localPosition = pos;
			m_turn_obj.transform.localRotation = Quaternion.Euler( m_rot );
			BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation( m_turn_obj.animation );
		}
	}

	// 射線の非表示.
	public void Hide()
	{
		m_arrow_obj.SetActive(false);
	}

	// 方向転換を計算.
	public void SetDrag( Vector3 touch_pos )
	{
		float rot_y = BtlFunc.CalcTargetDeg( m_arrow_obj.transform.position, touch_pos );
		m_rot.y = rot_y;
		m_arrow_obj.transform.localRotation = Quaternion.Euler(m_rot);
		// m_turn_obj is created in Show, so SetDrag needs a prior Show.
		m_turn_obj.transform.localRotation = Quaternion.Euler(m_rot);
	}

}
