/*
 * Checks, as a Unity integration test, that each ship model carries the equipment nodes its level
 * data calls for. The Start coroutine waits until TestNetWorkAccessor reports ready and then a
 * further three seconds. It then evaluates each ship in the base data that is not in
 * ignore_ship_ids: it builds a cumulative equipment list per level, instantiates that level's
 * model, looks up each expected node name, and collects missing ones in errorLog. Once
 * is_test_done is set, Update logs those errors and marks the test failed or passed.
 * ShipObjUpgradeImmediateTest ends its coroutine at once and reports based on test_flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// 艦艇の特殊設備ノードがあるかどうかをチェックするテスト
// レベルアップして特殊設備がある場合、設備ノードが存在しなかったらエラー
public class ShipObjNodeExistTest : MonoBehaviour
{
    private const int     SHIP_MOTHER_BASIC  = 1; //母艦・基本
    private const int     SHIP_TRANS_BASIC_700  = 20070000; // 油槽船・基本 (艦型バラバラでold,new,kaizo がつかな い)
    private const int     SHIP_TRANS_BASIC_800  = 20080000; // 油槽船・基本 (艦型バラバラで old,new,kaizo がつかな い)
    private const int     SHIP_ARMED_BASIC_301 = 30030001; // 武装運送船_301・基本 (艦型バラバラで old,new,kaizo がつかない)
    private const int     SHIP_ARMED_SUPPORT_300 = 30070000; // 武装支援運送船_300
    private const int     SHIP_ENEMY_004    = 70050000; // 運送船（敵）

    /// <summary>
    /// Equipment IDs that map to the _embolum_01_ node rather than to a slot in the node name
    /// table.
    /// </summary>
    private const int SHIP_OBJ_ID_RAM = 84;      //SIS.ship_obj_id.体当たり未完成
    private const int SHIP_OBJ_ID_RAM_L = 112;   //SIS.ship_obj_id.体当たり改造

    /// <summary>
    /// Set only after all ships are evaluated; Update reports nothing until then.
    /// </summary>
    bool is_test_done = false;
    List<string> errorLog = new List<string>();

    // このリストにある ship_id は除外して検査する
    int[] ignore_ship_ids = new int[] {
        SHIP_MOTHER_BASIC,
        SHIP_TRANS_BASIC_700,
        SHIP_TRANS_BASIC_800,
        SHIP_ARMED_BASIC_301,
        SHIP_ARMED_SUPPORT_300,
        SHIP_ENEMY_004,
    };

	// Use this for initialization
    IEnumerator Start()
    {
        // 初期化待ち ----------------
        gameObject.AddComponent<TestNetWorkAccessor>();
        // Polls once per frame until the accessor component added above reports ready.
        while (TestNetWorkAccessor.ReadyToTest == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(3.0f);

        // ----------------

        foreach (KeyValuePair<int, SvShipData> pair in BaseDataManager.GetBaseData().shipList)
        {
            if(ignore_ship_ids.Contains(pair.Key)) continue;
            EvaluateShip(pair.Key);
        }

        is_test_done = true;
    }

    void Update()
    {
        if (is_test_done)
        {
            // Update runs every frame, so once the test is done the pass or fail call repeats each
            // frame.
            if (0 < errorLog.Count)
            {
                foreach (string msg in errorLog)
                {
                    Debug.LogError(msg);
                }
                IntegrationTest.Fail(gameObject, "追加施設ノードチェックが失敗しました");
            }
            else
            {
                IntegrationTest.Pass(gameObject);
            }
        }
    }

    // レベルごとの shipObjList を追加した一覧を作成する
    Dictionary<int, List<ShipObjPlacement>> GetPerLevelShipObjIdList(int ship_id)
    {
        // Keyed by level_id; each value holds every placement up to and including that level.
        Dictionary<int, List<ShipObjPlacement>> rtn = new Dictionary<int, List<ShipObjPlacement>>();

        SvShipData sv_ship = BaseDataManager.GetSvShipData(ship_id);
        foreach (SvShipLevelData sv_ship_level in sv_ship.level)
        {
            int level_id = sv_ship_level.level_id;
            var level_data = BaseDataManager.GetSvShipLevelData(ship_id, level_id);
            if (level_data == null)
            {
                // Reports failure to the test runner with the ship and level IDs.
                IntegrationTest.Fail(this.gameObject, "船レベルデータがない 船ID:" + ship_id + " レベル:" + level_id);
            }

            List<ShipObjPlacement> getList = new List<ShipObjPlacement>();

            // 前の設置リストを引き継ぐ
            if (level_id != 1)
            {
                // Requires level_id - 1 to be added already, so levels must arrive in order from 1
                // without gaps; otherwise the lookup throws KeyNotFoundException.
                List<ShipObjPlacement> prevLevelList = rtn[level_id - 1];
                foreach (ShipObjPlacement prevObj in prevLevelList)
                {
                    getList.Add(prevObj);
                }
            }

            int arrayCount = 0;
            for(int i = 0; i < level_data.obj_list.Length; ++i)
            {
                // Zero entries mark empty slots: they add nothing but still advance arrayCount, so
                // index is the slot position. For example, obj_list {5, 0, 7} yields id 5 at index
                // 0 and id 7 at index 2.
                if (level_data.obj_list[i] != 0)
                {
                    ShipObjPlacement obj = new ShipObjPlacement();
                    obj.id = level_data.obj_list[i];
                    obj.index = arrayCount;
                    getList.Add(obj);
                }
                ++arrayCount;
            }

            rtn.Add(level_id, getList);
        }
        return rtn;
    }

    GameObject LoadShipModel(int ship_id, int level)
    {
        // level に対して _mdl 値が変わるので都度読み込む
        ClShipData clShipData
            = DataTableManager.GetData<ClShipData>(ship_id);

        ClShipLevelData clShipLevelData
            = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

        string path = ShipBase.GetMdlPath(clShipLevelData.base_mdl, clShipData.ship_type);
        Object          obj = ResourceLoader.Load(path);
        // A fresh copy is instantiated per level because the model path depends on that level's
        // base_mdl.
        GameObject shipObj = (GameObject)Instantiate(obj);
        return shipObj;
    }

    void EvaluateShip(int ship_id)
    {
        if (ship_id == 0) return;

        // レベルごとの設備ID
        Dictionary<int, List<ShipObjPlacement>> shipObjList = GetPerLevelShipObjIdList(ship_id);

        // レベルごとの設備ID
        foreach (KeyValuePair<int, List<ShipObjPlacement>> pairLevel in shipObjList)
        {
            // Descendants are gathered without inactive ones, so a node that exists but is
            // inactive counts as missing.
            GameObject shipObj = LoadShipModel(ship_id, pairLevel.Key);
            // 子孫を全て取得
            Transform[] deck = shipObj.GetComponentsInChildren<Transform>();

            // Counts ram entries seen so far in this level's list; each one shifts later indices
            // down by one when reading the node name table. For example, a ram at index 0 followed
            // by equipment at index 1 reads s_btl_ship_obj_node_name[0].
            int roop_arr = 0; // ループ算出値
            foreach (ShipObjPlacement shipObjPlace in pairLevel.Value)
            {
                string target_node_name = string.Empty;
                // 体当たり用 
                if (shipObjPlace.id == SHIP_OBJ_ID_RAM ||
                    shipObjPlace.id == SHIP_OBJ_ID_RAM_L )
                {
                    // 体当たり未完成(ID:84)、体当たり改修(ID:112)
                    target_node_name = "_embolum_01_";
                    ++roop_arr; // 1大きくしておかないとズレちゃう
                }
                else
                {
                    target_node_name = BtlFunc.s_btl_ship_obj_node_name[shipObjPlace.index - roop_arr];
                }

                // deck から target_node_name の Transform を探す
                Transform transform = deck.FirstOrDefault(i => i.name == target_node_name);
                // Missing nodes are recorded rather than thrown, so every ship and level is
                // checked before reporting.
                if (transform == null)
                {
                    errorLog.Add(string.Format("ShipId:{0} Level:{1} に ノード {2} がありません"
                                                , ship_id, pairLevel.Key, target_node_name));
                }
            }
            // Unity defers Destroy to the end of the frame, so all models instantiated in this
            // loop exist together until then.
            Destroy(shipObj);
        }
    }


    /// <summary>
    /// One equipment entry: id comes from obj_list, and index is its slot position within that
    /// level's obj_list.
    /// </summary>
    struct ShipObjPlacement
    {
        public int index;
        public int id;
    }
}

/// <summary>
/// 艦船の特定レベルで追加される船体オブジェクトのが即時置き換えされているかのテスト
/// </summary>
public class ShipObjUpgradeImmediateTest : MonoBehaviour
{
	private bool		test_finish = false;
	private bool		test_flag = true;
	
	// Use this for initialization
	void Start()
	{
		//非同期処理用のメソッド呼び出し
		StartCoroutine("TestMethod");
	}

	IEnumerator TestMethod()
	{
        // Marks the test finished at once; test_flag stays true, so Update reports a pass.
        test_finish = true;
		yield break;
	}


	// Update is called once per frame
	void Update()
	{
		// 船のチェックが終わってtestが失敗しているとき
		if(test_finish){
			if(!test_flag){
				IntegrationTest.Fail(gameObject, "ShipObject Upgrade 失敗しました");
			}else{
				IntegrationTest.Pass(gameObject);
			}
		}
	}
}
