/*
 * Sorts the ship icon children of an NGUI UIGrid. SortListBase keeps the grid, and its Sort
 * installs the abstract CompareFunc as the grid's custom sort. SortListShip overrides Sort to
 * store the chosen condition before calling the base, so the comparison reads the new value. Ties,
 * and the type condition, fall through to a color rank and then to the ship key.
 */
using System;
using UnityEngine;

public abstract class SortListBase
{
	public UIGrid m_grid;			// ソート対象のUIグリッド

	/// <summary>
	/// The color value is used as the index and gives a rank, and lower ranks sort first: color 4
	/// reads 1 and color 0 reads 6, so color 4 comes before color 0.
	/// </summary>
	public int[]	COLOR_TYPE_ORDER		= {
			6,
			5,
			4,
			2,
			1,
			3
		};

	//　UIGridが参照するための比較。。
	protected abstract int CompareFunc(Transform a, Transform b);

	/// <summary>デフォルトのグリッド</summary>
	public SortListBase(UIGrid grid){
		m_grid = grid;
	}

	/// <summary>ソート</summary>
	public virtual void Sort(int condition){
		// The grid calls this for each pair of child Transforms, and setting repositionNow makes
		// it lay them out again.
		m_grid.onCustomSort = new BetterList<Transform>.CompareFunc(CompareFunc);
		m_grid.repositionNow = true;
	}
}

/// <summary>
/// 艦並び替え情報
/// </summary>
public class SortListShip : SortListBase
{
	public ShipSortCondition m_ship_sort_condition;

	/// <summary>艦の並び替え条件</summary>
	public enum ShipSortCondition {
		SORT_CONDITION_SHIP_GOT,		// 最近入手順
		SORT_CONDITION_SHIP_TYPE,		// タイプ順
		SORT_CONDITION_SHIP_LEVEL,		// レベル順
		SORT_CONDITION_SHIP_HP, 		// HP順
	};

	/// <summary>デフォルトのグリッド</summary>
	public SortListShip(UIGrid grid) : base(grid){
	}
	
	public override void Sort(int condition)
	{
		m_ship_sort_condition = (ShipSortCondition)condition;
		base.Sort(condition);
	}

	// 必要な情報を比較する関数(並びも兼ねている)
	protected override int CompareFunc(Transform a, Transform b ){
		SvShipAllData	d1 = GetUserShipData(a);
		SvShipAllData	d2 = GetUserShipData(b);

		// Level and HP put higher values first (d2 minus d1) and go on to the color step on a tie.
		// Type order has no case and uses only that step, while acquisition order returns at once
		// with the lower key first.
		switch(m_ship_sort_condition){
		// レベル ------------
		case ShipSortCondition.SORT_CONDITION_SHIP_LEVEL:
		int cmpLevel = d2.level - d1.level;
			if(cmpLevel == 0){
				break;
			}
			return cmpLevel;

		// HP --------------
		case ShipSortCondition.SORT_CONDITION_SHIP_HP:
			int hp1 = SimFunc.GetShipHP(d1);
			int hp2 = SimFunc.GetShipHP(d2);
			int cmpHp = hp2 - hp1;
			if(cmpHp == 0){
				break;
			}
			return cmpHp;

		// 入手 ------------
		case ShipSortCondition.SORT_CONDITION_SHIP_GOT:
			if(d1.key > d2.key)	return 1;
			if(d1.key == d2.key)return 0;
			return -1;	
		}

		// ---- ここから色分
		var color1 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[d1.ship_id].color];
		var color2 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[d2.ship_id].color];
		if(color1 == color2){
			if(d1.key > d2.key)	return 1;
			if(d1.key == d2.key)return 0;
			return -1;	
		}
		return color1 - color2;
	}

	/// <summary>
	/// 艦のユーザーデータを取得する。
	/// </summary>
	/// <returns>The user ship data.</returns>
	private SvShipAllData GetUserShipData(Transform t)
	{
		ShipIcon component = t.GetComponent<ShipIcon>();
		if (component != null)
		{
			return component.m_sv_ship_all_data;
		}
		return null;
	}
}
