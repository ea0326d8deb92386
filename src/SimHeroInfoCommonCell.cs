/*
 * Fills one row of a hero's skill list with a coloured title, a caption and a background frame.
 * Names and explanations come from the base data's heroSkillList, while the skill type that picks
 * the frame comes from the ClHeroSkillData table. The three public setters differ only in the
 * frame rule and, for awakening skills, in showing an unlock-level message in place of the
 * explanation.
 */
using UnityEngine;

/// <summary>
/// スキル表示の行単位のスクリプト(ヒーロー：情報画面で使用されている).
/// </summary>
public class SimHeroInfoCommonCell : MonoBehaviour 
{
	private const string PASSIVE_BG_NAME = "common_frame_17";
	private const string ACTIVE_BG_NAME  = "common_frame_39";
	private const string TOKUSEI_BG_NAME = "common_frame_55";

	[SerializeField]
	private UILabel	 m_title = null;
	
	[SerializeField]
	private UILabel	 m_caption = null;

	[SerializeField]
	private UISprite m_bg = null;
	
	/// <summary>
	/// スキル情報設定(通常)
	/// </summary>
	public void SetSkillInfo(SkillOneData skill_one_data)
	{
		int skill_id = skill_one_data.skill_id;
		ClHeroSkillData hero_skill_data  = DataTableManager.GetData<ClHeroSkillData>(skill_id); 
		
		SetTitle(skill_id, ColorType.JackBlack);
		SetCaption(skill_id, ColorType.JackBlack);
		SetBg(hero_skill_data.skill_type, false);
	}
	
	/// <summary>
	/// スキル情報設定(特性)
	/// </summary>
	public void SetSkillInfoAsTokusei(SkillOneData skill_one_data)
	{
		int skill_id = skill_one_data.skill_id;
		ClHeroSkillData hero_skill_data  = DataTableManager.GetData<ClHeroSkillData>(skill_id); 
		
		SetTitle(skill_id, ColorType.JackBlack);
		SetCaption(skill_id, ColorType.JackBlack);
		SetBg(hero_skill_data.skill_type, true);
	}
	
	/// <summary>
	/// スキル情報設定(覚醒スキル)
	/// </summary>
	public void SetSkillInfoAsAwakeningSkill(SkillOneData skill_one_data, bool is_awoken)
	{
		ClHeroSkillData hero_skill_data  = DataTableManager.GetData<ClHeroSkillData>(skill_one_data.skill_id);
		// The id used for the text lookups is the table row's key.id, not the id that was passed
		// in.
		int skill_id = hero_skill_data.key.id;
		
		if (is_awoken) {
			SetTitle(skill_id, ColorType.JackBlack);
			SetCaption(skill_id, ColorType.JackBlack);
		}
		else {
			SetTitle(skill_id, ColorType.LessResource);
			
			// The skill's level is inserted into the localized template's first placeholder, and
			// the caption takes the same LessResource colour as the title.
			string description = Localization.Get("HERO_INFO_SKILL_OPEN_LEVEL");
			description = string.Format(description, skill_one_data.level);
			m_caption.text = ColorCode.GetTextColorCode(description, ColorType.LessResource);
		}
		
		SetBg(hero_skill_data.skill_type, false);
	}
	
	private void SetBg(BTL_SKILL_TYPE skill_type, bool is_tokusei)
	{
		// The tokusei flag overrides the type; ACTIVE and ACTIVE_SELF share one frame, and any
		// other type leaves the previous sprite, which a reused cell keeps.
		if (is_tokusei) {
			m_bg.spriteName = TOKUSEI_BG_NAME;
		} 
		else if (skill_type == BTL_SKILL_TYPE.PASSIVE) {
			m_bg.spriteName = PASSIVE_BG_NAME;
		} 
		else if (skill_type == BTL_SKILL_TYPE.ACTIVE) {
			m_bg.spriteName = ACTIVE_BG_NAME;
		}
		else if (skill_type == BTL_SKILL_TYPE.ACTIVE_SELF) {
			m_bg.spriteName = ACTIVE_BG_NAME;
		}

	}

	//タイトル.
	private void SetTitle(int skill_id, ColorType color_type)
	{
		// heroSkillList is indexed by skill id, so the id must be present in it.
		SvHeroSkillData base_skill_data = BaseDataManager.GetBaseData().heroSkillList[skill_id];
		m_title.text = ColorCode.GetTextColorCode(base_skill_data.name, color_type);
	}

	//キャプション.
	private void SetCaption(int skill_id, ColorType color_type)
	{
		SvHeroSkillData base_skill_data = BaseDataManager.GetBaseData().heroSkillList[skill_id];
		m_caption.text = ColorCode.GetTextColorCode(base_skill_data.explanation, color_type); 
	}
}
