/*
 * Builds and runs a ship's cannons, grouped by cannon id. Load adds a ShipCannon to each node slot
 * that has a valid id, then adds one ShipCannonOperator to the owner ship for each distinct id and
 * gives it that id's cannons. Init, Exec, firing, ammo and range display go to those operators. An
 * index here is a position in the operator array, not a node slot.
 */
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

public class ShipCannonManager : MonoBehaviour
{
	private Ship m_owner;
	private ShipCannonOperator[] m_cannon_kinds;

	public ShipCannonOperator[] Operator { get { return m_cannon_kinds; } }

	/* ======================================================================== */
	/*  PUBLIC                                                                  */
	/* ======================================================================== */
	public void Load(Ship owner, int[] cannon_id, Transform[] nodes)
	{
		m_owner = owner;

		List<ShipCannon> cannons = new List<ShipCannon>(cannon_id.Length);
		for (int i = 0; i < cannon_id.Length; ++ i)
		{
			// Slots past the end of nodes, ids of -1 or below, and null nodes are skipped, so
			// there can be fewer cannons than ids; each cannon keeps its slot number i.
			if (nodes.Length <= i) { continue; }
			int id = cannon_id[i];
			if (id <= -1) { continue; }
			Transform tran = nodes[i];
			if (tran == null) { continue; }

			ShipCannon com = nodes[i].gameObject.AddComponent<ShipCannon>();
			BtlPlayer my_player = m_owner.m_my_player;
			BtlPlayer en_player = m_owner.m_en_player;
			com.Load(my_player, en_player, id, owner.m_level, m_owner.m_pl_idx, m_owner.m_index, i);
			cannons.Add(com);
		}

		// HashSet gives no ordering promise, so operator order need not follow slot order.
		HashSet<int> unique_cannon_ids = new HashSet<int>();
		foreach (ShipCannon cannon in cannons)
		{
			int id = cannon.CannonID;
			if (id <= -1) { continue; }
			unique_cannon_ids.Add(id);
		}

		m_cannon_kinds = new ShipCannonOperator[unique_cannon_ids.Count];
		int j = 0;
		foreach (int id in unique_cannon_ids)
		{
			// Each group holds at least one cannon, because ids come only from cannons that were
			// made.
			ShipCannon[] sorted_cannons = LinqWrapper.Linq.ToArray(LinqWrapper.Linq.Where(cannons, n => n.CannonID == id));
			m_cannon_kinds[j] = m_owner.gameObject.AddComponent<ShipCannonOperator>();
			m_cannon_kinds[j].Load(m_owner, sorted_cannons, id, owner.m_level);
			j++;
		}
	}

	public void Init()
	{
		foreach (ShipCannonOperator op in m_cannon_kinds)
		{
			op.Init();
		}
	}

	public void Exec()
	{
		foreach (ShipCannonOperator op in m_cannon_kinds)
		{
			op.Exec();
		}
	}


	public void ResetData()
	{
		// Running Init again restores each operator's ammo and reload state.
		Init();
	}

	public void ChangeTransform(int index, Transform[] change_to)
	{
		m_cannon_kinds[index].ChangeTransform(change_to);
	}

    /* ------------------------------------------------------------ */
    /*	敵を指定して、砲台で射撃を実行する.
    /* ------------------------------------------------------------ */
	public void		FireCannons(int index, Vector3 tgt_pos, Ship enemy_ship)
	{
		// An out-of-range index is ignored. The chosen operator fires all of its cannons.
		if( index < 0 || index >= m_cannon_kinds.Length ) { return; }
		m_cannon_kinds[index].FireCannons( index, tgt_pos, enemy_ship );
    }

    /* ------------------------------------------------------------ */
    /*	砲弾の残量.
    /* ------------------------------------------------------------ */
	public int		GetShotRemain()
	{
		int remain = 0;
		foreach (ShipCannonOperator op in m_cannon_kinds)
		{
			// Sums across operators; ammo of 3 and 2 gives 5.
			remain += op.ShotRemain;
		}
		return remain;
	}

    /* ------------------------------------------------------------ */
    /*	砲弾の残量を加算する.
    /* ------------------------------------------------------------ */
	public void	RecoverCannon( int add )
	{
		foreach(ShipCannonOperator op in m_cannon_kinds)
		{
			// Every operator gets add, so adding 1 with three operators raises the total by 3.
			op.RecoverShot( add );
		}
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetCannonTimerRatio
	/*  概  要   : 砲台タイマーの割合を取得.
	/* ------------------------------------------------------------ */
	public float		GetCannonTimerRatio( int index )
	{
		// Has no bounds check, unlike FireCannons, so an out-of-range index throws.
		return m_cannon_kinds[ index ].ReloadTimeRatio;
	}

	/* ------------------------------------------------------------ */
	/*  ShowAttackRange()
	/*	概  要  : 攻撃範囲表示.
	/* ------------------------------------------------------------ */
	public void		ShowAttackRange()
	{
		foreach( ShipCannonOperator op in m_cannon_kinds )
		{
			op.ShowAttackRange();
		}
	}

}
