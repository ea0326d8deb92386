/*
 * Shows a clickable icon over a simulation character for one of its pending talks and plays that
 * talk when clicked. SetSimChara chooses the talk from the candidate list by type priority, then
 * item reward, then at random; OnClick starts a drama through SimMain or a crew speech balloon,
 * and WaitForTalkDone waits for it, saves it as done, shows any item reward and hides the icon. A
 * static flag shared by all icons blocks clicks while any drama plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SimUnitIcon : MonoBehaviour
{
    [Serializable]
    public class IconDef
    {
        public UNIT_COMMU_TYPE type;
        public string sprite_name;
        public string animation_name;
    }

    [SerializeField] IconDef[] m_settings;

    [SerializeField] Animation m_animation;
    [SerializeField] UIWidget m_depth_widget;
    [SerializeField] UISprite m_icon;
    [SerializeField] Transform m_root;

	SimChara m_target;
	List<UnitCommunicate> m_candidate;
	UnitCommunicate m_current;
	SimSerifBalloon m_balloon;

    [SerializeField]
    private Vector3 offset = new Vector3(0, 0, 0);

    /// <summary>
    /// Checked in this order, so an encounter talk wins over awakening, and awakening over quest.
    /// </summary>
    static UNIT_COMMU_TYPE[] s_priority = new UNIT_COMMU_TYPE[] 
    {
        UNIT_COMMU_TYPE.ENCOUNTER,
        UNIT_COMMU_TYPE.AWAKENING,
        UNIT_COMMU_TYPE.QUEST,
    };

    /// <summary>
    /// Static, so shared by every icon; set when a drama starts and cleared only once
    /// DramaDataManager reports it finished.
    /// </summary>
    static bool s_is_drama_playing = false;
    void Awake()
	{
		m_balloon = SimSerifBalloon.Create();
        m_balloon.gameObject.SetActive(false);

        base.gameObject.AddComponent<BillboardScript>();
	}

	/// <summary>
	/// candidate is kept by reference, so OnClick removing the shown talk also removes it from the
	/// caller's list; it must hold at least one talk, because the chosen talk's type is read right
	/// away.
	/// </summary>
	public void SetSimChara(SimChara target, List<UnitCommunicate> candidate)
	{
		m_target    = target;
		m_candidate = candidate;
		m_balloon.transform.parent = base.transform.parent;
        m_balloon.transform.localScale = Vector3.one;

		base.gameObject.layer = 18;

		m_current = GetCommuByPriority();
		SetIconPicture(m_current.type);
	}

	void Update()
	{
		if (m_target != null)
		{
            this.transform.position = m_target.transform.position;
            m_balloon.transform.position = this.transform.position;

            // カメラからの距離で描画順を決める
            if (m_depth_widget.depth == 0)
            {
                float distance = Vector3.Distance(Camera.main.transform.position, this.transform.position);
                m_depth_widget.depth = -(int)distance;
            }
		}
		else
		{
			// ターゲットがいなければ自身も不要
			base.gameObject.SetActive(false);
		}
	}

	void OnClick()
	{
        if (s_is_drama_playing)
        {
            return;
        }

		if (m_target == null)
		{
			return;
		}

		// A hidden m_root means this icon's talk has already started, so further clicks are
		// ignored.
		if (!m_root.gameObject.activeSelf)
		{
			return;
		}

        if (!string.IsNullOrEmpty(m_current.drama_name) && m_current.drama_name != "NONE")
        {
			// ドラマを開始
			SimMain simmain = SimMain.GetSimMain();
			simmain.RequestDrama(m_current);
			m_root.gameObject.SetActive(false);
            s_is_drama_playing = true;
		}
		else
		{
			// The balloon shows only while the speaking crew is still owned; the icon part is
			// hidden either way.
			if (UserDataManager.Crews.ContainsKey(m_current.user_crew_id))
			{
				// 吹き出し
				m_balloon.Begin(DataTableManager.GetText(m_current.serif.text_id), new CrewWork(m_current.user_crew_id));
			}
			m_root.gameObject.SetActive(false);
		}

		m_candidate.Remove(m_current);

		StartCoroutine(WaitForTalkDone());
	}

    bool IsItemAvailable(UnitCommunicate uc)
    {
        if (uc == null)
        {
            return false;
        }

        if (uc.serif == null)
        {
            return false;
        }

        return ( uc.serif.item_category != 0);
    }

	IEnumerator WaitForTalkDone()
	{
        if (!string.IsNullOrEmpty(m_current.drama_name))
		{
            while (!DramaDataManager.IsFinished)
			{
				yield return null;
			}
            s_is_drama_playing = false;
		}
		else
		{
			while( ! m_balloon.IsFinished )
			{
				yield return null;
			}
		}

        {
            var simmain = SimMain.GetSimMain();
            simmain.SaveUnitCommunicateDone(m_current);
        }

        // The item reward is shown only after the talk has finished and been saved as done.
        if (IsItemAvailable(m_current))
        {
            yield return StartCoroutine(ShowItemGetDialog());
        }

		base.gameObject.SetActive(false);
	}

    /// <summary>
    /// The dialog callback sets the flag, and the coroutine checks it once per frame until then.
    /// </summary>
    IEnumerator ShowItemGetDialog()
    {
        bool dialog_closed = false;

        var serif_data = m_current.serif;
        ItemUtil.ShowItemGetDialog(serif_data.item_category, serif_data.item_id, serif_data.item_num, (rep) =>
        {
            dialog_closed = true;
        });

        while (! dialog_closed)
        {
            yield return null;
        }
        
        yield break;
    }

    private void SetIconPicture(UNIT_COMMU_TYPE type)
    {
        // FindLast lets a later settings entry for the same type override an earlier one; with no
        // entry the sprite and animation stay unchanged.
        IconDef icon = System.Array.FindLast(m_settings, i => (i.type == type));
        if (icon != null)
        {
            m_icon.spriteName = icon.sprite_name;
            m_animation.Play(icon.animation_name);
        }
    }

	/// <summary>
	/// After the priority types, the first talk that gives an item wins, and only then is one drawn
	/// at random; null for an empty list.
	/// </summary>
	UnitCommunicate GetCommuByPriority()
	{
		if (m_candidate.Count == 0)
		{
			return null;
		}

		// 優先したい会話種別が見つかればそれを返す
        foreach (var search in s_priority)
		{
			foreach (var item in m_candidate)
			{
				if (item.type == search)
				{
					return item;
				}
			}
		}

		// アイテムがもらえる会話を優先する
		foreach (var item in m_candidate)
		{
            if (IsItemAvailable(item))
            {
                return item;
            }
		}
		// ランダムに返す
		int index = UnityEngine.Random.Range(0, m_candidate.Count);
		return m_candidate[index];
	}

	public static SimUnitIcon Instantiate()
	{
		const string path = "Assets/Resources/Prefabs/Interfaces/Sim/sim_unit_icon.prefab";
		UnityEngine.Object prefab = ResourceLoader.Load(path);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		// The component can sit on a child of the prefab root, hence GetComponentInChildren.
		return go.GetComponentInChildren<SimUnitIcon>();
	}
}
