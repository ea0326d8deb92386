/*
 * Sorts icon Transforms inside an NGUI UIGrid by their user data. SortWorkBase stores the grid,
 * and its Sort installs the abstract CompareFunc as the grid's onCustomSort. It also sets
 * repositionNow so the grid reorders its children with that comparison. Subclasses store their
 * condition before calling the base Sort, and SortWorkShip reads each ship's SvShipAllData from
 * its ShipIcon component.
 */
using System;

/// <summary>
/// 動作(Work)に紐づくソートをソートキーで取扱う
/// </summary>
public abstract class SortWorkBase
{
	public UIGrid m_grid = null;			// ソート対象のUIグリッド

	/// <summary>
	/// The color value is the index into this table, and lower ranks sort earlier, so color 4 (rank
	/// 1) comes before color 0 (rank 6).
	/// </summary>
	public int[]	COLOR_TYPE_ORDER		= {
			6,
			5,
			4,
			2,
			1,
			3
		};

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="grid">ソート対象のUIグリッド</param>
	public SortWorkBase(UIGrid grid){
		m_grid = grid;
	}

	//　UIGridが参照するための比較
	protected abstract int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b);

	/// <summary>
	/// ソート
	/// </summary>
	/// <param name="condition">ソート条件</param>
	public virtual void Sort(int condition){
		m_grid.onCustomSort = new BetterList<UnityEngine.Transform>.CompareFunc(CompareFunc);
		m_grid.repositionNow = true;
	}
}

/// <summary>
/// 艦並び替え情報
/// </summary>
public class SortWorkShip : SortWorkBase
{
	public ShipSortCondition m_ship_sort_condition;

	/// <summary>
	/// 艦のソート条件
	/// </summary>
	public enum ShipSortCondition
	{
		SORT_CONDITION_SHIP_GOT,		// 最近入手順
		SORT_CONDITION_SHIP_TYPE,		// タイプ順
		SORT_CONDITION_SHIP_LEVEL,		// レベル順
		SORT_CONDITION_SHIP_HP, 		// HP順
	};

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="grid">ソート対象のUIグリッド</param>
	public SortWorkShip(UIGrid grid) : base(grid)
	{
	}

	/// <summary>
	/// ソート
	/// </summary>
	/// <param name="condition">ソート条件</param>
	public override void Sort(int condition)
	{
		m_ship_sort_condition = (ShipSortCondition)condition;
		base.Sort(condition);
	}

	/// <summary>
	/// 比較関数(並び替え兼ねている)
	/// </summary>
	protected override int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b )
	{
		// 比較対象の艦のユーザーデータ
		SvShipAllData	d1 = GetUserShipData(a);
		SvShipAllData	d2 = GetUserShipData(b);

		// Level and HP put larger values first and drop to the color step on a tie. Type order has
		// no case and uses only that step. Acquisition order compares key ascending and returns at
		// once.
		switch(m_ship_sort_condition){
			// レベル ------------
			case ShipSortCondition.SORT_CONDITION_SHIP_LEVEL:
				int cmpLevel = d2.level - d1.level;
				if(cmpLevel == 0){ break; }
				return cmpLevel;

			// HP --------------
			case ShipSortCondition.SORT_CONDITION_SHIP_HP:
				int hp1 = SimFunc.GetShipHP(d1);
				int hp2 = SimFunc.GetShipHP(d2);
				int cmpHp = hp2 - hp1;
				if(cmpHp == 0){ break; }
				return cmpHp;

			// 入手 ------------
			case ShipSortCondition.SORT_CONDITION_SHIP_GOT:
				if(d1.key > d2.key)	return 1;
				if(d1.key == d2.key)return 0;
				return -1;	
		}

		// ここから色分
		var color1 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[d1.ship_id].color];
		var color2 = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[d2.ship_id].color];
		// When the color rank is the same, the key decides ascending, so ships with different keys
		// never compare equal.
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
	/// <returns>艦のユーザーデータ</returns>
	private SvShipAllData GetUserShipData(UnityEngine.Transform t)
	{
		// Returns null when the Transform carries no ShipIcon.
		ShipIcon component = t.GetComponent<ShipIcon>();
		if (component != null)
		{
			return component.m_sv_ship_all_data;
		}
		return null;
	}
}
