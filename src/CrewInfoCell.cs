/*
 * Builds one row of a crew detail list from a shared prefab, in a layout chosen by
 * CrewInfoCellType. Create dispatches on the type. The Crew layout shows the crew's portrait,
 * level, rarity and a reinforce button that calls the supplied action. The Bonus layout lists HP
 * and attack bonuses, and no row is made when the crew has neither. The Special layout shows fixed
 * placeholder text. Each layout switches between the m_crew_info and m_bonus_cell objects and
 * writes the shared m_title label.
 */
using UnityEngine;
using System;

public class CrewInfoCell : MonoBehaviour
{
    /// <summary>
    /// MAX is one past the last layout and serves as the loop bound when every layout is requested;
    /// Create returns null for it.
    /// </summary>
    public enum CrewInfoCellType
    {
        Crew,
        Special,
        Bonus,
        MAX
    }

    [SerializeField] private GameObject m_bonus_cell;
    [SerializeField] private GameObject m_crew_info;
    [SerializeField] private UILabel m_title;
    [SerializeField] private UILabel m_bonus_label;

    [SerializeField] private CrewTexture m_crew_tex;
    [SerializeField] private UILabel m_crew_level;
    [SerializeField] private UISprite m_crew_rarity;

    [SerializeField] private UILabel m_reinforce_label;
    [SerializeField] private UICustomLabel m_rein_cost_label;
    [SerializeField] private UILabel m_level_max_label;
    [SerializeField] private UIEventListener m_reinforce_button;

    public GameObject ReinforceButton
    {
        get { return m_reinforce_button != null ? m_reinforce_button.gameObject : null; }
    }

    /// <summary>
    /// Width of one rarity icon, taken from the sprite's width in Awake before SetCrewInfo rescales
    /// it.
    /// </summary>
    private int m_rarity_size;
    public CrewWork m_crew_work = null;

    //==================================================================================================================
    // private
    //==================================================================================================================

    void Awake()
    {
        // Runs on instantiation, before any Set call, so the base width is read while it is still
        // unchanged.
        m_rarity_size = m_crew_rarity.width;
    }

    private Action ReinforceDelegate;

    //==================================================================================================================
    // public
    //==================================================================================================================

    public static CrewInfoCell Create(SvUserCrewData crew_data, CrewInfoCellType type, Action reinforce = null)
    {
        // Returns null for MAX and for a Bonus request when the crew has no positive hp or atk, so
        // callers must check the result.
        switch (type)
        {
            case CrewInfoCellType.Crew:
                return CrewInfo(crew_data, reinforce);
            case CrewInfoCellType.Bonus:
                return BonusList(crew_data);
            case CrewInfoCellType.Special:
                return SpecialList(crew_data);
            default:
                return null;
        }
    }

    /// <summary>
    /// Each call loads the prefab and instantiates a new copy; the caller is responsible for
    /// parenting it.
    /// </summary>
    private static CrewInfoCell CreateCell()
    {
        GameObject obj = ResourceLoader.Load(
            "Assets/Resources/Prefabs/Interfaces/Sim/crew_info_cell.prefab") as GameObject;

        GameObject cell = SceneManager.Instantiate(obj) as GameObject;
        CrewInfoCell dec = cell.GetComponent<CrewInfoCell>();

        return dec;
    }

    private static CrewInfoCell CrewInfo(SvUserCrewData crew_data, Action reinforce)
    {
        CrewInfoCell cell = CreateCell();
        cell.SetCrewInfo(crew_data, reinforce);

        return cell;
    }

    /// <summary>
    /// Recreates m_crew_work from the given data, so ReinforceButton and the labels reflect this
    /// crew even when the cell is reused.
    /// </summary>
    public void SetCrewInfo(SvUserCrewData crew_data, Action reinforce)
    {
        m_bonus_cell.SetActive(false);
        m_crew_info.SetActive(true);

        m_crew_work = new CrewWork(crew_data);

        m_title.text = m_crew_work.Name;

        CrewTexture.AttachTo(m_crew_tex, m_crew_work.Visual, CrewTexture.Size.S, true);

        string level = "";
        level = Localization.Get("CREW_SET_LEVEL");
        m_crew_level.text = string.Format(level, m_crew_work.Level);

        // Rarity is drawn as a repeated icon by widening the sprite: with a 20-wide icon and
        // rarity 3, the width becomes 60, and rarity 0 gives zero width.
        m_crew_rarity.width = m_rarity_size * crew_data.rarity;

        // Looks up the data for the next level; a null result means there is no next level, which
        // SetButton turns into the max-level label and a disabled button.
        SvCrewLevelData next_data = BaseDataManager.GetCrewLevelData(m_crew_work.GrowthType, m_crew_work.Level + 1);

        SetButton(next_data);

        ReinforceDelegate = reinforce;
        // Assigning onClick replaces any earlier handler, so calling this again does not stack
        // clicks.
        m_reinforce_button.onClick = OnReinforce;
    }

    private void SetButton(SvCrewLevelData level_data)
    {
        m_reinforce_label.gameObject.SetActive(level_data != null);
        m_rein_cost_label.gameObject.SetActive(level_data != null);
        m_level_max_label.gameObject.SetActive(level_data == null);

        if (level_data != null)
        {
            m_reinforce_label.text = Localization.Get("CREW_SET_REINFORCE");

            string cost = "";
            cost = Localization.Get("CREW_SET_REINFORCE_COST");
            m_rein_cost_label.SetTagText(string.Format(cost, level_data.req_food_lv));

            SetButtonActive(m_reinforce_button.gameObject, true);
        }
        else
        {
            m_level_max_label.text = Localization.Get("CREW_SET_CANT_REINFORCE_MORE");
            SetButtonActive(m_reinforce_button.gameObject, false);
        }
    }

    /// <summary>
    /// Setting every UIButton on the object changes how it looks, and the collider switch is what
    /// actually stops clicks while it is disabled.
    /// </summary>
    void SetButtonActive(GameObject btn, bool active)
    {
        UIButton[] uibuttons = btn.GetComponents<UIButton>();
        for (int i = 0; i < uibuttons.Length; i++)
        {
            if (active)
                uibuttons[i].SetState(UIButtonColor.State.Normal, true);
            else
                uibuttons[i].SetState(UIButtonColor.State.Disabled, true);
        }
        btn.collider.enabled = active;
    }

    /// <summary>
    /// Plays the select sound only when a reinforce action was supplied; with none, a click does
    /// nothing.
    /// </summary>
    void OnReinforce(GameObject go)
    {
        if (ReinforceDelegate != null)
        {
            SeManager.PlaySelect();
            ReinforceDelegate();
        }
    }

    private static CrewInfoCell BonusList(SvUserCrewData crew_data)
    {
        if (IsBonus(crew_data))
        {
            CrewInfoCell cell = CreateCell();
            cell.SetBonus(crew_data);

            return cell;
        }
        return null;
    }

    /// <summary>
    /// True when hp or atk in the crew data is positive. This decides whether a Bonus row exists at
    /// all, while SetBonus shows the values computed by CrewUtil for the crew's level.
    /// </summary>
    private static bool IsBonus(SvUserCrewData crew_data)
    {
        if (crew_data.hp > 0)
        {
            return true;
        }

        if (crew_data.atk > 0)
        {
            return true;
        }

        return false;
    }

    public void SetBonus(SvUserCrewData crew_data)
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);

        m_title.text = Localization.Get("CREW_SET_HERO_BONUS");

        string bonus_text = string.Empty;

        int hp_plus = CrewUtil.GetHpPlus(crew_data, crew_data.level);
        if (hp_plus > 0)
        {
            string add_text = CrewUtil.GetHpPlusString(hp_plus);

            bonus_text += add_text;
        }

        int atk_plus = CrewUtil.GetAtkPlus(crew_data, crew_data.level);
        if (atk_plus > 0)
        {
            // A newline is added only when an HP line was written, so an attack-only bonus starts
            // without a blank line.
            if (bonus_text != string.Empty)
            {
                bonus_text += "\n";
            }
            string add_text = CrewUtil.GetAtkPlusString(atk_plus);

            bonus_text += add_text;
        }

        m_bonus_label.text = bonus_text;
    }

    /// <summary>
    /// Always builds a cell with SetNull's placeholder text, whatever the crew's skill ids are.
    /// </summary>
    private static CrewInfoCell SpecialList(SvUserCrewData crew_data)
    {
        CrewInfoCell cell = CreateCell();
        cell.SetNull();

        return cell;
    }

    private static bool IsSpecial(SvUserCrewData crew_data)
    {
        if (crew_data.skill1_id != 0)
        {
            return true;
        }

        if (crew_data.skill2_id != 0)
        {
            return true;
        }

        if (crew_data.skill3_id != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lists each nonzero skill id on its own line after a fixed prefix, separated by newlines as
    /// in SetBonus; a skill id of 0 is skipped.
    /// </summary>
    public void SetSpecial(SvUserCrewData crew_data)
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);

        m_title.text = Localization.Get("CREW_SET_SPECIALIST");

        string special_text = string.Empty;

        if (crew_data.skill1_id != 0)
        {
            special_text += "$スキル" + crew_data.skill1_id;
        }

        if (crew_data.skill2_id != 0)
        {
            if (special_text != string.Empty)
            {
                special_text += "\n";
            }
            special_text += "$スキル" + crew_data.skill2_id;
        }

        if (crew_data.skill3_id != 0)
        {
            if (special_text != string.Empty)
            {
                special_text += "\n";
            }
            special_text += "$スキル" + crew_data.skill3_id;
        }

        m_bonus_label.text = special_text;
    }

    /// <summary>
    /// Reuses the bonus layout with the specialist title and a fixed text.
    /// </summary>
    private void SetNull()
    {
        m_bonus_cell.SetActive(true);
        m_crew_info.SetActive(false);

        m_title.text = Localization.Get("CREW_SET_SPECIALIST");
        m_bonus_label.text = "なし";
    }
}
