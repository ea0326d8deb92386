/*
 * Shows a dialog describing one hero's awakening quests: the required level, the gem reward, one
 * cell per awakening quest and a drama cell marked cleared once any of those quests is done.
 * AwaokenQuestData creates and opens the window, then Setup fills every part from base data keyed
 * by hero_id. A static field keeps the first instance; a second window created while it exists
 * destroys itself, and a window is destroyed when closed.
 */
using UnityEngine;

public class HeroAwokenQuestWindow : WindowContentBase
{
    [SerializeField]
    UILabel m_need_level_label;

    [SerializeField]
    UICustomLabel m_reward_label;

    [SerializeField]
    UIGrid m_quest_list_grid;

    [SerializeField]
    GameObject m_cell_prefab;

    static HeroAwokenQuestWindow instance;

    public static HeroAwokenQuestWindow Instance { get { return instance; } }

    protected override void Awake()
    {
        base.Awake();

        // The first window becomes the instance; any later one is destroyed at once.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyWindow();
        }
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    public static HeroAwokenQuestWindow AwaokenQuestData(int hero_id)
    {
        var window = Create<HeroAwokenQuestWindow>("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_quest_window.prefab", PANEL_TYPE.UI_DIALOG);
        window.Open();
        window.Setup(hero_id);

        return window;
    }

    public void Setup(int hero_id)
    {
        SetTitle(hero_id);
        SetNeedLevel(hero_id);
        SetReward(hero_id);
        SetQuestList(hero_id);
    }

    void SetTitle(int hero_id)
    {
        var title = Localization.Get("AWOKEN_QUEST_DIALOG_TITLE");

        SetTitle(string.Format(title, HeroUtil.GetName(hero_id)));
    }

    void SetNeedLevel(int hero_id)
    {
        var txt = Localization.Get("AWOKEN_QUEST_DIALOG_NEED_LEVEL");
        // hero_id leads to a personal id, and that leads to the personal data holding the awaken
        // level and quests.
        var personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
        var personal_data = BaseDataManager.GetHeroPersonalData(personal_id);
        m_need_level_label.text = string.Format(txt, personal_data.m_personal_data.awaken_level);

        // Highest level among the user's heroes with this hero_id, 0 if none is owned.
        var max_lv = 0;
        foreach (var userhero in UserDataManager.Heroes.Values)
        {
            if (userhero.hero_id == hero_id)
            {
                if (userhero.level > max_lv)
                {
                    max_lv = userhero.level;
                }
            }
        }

        // Red when that level reaches the awaken level, black otherwise.
        if (max_lv >= personal_data.m_personal_data.awaken_level)
        {
            m_need_level_label.effectColor = Color.red;
        }
        else
        {
            m_need_level_label.effectColor = Color.black;
        }
    }

    void SetQuestList(int hero_id)
    {
        // The drama cell is created before the quest cells, which are added from the last
        // awakening quest back to the first.
        var drama_cell = CreateCell();

        var personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
        var personal_data = BaseDataManager.GetHeroPersonalData(personal_id);

        var clear_drama = false;
        for (var i = personal_data.m_awakening_quests.Count - 1; 0 <= i; i--)
        {
            var q_cell = CreateCell();
            q_cell.SetupQuest(personal_data.m_awakening_quests[i]);

            // The drama counts as cleared if any awakening quest's id is in the user's quests.
            if (false == clear_drama && UserDataManager.Quests.ContainsKey(personal_data.m_awakening_quests[i].id))
            {
                clear_drama = true;
            }
        }

        drama_cell.SetupDrama(clear_drama);

        m_quest_list_grid.repositionNow = true;
    }

    HeroAwokenQuestWindowCell CreateCell()
    {
        var go_cell = SceneManager.Instantiate(m_cell_prefab) as GameObject;
        // Parented under the grid with scale reset to one, and laid out by the reposition in
        // SetQuestList.
        go_cell.transform.parent = m_quest_list_grid.transform;
        go_cell.transform.localScale = Vector3.one;

        return go_cell.GetComponent<HeroAwokenQuestWindowCell>();
    }

    void SetReward(int hero_id)
    {
        var personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
        var personal_data = BaseDataManager.GetHeroPersonalData(personal_id);

        var txt = Localization.Get("AWOKEN_QUEST_DIALOG_REWARD_GEM");
        // The reward is the first awakening quest's win_gem, so at least one quest must exist.
        var gem = personal_data.m_awakening_quests[0].win_gem;
        m_reward_label.SetTagText(string.Format(txt, SimFunc.GetResourcesStr(gem)));
    }
}
