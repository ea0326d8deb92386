/*
 * Drives one effect-play slot from a table row through its whole lifetime. A caller arms the slot
 * with eff_play_data, a nonzero eff_play_id and state READY, then calls Exec on every tick. Once
 * frame reaches the start frame, the effect is spawned and the state becomes PLAY. While in PLAY,
 * node-following types are kept on node_trans, and End is called when the end frame passes or the
 * effect manager reports the effect finished. End frees the slot by zeroing eff_play_id. Every
 * effect-manager call goes through small wrappers that do nothing under TestDefine.TEST_MODE.
 */
using System;
using UnityEngine;

[Serializable]
public class EffPlayStock {
  /// <summary>
  /// Table row for the current play; End returns early while it is null.
  /// </summary>
  public EffectPlayData eff_play_data;
  /// <summary>
  /// Nonzero while the slot is in use; 0 marks the slot free for the pool and stops frame from
  /// advancing.
  /// </summary>
  public int            eff_play_id;
  public EFF_PLAY_STATE state;
  /// <summary>
  /// Time since arming, kept in the same frame units as eff_start_frame and eff_end_frame so they
  /// can be compared directly.
  /// </summary>
  public float          frame;
  /// <summary>
  /// Handle filled by SetEffect together with eff_uniq; it is -1 until the effect is spawned and is
  /// passed back on every later manager call.
  /// </summary>
  public int            eff_idx;
  public int            eff_uniq;
  /// <summary>
  /// Yaw in degrees used by the POS node types; the NO_ROT types keep whatever value the slot was
  /// armed with.
  /// </summary>
  public float          rot_y;
  public Vector3        offset_pos;
  public float          offset_rot_y;
  public Transform      node_trans;       // ノードトランスフォーム
  public float          chara_scale;      // キャラクタのスケール
  public float          hit_scale;        // ヒットレンジのスケール
  public BtlEffect      btl_effect;       // エフェクト
  public bool           no_time_stop;
  public bool           is_st_change;

  public EffPlayStock() {
  }

  /// <summary>
  /// Resets the slot to idle; eff_play_data is not cleared, so the previous row stays attached.
  /// </summary>
  public void Init() {
    eff_play_id   = 0;
    state         = EFF_PLAY_STATE.NONE;
    frame         = 0.0f;
    eff_idx       = -1;
    eff_uniq      = -1;
    rot_y         = 0.0f;
    offset_pos    = Vector3.zero;
    offset_rot_y  = 0.0f;
    node_trans    = null;
    chara_scale   = 1.0f;
    hit_scale     = 1.0f;
    btl_effect    = null;
    no_time_stop  = false;
    is_st_change  = false;
  }

  /// <summary>
  /// READY is tested before PLAY, so the tick that spawns the effect also runs its first follow
  /// update and end check. Frame is advanced last, so the first start check sees frame 0.
  /// </summary>
  public void Exec() {
    // readyチェック
    if( state == EFF_PLAY_STATE.READY ){
      ExecEffectPlay_READY();
    }

    // PLAYへ
    if( state == EFF_PLAY_STATE.PLAY ){
      ExecEffectPlay_PLAY();
    }

    // フレーム更新
    if( eff_play_id != 0 ){
      frame += BtlFunc.GetFrameTime( no_time_stop ) * BtlDef.EXCEL_FRAME_RATE;
    }
  }

  // posとrotを変換してeffectのエミッションへ送る
  public void CalcEffectPlayMatrix(
    ref Vector3 out_pos, ref Quaternion out_qua,
    Vector3 base_pos, Quaternion base_qua,
    Vector3 offset_pos, Quaternion offset_qua
  ) {
    // The result position is base_pos plus offset_pos rotated by offset_qua, because column 3 of
    // m_mtc * m_ofs is that translation. Example: base_pos (1,0,0), offset_qua a 90 degree yaw and
    // offset_pos (0,0,2) give (3,0,0). The result rotation is base_qua followed by the table's
    // rx/ry/rz plus debug offsets, and it does not depend on offset_qua.
    out_pos = Vector3.zero;
    out_qua = Quaternion.identity;
    Matrix4x4 m;
    Matrix4x4 m_base = Matrix4x4.identity;
    Matrix4x4 m_ofs  = Matrix4x4.TRS( offset_pos, Quaternion.identity, Vector3.one );
    Matrix4x4 m_mtc  = Matrix4x4.TRS( base_pos, offset_qua, Vector3.one );
    Quaternion q_ofs = Quaternion.identity;

    // 回転
    q_ofs = Quaternion.Euler(
        eff_play_data.rx + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RX,
        eff_play_data.ry + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RY,
        eff_play_data.rz + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RZ
    );

    m = m_mtc * m_ofs;
    Quaternion q_after = base_qua * q_ofs;

    out_pos = m.GetColumn( 3 );
    out_qua = q_after;
  }

  public void ExecEffectPlay_READY() {
    // Until frame reaches the table start frame plus the debug offset nothing happens; the slot
    // stays READY and is retried on each Exec.
    if( frame >= eff_play_data.eff_start_frame+BtlDebugParam.DBGPRM.EFFPL_ADD_START_FRAME ){
      Vector3 sca    = Vector3.zero;
      Vector3 ep_pos = Vector3.zero;
      Vector3 eff_pos= Vector3.zero;
      Quaternion eff_qua = Quaternion.identity;

      switch( eff_play_data.eff_node_type ){
      // GLOBAL places the effect at the table offset from the world origin and never reads
      // node_trans.
      case BTL_NODE_TYPE.GLOBAL:
        {
          // 位置
          float px = eff_play_data.off_x+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X;
          float py = eff_play_data.off_y+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y;
          float pz = eff_play_data.off_z+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z;
          ep_pos.Set( px, py, pz );

          CalcEffectPlayMatrix(
            ref eff_pos, ref eff_qua,
            Vector3.zero, Quaternion.identity,
            ep_pos, Quaternion.identity
          );
        }
        break;
      case BTL_NODE_TYPE.POS:
      case BTL_NODE_TYPE.POS_SET:
      case BTL_NODE_TYPE.POS_ROT:
      case BTL_NODE_TYPE.POS_SET_ROT:
      case BTL_NODE_TYPE.POS_NO_ROT:
      case BTL_NODE_TYPE.POS_NO_ROT_SET:
        {
          // POS and POS_SET drop the yaw, the NO_ROT types keep the armed rot_y, and the ROT types
          // read the node's current yaw; all six types need node_trans.
          if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS ||
              eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_SET ){
            rot_y = 0.0f;
          } else
          if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT ||
              eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT_SET ){
            // 回転はしない
          } else {
            rot_y = node_trans.rotation.eulerAngles.y;
          }

          // ノード
          Vector3 node_pos = node_trans.position;

          // 位置
          float px = eff_play_data.off_x+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X;
          float py = eff_play_data.off_y+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y;
          float pz = eff_play_data.off_z+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z;
          ep_pos.Set( px, py, pz );

          // The offset direction and the result rotation use the same yaw-only rotation, so the
          // node's pitch and roll are ignored for these types.
          Quaternion offset_qua = Quaternion.Euler( 0, rot_y, 0 );
          Quaternion base_qua   = Quaternion.Euler( 0, rot_y, 0 );

          // 計算
          CalcEffectPlayMatrix(
            ref eff_pos, ref eff_qua,
            node_pos, base_qua,
            ep_pos, offset_qua
          );
        }
        break;
      case BTL_NODE_TYPE.MATRIX:
      case BTL_NODE_TYPE.MATRIX_SET:
        {
          // ノード
          Vector3 node_pos = node_trans.position;
          // MATRIX types use the node's full rotation both to turn the offset and as the effect's
          // base orientation.
          Quaternion qua  = node_trans.rotation;

          // 位置
          float px = eff_play_data.off_x+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X;
          float py = eff_play_data.off_y+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y;
          float pz = eff_play_data.off_z+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z;
          ep_pos.Set( px, py, pz );

          Quaternion offset_qua = qua;

          // 計算
          CalcEffectPlayMatrix(
            ref eff_pos, ref eff_qua,
            node_pos, qua,
            ep_pos, offset_qua
          );
        }
        break;
      default:
        BtlFunc.DEBUG_BREAK();
        break;
      }

      // エフェクト再生
      btl_effect = SetEffect( ref eff_idx, ref eff_uniq, eff_play_data.eff_id, eff_pos, eff_qua, IsForceLoop(), IsStartPlayAnimation(), IsStartPlayAnimationReverse(), no_time_stop );
      float eff_sx = eff_play_data.sx + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SX;
      float eff_sy = eff_play_data.sy + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SY;
      float eff_sz = eff_play_data.sz + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SZ;
      sca.x = eff_sx;
      sca.y = eff_sy;
      sca.z = eff_sz;

      // キャラスケールをかける
      if( eff_play_data.no_chara_scale == 0 ){
        sca = sca * chara_scale;
      }

      // ヒットレンジのスケールをかける
      if( eff_play_data.hit_range_scale == 1 ){
        sca = sca * hit_scale;
      }

      // データに保持
      SetOffsetScale( eff_play_data.eff_id, eff_idx, eff_uniq, sca );

      // 再生スピード
      SetPlaySpeed( eff_play_data.eff_id, eff_idx, eff_uniq, eff_play_data.speed );

      // Because the state becomes PLAY here, Exec runs ExecEffectPlay_PLAY in the same tick.
      state = EFF_PLAY_STATE.PLAY;

      // Effects that ignore time stop also register their particle system, animation and
      // GameObject with the skill manager.
      if (no_time_stop && btl_effect != null) {
        // btl_effect is null when no effect was spawned (TEST_MODE, or effect id 0).
        BtlMain.GetBtlMain().m_skill_manager.AddSkillParticle(btl_effect.m_ps);
        BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(btl_effect.m_anim);
        BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(btl_effect.gameObject);
      }

    }
  }

  public void ExecEffectPlay_PLAY() {
    // Only POS, POS_ROT, POS_NO_ROT and MATRIX follow the node on every tick; GLOBAL and the _SET
    // types stay where READY placed them.
    switch( eff_play_data.eff_node_type ){
    case BTL_NODE_TYPE.POS:
    case BTL_NODE_TYPE.POS_ROT:
    case BTL_NODE_TYPE.POS_NO_ROT:
      {
        // 追従する場合
        if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS ){
          rot_y = 0;
        } else
        if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT ){
          // 回転はしない
        } else {
          rot_y = node_trans.rotation.eulerAngles.y;
        }

        Vector3 node_pos = node_trans.position;

        // 位置
        Vector3 pos = Vector3.zero;
        pos.Set( eff_play_data.off_x+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );

        // Unlike the READY path, this follow path builds the yaw rotation with an x angle of
        // 0.0001 instead of 0.
        Quaternion offset_qua = Quaternion.Euler( 0.0001f, rot_y, 0 );
        Quaternion base_qua   = Quaternion.Euler( 0.0001f, rot_y, 0 );

        // 計算
        Vector3 eff_pos        = Vector3.zero;
        Quaternion eff_qua     = Quaternion.identity;
        CalcEffectPlayMatrix(
          ref eff_pos, ref eff_qua,
          node_pos, base_qua,
          pos, offset_qua
        );

        // The recomputed pose is pushed to the live effect on every tick, so it tracks a moving
        // node.
        SetPosRot( eff_play_data.eff_id, eff_idx, eff_uniq, eff_pos, eff_qua );
      }
      break;
    case BTL_NODE_TYPE.MATRIX:
      {
        // 追従する場合
        // ノード
        Vector3 node_pos = node_trans.position;
        Quaternion node_qua  = node_trans.rotation;

        // 位置
        Vector3 pos = Vector3.zero;
        pos.Set( eff_play_data.off_x+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X, eff_play_data.off_y+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y, eff_play_data.off_z+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );

        Quaternion offset_qua = node_qua;

        // 計算
        Vector3 eff_pos        = Vector3.zero;
        Quaternion eff_qua     = Quaternion.identity;
        CalcEffectPlayMatrix(
          ref eff_pos, ref eff_qua,
          node_pos, node_qua,
          pos, offset_qua
        );

        SetPosRot( eff_play_data.eff_id, eff_idx, eff_uniq, eff_pos, eff_qua );
      }
      break;
    case BTL_NODE_TYPE.GLOBAL:
      // 何もしない
      break;
    case BTL_NODE_TYPE.POS_SET:
      // 何もしない
      break;
    case BTL_NODE_TYPE.POS_SET_ROT:
      // 何もしない
      break;
    case BTL_NODE_TYPE.POS_NO_ROT_SET:
      // 何もしない
      break;
    case BTL_NODE_TYPE.MATRIX_SET:
      // 何もしない
      break;
    default:
      BtlFunc.DEBUG_BREAK();
      break;
    }

    // 再生スピード
    SetPlaySpeed( eff_play_data.eff_id, eff_idx, eff_uniq, eff_play_data.speed );

    // 終了条件
    bool is_end = IsEndOK();
    if( is_end ){
      End();
    }
  }
  
  
  /// <summary>
  /// An eff_end_frame of 0 means the frame limit never applies; only End or the manager's own end
  /// stops the effect.
  /// </summary>
  public bool IsForceLoop() {
    // データ0の場合は、無限ループ
    if( eff_play_data.eff_end_frame == 0 ){
      return true;
    }
    return false;
  }


  public bool IsStartPlayAnimation() {
    return (eff_play_data.start_play_anim==1);
  }

  /// <summary>
  /// Reverse counts only when start_play_anim is 1; otherwise the result is false whatever the
  /// reverse column holds.
  /// </summary>
  public bool IsStartPlayAnimationReverse() {
    if( IsStartPlayAnimation() ){
      return (eff_play_data.start_play_anim_reverse==1);
    }
    return false;
  }

  /// <summary>
  /// True once the frame limit is reached (this test is skipped when eff_end_frame is 0) or once
  /// the manager reports the effect ended. Under TEST_MODE the manager test is always false, so
  /// only the frame limit applies.
  /// </summary>
  public bool IsEndOK() {
    if( eff_play_data.eff_end_frame != 0 && frame >= eff_play_data.eff_end_frame+BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME ){
      return true;
    }

    if( IsEndEffect( eff_play_data.eff_id, eff_idx, eff_uniq ) == true ){
      return true;
    }

    return false;
  }

  public void End() {
    End( eff_play_data.fade );
  }
  public void End( float fade ) {
    if( eff_play_data == null ){ return; }

    // The manager is asked to stop the effect only while it still reports it as running. The slot
    // fields below are reset in either case, which frees the slot for FindEffectPlay.
    if( IsEndEffect( eff_play_data.eff_id, eff_idx, eff_uniq ) == false ){
      EndEffect( eff_play_data.eff_id, eff_idx, eff_uniq, fade );
    }

    eff_play_id = 0;
    frame = 0.0f;
    state = EFF_PLAY_STATE.NONE;
    eff_idx = -1;
  }


  // エフェクト系
  public BtlEffect SetEffect( ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim=false, bool is_anim_reverse=false, bool no_time_stop=false ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return null; } 

    // Under TEST_MODE this returns null and leaves out_idx and out_uniq as they were, which is -1
    // after arming.
    return BtlMain.GetBtlMain().m_effect_manager.SetEffect( ref out_idx, ref out_uniq, eff_id, pos, qua, force_loop, is_play_anim, is_anim_reverse, no_time_stop );
  }

  public bool IsEndEffect( int eff_id, int idx, int uniq ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return false; } 

    return BtlMain.GetBtlMain().m_effect_manager.IsEndEffect( eff_id, idx, uniq );
  }

  public void EndEffect( int eff_id, int idx, int uniq, float fade ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return; } 

    BtlMain.GetBtlMain().m_effect_manager.EndEffect( eff_id, idx, uniq, fade );
  }

  // 再生スピード設定
  public void SetPlaySpeed( int eff_id, int idx, int uniq, float spd ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return; } 

    BtlMain.GetBtlMain().m_effect_manager.SetPlaySpeed( eff_id, idx, uniq, spd );
  }
  
  // 位置回転セット
  public void SetPosRot( int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return; } 

    BtlMain.GetBtlMain().m_effect_manager.SetPosRot( eff_id, idx, uniq, pos, qua );
  }

  // オフセットスケール設定
  public void SetOffsetScale( int eff_id, int idx, int uniq, Vector3 scale ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return; } 
    
    BtlMain.GetBtlMain().m_effect_manager.SetOffsetScale( eff_id, idx, uniq, scale );
  }

  public void PlayAnimation( bool is_reverse ) {
    // 単体テスト時は何もしない
    if( TestDefine.TEST_MODE ){ return; } 

    // Uses this slot's own handle, so it acts only on an effect already spawned by READY; before
    // that the handle is still -1.
    BtlMain.GetBtlMain().m_effect_manager.PlayAnimation( eff_play_data.eff_id, eff_idx, eff_uniq, is_reverse );
  }

  // 残り時間計算
  public  float GetRemainTime() {
    // 0は無限ループ
    if( eff_play_data.eff_end_frame == 0 ){
      // A looping effect reports a fixed 1000 instead of a computed time.
      return 1000.0f;
    }

    // Remaining frames are truncated to int before conversion. With end 60, a debug offset of 0
    // and frame 15.5, the value 44.5 becomes 44 and is then converted to seconds at
    // EXCEL_FRAME_RATE.
    int calc_frame = (int)(eff_play_data.eff_end_frame+BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME-frame);
    float ret = BtlFunc.ChangeFrame2Sec( calc_frame, BtlDef.EXCEL_FRAME_RATE );

    return ret;
  }

}
