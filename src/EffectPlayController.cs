/*
 * Keeps a fixed pool of EffPlayStock slots and hands them out by effect-play id. Load sizes and
 * fills the pool, Init resets it, and Exec ticks only the slots whose eff_play_id is nonzero.
 * SetEffectPlay claims the first free slot and arms it as READY. The End methods and
 * CancelEffectPlay release slots through EffPlayStock.End, which zeroes eff_play_id.
 */
using System;
using UnityEngine;


[Serializable]
public class EffectPlayController {

  // インスタンス
  public EffPlayStock[]     m_eff_stock;

  /// <summary>
  /// Pool size set by Load; every loop uses this value rather than the array length.
  /// </summary>
  public int EFFECT_PLAY_STOCK_MAX;

  public EffectPlayController() {
  }

  /// <summary>
  /// Must run before Init or any lookup, because every method indexes m_eff_stock up to
  /// EFFECT_PLAY_STOCK_MAX.
  /// </summary>
  public virtual void Load( int ep_stock_max ) {
    // 最大数を保持
    EFFECT_PLAY_STOCK_MAX = ep_stock_max;

    // インスタンスを作る
    m_eff_stock = new EffPlayStock[ EFFECT_PLAY_STOCK_MAX ];
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      m_eff_stock[i] = new EffPlayStock();
    }
  }
  
  public virtual void Init() {
    // インスタンスを初期化
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      m_eff_stock[i].Init();
    }
  }
  
  public virtual void Exec() {

    // 再生中のデータを動かす
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id != 0 ){
        m_eff_stock[i].Exec();
      }
    }
  }
    
  /// <summary>
  /// Returns the first slot whose eff_play_id is 0, or -1 when every slot is busy.
  /// </summary>
  public int FindEffectPlay( int _eff_play ) {
    int idx = -1;

    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id == 0 ){
        idx = i;
        break;
      }
    }

    return idx;
  }

  public int SetEffectPlay( int _eff_play, float rot_y, Transform node_trans, float chara_scale, float hit_scale, bool no_time_stop = false, bool is_st_change = false ) {
    int idx = FindEffectPlay( _eff_play );
    // When the pool is full, only a warning is issued and -1 is returned, so callers must check
    // the result before using it as an index.
    if( idx == -1 ){
      BtlFunc.DEBUG_WARNING( "エフェクトプレイがいっぱいです : " + _eff_play );
    } else {
      m_eff_stock[idx].eff_play_data = DataTableManager.GetData<EffectPlayData>( _eff_play );
      // Writing a nonzero eff_play_id is what marks the slot busy for Exec and FindEffectPlay.
      m_eff_stock[idx].eff_play_id = _eff_play;
      m_eff_stock[idx].frame = 0.0f;
      m_eff_stock[idx].state = EFF_PLAY_STATE.READY;
      m_eff_stock[idx].eff_idx = -1;
      m_eff_stock[idx].eff_uniq = -1;

      m_eff_stock[idx].rot_y = rot_y;
      m_eff_stock[idx].node_trans = node_trans;
      m_eff_stock[idx].chara_scale = chara_scale;
      m_eff_stock[idx].hit_scale = hit_scale;
      m_eff_stock[idx].no_time_stop = no_time_stop;
      m_eff_stock[idx].is_st_change = is_st_change;
    }

    return idx;
  }

  public void EndEffectPlay( int eff_play_id ) {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      // Every slot with this id is ended, each using its row's own fade, so duplicate plays of one
      // id all stop.
      if( m_eff_stock[i].eff_play_id == eff_play_id ){
        m_eff_stock[i].End();
      }
    }
  }

  public void EndEffectPlayIdx( int idx, float fade=0.0f ) {
    // idx must be a valid slot index, such as a non-negative result from SetEffectPlay.
    m_eff_stock[idx].End( fade );
  }

  // フェードをつけて終了させる
  public void EndEffectPlay( int eff_play_id, float fade ) {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id == eff_play_id ){
        m_eff_stock[i].End( fade );
      }
    }
  }

  public void EndEffectPlayAll() {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id != 0 ){
        m_eff_stock[i].End();
      }
    }
  }

  public bool IsEffectPlay( int eff_play_id ) {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id == eff_play_id ){
        return true;
      }
    }
    return false;
  }

  public void PlayAnimation( int eff_play_id, bool is_reverse ) {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      if( m_eff_stock[i].eff_play_id == eff_play_id ){
        m_eff_stock[i].PlayAnimation(is_reverse);
      }
    }
  }

  //=============================================================================
  // エフェクトIDからエフェクトストックを求める
  public int GetEffectStockIdx( int eff_id, float play_time ) {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      // Returns the first active slot whose row uses this effect id; later slots with the same
      // effect are not reported.
      if( m_eff_stock[i].eff_play_id != 0 && m_eff_stock[i].eff_play_data.eff_id == eff_id ){
        return i;
      }
    }
    return -1;
  }

  // インデックスからエフェクトIDを求める
  public int GetEffectID( int idx ) {
    int eff_id = m_eff_stock[idx].eff_play_data.eff_id;
    return eff_id;
  }


  //=============================================================================
  public void CancelEffectPlay() {
    for( int i=0; i<EFFECT_PLAY_STOCK_MAX; i++ ){
      // Only active slots whose row has force 0 and that were not armed with is_st_change are
      // ended, each with zero fade.
      if( m_eff_stock[i].eff_play_id != 0 && m_eff_stock[i].eff_play_data.force == 0 && m_eff_stock[i].is_st_change==false ){
        EndEffectPlayIdx( i );
      }
    }    
  }



}
