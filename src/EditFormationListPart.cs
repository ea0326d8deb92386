/// <summary>
/// 編成リスト部品.
/// </summary>

using UnityEngine;

public class EditFormationListPart : EditListPartBase
{
    public GameObject m_mark_atk;
    public GameObject m_mark_def;
    public UILabel m_quest_id;
    public UILabel m_tempate_id;
    public UILabel m_power;

    public override void Init()
    {
		base.Init();

        // Each label and mark is optional on the prefab, so it is checked for null before use.
        if (m_mark_atk)
        {
            m_mark_atk.gameObject.SetActive(false);
        }
        if (m_mark_def)
        {
            m_mark_def.gameObject.SetActive(false);
        }
        if (m_quest_id)
        {
            m_quest_id.text = string.Empty;
        }
        if (m_tempate_id)
        {
            m_tempate_id.text = string.Empty;
        }
        if (m_power)
        {
            m_power.text = string.Empty;
        }
    }

    public void SetMartAtk(bool is_active)
    {
        if (m_mark_atk)
        {
            m_mark_atk.gameObject.SetActive(is_active);
        }
    }

    public void SetMartDef(bool is_active)
    {
        if (m_mark_def)
        {
            m_mark_def.gameObject.SetActive(is_active);
        }
    }

    public void SetQuestID(string id)
    {
        if (m_quest_id)
        {
            m_quest_id.text = id;
        }
    }

    public void SetTemplateID(string id)
    {
        if (m_tempate_id)
        {
            m_tempate_id.text = id;
        }
    }

    public void SetPower(int power)
    {
        if (m_power)
        {
            m_power.text = power.ToString();
        }
    }
}
