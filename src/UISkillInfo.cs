/*
 * Shows a skill's name and explanation over a background and owns the cut-in. Init instantiates
 * the cut-in prefab, parents it under this transform, and initializes it, which leaves it hidden.
 * Exec ticks the cut-in only while it is active, and the cut-in methods just pass their calls on
 * to it.
 */
using UnityEngine;

public class UISkillInfo : BtlUIComponent
{
	[SerializeField]
	private UILabel m_skill_name_label;
	[SerializeField]
	private UILabel m_skill_explanation_label;
	[SerializeField]
	private GameObject m_cut_in_prefab;
	[SerializeField]
	private UISkillCutIn m_cut_in;
	[SerializeField]
	private GameObject m_skill_bg;

	public override void Init()
	{
		// Any m_cut_in assigned in the inspector is replaced by this fresh instance, so the cut-in
		// calls act on the spawned copy.
		GameObject cut_in = SceneManager.Instantiate(m_cut_in_prefab) as GameObject;
		m_cut_in = cut_in.GetComponent<UISkillCutIn>();
		m_cut_in.transform.parent = transform;
		m_cut_in.transform.localPosition = Vector3.zero;
		m_cut_in.transform.localScale = Vector3.one;
		m_cut_in.Init();
		// The background starts hidden and is only shown by SetSkillInfo.
		this.m_skill_bg.SetActive(false);
	}

	void OnDestroy()
	{
	}

	public override void Exec()
	{
		if (m_cut_in.gameObject.activeSelf == true)
		{
			m_cut_in.Exec();
		}
	}

	public void SetSkillInfo(string skill_name, string skill_explanation)
	{
		this.m_skill_bg.SetActive(true);
		this.m_skill_name_label.text = skill_name;
		this.m_skill_explanation_label.text = skill_explanation;
	}

	public void ResetSkillInfo()
	{
		this.m_skill_name_label.text = string.Empty;
		this.m_skill_explanation_label.text = string.Empty;
		// Clears both labels as well as hiding the background, so a later SetSkillInfo never
		// briefly shows stale text.
		this.m_skill_bg.SetActive(false);
	}

	public void SetSkillCutin(Texture2D chara_tex, string skill_name)
	{
		m_cut_in.SetSkillCutin(chara_tex, skill_name);
	}

	public void ResetSkillCutin()
	{
		m_cut_in.ResetSkillCutin();
	}
}
