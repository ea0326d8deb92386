/*
 * Shows one user crew member in an icon: a portrait, a name, localized level text and a rarity
 * strip whose width grows with rarity. When there is no crew data, it shows a "not set" label
 * instead. SetCrew first toggles the widgets, then either stores the data and builds a CrewWork
 * that every display setter reads, or clears it through SetNone. Awake fills a two-slot marker
 * array, indexed by the Marker enum, with the single and multi selection markers. SelectMode and
 * SelectedNum index that array, so Awake must run before either is assigned. Extend_UnableSelect
 * reuses or adds a CrewIconExtend_UnableSelect on the same object.
 */
using System;
using UnityEngine;

public class CrewIcon : IconBase
{
	[SerializeField] UISprite m_button;
	[SerializeField] CrewTexture m_crew_tex;
	[SerializeField] UILabel m_crew_name;
	[SerializeField] UILabel m_crew_level;

	[SerializeField] UILabel m_not_set_label;
	[SerializeField] UILabel m_level_shortage;
	[SerializeField] UISprite m_rarity_icon;
	[SerializeField] UISprite m_selected_multi;
	[SerializeField] UISprite m_selected_single;
	[SerializeField] UILabel m_selected_lbl;
	[SerializeField] Marker m_marker;
	[SerializeField] GameObject m_select_frame;

	SvUserCrewData m_user_crew_data;
	CrewWork m_crew_work;
	int m_selected_num;
	/// <summary>
	/// Holds the rarity sprite's width as captured in Awake and is used as the width of one star,
	/// so the prefab must be sized for a single star; SetRarityStars multiplies it by rarity, so
	/// width 20 and rarity 3 gives 60.
	/// </summary>
	int m_rarity_star_width;


	/// <summary>
	/// Slot 0 holds the single marker and slot 1 the multi marker, matching the Marker enum values;
	/// it stays null until Awake runs.
	/// </summary>
	GameObject[] m_selected_markers = new GameObject[2];


	public enum Marker
	{
		Single,
		Multi
	}



	public override IconType IconType
	{
		get { return global::IconType.Crew; }
	}

	public Marker SelectMode
	{
		get { return m_marker; }
		set
		{
			// The visible state only moves to the other marker if the old one was showing, so a
			// hidden selection stays hidden after the mode switch.
			if (m_marker != value)
			{
				var current_marker = m_selected_markers[(int)m_marker];
				if (current_marker.activeInHierarchy)
				{
					current_marker.SetActive(false);
					m_selected_markers[(int)value].SetActive(true);
				}
			}
			m_marker = value;
		}
	}

	public int SelectedNum
	{
		get { return m_selected_num; }
		set
		{
			// A zero or negative count hides the marker of the current mode only and leaves the
			// old label text unchanged.
			if (value <= 0)
			{
				m_selected_markers[(int)m_marker].gameObject.SetActive(false);
			}
			else
			{
				// マルチ用とシングル用を切り替えられる
				m_selected_markers[(int)m_marker].gameObject.SetActive(true);
				m_selected_lbl.text = value.ToString();
			}

			m_selected_num = value;
		}
	}

	public long UserCrewId { get { return (m_user_crew_data != null) ? m_user_crew_data.user_crew_id : 0; } }
	public CrewWork Work { get { return (m_crew_work != null) ? m_crew_work : null; } }

	public SvUserCrewData UserData { get { return m_user_crew_data; } }


	public static CrewIcon Create()
	{
		return (CrewIcon)IconBase.Create(global::IconType.Crew);
	}


	protected override void Awake()
	{
		base.Awake();

		m_selected_multi.gameObject.SetActive(false);
		m_selected_single.gameObject.SetActive(false);
		m_rarity_star_width = m_rarity_icon.width;

		m_selected_markers[(int)Marker.Single] = m_selected_single.gameObject;
		m_selected_markers[(int)Marker.Multi] = m_selected_multi.gameObject;
	}

	public void SetCrew(SvUserCrewData crew_data, bool is_button = true)
	{
		SetButtonStyle(is_button);

		// SetWidgets also hides the level-shortage label and the select frame on every call, so a
		// later SetSelectFrame(true) is needed to show the frame again.
		SetWidgets(crew_data != null);

		if (crew_data != null)
		{
			SetCrewData(crew_data);
			SetCrewTex();
			SetCrewName();
			SetCrewLevel();
			SetRarityStars();
		}
		else
		{
			SetNone();
		}
	}

	public void SetCrew(long user_crew_id, bool is_button = true)
	{
		// For an unknown id only a warning is logged, and the icon keeps whatever it showed
		// before.
		if (UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			SetCrew(UserDataManager.Crews[user_crew_id], is_button);
		}
		else
		{
			Debug.LogWarning("SetCrew CrewData Not Found. user_crew_id=" + user_crew_id);
		}
	}

	void SetWidgets(bool active)
	{
		m_crew_tex.gameObject.SetActive(active);
		m_crew_level.gameObject.SetActive(active);
		m_rarity_icon.gameObject.SetActive(active);
		m_crew_name.gameObject.SetActive(active);

		m_not_set_label.gameObject.SetActive(!active);
		m_level_shortage.gameObject.SetActive(false);
		m_select_frame.SetActive(false);
	}

	void SetCrewData(SvUserCrewData crew_data)
	{
		m_user_crew_data = crew_data;
		// A new CrewWork is built on every call; SetCrewTex, SetCrewName, SetCrewLevel and
		// SetRarityStars all read it, so this must run first.
		m_crew_work = new CrewWork(crew_data);
	}

	void SetDataNull()
	{
		m_user_crew_data = null;
		m_crew_work = null;
	}

	void SetCrewTex()
	{
		CrewTexture.AttachTo(m_crew_tex, m_crew_work.Visual, CrewTexture.Size.S, true);
	}

	void SetCrewName()
	{
		m_crew_name.text = m_crew_work.Name;
	}

	void SetCrewLevel()
	{
		var level_string = Localization.Get("COMMON_ICON_LEVEL");
		m_crew_level.text = string.Format(level_string, m_crew_work.Level);
	}

	void SetRarityStars()
	{
		m_rarity_icon.width = m_crew_work.Rarity * m_rarity_star_width;
	}

	void SetNone()
	{
		SetDataNull();

		m_not_set_label.text = Localization.Get("CREW_SET_NOT_SET");

		// Setting SelectedNum to 0 hides only the marker of the current mode, so both markers are
		// then hidden explicitly.
		SelectedNum = 0;
		m_selected_multi.gameObject.SetActive(false);
		m_selected_single.gameObject.SetActive(false);
	}

	public void SetSelectFrame(bool active)
	{
		m_select_frame.SetActive(active);
	}

	public void Extend_UnableSelect(CrewIconExtend_UnableSelect.Situation situation)
	{
		var extend = this.gameObject.GetComponent<CrewIconExtend_UnableSelect>();
		if (extend == null)
		{
			extend = this.gameObject.AddComponent<CrewIconExtend_UnableSelect>();
		}

		extend.situation = situation;
		// None disables the component without calling Apply; any other value calls Apply, which
		// may disable the component again if no flag matches.
		if (situation == CrewIconExtend_UnableSelect.Situation.None)
		{
			extend.enabled = false;
		}
		else
		{
			extend.enabled = true;
			extend.Apply();
		}
	}
}
