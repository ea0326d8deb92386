/*
 * Pools projectile objects and caches their model prefabs by fly id. Load allocates an empty
 * FLY_MAX array and the cache, and SetLoadFlyAttackID and LoadFlyObject fill the cache ahead of
 * use. SetFlyObject first reuses an object in state END with the same owner index and fly id.
 * Otherwise it instantiates a new object into the first null slot, then hands it the launch data.
 * Init and Exec forward to every created object.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyManager : MonoBehaviour {
  public FlyObject[]   m_fly_obj;
  private GameObject m_script_prefab;                  // Componentを付けたオブジェクト
  public Dictionary<int,GameObject> m_fly_prefab;      // 読み込んだプレハブ

  public FlyManager() {
  }
  
  //-----------------------------------------------------------------
  // Loadするもの
  //  □ FlyObject
  //    ▼ FlyObjectPrefab
  //    ▼ 飛び道具Prefab
  public void Load() {
    // 生成オブジェクトの数だけ確保
    m_fly_obj = new FlyObject[BtlDef.FLY_MAX];

    string prefab_path = "Prefabs/FlyObject";
    this.m_script_prefab = Resources.Load( prefab_path ) as GameObject;

    m_fly_prefab = new Dictionary<int,GameObject>();
  }

  public void LoadFlyObject( int fly_id ) {
    // Each fly id is loaded at most once; a null cached by a failed load also counts as loaded and
    // is not retried.
    if( m_fly_prefab.ContainsKey(fly_id) ){ return; }

    AttackFlyData af = DataTableManager.GetData<AttackFlyData>( fly_id );
    // A model name of "none" returns without adding a cache entry, so instances of that id are
    // created with a null model.
    if( af.mdl == "none" ){ return; }

    string mdl_path = BtlDef.FLYOBJ_MDL_PATH + af.mdl + ".prefab";
    this.m_fly_prefab[fly_id] = ResourceLoader.Load( mdl_path ) as GameObject;

    // 飛び道具のprefabが存在しない
    if( m_fly_prefab[fly_id] == null ){
      BtlFunc.DEBUG_WARNING( "飛び道具が読み込めませんでした。" + mdl_path );
      BtlFunc.DEBUG_BREAK();
    }
  }

  public void Init() {
    for( int i=0; i<BtlDef.FLY_MAX; i++ ){
      if( m_fly_obj[i] != null ){
        m_fly_obj[i].Init();
      }
    }
  }

  public void Exec() {
    for( int i=0; i<BtlDef.FLY_MAX; i++ ){
      if( m_fly_obj[i] != null ){
        m_fly_obj[i].Exec();
      }
    }
  }

  //-----------------------------------------------------------------
  public void CreateInstanceFlyObject( int idx, int fly_id, int owner_pl_idx ) {
    // Every instance comes from the shared script prefab; the cached model, or null when none is
    // cached, is passed on to FlyObject.Load. Whatever was in slot idx is overwritten.
    GameObject obj = SceneManager.Instantiate( this.m_script_prefab ) as GameObject;
    GameObject mdl_obj = null;
    if( m_fly_prefab.ContainsKey(fly_id) ){
      mdl_obj = m_fly_prefab[fly_id];
    }
    m_fly_obj[idx] = obj.GetComponent<FlyObject>();
    m_fly_obj[idx].transform.parent = gameObject.transform;
    
    m_fly_obj[idx].Load( owner_pl_idx, fly_id, mdl_obj );
  }

  public int SetFlyObject(int owner_pl_idx, BtlObject owner, int attack_id, int fly_id, Vector3 pos, float rot_y, bool no_time_stop, BtlObject tgt_object, Ship tgt_ship, Vector3 tgt_tap_pos, Vector3 offset_pos, float offset_rot_y=0.0f
	) 
  {
    // Reuse is tried first, so an owner firing the same fly id again recycles its finished object.
    // When neither a reusable object nor a null slot exists, -1 is returned and nothing is
    // launched.
    int obj_no = FindFlyObjectInstance( owner_pl_idx, fly_id );
    if( obj_no == -1 ){
      obj_no = FindFlyObjectBlank();
      if( obj_no != -1 ){
        CreateInstanceFlyObject( obj_no, fly_id, owner_pl_idx );
      }
    }
    if( obj_no != -1 ){
      m_fly_obj[obj_no].SetFlyData( owner, attack_id, pos, rot_y, no_time_stop, tgt_object, tgt_ship, tgt_tap_pos, offset_pos, offset_rot_y );
    }

    return obj_no;
  }


  //-----------------------------------------------------------------
  // 誰が持ってるか、fly_idが同じか探す
  public int FindFlyObjectInstance( int owner_pl_idx, int fly_id ) {
    for( int i=0; i<BtlDef.FLY_MAX; i++ ){
      if( m_fly_obj[i] != null ){
        // Only objects flagged END count as reusable; objects in any other state are skipped.
        if( m_fly_obj[i].m_flag          == FLY_FLAG.END &&
            m_fly_obj[i].m_owner_pl_idx  == owner_pl_idx &&
            m_fly_obj[i].m_fly_id        == fly_id ){
          return i;
        }
      }
    }
    return -1;
  }

  public int FindFlyObjectBlank() {
    for( int i=0; i<BtlDef.FLY_MAX; i++ ){
      // A blank slot is one that has never been instantiated.
      if( m_fly_obj[i] == null ){
        return i;
      }
    }
    return -1;
  }


  // 攻撃IDからロードすべき飛び道具IDを調べて即読み込みリクエスト掛ける
  public void SetLoadFlyAttackID( AttackData attack_data, int pl_idx ) {
    if( attack_data == null ){ return; }

    // 飛び道具IDをロード
    for( int i=0; i<BtlDef.ATTACK_FLY_ONE_MAX; i++ ){
      if( attack_data.fly[i] != 0 ){
        // 飛び道具読み込み
        LoadFlyObject( attack_data.fly[i] );
        // 爆発する・しないの飛び道具があったら
        AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(attack_data.fly[i]);
        if( fly_data.bom_at_id != 0 ){
          AttackData bom_at_data = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
          for( int j=0; j<BtlDef.ATTACK_FLY_ONE_MAX; j++ ){
            if( bom_at_data.fly[j] != 0 ){
              LoadFlyObject(bom_at_data.fly[j]);
            }
          }
        }
        if( fly_data.bom_at_id_o != 0 ){
          AttackData bom_at_data_o = DataTableManager.GetData<AttackData>(fly_data.bom_at_id_o);
          for( int j=0; j<BtlDef.ATTACK_FLY_ONE_MAX; j++ ){
            if( bom_at_data_o.fly[j] != 0 ){
              LoadFlyObject(bom_at_data_o.fly[j]);
            }
          }
        }
      }
    }
  }

  // 飛び道具の出現を待ってるフラグをキャンセル
  public void CancelWaitFlyObject( BtlObject owner ) {
    for( int i=0; i<BtlDef.FLY_MAX; i++ ){
      if( m_fly_obj[i] != null ){
        // Owners are compared by reference, and every created object of that owner is told to
        // cancel, whatever its flag.
        if( m_fly_obj[i].m_owner == owner ){   // 発射したオーナーが同じ
          m_fly_obj[i].CancelWaitFlyData();
        }
      }
    }
  }
}
