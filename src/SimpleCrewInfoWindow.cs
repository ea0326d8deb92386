/*
 * Fills a dialog with one crew member's name, icon and stat bonuses. Awake creates the icon under
 * its node. SetCrew builds a text of positive stats inside a color tag, followed by the skill
 * names, each on its own line. Create loads the dialog, optionally opens it, and then fills it
 * when data is given.
 */
using UnityEngine;

public class SimpleCrewInfoWindow : DataContainerWindowBase
{
	#region SerializeField

	[SerializeField] private Transform	m_icon_node;
	[SerializeField] private UILabel	m_crew_name;
	[SerializeField] private UILabel	m_text_param;

	#endregion

	private CrewIcon m_icon;

    private string NORMAL_COLOR_CODE = "[282828]";

	#region MonoBehaviour methods

	protected override void Awake()
	{
		// Outside play mode nothing is set up, so the icon is not created.
		if (!Application.isPlaying)
		{
			return;
		}

		base.Awake();

		// アイコン取得
		m_icon = CrewIcon.Create();
		m_icon.transform.parent = m_icon_node;
		m_icon.transform.localPosition = Vector3.zero;
		m_icon.transform.localScale = Vector3.one;
		
		// デフォルトで開かないけど問答無用で作成されるので常時閉じられていることを保証するため
		m_open_default = false;
	}

	#endregion

	#region Public methods

	public void SetCrew(SvUserCrewData data)
	{
		// 名前
		m_crew_name.text = data.name;
		
		// アイコン
		m_icon.SetCrew(data, false);
		
		// パラメーター
		string params_str = string.Empty;
		// Only stats above zero get a line. For example, hp 5 with atk 0 yields only the hp line.
		if(0 < data.hp)
		{
			params_str += CrewUtil.GetHpPlusString(data.hp);
			params_str += System.Environment.NewLine;
		}

		if(0 < data.atk)
		{
			params_str += CrewUtil.GetAtkPlusString(data.atk);
			params_str += System.Environment.NewLine;
		}

		if(0 < data.cannon_skill)
		{
			params_str += CrewUtil.GetCannonSkillPlusString(data.cannon_skill);
			params_str += System.Environment.NewLine;
		}

		if(0 < data.cannon_interval)
		{
			params_str += CrewUtil.GetCannonIntervalPlusString(data.cannon_interval);
			params_str += System.Environment.NewLine;
		}

		// 末尾の不要な改行を取り除く
		params_str = params_str.TrimEnd('\n');

		// 黒で指定
		params_str = NORMAL_COLOR_CODE + params_str + "[-]";
		
		// スキル系
		string skill_str = string.Empty;

		
		// Each skill name is preceded by a line break, so the first skill starts on a new line
		// below the stats. An id of 0 means no skill.
		if(data.skill1_id != 0)
		{
			skill_str += System.Environment.NewLine;
			skill_str += CrewUtil.GetCrewSkillName(data.skill1_id, false);
		}

		if(data.skill2_id != 0)
		{
			skill_str += System.Environment.NewLine;
			skill_str += CrewUtil.GetCrewSkillName(data.skill2_id, false);
		}

		if(data.skill3_id != 0)
		{
			skill_str += System.Environment.NewLine;
			skill_str += CrewUtil.GetCrewSkillName(data.skill3_id, false);
		}

		// 色を指定する
		if(!string.IsNullOrEmpty(skill_str))
		{
			CrewUtil.ColloringSkillName(ref skill_str);
		}

		// The skill names come after the closing "[-]" tag, so they sit outside the stat color.
		m_text_param.text = params_str + skill_str;
	}

	#endregion

	#region Static methods

	public static SimpleCrewInfoWindow Create(SvUserCrewData data = null, bool open_default = false)
	{
		SimpleCrewInfoWindow window = Create<SimpleCrewInfoWindow>(
			"Assets/Resources/Prefabs/Interfaces/Common/simple_crew_info.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center
		);

		// When both are requested, Open runs before SetCrew.
		if(open_default)
		{
			window.Open();
		}

		if(data != null)
		{
			window.SetCrew(data);
		}

		return window;
	}

	#endregion
}
