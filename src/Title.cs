/*
 * Sets up a test battle from formation tables. Start waits while BtlTblLoad is loading and until
 * SendCompleteWait sets m_load_completed. It then enables the UI camera and calls
 * LoadFormationData, and m_started lets OnGUI draw and IsSceneLoadCompleted report true.
 * LoadFormationData splits the chosen table into player and enemy lists by start position.
 * StartBattle builds a BtlStartData from the two picked formations, stores it in s_btl_start_data
 * and changes to the battle scene. The toolbar choice, both selections and both scroll positions
 * are static, so they outlive a single instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Title : SceneObject
{
    /// <summary>
    /// プレイヤーが攻撃側の場合
    /// </summary>
    const Int32 ENEMY_PL_IDX = 1;

    /// <summary>
    /// ダミーのリストの高さ
    /// </summary>
    const Int32 BTN_HEIGHT = 100;

    /// <summary>
    /// リスト１項目の高さ
    /// </summary>
    const Int32 CELL_HEIGHT = 50;



    public Vector3 m_enemy_initial_pos_offset;

    public Single m_enemy_speed;
    public Single m_cannon_damage_rate;

    public BtlTblLoad m_tbl_loader;
    public BtlCamera m_btl_camera;

    public UIWidget m_widget;

    /// <summary>
    /// 開始
    /// </summary>
    private bool m_started;

    /// <summary>
    /// ロード完了したかどうか
    /// </summary>
    private bool m_load_completed;

    /// <summary>
    /// アカウントID
    /// </summary>
    private String m_account_id;

    /// <summary>
    /// プレイヤーの陣形設定名リスト
    /// </summary>
    private String[] m_player_formation_name;

    /// <summary>
    /// 敵の陣形設定名リスト
    /// </summary>
    private String[] m_enemy_formation_name;

    /// <summary>
    /// プレイヤーの陣形設定リスト
    /// </summary>
    private List<FortmaionTempData> m_player_formatin_list;

    /// <summary>
    /// 敵の陣形設定リスト
    /// </summary>
    private List<FortmaionTempData> m_enemy_formaion_list;

    /// <summary>
    /// テーブルの全陣形データ
    /// </summary>
    private Dictionary<IPrimaryKey, object> m_all_formation_data;

    /// <summary>
    /// Toolbar labels; index 1 reads BtlShipFormationData and index 0 reads the debug table.
    /// </summary>
    private string[] toolbar_item = new string[] { "Debug", "Product" };

    /// <summary>
    /// Pairs a table id with its code name, so a list index from the GUI maps back to a formation
    /// id.
    /// </summary>
    private class FortmaionTempData
    {
        public Int32 formation_id;
        public String formation_name;

        public FortmaionTempData(Int32 formation_id, String formation_name)
        {
            this.formation_id = formation_id;
            this.formation_name = formation_name;
        }
    }


    /// <summary>
    /// Set by StartBattle just before the scene change, while the GameWork and EditMain copies are
    /// nulled.
    /// </summary>
    public static BtlStartData s_btl_start_data = null;



    /// <summary>
    /// Static, so the table choice, selections and scroll positions persist across instances of
    /// this scene object.
    /// </summary>
    private static int toolbar_index = 0;
    private static Vector2 s_p_scroll_pos = Vector2.zero;
    private static Vector2 s_e_scroll_pos = Vector2.zero;
    private static Int32 s_p_id = 0;
    private static Int32 s_e_id = 0;


    private IEnumerator Start()
    {
        m_load_completed = false;

        m_tbl_loader = BtlTblLoad.Instance;

        // The shared table loader must finish before any formation table can be read.
        while (m_tbl_loader.IsLoading)
        {
            yield return null;
        }

        // ロード完了待ち
        while (m_load_completed == false)
        {
            // Only SendCompleteWait sets m_load_completed, so Start stalls here until that call
            // arrives.
            yield return null;
        }

        // ビューのカメラ
        UICamera.mainCamera.enabled = true;


        // 陣形データをロード
        LoadFormationData();

        // From here on OnGUI draws the panel and IsSceneLoadCompleted returns true.
        m_started = true;
    }

    public override bool IsSceneLoadCompleted()
    {
        if (m_started == true)
        {
            return true;
        }

        return false;
    }

    void OnDestroy()
    {
        UIManager.ClearGroup("title");
    }

    private void SendCompleteWait()
    {
        m_load_completed = true;
    }

    /// <summary>
    /// 陣形データをロードする
    /// </summary>
    private void LoadFormationData()
    {
        if (toolbar_index == 1)
        {
            m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationData>();
        }
        else
        {
            m_all_formation_data = DataTableManager.GetDatas<BtlShipFormationDebugData>();
        }
        // Used only as capacity; each formation lands in exactly one of the two lists.
        Int32 formation_num = m_all_formation_data.Count;

        m_player_formatin_list = new List<FortmaionTempData>(formation_num);
        m_enemy_formaion_list = new List<FortmaionTempData>(formation_num);

        foreach (IdKey id in m_all_formation_data.Keys)
        {
            BtlShipFormationData formation = (BtlShipFormationData)m_all_formation_data[id];

            Int32 formation_id = id.id;

            // プレイヤーの陣形番号の作成
            if (formation.init_x == 0.0f && formation.init_y == 0.0f)
            {
                // Both init_x and init_y exactly 0 mark a player formation, and any other start
                // goes to the enemy list. Example: (0,0) lands here, while (0,5) becomes an enemy.
                m_player_formatin_list.Add(new FortmaionTempData(formation_id, formation.code_name));
            }
            // 敵の陣形番号の作成
            else
            {
                m_enemy_formaion_list.Add(new FortmaionTempData(formation_id, formation.code_name));
            }
        }

        // The name arrays follow list order, so grid index i in OnGUI is list entry i.
        m_player_formation_name = new String[m_player_formatin_list.Count];
        for (Int32 i = 0; i < m_player_formation_name.Length; i++)
        {
            m_player_formation_name[i] = m_player_formatin_list[i].formation_name;
        }

        m_enemy_formation_name = new String[m_enemy_formaion_list.Count];
        for (Int32 i = 0; i < m_enemy_formation_name.Length; i++)
        {
            m_enemy_formation_name[i] = m_enemy_formaion_list[i].formation_name;
        }

    }

    /// <summary>
    /// バトルを開始する
    /// （スタティックマネージャーなしで開始出来るメソッド）
    /// </summary>
    private void StartBattle()
    {
        // s_p_id and s_e_id index the two lists directly, so each side needs at least one
        // formation.
        BtlStartData btl_data = new BtlStartData();

        // プレイヤー側が先行ユーザー
        btl_data.battle_id = BATTLE_ID.TEST;

        // 先行プレイヤーの最初のアクティブ艦は配列の０番目
        btl_data.star_ship_idx = 0;

        // ユーザー情報の仮生成
        SetPlayerData(out btl_data.player_data[0], m_player_formatin_list[s_p_id].formation_id, true);

        // 敵の情報の仮生成
        SetPlayerData(out btl_data.player_data[1], m_enemy_formaion_list[s_e_id].formation_id, false);

        btl_data.battle_id = BATTLE_ID.TEST;

        btl_data.bg_model = "_other_rtsarea_ocean_01_01_";

        btl_data.bgm_name = "RTS_02";

        s_btl_start_data = btl_data;

        // Clears the other start-data holders, so only this class's copy is filled when the scene
        // changes.
        GameWork.s_btl_start_data = null;
        EditMain.s_btl_start_data = null;
        SceneManager.ChangeScene("battle");
    }

    /// <summary>
    /// Looks up the formation by id and lets FormationData.ConvertShipAllData fill the start
    /// position, direction and per-ship data. Each ship is then wrapped in a BtlStartShipData named
    /// SHIP0, SHIP1 and so on. The ids come from the same dictionary's keys, so the lookup finds a
    /// selected formation.
    /// </summary>
    private void SetPlayerData(out BtlStartPlayerData bspd, Int32 formation_id, Boolean is_attack)
    {
        IdKey key = new IdKey(formation_id);
        BtlShipFormationData formation_data = (BtlShipFormationData)m_all_formation_data[key];

        Vector3 pos = Vector3.zero;
        Single dir = 0.0f;
        Int32[] soldier_no_list = null;
        Int32[] ship_no_list = null;

        // シナリオテーブルから戦艦全ステータスを取ってくる
        SvShipAllData[] sa_data_ary = FormationData.ConvertShipAllData(
            ref pos,
            ref dir,
            ref soldier_no_list,
            ref ship_no_list,
            formation_data);

        // Only the side passed with is_attack true, the player in StartBattle, has every soldier
        // team's hero set to ai_type 0.
        if (is_attack)
        {
            foreach (SvShipAllData s in sa_data_ary)
            {
                foreach (SvSoldierTeamObj st in s.soldiers)
                {
                    st.hero.ai_type = 0;
                }
            }
        }

        // 情報作成
        bspd = new BtlStartPlayerData();
        bspd.init_pos = pos;
        bspd.init_dir = dir;
        // The first ship in the array starts as the active one.
        bspd.active_ship_idx = 0;
        bspd.ship_data = new BtlStartShipData[sa_data_ary.Length];
        for (Int32 j = 0; j < sa_data_ary.Length; j++)
        {
            // 戦艦データ
            SvShipAllData sa = sa_data_ary[j];
            BtlStartShipData btl_ship_data = new BtlStartShipData();
            btl_ship_data.btl_ship_id = sa.ship_id;
            btl_ship_data.name = "SHIP" + j;
            btl_ship_data.ship_all_data = sa;
            btl_ship_data.speed = 15.0f; // 移動速度は15fで固定
            btl_ship_data.curve = 0.0f;

            bspd.ship_data[j] = btl_ship_data;
        }
    }

    private void OnGUI()
    {
        // プレイヤーIDの表示
        m_account_id = PlayerPrefs.GetString("account_id");
        // The id is read from PlayerPrefs again in every GUI event and shown even before loading
        // finishes.
        GUI.Label(new Rect(0, Screen.height - 20, 100, 20), "ID:" + m_account_id);

        if (m_started == true)
        {
            GUIStyle gs = GUI.skin.verticalScrollbar;
            // gs refers to the skin's own style, so this widens the vertical scrollbar for all
            // later GUI drawing.
            gs.fixedWidth = 35;



#region ダミーのリスト作成
            GUILayout.BeginVertical("box", GUILayout.MaxWidth(Screen.width));
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Back", GUILayout.Height(BTN_HEIGHT)))
            {
                SceneManager.ChangeScene("sim");

            }

            // スタートボタンを押して開始
            if (GUILayout.Button("Battle Start", GUILayout.Height(BTN_HEIGHT)))
            {
                StartBattle();
            }

            int selected = GUILayout.Toolbar(toolbar_index, toolbar_item, GUILayout.Width(Screen.width), GUILayout.Height(BTN_HEIGHT));
            // Switching tables reloads the lists and resets both selections to 0 and both scrolls
            // to the top, because old indices may not exist in the new lists.
            if (selected != toolbar_index)
            {
                toolbar_index = selected;
                LoadFormationData();
                s_p_scroll_pos = Vector2.zero;
                s_e_scroll_pos = Vector2.zero;
                s_p_id = 0;
                s_e_id = 0;
            }

            GUILayout.BeginHorizontal();


            DrawList("PLAEYR", ref s_p_id, ref s_p_scroll_pos, m_player_formation_name);
            DrawList("ENEMY", ref s_e_id, ref s_e_scroll_pos, m_enemy_formation_name);

            GUILayout.EndHorizontal();


            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            #endregion

        }
    }

    void DrawList(string label_name, ref int id, ref Vector2 scroll_pos, string[] items)
    {
        GUILayout.BeginVertical();
        GUILayout.Label(label_name);
        scroll_pos = GUILayout.BeginScrollView(scroll_pos);
        // Each row is 50 px, so six items give a 300 px grid inside the scroll view.
        Int32 sel = GUILayout.SelectionGrid(id, items, 1, GUILayout.Height(items.Length * CELL_HEIGHT));

        // 変更があったら更新
        if (id != sel)
        {
            id = sel;
        }
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }

}
