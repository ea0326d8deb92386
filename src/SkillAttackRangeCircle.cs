/*
 * Shows a circular attack-range marker scaled to a given radius, with an optional turn indicator
 * child that is created on first use and laid out from the same radius.
 */
using UnityEngine;

public class SkillAttackRangeCircle : MonoBehaviour 
{
	public GameObject m_obj;
	public GameObject m_obj_root;
	public GameObject m_turn_prefab;
	public SkillAttackRangeTurn m_turn_obj;

	private Vector3 m_rot;

	public void Show( Vector3 pos, float rot_y , float outer_range, bool turn)
	{
		if(m_obj!=null)
		{
			Hide();

			m_rot.y = rot_y;
			m_obj.transform.position = pos;
			// Scale is the diameter, e.g. outer_range 3 gives 6, and that same value goes to the
			// material's _LineScale.
			m_obj_root.transform.localScale = Vector3.one * outer_range * 2.0f;

			renderer.material.SetFloat("_LineScale", m_obj_root.transform.localScale.x);


			m_obj.SetActive(true);

			if(m_turn_obj==null)
			{
				GameObject obj = SceneManager.Instantiate(m_turn_prefab) as GameObject;
				m_turn_obj = obj.GetComponent<SkillAttackRangeTurn>();
				obj.transform.parent = m_obj.transform;
			}
			if(m_turn_obj!=null)
			{
				m_turn_obj.gameObject.SetActive(turn);
				m_turn_obj.gameObject.transform.localPosition = Vector3.zero;
				// Only the y angle of m_rot is ever set, so the turn indicator is yawed by rot_y
				// alone.
				m_turn_obj.gameObject.transform.localRotation = Quaternion.Euler(m_rot);
				m_turn_obj.SetAngle(outer_range);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_turn_obj.gameObject.animation);
			}
		}
	}

	public void Hide()
	{
		if(m_obj!=null)
		{
			m_obj.SetActive(false);
		}
	}

}
