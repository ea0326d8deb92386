/**
 * @file  SimUnitSpawnPointManager.cs 
 * SimUnitが生成されるポイントを管理する.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/** SimUnitが生成されるポイントを管理するクラス.
 * @class SimUnitSpawnPointManager
 * @brief シミュレーションでキャラクターを生成する場所などを管理するクラスです.
 */
public class SimUnitSpawnPointManager : MonoBehaviour
{

    /** ユニットが動き回るコース（出発点と中間地点）のリスト.
     * @class Cource
     * @brief コースを表すクラスです.
     */
    [Serializable]
    public class Cource 
    {
        /** ユニットの出発点および中間地点を登録する.
         * @var Transform[] nodes
         * @brief ランダムまたは次に移動するキャラクターのTransformを記憶する配列です.
         */
        public Transform[] nodes;
        
        /** 現在のノード.
         * @var crnt_index
         * @brief 現在のノードのインデックスを記憶する変数です.
         */
        private int crnt_index;

        /** 出発点と中間地点のTransformの配列からランダムなノードのTransformを返します.
         * @fn GetRandDest()
         * @brief ランダムでキャラクターの次の目的地を決めるために呼び出します.
         * @return 目的地を表すTransformを返します.
         */
        public Transform GetRandDest()
        {
            // An empty course gives null. Random.Range over ints excludes its upper bound, so idx
            // runs from 0 to Length - 1. The index is kept so that GetNextDest continues from the
            // random start.
            if (nodes.Length == 0)
            {
                return null;
            }
            int idx = UnityEngine.Random.Range(0, nodes.Length);
            crnt_index = idx;
            return nodes[idx];
        }

        /** 目的地のコースをループするように次に移動するノードのTransformを返します.
         * @fn GetNextDest()
         * @brief キャラクターを決められたコースに沿って移動させるために呼び出します.
         * @return 現在地から次に移動するノードのTransformを返します.
         */
        public Transform GetNextDest()
        {
            // Steps forward and wraps: with 3 nodes and crnt_index 2 the index becomes 3, wraps to
            // 0, and nodes[0] is returned. Before any GetRandDest call crnt_index is 0, so with
            // two or more nodes the first call returns nodes[1].
            ++crnt_index;
            if (nodes.Length <= crnt_index)
            {
                crnt_index = 0;
            }
            return nodes[crnt_index];
        }
    }

    /** キャラクターを登場させられる場所とコースをマップごとに分けて保存.
     * @class NodeSet
     * @brief ノード情報を管理するクラスです.
     */
    [Serializable]
    public class NodeSet
    {
        /**
         * ランドマークId.
         * @var int landmarkId
         * @brief マップ固有の識別を持つか調べるための変数です.
         */
        public int landmarkId;

        /** 固定で立っているタイプのキャラを配置できるポイント.
         * @var Transform[] stableNodes
         * @brief 固定でキャラクターが立っているコースの出発点や中間点のTransformを記憶する配列です.
         */
        public Transform[] stableNodes;

        /** コース.
         * @var Cource[] cources
         * @brief コースを登録する配列です.
         */
        public Cource[]          cources;
    }
    /** キャラクターを配置できる場所. デフォルト値.
     * @var Transform[] defaultStableNodes
     * @brief コースの出発点や中間点など動き回っていないキャラクターの配置場所を登録する配列です.
     */
    [SerializeField] private Transform[] defaultStableNodes;

    /** コースを登録するためのデフォルト値の配列.
     * @var Cource[] defaultCources
     * @brief デフォルトの，コースを登録するための配列です.
     */
    [SerializeField] private Cource[]    defaultCources;

    /** 特別に解放される場所 */
    [SerializeField] private NodeSet[] releaseByLandmark;


    /** 現在有効な固定キャラ出現位置 */
    private List<Transform> m_valid_stable_nodes;

    /** 現在有効なコース */
    private List<Cource>    m_valid_cources;

    /** 固定キャラ出現位置イテレータ */
    private IEnumerator<Transform> m_itr_stable_nodes;

    /** コースイテレータ */
    private IEnumerator<Cource>    m_itr_cources;

    /** SimCharacterところでどちらから選択するか */
    private bool m_select_from_stable_node;

    /** Unityのメソッド. */
    private void Awake()
    {
        // The lists exist only after Awake, so Initialize must run after it.
        m_valid_stable_nodes = new List<Transform>();
        m_valid_cources = new List<Cource>();
    }

    /** このクラスを使えるようにする */
    public void Initialize()
    {
        // Each call rebuilds both lists from the defaults, dropping earlier landmark additions and
        // restarting both iterators.
        m_valid_stable_nodes.Clear();
        m_valid_cources.Clear();

        m_valid_stable_nodes.AddRange(defaultStableNodes);
        m_valid_cources.AddRange(defaultCources);

        // Every owned landmark is checked against every NodeSet. Each match adds its stable nodes,
        // but only those of its courses with at least two nodes; default courses are added without
        // that check.
        foreach (KeyValuePair<long, SvLandmarkAllData> lnd in UserDataManager.Landmarks)
        {
            foreach (NodeSet set in releaseByLandmark)
            {
                if (set.landmarkId == lnd.Value.landmark_id)
                {
                    m_valid_stable_nodes.AddRange(set.stableNodes);
                    foreach (Cource n in set.cources)
                    {
                        if (1 < n.nodes.Length)
                        {
                            m_valid_cources.Add(n);
                        }
                    }
                }
            }
        }

        // シャッフルする
        UnityEngine.Random.seed = DateTime.Now.Second;
        // Both lists are shuffled in place. The seed from DateTime.Now.Second has only 60 possible
        // values.
        Shuffle(m_valid_cources);
        Shuffle(m_valid_stable_nodes);

        // イテレータ初期化
        m_itr_stable_nodes = m_valid_stable_nodes.GetEnumerator();
        // The enumerators walk each shuffled list once; changing a list after this makes the next
        // MoveNext throw InvalidOperationException.
        m_itr_cources = m_valid_cources.GetEnumerator();
        // Placement starts with a stable node and then alternates.
        m_select_from_stable_node = true;
    }

    /** リストをその場でシャッフルする */
    private static void Shuffle<T>(List<T> list)
    {
        // Fisher–Yates: i runs from the last index down to 1, and j is drawn from 0 to i inclusive
        // because Range excludes i + 1. A list of 0 or 1 items stays as it is.
        for (int i = list.Count - 1; 0 < i; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    /** このSimUnitManagerで使用出来るノードの合計数を返す */
    public int GetValidNodeCount()
    {
        // SpawnCharaRandomPoint hands out each stable node and each course once, so this is how
        // many characters can be placed before it returns null.
        return m_valid_cources.Count + m_valid_stable_nodes.Count;
    }

    /** 順番にキャラクターを置いていく.
     * @fn SpawnCharaRandomPoint()
     * @brief キャラクターが生成される位置を決定するときに呼び出します.
     * @param in chara 生成対象のキャラクター
     * @return 出発地点のTransform.
     */
    public Transform SpawnCharaRandomPoint(SimCharaManager.Party chara)
    {
        // まずはノードリストに順番にキャラクターを置いていく

        bool is_stable_node_select = true;
        Transform node_selected = null;

        // Takes from the preferred source and falls back to the other when that one is used up.
        // With 2 stable nodes and 1 course, four calls return a stable node, a course point, a
        // stable node, then null.
        if (m_select_from_stable_node)
        {
            if (m_itr_stable_nodes.MoveNext())
            {
                node_selected = m_itr_stable_nodes.Current;
                is_stable_node_select = true;
            }
            else
            if (m_itr_cources.MoveNext())
            {
                // A course gives one of its nodes, chosen at random, as the starting point.
                node_selected = m_itr_cources.Current.GetRandDest();
                is_stable_node_select = false;
            }
        }
        else
        {
            if (m_itr_cources.MoveNext())
            {
                node_selected = m_itr_cources.Current.GetRandDest();
                is_stable_node_select = false;
            }
            else
            if (m_itr_stable_nodes.MoveNext())
            {
                node_selected = m_itr_stable_nodes.Current;
                is_stable_node_select = true;
            }
        }

        // Flips on every call, even on one that finds nothing.
        m_select_from_stable_node = !m_select_from_stable_node;

        // Null also results when the chosen course has no nodes, since GetRandDest then returns
        // null.
        if (node_selected == null)
        {
            Debug.LogError("キャラ生成最大数よりキャラ配置ノード数が少なくて置く場所が足りない");
            return null;
        }

        if (!is_stable_node_select)
        {
            // Only course placements get a course; it is still m_itr_cources.Current from the
            // MoveNext above.
            chara.SetCource(m_itr_cources.Current);
        }

        return node_selected;
    }
}
