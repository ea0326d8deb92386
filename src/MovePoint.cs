/*
 * Holds a movement target given either as a player, ship and cell index triple or as a direct
 * BtlObject, with flags for jumping and for how far the target has been settled. An index of -1
 * means unset, and Init restores every field to its default.
 */
using System;
using UnityEngine;

[Serializable]
public class MovePoint
{
  public int m_ship_pl_idx; // 目的船のプレイヤーインデックス
  public int m_ship_idx; // 目的船インデックス
  public int m_cell_idx; // 目的セルインデックス
  public float m_radius; // 目的半径
  public float m_calc_timer; // ターゲット位置の再計算タイマー
  public bool m_jump; // ジャンプ移動
  public bool m_tgt_ok; // ターゲット位置確定
  public bool m_mid_ok; // 途中地点確定
  public bool m_mast; // ターゲット位置が船マストに近い
  public BtlObject m_tgt_obj;

  public MovePoint()
  {
    Init();
  }

  public void Init()
  {
    m_ship_pl_idx = -1;
    m_ship_idx = -1;
    m_cell_idx = -1;
    m_radius = 2f;
    m_calc_timer = 0f;
    m_jump = false;
    m_tgt_ok = false;
    m_mid_ok = false;
    m_mast = false;
    m_tgt_obj = null;
  }
  
  /// <summary>
  /// Either the full ship cell triple or a non-null m_tgt_obj is enough here; IsValidShipCell
  /// accepts only the triple.
  /// </summary>
  public bool IsValid()
  {
    if(m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
    {
      return true;
    }
    else if(m_tgt_obj != null)
    {
      return true;
    }
    return false;
  }

  public bool IsValidShipCell()
  {
    if(m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Ignores the cell index, so a chosen ship without a cell still passes.
  /// </summary>
  public bool IsShipOK()
  {
    if(m_ship_pl_idx != -1 && m_ship_idx != -1)
    {
      return true;
    }
    return false;
  }

  public void Copy(MovePoint move_point)
  {
    m_ship_pl_idx = move_point.m_ship_pl_idx;
    m_ship_idx = move_point.m_ship_idx;
    m_cell_idx = move_point.m_cell_idx;
    m_radius = move_point.m_radius;
    m_calc_timer = move_point.m_calc_timer;
    m_jump = move_point.m_jump;
    m_tgt_ok = move_point.m_tgt_ok;
    m_mid_ok = move_point.m_mid_ok;
    m_mast = move_point.m_mast;
    m_tgt_obj = move_point.m_tgt_obj;
  }
}
