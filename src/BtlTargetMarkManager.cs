/*
 * Pools three kinds of battle target marker (general, skill and condition) in fixed-size
 * BtlTargetMark arrays, instantiating each marker from its prefab only when a free slot is first
 * claimed. Load must run first because it allocates the arrays that every other method indexes. A
 * slot counts as free when it is null or its marker object is inactive, so inactive instances get
 * reused. Exec and LateExec forward per-frame calls only to active markers, in the order general,
 * skill, condition. The Set methods claim and configure a slot, and the Reset methods find active
 * markers by slot or by tracked object.
 */
using UnityEngine;

public class BtlTargetMarkManager : MonoBehaviour {
    /// <summary>
    /// Read only in Load as the array lengths, so changing these later does not resize arrays that
    /// are already allocated.
    /// </summary>
    public static int TARGET_MARK_MAX = 20;
    public static int TARGET_MARK_SKILL_MAX = 20;
    public static int TARGET_MARK_CONDITION_MAX = 10;
    /// <summary>
    /// Filled only through SetTargetMark, whose returned slot index is the handle callers later
    /// reset with.
    /// </summary>
    private BtlTargetMark[] m_target_mark;
    public GameObject m_target_mark_prefab;
    public BtlTargetMark[] m_target_mark_skill;
    public GameObject m_target_mark_skill_prefab;
    public BtlTargetMark[] m_target_mark_condition;
    public GameObject m_target_mark_condition_prefab;

    public void Load() {
        // Every slot starts null, and markers are created lazily by CreateInstanceTargetMark.
        m_target_mark = new BtlTargetMark[TARGET_MARK_MAX];
        m_target_mark_skill = new BtlTargetMark[TARGET_MARK_SKILL_MAX];
        m_target_mark_condition = new BtlTargetMark[TARGET_MARK_CONDITION_MAX];
    }

    public void CreateInstanceTargetMark(BtlTargetMark[] mark_list, GameObject prefab, int idx) {
        // An already instantiated slot is kept, so reclaiming a reused slot never instantiates a
        // second marker.
        if (mark_list[idx] != null) {
            return;
        }
        GameObject target_mark_obj = (GameObject)GameObject.Instantiate(prefab);
        mark_list[idx] = target_mark_obj.GetComponent<BtlTargetMark>();
        // Assigning transform.parent keeps world scale, which changes local scale relative to this
        // manager, so the prefab's local scale is saved and restored after parenting.
        Vector3 scale = mark_list[idx].transform.localScale;
        mark_list[idx].transform.parent = transform;
        mark_list[idx].transform.localScale = scale;
        mark_list[idx].gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the first index that is either inactive or null, and -1 when every slot holds an
    /// active marker. Example: for [active, inactive, null] it returns 1, so existing instances are
    /// reused before new ones are created.
    /// </summary>
    private int SearchMark(BtlTargetMark[] mark_list) {
        for (int i = 0; i < mark_list.Length; i++) {
            if (mark_list[i] != null) {
                if (!mark_list[i].gameObject.activeSelf) {
                    return i;
                }
            }
            else {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reinitialises every instantiated marker, whether active or not, and leaves null slots
    /// untouched.
    /// </summary>
    public void Init() {
        for (int i = 0; i < m_target_mark.Length; i++) {
            if (m_target_mark[i] != null) {
                m_target_mark[i].Init();
            }
        }
        for (int i = 0; i < m_target_mark_skill.Length; i++) {
            if (m_target_mark_skill[i] != null) {
                m_target_mark_skill[i].Init();
            }
        }
        for (int i = 0; i < m_target_mark_condition.Length; i++) {
            if (m_target_mark_condition[i] != null) {
                m_target_mark_condition[i].Init();
            }
        }
    }

    /// <summary>
    /// Null and inactive slots are skipped, so free slots cost nothing per frame.
    /// </summary>
    public void Exec() {
        for (int i = 0; i < m_target_mark.Length; i++) {
            if (m_target_mark[i] != null) {
                if (m_target_mark[i].gameObject.activeSelf) {
                    m_target_mark[i].Exec();
                }
            }
        }
        for (int i = 0; i < m_target_mark_skill.Length; i++) {
            if (m_target_mark_skill[i] != null) {
                if (m_target_mark_skill[i].gameObject.activeSelf) {
                    m_target_mark_skill[i].Exec();
                }
            }
        }
        for (int i = 0; i < m_target_mark_condition.Length; i++) {
            if (m_target_mark_condition[i] != null) {
                if (m_target_mark_condition[i].gameObject.activeSelf) {
                    m_target_mark_condition[i].Exec();
                }
            }
        }
    }

    public void LateExec() {
        for (int i = 0; i < m_target_mark.Length; i++) {
            if (m_target_mark[i] != null) {
                if (m_target_mark[i].gameObject.activeSelf) {
                    m_target_mark[i].LateExec();
                }
            }
        }
        for (int i = 0; i < m_target_mark_skill.Length; i++) {
            if (m_target_mark_skill[i] != null) {
                if (m_target_mark_skill[i].gameObject.activeSelf) {
                    m_target_mark_skill[i].LateExec();
                }
            }
        }
        for (int i = 0; i < m_target_mark_condition.Length; i++) {
            if (m_target_mark_condition[i] != null) {
                if (m_target_mark_condition[i].gameObject.activeSelf) {
                    m_target_mark_condition[i].LateExec();
                }
            }
        }
    }

    public int SetTargetMark(BtlObject tgt_obj, int count) {
        // Objects on the defense side never get a general marker, and they receive the same -1 as
        // a full pool.
        if (tgt_obj.GetMyAD() == AD_TYPE.DEFENSE) {
            return -1;
        }
        // Returns -1 when all TARGET_MARK_MAX markers are active.
        int target_mark_idx = SearchMark(m_target_mark);
        if (target_mark_idx == -1) {
            return -1;
        }
        CreateInstanceTargetMark(m_target_mark, m_target_mark_prefab, target_mark_idx);
        m_target_mark[target_mark_idx].Set(tgt_obj.gameObject, count);
        return target_mark_idx;
    }

    public void ResetTargetMark(int idx) {
        // Accepting -1 lets callers pass a SetTargetMark result straight back, even when no marker
        // was placed. Any other index is expected to come from SetTargetMark, whose slot is
        // already instantiated.
        if (idx == -1) {
            return;
        }
        if (m_target_mark[idx].gameObject.activeSelf) {
            m_target_mark[idx].Reset();
        }
    }

    /// <summary>
    /// Matches by reference against each marker's m_obj and resets every active marker on that
    /// object, not just the first.
    /// </summary>
    public void ResetTargetMark(GameObject obj) {
        for (int i = 0; i < m_target_mark.Length; i++ ) {
            if (m_target_mark[i] != null) {
                if (m_target_mark[i].gameObject.activeSelf) {
                    if (System.Object.ReferenceEquals(obj, m_target_mark[i].m_obj)) {
                        ResetTargetMark(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike SetTargetMark, this has no side check and returns no index. When all skill slots are
    /// active, the request is dropped silently.
    /// </summary>
    public void SetSkillTargetMark(GameObject obj) {
        int target_mark_idx = SearchMark(m_target_mark_skill);
        if (target_mark_idx == -1) {
            return;
        }
        CreateInstanceTargetMark(m_target_mark_skill, m_target_mark_skill_prefab, target_mark_idx);
        m_target_mark_skill[target_mark_idx].SetSkillTarget(obj);
    }

    /// <summary>
    /// Resets every active skill marker by slot index.
    /// </summary>
    public void ResetSkillTargetMark() {
        for (int i = 0; i < m_target_mark_skill.Length; i++) {
            if (m_target_mark_skill[i] != null) {
                if (m_target_mark_skill[i].gameObject.activeSelf) {
                    ResetTargetMarkSkill(i);
                }
            }
        }
    }

    public void ResetTargetMarkSkill(int idx) {
        if (idx == -1) {
            return;
        }
        if (m_target_mark_skill[idx].gameObject.activeSelf) {
            m_target_mark_skill[idx].Reset();
        }
    }

    /// <summary>
    /// Registers every instantiated skill marker with the skill manager's camera objects, active or
    /// not. Markers created after this call are not registered by it.
    /// </summary>
    public void SetSkillTargetMarkLayer() {
        for (int i = 0; i < m_target_mark_skill.Length; i++) {
            if (m_target_mark_skill[i] != null) {
                BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_target_mark_skill[i].gameObject);
            }
        }
    }


    public void SetConditionTargetMark(GameObject obj) {
        int target_mark_idx = SearchMark(m_target_mark_condition);
        if (target_mark_idx == -1) {
            return;
        }
        CreateInstanceTargetMark(m_target_mark_condition, m_target_mark_condition_prefab, target_mark_idx);
        m_target_mark_condition[target_mark_idx].SetConditionTarget(obj);
    }

    /// <summary>
    /// Each active marker is reset through the per-object overload, which also resets any other
    /// active condition marker that tracks the same object.
    /// </summary>
    public void ResetConditionTargetMark() {
        for (int i = 0; i < m_target_mark_condition.Length; i++) {
            if (m_target_mark_condition[i] != null) {
                if (m_target_mark_condition[i].gameObject.activeSelf) {
                    ResetConditionTargetMark(m_target_mark_condition[i].m_obj);
                }
            }
        }
    }

    public void ResetConditionTargetMark(GameObject obj) {
        for (int i = 0; i < m_target_mark_condition.Length; i++ ) {
            if (m_target_mark_condition[i] != null) {
                if (m_target_mark_condition[i].gameObject.activeSelf) {
                    if (System.Object.ReferenceEquals(obj, m_target_mark_condition[i].m_obj)) {
                        m_target_mark_condition[i].Reset();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers only the active condition markers that track obj by reference, unlike
    /// SetSkillTargetMarkLayer, which takes every instantiated marker.
    /// </summary>
    public void SetConditionTargetMarkSkillCamera(GameObject obj) {
        for (int i = 0; i < m_target_mark_condition.Length; i++) {
            if (m_target_mark_condition[i] != null) {
                if (m_target_mark_condition[i].gameObject.activeSelf) {
                    if (System.Object.ReferenceEquals(obj, m_target_mark_condition[i].m_obj)) {
                        BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_target_mark_condition[i].gameObject);
                    }
                }
            }
        }
    }
}
