/*
 * Plays a skill cut-in. Init caches the tweeners under the animation object and hides it.
 * SetSkillCutin shows it with the character texture and skill name and restarts the animation and
 * tweens from the beginning. ResetSkillCutin hides it and clears the label and texture.
 */
using UnityEngine;

public class UISkillCutIn : MonoBehaviour
{
	[SerializeField]
	private UILabel m_skill_name_label;
	[SerializeField]
	private UITexture m_skill_chara_tex;
	public Animation m_cut_in_anim;

	private UITweener[] m_tweeners;

	public void Init()
	{
		m_tweeners = m_cut_in_anim.gameObject.GetComponentsInChildren<UITweener>();
		m_cut_in_anim.gameObject.SetActive(false);
	}

	public void Exec()
	{
	}

	void OnDestroy()
	{
	}

	public void SetSkillCutin(Texture2D chara_tex, string skill_name)
	{
		m_cut_in_anim.gameObject.SetActive(true);
		m_cut_in_anim.Play();
		m_skill_name_label.text = skill_name;
		m_skill_chara_tex.mainTexture = chara_tex;
		// Rewinds every animation state to zero, so a cut-in triggered while one is still playing
		// starts over.
		foreach (AnimationState n in m_cut_in_anim)
		{
			n.time = 0f;
		}
		foreach (UITweener tw in m_tweeners)
		{
			tw.ResetToBeginning();
			tw.PlayForward();
		}
	}

	public void ResetSkillCutin()
	{
		m_cut_in_anim.gameObject.SetActive(false);
		m_skill_name_label.text = string.Empty;
		m_skill_chara_tex.mainTexture = null;
	}
}
