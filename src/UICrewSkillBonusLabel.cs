/*
 * Builds a multi-line bonus summary for a hero or a crew member and writes it to one label. Each
 * public setter reads an entry from UserDataManager and collects line fragments from the HeroUtil,
 * CrewUtil and Localization helpers. It joins them through Indention or AddText, so a newline goes
 * only between non-empty lines. The joined string is then wrapped once in the normal color tag and
 * passed to SetText; SetHeroBonus and SetCrewBonus also reset the scroll view. When the id is not
 * in UserDataManager, the label gets only the opening and closing color tags.
 */
using UnityEngine;
using System.Collections.Generic;


public class UICrewSkillBonusLabel : MonoBehaviour
{
	//--------------------------------------------------------------------
	//メンバ変数.
	//--------------------------------------------------------------------
	[SerializeField]	UILabel		m_label		= null;	/**<ラベル */
	[SerializeField]	UIScrollView m_scroll	= null; /**<スクロールビュー */

	/// <summary>
	/// NGUI color tag that opens every text this component sets; ColorChangeNormal pairs it with
	/// the closing "[-]" tag.
	/// </summary>
	string NORMAL_COLOR_CODE = "[282828]";
	//====================================================================
	//メソッド.
	//====================================================================

	/**
	 * 戦艦ステータス
	 * @param user_hero_id　ステータス戦艦ID
	 */
	public void SetHeroBonus(long user_hero_id){
		// Lines go in a fixed order: HP, attack, cannon skill, cannon interval, then one line per
		// crew bonus entry. With HP bonus 0 and attack 5, temp is still empty when Indention runs,
		// so the attack text becomes the first line with no leading newline.
		string temp = string.Empty;
		if(UserDataManager.Heroes.ContainsKey(user_hero_id)){
			string hpText = HpText(user_hero_id);
			temp += hpText;


			string atkText = AtkText(user_hero_id);
			if(atkText != string.Empty){
				Indention(ref temp);
				temp += atkText;
			}

			string cannonSkillText = CannonSkillText(user_hero_id);
			if(cannonSkillText != string.Empty){
				Indention(ref temp);
				temp += cannonSkillText;
			}

			string cannonIntervalText = CannonIntervalText(user_hero_id);
			if(cannonIntervalText != string.Empty){
				Indention(ref temp);
				temp += cannonIntervalText;
			}
			Dictionary<int, int> bonusDictinary = HeroUtil.GetCrewBonusDictinary(user_hero_id);
			// Bonus lines follow the dictionary's enumeration order, and an entry whose string
			// comes back empty is dropped before ColloringSkillName is called.
			foreach(int skillType in bonusDictinary.Keys){
				string bonusText = HeroUtil.GetCrewBonusStr(skillType, bonusDictinary[skillType]);
				if(bonusText != string.Empty){
					CrewUtil.ColloringSkillName(ref bonusText);
					Indention(ref temp);
					temp += bonusText;
				}
			}
		}
		ColorChangeNormal(ref temp);
		SetText(temp);
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// All four stat helpers follow this pattern: read the localized format, fill its first
	/// placeholder with the HeroUtil bonus, and return "" when the bonus is zero or negative. For
	/// example, bonus 12 formats CREW_SET_HERO_HP with 12, while bonus 0 yields "".
	/// </summary>
	string HpText(long user_hero_id){
		string temp = Localization.Get("CREW_SET_HERO_HP");
		int plus = HeroUtil.GetCrewBonusHP(user_hero_id);
		if(plus > 0){
			return string.Format(temp, plus);
		}else{
			return string.Empty;
		}
	}

	string AtkText(long user_hero_id){
		string temp = Localization.Get("CREW_SET_HERO_ATK");
		int plus = HeroUtil.GetCrewBonusATK(user_hero_id);
		if(plus > 0){
			return string.Format(temp, plus);
		}else{
			return string.Empty;
		}
	}

	string CannonSkillText(long user_hero_id){
		string temp = Localization.Get("CREW_SET_HERO_CANNON_SKILL");
		int plus = HeroUtil.GetCrewBonusCannonSkill(user_hero_id);
		if(plus > 0){
			return string.Format(temp, plus);
		}else{
			return string.Empty;
		}
	}

	string CannonIntervalText(long user_hero_id){
		string temp = Localization.Get("CREW_SET_HERO_CANNON_INTERVAL");
		int plus = HeroUtil.GetCrewBonusCannonInterval(user_hero_id);
		if(plus > 0){
			return string.Format(temp, plus);
		}else{
			return string.Empty;
		}
	}

	/**
	 * 自分のユーザークルーデータ取得する
	 */
	public void SetCrewBonus(long user_crew_id){
		string temp = string.Empty;
		if(UserDataManager.Crews.ContainsKey(user_crew_id)){
			SvUserCrewData userData = UserDataManager.Crews[user_crew_id];
			// Stat lines appear only for positive values and skill lines only for non-zero ids.
			// The HP line needs no Indention call because it can only be the first line.
			if(userData.hp > 0){
				string hpTemp = CrewUtil.GetHpPlusString(userData.hp);
				temp += hpTemp;
			}
			if(userData.atk > 0){
				string atkTemp = CrewUtil.GetAtkPlusString(userData.atk);
				Indention(ref temp);
				temp += atkTemp;
			}
			if(userData.cannon_skill > 0){
				string cannonSkillTemp = CrewUtil.GetCannonSkillPlusString(userData.cannon_skill);
				Indention(ref temp);
				temp += cannonSkillTemp;
			}
			if(userData.cannon_interval > 0){
				string cannonIntervalTemp = CrewUtil.GetCannonIntervalPlusString(userData.cannon_interval);
				Indention(ref temp);
				temp += cannonIntervalTemp;
			}
			if(userData.skill1_id != 0){
				string skill1IdTemp = CrewUtil.GetCrewSkillName(userData.skill1_id, true);
				Indention(ref temp);
				temp += skill1IdTemp;
			}
			if(userData.skill2_id != 0){
				string skill2IdTemp = CrewUtil.GetCrewSkillName(userData.skill2_id, true);
				Indention(ref temp);
				temp += skill2IdTemp;
			}
			if(userData.skill3_id != 0){
				string skill3IdTemp = CrewUtil.GetCrewSkillName(userData.skill3_id, true);
				Indention(ref temp);
				temp += skill3IdTemp;
			}
		}
		ColorChangeNormal(ref temp);
		SetText(temp);
		m_scroll.ResetPosition();
	}
	/**
	 * @brief ++したときの内容
	 */
	public void SetCrewBonusNextPlus(long user_crew_od){
		string temp = string.Empty;
		if(UserDataManager.Crews.ContainsKey(user_crew_od)){
			SvUserCrewData userData = UserDataManager.Crews[user_crew_od];

			// Each stat line shows the current value plus, when the next level raises it, an
			// up-value suffix. With hp 10 and GetHpPlus at level+1 returning 12, hpPlus is 2 and
			// the line ends with CREW_SET_UP_VALUE formatted with 2. With a next value of 10 only
			// the current value is shown, and with both 0 the line is omitted.
			int hpPlus = CrewUtil.GetHpPlus(userData, userData.level + 1) - userData.hp;
			if(hpPlus > 0 || userData.hp > 0){
				string hpTemp = CrewUtil.GetHpPlusString(userData.hp);
				if(hpPlus > 0 ){
					string upHpTemp = Localization.Get("CREW_SET_UP_VALUE");
					hpTemp += string.Format(upHpTemp, hpPlus);
				}
				AddText(ref temp, hpTemp);
			}
			int atkPlus = CrewUtil.GetAtkPlus(userData, userData.level + 1) - userData.atk;
			if(atkPlus > 0 || userData.atk > 0){
				string atkTemp = CrewUtil.GetAtkPlusString(userData.atk);
				if(atkPlus > 0 ){
					string upAtkTemp = Localization.Get("CREW_SET_UP_VALUE");
					atkTemp += string.Format(upAtkTemp, atkPlus);
				}
				AddText(ref temp, atkTemp);
			}
			int cannonSkillPlus = CrewUtil.GetCannonSkillPlus(userData, userData.level + 1) - userData.cannon_skill;
			if(cannonSkillPlus > 0 || userData.cannon_skill > 0){
				string cannonSkillTemp = CrewUtil.GetCannonSkillPlusString(userData.cannon_skill);
				if(cannonSkillPlus > 0 ){
					string upCannonSkillTemp = Localization.Get("CREW_SET_UP_VALUE");
					cannonSkillTemp += string.Format(upCannonSkillTemp, cannonSkillPlus);
				}
				AddText(ref temp, cannonSkillTemp);
			}
			int cannonIntervalPlus = CrewUtil.GetCannonIntervalPlus(userData, userData.level + 1) - userData.cannon_interval;
			if(cannonIntervalPlus > 0 || userData.cannon_interval > 0 ){
				string cannonIntervalTemp = CrewUtil.GetCannonIntervalPlusString(userData.cannon_interval);
				if(cannonIntervalPlus > 0 ){
					string upCannonIntervalTemp = Localization.Get("CREW_SET_UP_VALUE");
					cannonIntervalTemp += string.Format(upCannonIntervalTemp, cannonIntervalPlus);
				}
				AddText(ref temp, cannonIntervalTemp);
			}
			if(userData.skill1_id != 0){
				string skill1IdTemp = CrewUtil.GetCrewSkillName(userData.skill1_id, true);
				AddText(ref temp, skill1IdTemp);
			}
			if(userData.skill2_id != 0){
				string skill2IdTemp = CrewUtil.GetCrewSkillName(userData.skill2_id, true);
				AddText(ref temp, skill2IdTemp);
			}
			if(userData.skill3_id != 0){
				string skill3IdTemp = CrewUtil.GetCrewSkillName(userData.skill3_id, true);
				AddText(ref temp, skill3IdTemp);
			}
		}
		ColorChangeNormal(ref temp);
		SetText(temp);
	}

	/// <summary>
	/// Appends one line, putting the separating newline first only when text already has content.
	/// </summary>
	void AddText(ref string text, string add){
		Indention(ref text);
		text += add;
	}

	void Indention(ref string text){
		if(text != string.Empty){
			text += "\n";
		}
	}
	/// <summary>
	/// Must run after all lines are joined, since the tag pair wraps the whole block once.
	/// </summary>
	void ColorChangeNormal(ref string text){	
		text = NORMAL_COLOR_CODE + text + "[-]" ;
	}
	public void SetText(string text){
		m_label.text = text;
	}
}
