/*
 * Fills one pickup hero cell from a gacha hero: it looks up base data, sizes the rarity sprite,
 * shows the hero's status at maximum rarity, and writes the active and passive skill texts, the
 * type icon and the character texture.
 */
using UnityEngine;

public class GachaItemPreviewCell : MonoBehaviour
{

	public UITexture charaTex;
	public HeroStatus heroStatus;
	public UISprite rarity;
	public UILabel name;

	public UISprite unit_type_icon;

	public UILabel active_skill;
	public UILabel passive_skill;


	public void SetItem(SvGachaHero item)
	{
        var base_data = BaseDataManager.GetBaseData();
		SvHeroData base_item = base_data.heroList[item.hero_id];

		if (rarity != null)
		{
			// The width is multiplied by rarity, so the prefab width must be one star's; for
			// example 20 × 5 gives 100.
			rarity.width *= item.rarity;
		}

		if (heroStatus != null)
		{
            // The status is shown fully raised: the maximum rarity's level cap, with max rarity
            // minus init_rarity as the step count.
            int max_rarity = (int)CharaRarity.MAX;
            SvHeroRarityData rarityData;
            rarityData = BaseDataManager.GetBaseData().heroRarityList[max_rarity];

		    heroStatus.SetHero(
		        base_item.id,
		        (int)CharaRarity.MAX,
				rarityData.levelcap,
                max_rarity - base_item.init_rarity,
                HeroUtil.IsAwoken(base_item.id),
                0,
                0);
		}


        string passive_skill_str = string.Empty;
        var skills = HeroUtil.GetHeroSkillList(item.hero_id, true);
        foreach (var skill in skills)
        {
            var skill_data = base_data.heroSkillList[skill.key.id];
            // Each active skill overwrites active_skill.text, so the last active in the list is
            // shown; passive names are joined with a line break after each.
            if(CharaSkillController.IsActiveSkill(skill.skill_type))
            {
                string as_str = "[ " + skill_data.name + " ]";
                ColorCode.ApplyColor_String(ref as_str, ColorType.SkillName);

                as_str += "\n";
                as_str += skill_data.explanation;

                ColorCode.ApplyColor_String(ref as_str, ColorType.JackBlack);
                active_skill.text = as_str;
            }
            else
            {
                //パッシブ
                passive_skill_str += skill_data.name;
                passive_skill_str += '\n';
            }
        }
		passive_skill.text = passive_skill_str;

        unit_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(item.hero_id, HeroUtil.IsAwoken(item.hero_id));

        string path = HeroUtil.GetTexturePath(base_item.id, CharacterData.CHARA_TEX_SIZE.M_SIZE);

		// Loaded synchronously; GachaItemPreviewList waits for the texture bundles before it calls
		// SetItem.
		charaTex.mainTexture = (Texture2D)ResourceLoader.Load(path);
	}
}
