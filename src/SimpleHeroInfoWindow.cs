/*
 * Fills a dialog with a hero's status and one plate for each skill. Each SetHero overload resolves
 * the hero's base data, destroys the plates from an earlier call, hands the stats to HeroStatus
 * and rebuilds the skill grid. Create loads the dialog prefab and can open it and show a hero
 * straight away.
 */
using UnityEngine;

/// <summary>
/// 英雄情報ウィンドウ
/// </summary>
public class SimpleHeroInfoWindow : DataContainerWindowBase
{
    #region SerializeField

    [SerializeField]
    private Object      m_skill_plate_prefab;       // スキルプレートのプレハブ

    [SerializeField]
    private UIGrid      m_skill_grid;               // スキルのグリッド

    [SerializeField]
    private HeroStatus  m_hero_status;              // ステータス

    #endregion

    #region MonoBehaviour methods

	protected override void Awake()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		base.Awake();

		// デフォルトで開かないけど問答無用で作成されるので常時閉じられていることを保証するため
		m_open_default = false;
	}

	#endregion

	#region Public Method
	public void SetHero(int hero_id, int rarity, int level, int evo_num, bool awoken, int crew = 0, int crew_slot = 0)
	{
		// Looks the hero up in heroList by id and passes it to the next overload.
		SetHero(BaseDataManager.GetBaseData().heroList[hero_id], rarity, level, evo_num, awoken, crew, crew_slot);
	}

    public void SetHero(SvHeroData hero_data, int rarity, int level, int evo_num, bool awoken, int crew = 0, int crew_slot = 0)
    {
        if (hero_data == null)
        {
            return;
        }

        // 前のが残ってるかもしれないので
        DetachChildren();

        // ステータス系
        m_hero_status.SetHero(hero_data.id, rarity, level, evo_num, awoken, crew, crew_slot);
        
        // スキル系
        SetSkillList(hero_data);
    }

    public void SetHero(SvUserHeroData user_hero_data, bool awoken, int crew)
    {
        // The status comes from the user's hero record, while the skills still come from base
        // data.
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[user_hero_data.hero_id];
        if (hero_data == null)
        {
            return;
        }

        // 前のが残ってるかもしれないので
        DetachChildren();

        // ステータス系
        m_hero_status.SetHero(user_hero_data, awoken, crew);

        // スキル系
        SetSkillList(hero_data);
    }

	#endregion

	#region Private Method

	/// <summary>
	/// Destroy only takes effect later in the frame, so the children are also detached at once and
	/// leave the grid's hierarchy before new plates are added.
	/// </summary>
	private void DetachChildren()
    {
        foreach (Transform child in m_skill_grid.GetChildList())
        {
            Destroy(child.gameObject);
        }
        m_skill_grid.transform.DetachChildren();
    }

    private void SetSkillList(SvHeroData hero_data)
    {
		// Awakening
		const int AWAKENING_INDEX = 0;
		// The awoken state is read from HeroUtil by hero id, not from the awoken argument given to
		// SetHero.
		bool already_awoken = HeroUtil.IsAwoken(hero_data.id);

		// Index 0 holds the tokusei entry and the regular skills follow from index 1. For example,
		// three skills give an array of four.
		SkillOneData[] skill_data = new SkillOneData[(hero_data.skill_data.Length + 1)];
		skill_data[AWAKENING_INDEX] = hero_data.tokusei_data;
		hero_data.skill_data.CopyTo(skill_data, 1);

		for(int j = 0; j < skill_data.Length; j++)
		{
			SkillOneData one_skill_data = skill_data[j];
			
			// スキルなしは0
			if (one_skill_data.skill_id == 0)
			{
				continue;
			}
			
			// Index 0 is skipped, so the tokusei entry never gets a plate.
			if (j == AWAKENING_INDEX)
			{
				continue;
			}

			GameObject instantiated = (GameObject)Object.Instantiate(m_skill_plate_prefab);
			var plate = instantiated.GetComponent<SimHeroInfoCommonCell>();
			// Skills with awaken == 1 use the awakening display, which also receives the hero's
			// awoken state.
			if(one_skill_data.awaken == 1)
			{
				plate.SetSkillInfoAsAwakeningSkill(one_skill_data, already_awoken);
			}
			else
			{
				plate.SetSkillInfo(one_skill_data);
			}
			m_skill_grid.AddChild(plate.transform);
			// The scale is reset after AddChild has re-parented the plate.
			instantiated.transform.localScale = Vector3.one;
		}

        UIScrollView scroll_view = NGUITools.FindInParents<UIScrollView>(m_skill_grid.gameObject);
        if (scroll_view != null)
            scroll_view.ResetPosition();
	}

	#endregion

	#region Static methods

	/// <summary>
	/// Create
	/// </summary>
	public static SimpleHeroInfoWindow Create(int hero_id = 0, int rarity = 1, int level = 1, bool awoken = false, bool open_default = false)
	{
		SimpleHeroInfoWindow window = Create<SimpleHeroInfoWindow>("Assets/Resources/Prefabs/Interfaces/Common/simple_hero_info.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

		if(open_default)
		{
			window.Open();
		}

		if (hero_id != 0)
		{
			// Evolution count, crew and crew slot are passed as 0; a hero_id of 0 leaves the
			// window without a hero.
			window.SetHero(hero_id, rarity, level, 0, awoken, 0, 0);
		}

		return window;
	}

	#endregion
}
