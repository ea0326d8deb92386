/*
 * Holds the sim scene's fixed limits and tuning values as public static fields, plus a scene
 * component that tests whether a point lies in the fleet area.
 */
using UnityEngine;
using System;

public class SimDef
{
    public static int SIM_CHARA_MAX = 30;
    public static int SIM_BUILDING_MAX = 5;
    public static int SIM_SHIP_MAX = 40;
    public static int SIM_BTL_FLEET_MAX = 10;
    public static int SIM_CARPENTERS_MAX = 5;
    
    public static float SIM_COLLECT_RESOURCE_TIME = 3.0f;
    public static int SIM_ICON_COUNT_MAX = 7;
    public static int SIM_COLLECT_ICON_UP_COUNT = 10;

    public static int SIM_ARROW_SIZE = 3;           // 拠点アイコン移動に出す矢印の個数

    // 船
    public static int SHIP_LEVEL_MAX = 10;
    
    // parts数
    public static int SHIP_OBJECT_ADD_SIZE = 3;
    
    public static int RESOURCE_LIMIT_TEST = 1000000;
    
    // 船の艤装数
    public static int SHIP_OBJ_MAX = BtlDef.SHIP_OBJ_MAX;
}

public class SimFleetArea : MonoBehaviour
{
    public static SimFleetArea Instance { get; private set; }

    [SerializeField]
    private GameObject m_area_out;
    void Awake()
    {
        // Each Awake overwrites Instance, so the component that wakes last is the one returned.
        Instance = this;
    }

    public bool InsideArea(Vector3 pos)
    {
        // Moves the point to the area's own height, so that only its horizontal position is tested
        // against the collider bounds.
        pos.y = m_area_out.transform.position.y;
        return m_area_out.collider.bounds.Contains(pos);
    }
}
