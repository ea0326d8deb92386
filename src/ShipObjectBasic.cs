/*
 * Ship object that loads no model of its own and instead drives parts of the owner's model, found
 * by name, as its normal, broken and head pieces. LoadNode needs an owner set, and it must have
 * run before the model toggles have anything to act on beyond the object itself. Load gives
 * objects whose data has no ram id a tall, thin box collider, which Dead disables.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipObjectBasic : ShipObject
{
    GameObject m_base_obj_normal;
    GameObject[] m_base_obj_broken;
    BoxCollider m_box;

    public override bool IsBasicFacility { get { return true; } }

    /// <summary>
    /// モデルの読み込み
    /// </summary>
    protected override void LoadModel()
    {

    }

    /// <summary>
    /// ノードの読み込み
    /// </summary>
    protected override void LoadNode()
    {
		if (null == m_owner) {
			return;
		}

        // Searches every descendant of the owner's model node, inactive ones included, for names
        // containing this object's name plus a suffix. For the hide and roty parts a later match
        // overwrites an earlier one, while every broken part is collected and hidden.
        Transform model_node = m_owner.GetMdlNode();
        List<GameObject> broken_objs = new List<GameObject>();
        string  name = transform.name;

        foreach (Transform child in model_node.GetComponentsInChildren<Transform>(true))
        {
            if (child.name.IndexOf(name + "hide") > -1)
            {
                m_base_obj_normal = child.gameObject;
            }
            else if (child.name.IndexOf(name + "broken") > -1)
            {
                child.gameObject.SetActive(false);
                broken_objs.Add(child.gameObject);
            }
            else if (child.name.IndexOf(name + "roty") > -1)
            {
				m_model_base_head = child.gameObject;
            }
        }

        m_base_obj_broken = broken_objs.ToArray();
    }

    public override void SetNormalModelActive(bool is_active)
    {
        if (m_base_obj_normal)
        {
            m_base_obj_normal.SetActive(is_active);
        }
        else
        {
            // Without a hide part, the whole object is toggled instead.
            gameObject.SetActive(is_active);
        }
    }

    public override void SetBrokenModelActive(bool is_active)
    {
        foreach (var broken_obj in m_base_obj_broken)
        {
            broken_obj.SetActive(is_active);
        }
    }

    public override void SetAnimation(string animation_name)
    {
        if (animation_name == "none") {
            return;
        }

        // Uses legacy Animation clips only, and a missing clip is ignored. Rewinding to 0 makes a
        // repeat call restart the clip from its start.
        if (animation != null && animation.GetClip(animation_name) != null)
        {
            animation[animation_name].time = 0f;
            animation.Play(animation_name);
        }
    }

    public override void Load(Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk)
    {
        base.Load(owner, ship_obj_id, pl_idx, idx, mast_idx, mast_yard_idx, level, hp, atk);

        if (m_cl_ship_obj_data.ram_id == SHIP_OBJ_RAM_ID.NONE)
        {
            m_box = gameObject.AddComponent<BoxCollider>();

            // Width is 1.5 grid widths, e.g. grid_range_w 4 gives x 6. Centring at half the height
            // puts the box's bottom at the object's origin, so it spans y 0 to 10.
            float x = m_cl_level_data.grid_range_w * 1.5f;
            float y = 10f;
            float z = 0.5f;

            m_box.size = new Vector3(x, y, z);
            m_box.center = new Vector3(0f, y / 2f, 0f);

            m_box.gameObject.layer = 9;
        }
    }
    
    public override void Dead(BtlObject atk_object)
    {
        base.Dead(atk_object);
        if (m_box != null)
        {
            m_box.enabled = false;
        }
    }
}
