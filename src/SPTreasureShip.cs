/*
 * Marks a ship as the special-area treasure ship and supplies one shared, fixed set of ship data
 * for it.
 */
using UnityEngine;

/// <summary>
/// 宝箱船一隻分SPの情報
/// </summary>
public class SPTreasureShip : Ship {

    /*
     * 戦闘用の船ID
     * リソース用 : 10070060000
     * 戦闘用 : 70060000
     */
    private const int   TREASURE_SHIP_ID = 70060000;

    // ----------------
    //
    // メソッド
    //
    // ----------------
    /// <summary>
    /// スペシャルエリア宝箱船か.
    /// </summary>
    public override bool IsSPTreasureShip()
    {
        // Always true for this type, which lets code holding a Ship tell a treasure ship apart.
        return true;
    }


    //-----------------------------------------------------------------
    /*
     * 敵で倒されたとき、アイテム産出のために渡す船データ
     */
    //-----------------------------------------------------------------
    private static      SvShipAllData       s_treasure_ship     = null;
    /// <summary>
    /// The data is built on first access and the same object is returned after that, so any change
    /// a caller makes is seen by every later caller.
    /// </summary>
    public  static      SvShipAllData       SP_TREASURE_SHIP
    {
        get
        {
            if (s_treasure_ship == null)
            {
                s_treasure_ship                             = new SvShipAllData();
                s_treasure_ship.ship_id                     = TREASURE_SHIP_ID;
                s_treasure_ship.level                       = 1;
                s_treasure_ship.key                         = 0;
                s_treasure_ship.pos_x                       = 0;
                s_treasure_ship.pos_y                       = 0;
                s_treasure_ship.atk_pos_x                   = 0;
                s_treasure_ship.atk_pos_y                   = 0;
                // -1 for sortie_index, zero positions, and empty soldier and object arrays make up
                // the fixed default this data carries.
                s_treasure_ship.sortie_index                = -1;
                s_treasure_ship.is_building                 = 0;
                s_treasure_ship.soldiers                    = new SvSoldierTeamObj[0];
                s_treasure_ship.objdata                     = new SvShipObjectOne[0];
                s_treasure_ship.last_build_start_time       = 0;
                s_treasure_ship.last_build_end_time         = 0;
                s_treasure_ship.is_drop                     = 1;
            }
            return s_treasure_ship;
        }
    }
}
