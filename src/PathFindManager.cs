/*
 * Creates one PathFinder for each ship in the battle start data, plus extra ones for special
 * treasure ships, all as children of this object. It also collects each finder's child agent
 * object for PathAgentPool. Load first picks the set of pathfinding limits: a defending fort
 * ship's level chooses a fort set, otherwise the normal set is used. It writes those limits, plus
 * the static extra amounts, into the loaded prefab, so every instance made from it inherits them.
 * GetPathFinder and GetPathFinderCount only work after Load has filled m_path_finder.
 */
using UnityEngine;

/// <summary>
/// PathFinderの束ねるクラス
/// </summary>
public class PathFindManager : MonoBehaviour {

    /// <summary>
    /// Resources path to the finder prefab. The second path is a child path inside each instance,
    /// not a Resources path.
    /// </summary>
    private const       string                  PREFAB_PATHFINDER_PATH  = "Prefabs/PathFinder";
    private const       string                  PREFAB_PATHAGENT_PATH   = "Prefabs/PathAgent";

    // 経路探索の定義データ
    [System.Serializable]
    public class PathFindDefineData
    {
        /// <summary>
        /// The enum values are indexes into m_define_datas. Max is the number of entries Load
        /// expects.
        /// </summary>
        public enum Type : int {
            Normal = 0,     // 経路探索簡易定義
            Fort_Lv01,      // 防衛戦砦船：序盤（39以下）
            Fort_Lv02,      // 防衛戦砦船：途中（40～74以下）
            Fort_Lv03,      // 防衛戦砦船：終盤（75～）
            Max
        }
        public      int     maxNumberOfNodesPerPlanner;
        public      int     maxNumberOfPlanners;
        public      int     maxNumberOfCyclesPerFrame;
        public      int     maxNumberOfCyclesPerPlanner;
    }
    /// <summary>
    /// One entry per Type value, in enum order.
    /// </summary>
    [SerializeField]
    private             PathFindDefineData[]    m_define_datas; // 経路探索の定義データ（ノーマル船と砦船を用意）

    [HideInInspector]
    public              PathFinder[]            m_path_finder;
    [HideInInspector]
    public              GameObject[]            m_prefab_agent;

    /// <summary>
    /// Static amounts added on top of the chosen define data in Load. Changing them after Load has
    /// no effect on the finders already created.
    /// </summary>
    public      static  int                     m_AddMaxNumberOfNodesPerPlanner       = 0;
    public      static  int                     m_AddMaxNumberOfPlanners              = 0;
    public      static  int                     m_AddMaxNumberOfCyclesPerFrame        = 0;
    public      static  int                     m_AddMaxNumberOfCyclesPerPlanner      = 0;

    [SerializeField]
    private PathFindDefineData m_use_define_data;

    //------------------------------------------------------------------------
    /// <summary>
    /// ロード
    /// </summary>
    //------------------------------------------------------------------------
    public void Load() {

        // A wrong entry count only logs a warning and pauses the editor. Load then goes on and may
        // index past the end of the array.
        if (null == m_define_datas
        ||  PathFindDefineData.Type.Max != (PathFindDefineData.Type)m_define_datas.Length) {
            Debug.LogWarning("ルート探索の定義データが正しく設定されていません");
            Debug.Break();
        }

        // 使用する定義データの取得
        BtlStartData    btl_start_data  = BtlMain.GetBtlMain().m_start_data;
        // The chosen set is stored in a serialized field, which makes the values in use visible in
        // the inspector.
        m_use_define_data   = GetPathFindDefineData(btl_start_data);

        // プレハブ化されているパスファインダの呼び出し
        GameObject prefab               = (GameObject)Resources.Load (PREFAB_PATHFINDER_PATH);
        PathFinder prefab_path_finder   = prefab.GetComponent<PathFinder>();

        // 経路探索に使用する定数値を代入し拡張
        prefab_path_finder.m_path_manager.m_maxNumberOfNodesPerPlanner  = m_use_define_data.maxNumberOfNodesPerPlanner  + m_AddMaxNumberOfNodesPerPlanner;
        prefab_path_finder.m_path_manager.m_maxNumberOfPlanners         = m_use_define_data.maxNumberOfPlanners         + m_AddMaxNumberOfPlanners;
        prefab_path_finder.m_path_manager.m_maxNumberOfCyclesPerFrame   = m_use_define_data.maxNumberOfCyclesPerFrame   + m_AddMaxNumberOfCyclesPerFrame;
        prefab_path_finder.m_path_manager.m_maxNumberOfCyclesPerPlanner = m_use_define_data.maxNumberOfCyclesPerPlanner + m_AddMaxNumberOfCyclesPerPlanner;

        // 生成するルートの探索を取得・配列生成
        int finder_count        = CalcPathFinderCount (btl_start_data);
        int sp_ship_count       = BtlMain.GetBtlMain().GetSPTreasureShipCount();
        
        // 生成
        LoadPathFinder(btl_start_data, finder_count, prefab, sp_ship_count);
    }


    //------------------------------------------------------------------------
    /// <summary>
    /// PathFinderの検索
    /// </summary>
    //------------------------------------------------------------------------
	public PathFinder GetPathFinder(int pl_idx, int ship_idx)
	{
        // Linear search for the first finder whose indices both match. On a miss it logs, does a
        // debug break and returns null.
        for (int i = 0; i < m_path_finder.Length; i++)
        {
            PathFinder   finder = m_path_finder[i];
            if (finder.m_pl_idx == pl_idx && finder.m_ship_idx == ship_idx)
            {
                return finder;
            }
        }
        BtlFunc.DEBUG_LOG("PathFindManager.GetPathFinder is error. pl_idx or ship_idx is illegal. pl_idx : " + pl_idx + " ship_idx:" + ship_idx);
        BtlFunc.DEBUG_BREAK();
        return null;
	}


    //------------------------------------------------------------------------
    /// <summary>
    /// PathFinderの数を返す.
    /// </summary>
    //------------------------------------------------------------------------
    public int GetPathFinderCount()
    {
        // This is the normal ship count plus the special ship count passed to LoadPathFinder.
        return m_path_finder.Length;
    }


    //------------------------------------------------------------------------
    // プライベートメソッド
    //------------------------------------------------------------------------

    // 使用する経路探索の定義データ取得
    private PathFindDefineData GetPathFindDefineData(BtlStartData btl_start_data)
    {
        // 防衛戦の場合、防衛戦砦船の砦Lvで定義データが変わる
        foreach (var defense_data in btl_start_data.player_data [BtlDef.PLAYER_DEFFENCE].ship_data  )
        {
            // The first defending ship with a fort level above 0 decides the result. Level 1, 2 or
            // 3 indexes the Fort_Lv01, Fort_Lv02 or Fort_Lv03 entry.
            int ship_id = defense_data.ship_all_data.ship_id;
            int fort_height_lv  = ShipUtil.GetFortHeightLv(ship_id);
            if ( 0 < fort_height_lv )
            {
                return m_define_datas[fort_height_lv];
            }
        }

        // 通常船の定義データ
        return m_define_datas[(int) PathFindDefineData.Type.Normal];
    }

    /// <summary>
    /// 生成するルートの探索を取得
    /// </summary>
    private int CalcPathFinderCount(BtlStartData start_data)
    {
        // Only ships listed in the start data are counted. Special treasure ships are added
        // separately in Load.
        int ret = 0;
        // スタート情報からPlayer数取得し呼び出すルートを取得する
        for (int j = 0; j < BtlDef.PLAYER_MAX; j++)
        {
            ret += start_data.player_data[j].ship_data.Length;
        }
        return ret;
    }

    /// <summary>
    /// ルート生成
    /// </summary>
    private void LoadPathFinder(BtlStartData start_data, int finder_count, GameObject prefab, int sp_ship_count)
    {
        // Both arrays have the same length and the same index order, so entry k of m_prefab_agent
        // belongs to finder k.
        this.m_path_finder  = new PathFinder[finder_count + sp_ship_count];
        this.m_prefab_agent = new GameObject[finder_count + sp_ship_count];

        int load_count = 0;
        // Example with two players, 3 attacking ships, 2 defending ships and 1 special ship: slots
        // 0–2 are player 0, ships 0–2; slots 3–4 are player 1, ships 0–1; slot 5 is player 1, ship
        // 2.
        for (int i = 0; i < BtlDef.PLAYER_MAX; i++)
        {
            BtlStartPlayerData start_player_data = start_data.player_data[i];
            for (int j = 0; j < start_player_data.ship_data.Length; j++)
            {
                GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
                obj.transform.parent = transform;
                m_path_finder[load_count] = obj.GetComponent<PathFinder>();
                m_path_finder[load_count].m_pl_idx = i;
                m_path_finder[load_count].m_ship_idx = j;
                // FindChild follows the slash-separated path, so each finder instance needs a
                // child "Prefabs" holding a child "PathAgent". Without it, gameObject throws on a
                // null reference.
                m_prefab_agent[load_count] = obj.transform.FindChild(PREFAB_PATHAGENT_PATH).gameObject;
                load_count++;
            }
            if (i > 0 && sp_ship_count > 0)
            {
                if ( i > 0 && sp_ship_count > 0 ) {
                    int ship_sp_count = start_player_data.ship_data.Length;
                    for ( int j = ( ship_sp_count ), max_j = ( ship_sp_count ) + sp_ship_count; j < max_j; j++ ) {
                        GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
                        obj.transform.parent = transform;
                        m_path_finder[load_count] = obj.GetComponent<PathFinder>();
                        m_path_finder[load_count].m_pl_idx = i;
                        m_path_finder[load_count].m_ship_idx = j;
                        m_prefab_agent[load_count] = obj.transform.FindChild(PREFAB_PATHAGENT_PATH).gameObject;
                        load_count++;
                    }
                }
            }
        }
    }
}
