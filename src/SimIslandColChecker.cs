/*
 * Reports whether a ship is on the island by asking each child trigger for its list of ships
 * inside. The first instance to wake becomes Instance; later ones destroy their own GameObject.
 */
using UnityEngine;
using System;

/// <summary>
/// <para> 船が島に当たっているかどうか </para>
/// </summary>
public class SimIslandColChecker : MonoBehaviour {

[SerializeField]
    private SimIslandColCheckerChild[] col_children;

    private static SimIslandColChecker instance;

    public static SimIslandColChecker Instance
    {
        get { return instance; }
    }

	// Use this for initialization
	void Awake () {
        if (instance == null)
        {
            // インスタンスが存在しない場合はこのインスタンスをセットする
            instance = this;
        }
        else
        {
            // 既にインスタンスが存在する場合はこのインスタンスを破棄する
            Destroy(gameObject);
        }
	}

    public bool IsOnIsland(SimShip ship)
    {
        // Returns true as soon as any child lists the ship.
        for (int i = 0; i < col_children.Length; ++i)
        {
            if (col_children[i].LandShipList.Contains(ship))
            {
                return true;
            }
        }

        return false;
    }
}
