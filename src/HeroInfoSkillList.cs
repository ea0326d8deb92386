/*
 * Fills a grid with skill cells for one hero and level. It clears the old cells, then adds the
 * trait cell, one cell per skill entry, and finally a quest button when SimMain exists. Entries
 * whose skill id is 0 get no cell. A press on any skill cell opens the shared mini window for that
 * cell, and a release closes it.
 */
using UnityEngine;

public class HeroInfoSkillList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_cell_prefab;
    [SerializeField]
	private GameObject m_mini_window_prefab;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UIScrollView m_scroll;

	public HeroInfoSkillMiniWindow m_mini_window;

    public UIScrollView ScrollView { get { return m_scroll; } }

	private void Awake()
    {
		m_title.text = Localization.Get("HERO_INFO_SKILL");
    }

	public void Setup(int hero_id, int level)
	{
		CreateList(hero_id, level);
		CreateMiniWindow();
	}

	private void CreateList(int hero_id, int level)
	{
		CrearList();

		var all_data = BaseDataManager.GetBaseData();
		SvHeroData hd = all_data.heroList[hero_id];

        HeroInfoSkillCell tokusei = AddSkillTokusei(hero_id, level, hd.tokusei_data);

		for(int i = 0; i < hd.skill_data.Length; i++) {
			// The index is passed through so that Setup treats entry 0 as the active skill.
			HeroInfoSkillCell cell = AddSkill(hero_id, level, hd.skill_data[i], i);
        }

        HeroInfoSkillCell question = AddQuestButton(hero_id);


		// The grid is repositioned and the scroll reset only after every child has been added.
		m_grid.repositionNow = true;
		m_scroll.ResetPosition();
	}

    private HeroInfoSkillCell AddSkill(int hero_id, int level, SkillOneData skill_data, int idx)
	{
		if( skill_data.skill_id == 0 )
		{
			return null;
		}

        HeroInfoSkillCell cell = CreateCell();
		cell.Setup(hero_id, level, skill_data, idx);

		cell.m_press_event = OnPressCell;
		cell.m_release_event = OnReleaseCell;

		return cell;
	}

	private HeroInfoSkillCell AddSkillTokusei(int hero_id, int level, SkillOneData skill_data)
	{
		// A skill id of 0 means no trait, so no cell is made.
		if( skill_data.skill_id == 0 )
		{
			return null;
		}

        HeroInfoSkillCell cell = CreateCell();
		cell.SetupTokusei(hero_id, level, skill_data);

		cell.m_press_event = OnPressCell;
		cell.m_release_event = OnReleaseCell;

		return cell;
	}

    HeroInfoSkillCell AddQuestButton(int hero_id)
    {
        // The awakening-quest button is added only while SimMain is present.
        if (SimMain.GetSimMain() != null)
        {
            var cell = CreateCell();
            cell.SetupQuestButton(hero_id);

            return cell;
        }

        return null;
    }

	HeroInfoSkillCell CreateCell()
    {
		GameObject go = SceneManager.Instantiate(m_cell_prefab) as GameObject;
        m_grid.AddChild(go.transform);
        go.transform.localScale = Vector3.one;
		return go.GetComponent<HeroInfoSkillCell>();
    }

	private void CrearList()
	{
		foreach(Transform child in m_grid.GetChildList())
        {            
            m_grid.RemoveChild(child);
            // Removed from the grid first so the grid stops counting it before the object is
            // destroyed.
            GameObject.Destroy(child.gameObject);
        }
	}

	private void CreateMiniWindow()
	{
		// Sets up the assigned mini window instance.
		m_mini_window.Init();
	}

	void OnPressCell(HeroInfoSkillCell cell)
	{
		m_mini_window.Open(cell);
	}

	void OnReleaseCell(HeroInfoSkillCell cell)
	{
		m_mini_window.Close();
	}
}
