/*
 * Names one cell on one player's ship by three indices, where -1 means unset; fields start at 0
 * until Init runs.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipCellPoint
{
  public int m_ship_pl_idx; // プレイヤーインデックス
  public int m_ship_idx; // 船インデックス
  public int m_cell_idx; // セルインデックス

  public void Init()
  {
    m_ship_pl_idx = -1;
    m_ship_idx = -1;
    m_cell_idx = -1;
  }

  public bool IsValid()
  {
    if(m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
    {
      return true;
    }
    return false;
  }
}
