/*
 * Fills the info frame for a held crew icon. Create builds it hidden on the dialog panel. Open
 * writes the crew member's name and four bonus lines, then passes the icon's object to
 * SetPosition.
 */
using UnityEngine;

/// <summary>
/// Frame shown while a crew icon is held: the crew member's name and bonuses (crew_info_frame).
/// </summary>
public class UIResultGetCrewWindow : TouchInfoFrameBase
{
	public UILabel m_title;
	public UILabel m_text;

	public static UIResultGetCrewWindow Create()
	{
		GameObject obj = UIManager.Create(CUIPrefabName.CREW_INFO_FRAME, PANEL_TYPE.UI_DIALOG);
		obj.SetActive(false);
		return obj.GetComponent<UIResultGetCrewWindow>();
	}

	public override void Open(IconBase target_icon)
	{
		CrewIcon icon = target_icon as CrewIcon;
		// A non-crew icon, or a crew icon without user data, empties both labels instead of
		// leaving the previous crew member's text.
		SvUserCrewData data = (icon != null) ? icon.UserData : null;
		if (data != null)
		{
			m_title.text = data.name;
			m_text.text = CrewUtil.GetHpPlusString(data.hp) + "\n" + CrewUtil.GetAtkPlusString(data.atk) + "\n"
				+ CrewUtil.GetCannonSkillPlusString(data.cannon_skill) + "\n" + CrewUtil.GetCannonIntervalPlusString(data.cannon_interval);
		}
		else
		{
			m_title.text = string.Empty;
			m_text.text = string.Empty;
		}
		SetPosition(target_icon.gameObject);
	}

	public override void Close()
	{
	}
}
