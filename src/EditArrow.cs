/*
 * Drives one arrow marker parented under this object. Load must run first, because it creates the
 * arrow that every other call uses. The arrow starts hidden, and Move only repositions it while it
 * is active.
 */
using UnityEngine;

public class EditArrow : MonoBehaviour
{
    GameObject m_arrow_prefab;
    GameObject m_arrow_obj;

    public void Load()
    {
        m_arrow_prefab = ResourceLoader.Load(
            "Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow") as GameObject;

        // 生成＆ポジションのセット
        m_arrow_obj = SceneManager.Instantiate(m_arrow_prefab) as GameObject;
        // Parenting to this transform lets the arrow follow this object and be found under it, and
        // it scales the arrow's local size by SIM_ARROW_SIZE.
        m_arrow_obj.transform.parent = transform;
        m_arrow_obj.transform.localScale *= (float)SimDef.SIM_ARROW_SIZE;

        SetActiveArrow(false);

        // Once the instance exists, the prefab reference is no longer needed.
        m_arrow_prefab = null;
    }

    public void Show(Vector3 pos)
    {
        SetActiveArrow(true);
        Move(pos);
    }

    public void Hide()
    {
        SetActiveArrow(false);
    }

    public void Move(Vector3 pos)
    {
        // While the arrow is hidden, its position is left unchanged; Show makes it active before
        // calling Move.
        if (m_arrow_obj.activeSelf)
            m_arrow_obj.transform.position = pos;
    }

    void SetActiveArrow(bool isActive)
    {
        m_arrow_obj.SetActive(isActive);
    }
}
