/*
 * Fills the hero info area that shows crew slots, crew skill bonuses and hero skills, and opens
 * the crew setting window when the crew slot is clicked. The SvUserHeroData overload drives all
 * three sections from user data, while the id-and-level overload shows only hero skills. Whether
 * the crew slot acts as a button depends on the click and close callbacks given to Setup.
 */
using UnityEngine;
using System;


/// <summary>
/// ヒーロー情報の、スキル、兵士、兵士の配置情報を持つ
/// </summary>
public class HeroInfoAttachmentPart : MonoBehaviour
{
	[SerializeField] private HeroCrewSlot		 m_crew_slot;
	[SerializeField] private UICrewSkillBonusLabel		 m_crew_skill_bonus;
    [SerializeField] private UILabel m_crew_bonus_label;
	[SerializeField] private HeroInfoSkillList	 m_hero_skill_list;
	[SerializeField] private GameObject			 m_crew_skill_obj;

    private SvUserHeroData m_hero_data;

	private CrewSettingWindow m_crew_setting_window;

    public HeroCrewSlot CrewSlot { get { return m_crew_slot; } }
    public HeroInfoSkillList SkillList { get { return m_hero_skill_list; } }

	private Action m_CrewSlotClicked;
    private Action<long> m_CrewSlotClosed;

    private void Awake()
    {
        m_crew_bonus_label.text = Localization.Get("HERO_INFO_BONUS");
    }

    /// <summary>
    /// 兵士配置情報、フレンドヒーロー情報からこの情報面のセットアップを行う
    /// </summary>
	public void Setup( SvUserHeroData hero_data, Action<long> crew_slot_close = null, Action crew_slot_click = null )
	{
		// With null data these -1 defaults hide the crew slot, and hero skills are hidden too
		// because -1 is not above 0.
		long user_hero_id = -1;
		int hero_id = -1;
		int level = -1;
		if ( hero_data != null )
		{
			user_hero_id = hero_data.user_hero_id;
			hero_id = hero_data.hero_id;
			level = hero_data.level;
		}

        m_hero_data = hero_data;

        // A null callback keeps whatever an earlier Setup stored instead of clearing it.
        if ( crew_slot_close != null )
        {
            m_CrewSlotClosed = crew_slot_close;
        }
		if ( crew_slot_click != null )
		{
			m_CrewSlotClicked = crew_slot_click ;
		}

		SetCrewSlot( hero_data );
		SetCrewSkill( user_hero_id );
		SetHeroSkill( hero_id, level );

	}
    public void Setup( int hero_id, int level)
    {
        m_hero_data = null;
        SetCrewSlot( null );
		SetCrewSkill( -1 );
        SetHeroSkill( hero_id, level );
        // Only the close callback is cleared here; a click callback stored earlier remains.
        m_CrewSlotClosed = null;
    }
    /// <summary>
    /// 兵士の配置を設定する
    /// </summary>
    /// <param name="hero_data"></param>
    public void SetCrewSlot(SvUserHeroData hero_data)
    {
        m_crew_slot.eventSlotClicked = OnCrewSlotClicked;
        m_crew_slot.gameObject.SetActive(hero_data != null);
        if (hero_data != null)
        {
            // future is true, so slots not yet opened, up to the rarity maximum, are shown as
            // frame icons.
            m_crew_slot.SetHero(hero_data, true);
            // The slot acts as a button only when a close or a click callback exists.
            bool enable = m_CrewSlotClosed != null || m_CrewSlotClicked != null;
            m_crew_slot.SetButtonEnable(enable);
        }

        // チュートリアル中は兵士配置タッチンを封じる
        if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew))
        {
            m_crew_slot.collider.enabled = false;
        }
    }

    /// <summary>
    /// 兵士スキルの配置ボーナス効果を設定する
    /// </summary>
    /// <param name="user_hero_id"></param>
    public void SetCrewSkill( long user_hero_id )
    {
		// The bonus section shows only when the id is a key of UserDataManager.Heroes.
		bool is_own = UserDataManager.Heroes.ContainsKey( user_hero_id );
		m_crew_skill_obj.SetActive( is_own );
		if ( is_own )
			m_crew_skill_bonus.SetHeroBonus( user_hero_id );
    }

    /// <summary>
    /// ヒーロースキルを設定する
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="level"></param>
    public void SetHeroSkill(int hero_id, int level)
    {
        bool havehero = 0 < hero_id;
		m_hero_skill_list.gameObject.SetActive(havehero);
		if( havehero ){
        	m_hero_skill_list.Setup( hero_id, level );
		}
    }


    /// <summary>
    /// 兵士を配置するタッチボタンを押した時のイベント処理
    /// </summary>
    public void OnCrewSlotClicked()
    {
		// CrewSlotにHero設定されていないならはじく
		if ( m_hero_data == null )
        	return;
		
		// The click callback runs before the window opens.
		if ( m_CrewSlotClicked != null )
		{
			m_CrewSlotClicked() ;
		}
		
        // The window is created on the first click and reused afterwards; it receives the hero's
        // user id and the close callback, which may be null.
        if (m_crew_setting_window == null)
        {
            m_crew_setting_window = CrewSettingWindow.Create();
        }
		
        m_crew_setting_window.OpenWindow(m_hero_data.user_hero_id, m_CrewSlotClosed);
    }
}
