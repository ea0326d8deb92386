/*
 * A panel that slides in to show the rows for one crew and handles reinforcing it. Setup is the
 * entry point: when asked for a crew other than the one shown, it rebuilds the title and rows and
 * plays the open animation. Rows come from CrewInfoCell.Create, one for each type, and each one is
 * wired to OnReinforce. OnReinforce asks for confirmation; on Yes, Reinforce spends food through
 * ResourceConsumeManager along with the upgrade request, and on success raises the cached level
 * and rebuilds the rows. Open and Close play one clip forwards or backwards and report the new
 * state to the window-change callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CrewInfoWindow : MonoBehaviour
{
    [SerializeField] private UILabel m_title;
    [SerializeField] private UIGrid m_bonus_grid;
    [SerializeField] private UIScrollView m_scroll;

    private bool m_is_opened = false;
    public bool IsOpen { get { return m_is_opened; } }

    private CrewWork m_crew_work;
    /// <summary>
    /// Returns -1 while the panel is closed or no crew is set, so after Close any id counts as new;
    /// calling Setup(5) twice while open rebuilds only once.
    /// </summary>
    public long UserCrewID { get { return m_is_opened && m_crew_work != null ? m_crew_work.UserCrewId : -1; } }
    public List<CrewInfoCell> m_cell_list;

    private Action<bool> OnWindowChangeDelegate;
    private Action ReinforceDelegate;

    public DialogBase m_dialog;

    /// <summary>
    /// Returns the reinforce button of the first row that has one, or null before any rows are
    /// built.
    /// </summary>
    public GameObject ReinforceButton
    {
        get
        {
            if (m_cell_list == null)
                return null;
            for (int i = 0; i < m_cell_list.Count; ++i)
            {
                if (m_cell_list[i].ReinforceButton != null)
                    return m_cell_list[i].ReinforceButton;
            }
            return null;
        }
    }

    //==================================================================================================================
    // public
    //==================================================================================================================

    public void Setup(long user_crew_id, long user_hero_id = 0,
                      Action<bool> onWindow = null, Action reinforce = null)
    {
        // Skips everything, including Open, when the requested crew is already shown in the open
        // panel.
        if (UserCrewID != user_crew_id)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // Callbacks are replaced only when non-null, so later Setup calls that leave them out
            // keep the earlier ones.
            if (onWindow != null)
            {
                OnWindowChangeDelegate = onWindow;
            }
            if (reinforce != null)
            {
                ReinforceDelegate = reinforce;
            }
            // A non-positive id clears m_crew_work; the crew lookup in SetInfoCell then decides
            // whether any rows appear.
            if (user_crew_id > 0)
            {
                m_crew_work = new CrewWork(user_crew_id);
            }
            else
            {
                m_crew_work = null;
            }
            SetTitle(user_hero_id);
            SetInfoCell(user_crew_id);

            Open();
        }
    }

    private void SetTitle(long user_hero_id = 0)
    {
        if (user_hero_id > 0)
        {
            string set = ""; 
            set = Localization.Get("CREW_SET_HEROES_CREW");
            m_title.text = string.Format(set, HeroUtil.GetName(user_hero_id));
        }
        else
        {
            m_title.text = Localization.Get("CREW_SET_HAVE_CREW");
        }
    }

    /// <summary>
    /// Clears the grid, then adds one row per CrewInfoCellType in enum order for a crew found in
    /// UserDataManager.Crews, skipping types whose Create returns null; an id that isn't found
    /// leaves the grid empty.
    /// </summary>
    private void SetInfoCell(long user_crew_id)
    {
        CrearGrid();

        m_cell_list = new List<CrewInfoCell>();
        Action action = () =>
        {
            OnReinforce();
        };

        if (UserDataManager.Crews.ContainsKey(user_crew_id))
        {
            SvUserCrewData crew_data = UserDataManager.Crews[user_crew_id];

            for (int i = 0; i < (int)CrewInfoCell.CrewInfoCellType.MAX; i++)
            {
                CrewInfoCell cell = CrewInfoCell.Create(crew_data, (CrewInfoCell.CrewInfoCellType)i, action);
                if (cell != null)
                {
                    m_bonus_grid.AddChild(cell.transform);
                    cell.transform.localScale = Vector3.one;

                    m_cell_list.Add(cell);
                }
            }
        }
        m_scroll.ResetPosition();
    }

    public void CrearGrid()
    {
        // Iterates over a copy because RemoveChild changes the grid's own list. Each child is also
        // unparented, because Destroy only takes effect at the end of the frame and the grid
        // should stop seeing the child at once.
        List<Transform> child_list = new List<Transform>(m_bonus_grid.GetChildList());
        foreach (Transform child in child_list)
        {
            m_bonus_grid.RemoveChild(child);
            child.parent = null;
            Destroy(child.gameObject);
        }
    }

    public void Open()
    {
        PlayAnim(true);
    }

    public void Close()
    {
        PlayAnim(false);
    }

    /// <summary>
    /// Sets the open flag and notifies the callback before the animation starts. Closing plays the
    /// same clip from its end at speed -1, so one clip serves both directions.
    /// </summary>
    public void PlayAnim(bool forward)
    {
        m_is_opened = forward;
        if (OnWindowChangeDelegate != null)
        {
            OnWindowChangeDelegate(m_is_opened);
        }

        string clip_name = animation.clip.name;

        if (forward)
        {
            animation[clip_name].time = 0;
            animation[clip_name].speed = 1;
        }
        else
        {
            animation[clip_name].time = animation[clip_name].length;
            animation[clip_name].speed = -1;
        }
        animation.Play(clip_name);
        StartCoroutine(Charm());
    }

    /// <summary>
    /// Waits until the clip stops, then turns every row off and on again, which re-runs each row's
    /// disable and enable handling.
    /// </summary>
    private IEnumerator Charm()
    {
        while (animation.isPlaying)
        {
            yield return null;
        }
        List<Transform> list = new List<Transform>(m_bonus_grid.GetChildList());
        foreach (Transform child in list)
        {
            child.gameObject.SetActive(false);
            child.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only a Yes reply goes on to Reinforce. The dialog uses an empty name when no crew is loaded.
    /// </summary>
    public void OnReinforce()
    {
        Action<WindowResponse.Reply> onDialog = (rep) =>
                                                {
                                                    if (rep == WindowResponse.Reply.Yes)
                                                    {
                                                        Reinforce();
                                                    }
                                                };

        string text = ""; 
        text = Localization.Get("CREW_SET_REINFORCE_TEXT");

        string name = string.Empty;
        if (m_crew_work != null)
        {
            name = m_crew_work.Name;
        }
        UIDialogData data = new UIDialogData(
            Localization.Get("CREW_SET_REINFORCE_CONFIRM"),
            string.Format(text, name),
            DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"));

        m_dialog = DialogMessage.Open(data, null, onDialog, true,
                                      UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
    }

    /// <summary>
    /// The next level's req_food_lv is the food cost, the same value the row shows on its button.
    /// The upgrade request is handed to ResourceConsumeManager together with the cost, and the
    /// level changes locally only after a success.
    /// </summary>
    public void Reinforce()
    {
        if (m_crew_work != null)
        {
            SvCrewLevelData next_data = BaseDataManager.GetCrewLevelData(m_crew_work.GrowthType, m_crew_work.Level + 1);
            ResourceConsumeManager.Consume(ConsumeType.Food, next_data.req_food_lv,
                (success) =>
                {
                    if (success)
                    {
                        string text = Localization.Get("CREW_SET_REINFORCE_COMPLETE");
                        SingletonBase<UIInstantMessage>.Instance.Add(string.Format(text, m_crew_work.Name));
                        UpdateCrewData();
                    }
                }, false,
                GameUpgradeUserCrewRequest.Create(m_crew_work.UserCrewId));
        }
    }

    /// <summary>
    /// Raises level by one on the entry read from UserDataManager.Crews, then rebuilds m_crew_work
    /// and the rows from it so they show the new level and the next cost, and finally notifies the
    /// reinforce callback.
    /// </summary>
    private void UpdateCrewData()
    {
        SvUserCrewData data = UserDataManager.Crews[m_crew_work.UserCrewId];
        data.level++;
        m_crew_work = new CrewWork(data);

        SetInfoCell(m_crew_work.UserCrewId);

        if (ReinforceDelegate != null)
        {
            ReinforceDelegate();
        }
    }
}
