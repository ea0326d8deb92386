/*
 * Shows one entry of the hero skill list in one of three views: the default frame, which is greyed
 * with a key icon while locked; the button view, shown once the skill is unlocked; or the
 * awakening-quest button. Setup handles regular skills, where index 0 is the active skill and the
 * rest are passive. SetupTokusei handles the trait skill, and SetupQuestButton turns the cell into
 * the quest button. IsOpenSkill decides locking from the awakening flag and the required level.
 * GetSkillCaption builds text from the same rule. Presses and releases on either button go to
 * m_press_event and m_release_event.
 */
using System;
using UnityEngine;

public class HeroInfoSkillCell : MonoBehaviour
{
	private const string ActiveDefBg = "common_frame_39";
	private const string ActiveBtnBg = "icon_bg_03_type_y";
	private const string PassiveDefBg = "common_frame_17";
	private const string PassiveBtnBg = "icon_bg_02";
	private const string TokuseiBtnBg = "icon_bg_03_type_sky";

    [SerializeField]
    private GameObject m_def_obj;
    [SerializeField]
    private GameObject m_btn_obj;
    [SerializeField]
    private GameObject m_quest_obj;
    [SerializeField]
    private UISprite m_def_bg;
    [SerializeField]
    private UILabel m_def_title;
    [SerializeField]
    private UILabel m_def_skill_name;
    [SerializeField]
    private UISprite m_key_icon;
    [SerializeField]
    private UISprite m_btn_bg;
    [SerializeField]
    private UILabel m_btn_title;
    [SerializeField]
    private UILabel m_btn_skill_name;
    [SerializeField]
    private UISprite m_arrow_icon;
    [SerializeField]
    private UILabel m_quest_label;
    [SerializeField]
    private UICustomLabel m_quest_reward_label;
	[SerializeField]
	private UIEventListener m_btn;
	[SerializeField]
	private UIEventListener m_info_btn;

	/// <summary>
	/// HeroInfoSkillList sets these so a press opens its mini window for this cell and a release
	/// closes it.
	/// </summary>
	public Action<HeroInfoSkillCell> m_press_event;
	public Action<HeroInfoSkillCell> m_release_event;

	private ClHeroSkillData m_skill_data;
	private int m_hero_id;
	private int m_hero_level;
	private SkillOneData m_skill_one_data;

    public ClHeroSkillData Data { get { return m_skill_data; } }
    public float Width { get { return m_def_bg.width; } }
    public GameObject AwokeQuestButton { get { return m_quest_obj; } }

	/// <summary>
	/// Reads the skill data stored by a skill Setup, so it needs one of those to have run first. An
	/// unlocked skill gives its explanation. A locked awakening skill on an unawoken hero gives
	/// only the quest-clear text. Any other locked skill gives the required-level text, formatted
	/// with that level, followed by the explanation.
	/// </summary>
	public string GetSkillCaption {
		get {
			if (IsOpenSkill(m_hero_id, m_hero_level, m_skill_one_data))
			{
				SvHeroSkillData data = BaseDataManager.GetBaseData().heroSkillList[m_skill_data.key.id];
				return data.explanation;
			}
			else
			{
				if (m_skill_one_data.awaken == 1 && !HeroUtil.IsAwoken(m_hero_id))
				{
					string text = Localization.Get("HERO_INFO_ACQUIRED_QUEST_CLEAR");
					return text;
				}
				else
				{
					string text = Localization.Get("HERO_INFO_SKILL_NEED_LEVEL");
					SvHeroSkillData data = BaseDataManager.GetBaseData().heroSkillList[m_skill_data.key.id];
					return string.Format(text, m_skill_one_data.level) + data.explanation;
				}
			}
		}
	}

    /// <summary>
    /// Returns the gem reward of the hero's first awakening quest, or 0 when the hero has none.
    /// </summary>
    int RewardGem(int hero_id)
    {
        var hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
        var person_data = BaseDataManager.GetHeroPersonalData(hero_data.personal_id);

        if (person_data.m_awakening_quests.Count > 0)
        {
            return person_data.m_awakening_quests[0].win_gem;
        }
        else
        {
            return 0;
        }
    }

	private void Awake()
	{
		m_btn.onPress = OnPressBtn;

		m_info_btn.onPress = OnInfoPress;
	}

    /// <summary>
    /// Restores the default view before each skill setup. The button object is left for SetButton
    /// to set.
    /// </summary>
    void Init()
    {
        m_quest_obj.SetActive(false);
        m_def_obj.SetActive(true);
                    m_arrow_icon.gameObject.SetActive(false);
            m_key_icon.gameObject.SetActive(false);

    }

    /// <summary>
    /// Replaces both skill views with the quest button. An awoken hero gets the cleared text and a
    /// disabled button, and no click handler is attached on that path. Otherwise the button shows
    /// the gem reward and opens the quest window for this hero.
    /// </summary>
    public void SetupQuestButton(int hero_id)
    {
        m_quest_obj.SetActive(true);
        m_def_obj.SetActive(false);
        m_btn_obj.SetActive(false);

        m_quest_label.text = Localization.Get("HERO_INFO_AWOKEN_QUEST_BUTTON");
        var button = m_quest_obj.GetComponent<UIButton>();

        if (HeroUtil.IsAwoken(hero_id))
        {
            m_quest_reward_label.SetTagText(Localization.Get("HERO_INFO_AWOKEN_QUEST_CLEARED"));
            button.isEnabled = false;
        }
        else
        {
            var format = Localization.Get("HERO_INFO_AWOKEN_REWARD_GEM");
            var reward = RewardGem(hero_id);
            m_quest_reward_label.SetTagText(string.Format(format, reward));
            button.isEnabled = true;

            UIEventListener.Get(m_quest_obj).onClick = (GameObject go) =>
            {
                HeroAwokenQuestWindow.AwaokenQuestData(hero_id);
            };
        }
    }

	public void Setup(int hero_id, int hero_level, SkillOneData skill_data, int idx) {

        Init();

		m_hero_id = hero_id;
		m_hero_level = hero_level;
		m_skill_one_data = skill_data;

		// タイプによって表示変更
		bool active_skill = false;
		// Only the first skill entry is treated as the active skill.
		if(idx == 0) {
			active_skill = true;
		}
		else {
			active_skill = false;
		}

		SetTitle(active_skill);

		// テキスト設定
		SetText(skill_data);
		
		// ボタン制御
		SetButton(hero_id, hero_level, skill_data);

		// BGの画像セット
		SetBGSprite(active_skill);

	}

	void SetButton(int hero_id, int hero_level, SkillOneData skill_data) {
		// ボタンを表示オブジェクトを決定
		bool open_skill = false;

		// Open shows the button view, hides the key and keeps the frame white. Locked hides the
		// button, shows the key and tints the frame grey.
		if(IsOpenSkill(hero_id, hero_level, skill_data)) {
			open_skill = true;
		}

		// 解放済みか解放待ちかで表示オブジェクトを切り替え
		m_btn_obj.SetActive(open_skill);
		m_key_icon.gameObject.SetActive(!open_skill);

		// 背景の色を表示状態にあわせて変更
		if(open_skill) {
			m_def_bg.color = Color.white;
		}
		else {
			m_def_bg.color = Color.grey;
		}
	}

	void SetBGSprite(bool active_skill) {
		if(active_skill) {
			m_btn_bg.spriteName = ActiveBtnBg;
			m_def_bg.spriteName = ActiveDefBg;
		}
		else {
			m_btn_bg.spriteName = PassiveBtnBg;
			m_def_bg.spriteName = PassiveDefBg;
		}
	}
	
	public void SetupTokusei(int hero_id, int hero_level, SkillOneData skill_data)
	{
		Init();

		m_hero_id = hero_id;
		m_hero_level = hero_level;
		m_skill_one_data = skill_data;

		// テキスト設定
		SetTitleTokuesi();
		SetText(skill_data);

		// ボタン制御
		SetButton(hero_id, hero_level, skill_data);

		// BGの画像セット
		m_btn_bg.spriteName = TokuseiBtnBg;
	}

	/// <summary>
	/// An awakening skill stays locked on an unawoken hero whatever its level. Otherwise the hero
	/// level must reach the skill level, so a skill needing 30 is locked at 25 and open at 30.
	/// </summary>
	bool IsOpenSkill(int hero_id, int hero_level, SkillOneData skill_data)
	{
		if(skill_data.awaken == 1 && !HeroUtil.IsAwoken(hero_id)) {
			return false;
		}
		if(skill_data.level > hero_level) {
			return false;
		}

		return true;
	}

	void SetTitle(bool active_skill) {
		string text = string.Empty;
		if(active_skill) {
			text = Localization.Get("HERO_INFO_ACTIVE_SKILL");
		}
		else {
			text = Localization.Get("HERO_INFO_PASSIVE_SKILL");
		}
		m_btn_title.text = text;
		m_def_title.text = text;
	}

	void SetTitleTokuesi() {
		string text = Localization.Get("HERO_INFO_TOKUSEI");
		m_btn_title.text = text;
		m_def_title.text = text;
	}

	void SetText(SkillOneData skill_data) {
		ClHeroSkillData skill = DataTableManager.GetData<ClHeroSkillData>(skill_data.skill_id);
		// Stored here because Data and GetSkillCaption read it later.
		m_skill_data = skill;
		SvHeroSkillData data = BaseDataManager.GetBaseData().heroSkillList[skill.key.id];

		string skill_name = data.name;

		m_btn_skill_name.text = skill_name;
		m_def_skill_name.text = skill_name;
		
	}

	private void OnPressBtn( GameObject go, bool state )
	{
		if ( state )
		{
			if ( m_press_event != null )
			{
				m_press_event( this );
			}
		}
		else
		{
			if( m_release_event != null )
			{
				m_release_event( this );
			}
		}
	}

	/// <summary>
	/// Behaves the same as OnPressBtn, so the info button opens and closes the mini window too.
	/// </summary>
	private void OnInfoPress(GameObject go, bool state)
	{
		if ( state )
		{
			if ( m_press_event != null )
			{
				m_press_event( this );
			}
		}
		else
		{
			if( m_release_event != null )
			{
				m_release_event( this );
			}
		}
	}
}
