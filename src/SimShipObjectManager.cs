/*
 * Attaches a ship's parts to named nodes of its loaded model. Load stores the ship, then LoadNode
 * scans every child transform of the model and files those whose names match BtlFunc's name tables
 * into fixed-size node arrays. LoadShipObject then reads the ship's saved data, adds base objects
 * directly onto base nodes and instantiates a prefab for each occupied deploy slot, parenting it
 * to its node. Placed slot objects are kept in m_add_ship_object_dic so UpdateShipObject can later
 * swap one in place. LoadNode must run first, because both loaders read the arrays it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimShipObjectManager : MonoBehaviour{
	public	SimShip			m_ship;
	public	BtlEffect		m_play_effect;
	public  Transform[]     m_all_trans;                // 全てのトランスフォーム
	public	Transform[]		m_base_obj_node_trans;		// 基礎装飾のシステムのノードトランスフォーム
	public  Transform[]     m_ship_obj_node_trans;      // 装備可アイテムのプレイモード用のノード
	public	Transform[]		m_cannon_node_trans;		// 砲台
	public	Transform[]		m_mast_node_trans;			// マスト
	public	Transform[]		m_ram_node_trans;			// 衝角
	public  Transform       m_flag_node_trans;          // 旗

	/// <summary>
	/// Filled by LoadShipObjectAdd with the slot loop index; an entry exists only when both the
	/// object and its node were found, and UpdateShipObject's indexer throws KeyNotFoundException
	/// for a slot with no entry.
	/// </summary>
	public	Dictionary<int, ShipObject>	m_add_ship_object_dic;	// キーが配備index

	public int m_eff_idx = -1;
	public int m_eff_uniq = -1;
	
    // 読み込み
	public void Load(SimShip ship){
		m_ship	= ship;
	
		// ノードの読み込み
		LoadNode();
		// オブジェクトの読み込み
		LoadShipObject();
	}
	
	// プレイモード用のパーツをアタッチするノードの取得
	private void LoadNode(){
		// Array sizes match the loop bounds below (5, 31, 14, 3, 1), and any slot whose name is
		// found on no child stays null, which LoadShipObjectBase checks for.
		m_base_obj_node_trans = new Transform[5];
		m_ship_obj_node_trans = new Transform[31];
        m_cannon_node_trans   = new Transform[14];
        m_mast_node_trans     = new Transform[3];
        m_ram_node_trans      = new Transform[1];

        // ヒエラルキーの全ての子供のトランスフォームを読み込む
        m_all_trans = m_ship.m_ship_model.m_mdl.GetComponentsInChildren<Transform>(true);
        
        // 配備スロットモードノードの名前で照合して取得する
        foreach(Transform mc in m_all_trans){
            for(int i = 0; i < 5; i++){
                if(mc.name == BtlFunc.s_btl_base_obj_node_name[i]){
                    m_base_obj_node_trans[i] = mc;
                    break;
                }
            }
            
            for(int i = 0; i < 31; i++){
                if(mc.name == BtlFunc.s_btl_ship_obj_node_name[i]){
                    m_ship_obj_node_trans[i] = mc;
                    break;
                }
            }

            for(int i = 0; i < 14; i++){
                if(mc.name == BtlFunc.s_btl_cannon_node_name[i]){
                    m_cannon_node_trans[i] = mc;                    
                    break;
                }
            }

            for(int i = 0; i < 3; i++){
                if(mc.name == BtlFunc.s_btl_mast_node_name[i]){
                    m_mast_node_trans[i] = mc;
                    break;
                }
            }
            
            for(int i = 0; i < 1; i++){
                if(mc.name == BtlFunc.s_btl_ram_node_name[i]){
                    m_ram_node_trans[i] = mc;
                    break;
                }
            }
            
            // The flag node matches by substring rather than exact name, so the last child whose
            // name contains the flag text wins.
            if(mc.name.IndexOf(BtlFunc.s_btl_flag) > -1){
                m_flag_node_trans = mc;
            }
        }
	}

    // オブジェクト読み込み
	private void LoadShipObject(){
        SvShipAllData sad = SimFunc.GetShipAllData(m_ship.m_user_ship_id);
        LoadShipObjectBase(sad);
		LoadShipObjectAdd(sad);
	}
	
    // 配備スロットに配置できる基礎オブジェクトの読み込み
    private void LoadShipObjectBase(SvShipAllData sad){
        for(int i = 0; i < 5; i++){
            Transform node = m_base_obj_node_trans[i];
            if(node == null){
                continue;
            }
            
            // 艦船データ
            int shipLevel = Mathf.Clamp(sad.level, 1, SimDef.SHIP_LEVEL_MAX);
			ClShipLevelData bs = DataTableManager.GetLevelData<ClShipLevelData>(sad.ship_id, shipLevel);
            
            // キャビンのオブジェクトID
            int cabinObjId = bs.base_obj[i];
            // A negative id in base_obj means that base slot has nothing to place.
            if(cabinObjId < 0){
                continue;
            }
            
            // 艦船パーツ読み込み
            ShipObject ship_obj		= node.gameObject.AddComponent<ShipObjectBasic>();
            ship_obj.Load(null, cabinObjId, 0, i, -1, -1, shipLevel, 0, 0);
        }
    }
    
    // 配備スロットに配置できる艦船パーツ読み込み
	private void LoadShipObjectAdd(SvShipAllData sad){
        // Numbering for slot objects starts at 5, after the five base indices, and advances only
        // for objects that were actually placed.
        int cntCannon = 5;
        
		m_add_ship_object_dic = new Dictionary<int, ShipObject>();
        int ochIdx = 0;
		for(int i = 0; i < SimDef.SHIP_OBJ_MAX; i++){
			SvShipObjectOne objOne = GetShipObjectFromSlotIndex(i);
			if(objOne != null){
                int objId = objOne.obj_id;
                if(objId <= 0){
                    continue;
                }
                
                // Each ram placed so far takes a ram node instead of a slot node, so later slots
                // shift down by one in m_ship_obj_node_trans; if slot 3 holds a ram, slot 4 uses
                // node index 3.
                int cbIdx = i - ochIdx;
                
                Transform node = null;
                if(ShipObject.IsRam(objId)){
                    if(m_ram_node_trans.Length > ochIdx){
                        // 衝角のあるオブジェクトならノードを取得しておく
                        node = m_ram_node_trans[ochIdx];
                        ochIdx++;
                    }
                    else{
                        //ないはずはない
                        Debug.LogWarning(string.Format("衝角があるのに,衝角用ノードが存在しません. ship_id:{0}", m_ship.m_ship_id));
                        // Debug.Break pauses play in the editor so the missing ram node is
                        // noticed; the object then falls back to the ordinary slot node.
                        Debug.Break();
                        node = m_ship_obj_node_trans[cbIdx];
                    }
                }
                else{
					node = m_ship_obj_node_trans[cbIdx];
                }
                
                ShipObject ship_obj = AddShipObject(objId, cntCannon, -1, -1, objOne.level, objOne.hp, objOne.atk);
				// Only objects that have both a component and a node are registered, parented and
				// shown, and only these advance the index counter.
				if(ship_obj && node){
					m_add_ship_object_dic.Add(i, ship_obj);
					SetDefault(ship_obj, node);
					SetActiveShipObjModel(ship_obj);
					cntCannon++;
				}
			}
		}
	}

    // 配備スロットにある艦船パーツの更新
	public void UpdateShipObject(SvShipObjectOne obj_data){
		ShipObject old_obj = m_add_ship_object_dic[ obj_data.index ];
        // The replacement reuses the old object's index and its parent node, so it lands in the
        // same place with the same numbering.
        int idx = old_obj.m_index;
		Transform node = old_obj.transform.parent;

		// Destroy takes effect at the end of the frame, but the dictionary entry is removed at
		// once so the Add below does not hit a duplicate key.
		GameObject.Destroy(old_obj.gameObject);
		m_add_ship_object_dic.Remove(obj_data.index);

		ShipObject ship_obj = AddShipObject(obj_data.obj_id, idx, -1, -1, obj_data.level, obj_data.hp, obj_data.atk);
		if(ship_obj && node){
			m_add_ship_object_dic.Add( obj_data.index, ship_obj );
			SetDefault(ship_obj, node);
			SetActiveShipObjModel(ship_obj);
        }
	}

	private void SetDefault(ShipObject ship_obj, Transform node){
        // Assigning parent keeps world values, so the world position is then snapped to the node
        // and the rotation reset relative to it.
        ship_obj.transform.parent        = node;
        ship_obj.transform.position      = node.position;
        ship_obj.transform.localRotation = Quaternion.identity;
	}

	// ネストしてるモデルの表示を行います
	private void SetActiveShipObjModel(ShipObject ship_obj){
		ship_obj.SwitchModelActive(true);
	}

	// スロットのインデックスからデータを探す
	public SvShipObjectOne GetShipObjectFromSlotIndex(int slot_index){
		SvShipAllData data = UserDataManager.Ships[ m_ship.m_user_ship_id ];
		if(data!=null){
			// Returns the first record whose index equals the slot, or null when the ship or slot
			// has no data.
			foreach(SvShipObjectOne obj_one in data.objdata) {
				if(obj_one!=null && obj_one.index==slot_index){
					return obj_one;
				}
			}
		}

		return null;
	}

	// ShipObject作成
	private ShipObject AddShipObject(int obj_id, int obj_idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk){

		// The prefab is loaded and instantiated on every call; null is returned only if
		// instantiation yields no GameObject.
		GameObject go = Resources.Load("Prefabs/ShipObject") as GameObject;
		GameObject game_object = SceneManager.Instantiate(go) as GameObject;

		if(game_object != null){
			ShipObject ret_obj = game_object.GetComponent<ShipObject>();
            ret_obj.Load(null, obj_id, 0, obj_idx, mast_idx, mast_yard_idx, level, hp, atk);
			return ret_obj;
		}

		return null;
	}


}
