/*
 * Shows a small skill detail panel beside a tapped skill cell, with the skill name, tagged caption
 * and wait line, and moves it off screen to hide it.
 */
using UnityEngine;

public class HeroInfoSkillMiniWindow: MonoBehaviour
{
	#region UI

	[SerializeField] UILabel	m_name;
	[SerializeField] UILabel	m_interval;
	[SerializeField] UICustomLabel	m_caption;
	[SerializeField] UISprite	m_bg;

	#endregion

	/// スキルセルから位置を決定する
	public void Open(HeroInfoSkillCell cell)
	{
		transform.position	= cell.transform.position;
		// The panel first snaps to the cell, then moves left by half the cell width plus half the
		// panel width and up by half the panel height, so it sits beside the cell.
		transform.localPosition	+= (Vector3.left * cell.Width / 2) + (Vector3.left * m_bg.width / 2) + (Vector3.up * m_bg.height / 2);

		SvHeroSkillData	skill	= BaseDataManager.GetBaseData().heroSkillList[cell.Data.key.id];
		m_name.text	= skill.name;
		m_caption.SetTagText(cell.GetSkillCaption);
		SetInterval(cell.Data.first_wait_time);
	}

	/// 初期位置に移動する
	public void Close()
	{
		Init();
	}

	/// 初期位置に移動する
	public void Init()
	{
		transform.localPosition	= Vector3.up * 1000;
	}

	void SetInterval(float time)
	{
		string	fmt	= Localization.Get("HERO_INFO_SKILL_INTERVAL");
		string	now	= string.Empty;
		if (time > 0)
		{
			string	time_format	= Localization.Get("HERO_INFO_INTERVAL_TIME");
			// The cast drops the fraction, so a time of 2.7 is shown as 2.
			now	= string.Format(time_format, (int)time);
		}
		else
		{
			// A zero or negative wait shows the HERO_INFO_USUALLY text instead of a number.
			now	= Localization.Get("HERO_INFO_USUALLY");
		}

		m_interval.text	=string.Format(fmt, now);
	}
}
