/*
 * Sets up a ship's pathfinding grid to match that ship's cell grid. Setup copies the row count,
 * column count and cell size into the grid component, re-runs the grid's Awake with its existing
 * origin, marks each cell solid or free according to the ship grid's pass-through test, and hands
 * the grid back to the ship grid. The player and ship indices are the keys PathFindManager uses
 * for lookups.
 */
using UnityEngine;
using MGR       = SimpleAI.PathSystem.PathManager;
using PG        = SimpleAI.Navigation.PathGrid;
using OG        = SimpleAI.Navigation.ObstacleGrid;
using SA_GRID   = SimpleAI.Navigation.GridObject;

using PATH_FIND = SimpleAI.PathSystem.PathFinder;

//------------------------------------------------------------------
/// <summary>
/// 経路探索を行うクラス
/// </summary>
//------------------------------------------------------------------
public class PathFinder : MonoBehaviour {

    public int                  m_pl_idx;           // プレイヤーのインデックス（攻撃側：０、防衛側：１、防衛側砦船あり：２～）
    public int                  m_ship_idx;         // プレイヤ内の船のインデックス

    // 経路探索のコンポーネント
    public PathManagerComponent m_path_manager;
    public PathGridComponent    m_path_grid_comp;
    public ObstacleGridComponent m_obstacle_grid_comp;

    ShipGrid m_ship_grid;

    public void Setup(ShipGrid ship_grid)
    {
        // This reference has to be stored first, because SetSolidityToPathGrid reads it.
        m_ship_grid = ship_grid;

        int     row         = m_ship_grid.RowCount;
        int     column      = m_ship_grid.ColumnCount;
        float   cell_size   = m_ship_grid.CellSize;
        m_path_grid_comp.m_numberOfRows = row;
        m_path_grid_comp.m_numberOfColumns = column;
        m_path_grid_comp.m_cellSize = cell_size;

        PG          path_grid   = m_path_grid_comp.PathGrid;
        // The grid is rebuilt with the new size but keeps its current origin.
        path_grid.Awake( m_path_grid_comp.PathGrid.Origin, row, column, cell_size, false ); // パスグリッドの初期化

        // グリッドの固さ設定
        SetSolidityToPathGrid( path_grid );

        // The ship grid gets the grid only after every cell's solidity is set.
        m_ship_grid.SetPathGrid( path_grid );
    }

    // パスファインディンググリッドのセルの固さの設定
    private void SetSolidityToPathGrid(PG path_grid )
    {
        // Cell index i in the ship grid is used as the same index in the path grid, so both grids
        // have to number their cells the same way.
        for ( int i = 0; i < m_ship_grid.ShipCells.Length; i++ )
        {
            if ( m_ship_grid.CanPassThrough ( i ) )
            {
                path_grid.SetSolidity(i, false);
            }
            else
            {
                path_grid.SetSolidity(i, true);
            }
        }
    }
}
