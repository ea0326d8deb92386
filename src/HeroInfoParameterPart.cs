/*
 * Fills the stats side of the hero screen: level text, type icon, 3D model preview, name and the
 * HeroParameter block. It also holds the sell and picture-book buttons that HeroInfoContent reads.
 * One Setup takes an owned hero record and the other takes a master hero id with an explicit
 * level, rarity and cannon values. A click on the character-texture button is forwarded to
 * CharaTexButtonDelegate, which HeroInfoContent points at the main part's tween.
 */
using System;
using UnityEngine;

public class HeroInfoParameterPart : MonoBehaviour {
    [SerializeField]
    private UILabel m_hero_level;
    [SerializeField]
    private UISprite m_hero_type_icon;
    [SerializeField]
    private HeroParameter m_hero_param;
    [SerializeField]
    private CharacterModelPreviewTexture m_model_tex;
	[SerializeField]
	private UILabel m_hero_name;
	[SerializeField]
	private HeroSellButton m_sell_button;
	[SerializeField]
	private HeroPictureBookButton m_picture_button;

	public UIEventListener m_chara_tex_button;
	public System.Action CharaTexButtonDelegate;

	public HeroSellButton SellButton
	{
		get { return m_sell_button; }
	}

	public HeroPictureBookButton PictureBookButton
	{
		get { return m_picture_button; }
	}

	/// <summary>
	/// HeroInfoContent.Reset checks this and ignores a new hero while the preview is fading.
	/// </summary>
	public bool IsPreviewFading { get { return m_model_tex.IsFading; } }

	private void Awake() {
		m_chara_tex_button.onClick = OnClickCharaTexButton;

		if(m_hero_level != null) {
			m_hero_level.text = "";
		}
		if(m_hero_name != null) {
			m_hero_name.text = "";
		}
	}

	public void Setup(SvUserHeroData user_hero_data, bool start_voice = true) {

		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[user_hero_data.rarity];

        SetHeroLevel(user_hero_data.level, rarity_data.levelcap);
        // Only awakening_type 2 shows the awakened type icon.
        SetTypeIcon(user_hero_data.hero_id, user_hero_data.awakening_type == 2);
		SetModel(user_hero_data, start_voice);
        
        SetHeroName(user_hero_data.hero_id);

		m_hero_param.Setup(user_hero_data);
    }

	public void Setup(int hero_id, bool is_awaken, int level = 1, int rarity = -1, int cannon_skill = -1, int cannon_interval = -1, SvUserCrewData[] crews = null, bool start_voice = true)
	{
		if(rarity < 0) {
			SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
			rarity = hero_data.init_rarity;
		}

		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		// Falls back to a cap of 1 when the rarity has no entry, so the default level of 1 is
		// shown with the max-level text.
		int levelcap = (rarity_data != null) ? rarity_data.levelcap : 1;

		SetHeroLevel(level, levelcap);
		SetTypeIcon(hero_id, is_awaken);
		SetModel(hero_id, crews, rarity, start_voice);

		SetHeroName(hero_id);

		m_hero_param.Setup(hero_id, level, rarity, cannon_skill, cannon_interval);
	}

    public void SetHeroName(int hero_id)
    {
		m_hero_name.text = HeroUtil.GetName(hero_id);
    }

	/// <summary>
	/// Both format strings receive the level as {0} and the cap as {1}. A level of 50 with a cap of
	/// 50 picks the max text, while 30 with a cap of 50 picks the level-of-max text.
	/// </summary>
	public void SetHeroLevel(int level, int max_level) {
		string text = String.Empty;
		if(level >= max_level) {
			text = Localization.Get("HERO_INFO_LEVEL_MAX");
		}
		else {
			text = Localization.Get("HERO_INFO_LEVEL_PER_MAX");
		}
		m_hero_level.text = string.Format(text, level, max_level);
	}

    public void SetTypeIcon(int hero_id, bool is_awoken) {
		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, is_awoken);
    }

    public void SetModel(SvUserHeroData user_hero_data, bool start_voice = true) {
        // The crew list is looked up in UserDataManager.Soldiers with the same user hero id.
        SetModel(user_hero_data.hero_id, UserDataManager.Soldiers[user_hero_data.user_hero_id].crew_list, user_hero_data.rarity, start_voice);
    }
    public void SetModel(int hero_id, SvUserCrewData[] crews, int rarity, bool start_voice = true) {
        m_model_tex.CreateHero(hero_id, crews, rarity, start_voice);
	}

	public void DestroyModelPreview() {
		m_model_tex.Destroy();
	}

	void OnClickCharaTexButton(GameObject go) {
		if(CharaTexButtonDelegate != null) {
			CharaTexButtonDelegate();
		}
	}
}
