/*
 * Builds the tap colliders for a ship: one main box sized from the owner's level data, and one box
 * for each raised height level found in the owner's grid. CreateCollider reads Owner, so SetOwner
 * must run first. It groups raised cells by level, turns each group's extreme cells into a box
 * standing on top of the main box, and SetColliderEnabled switches the main and stair boxes
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船タップ用コライダー管理クラス.
/// </summary>
public class ShipTapCollider : TapCollider
{	
	// コライダー.
	private BoxCollider m_collider = null;		// メインコライダー.
	/// <summary>
	/// One box per distinct positive m_height_level; stays null until CreateCollider runs.
	/// </summary>
	private BoxCollider[] m_stair_colliders = null;	// 階段用コライダー.

	// ベースコライダー.
	public override Collider BaseCollider {
		get {
			return m_collider;
		}
	}

	// コライダーを有効にするか？.
	public override void SetColliderEnabled(bool is_enabled )
	{
		// m_collider is assigned only in CreateCollider, so this needs that call first.
		m_collider.enabled = is_enabled;
		if (m_stair_colliders != null ){
			foreach( BoxCollider c in m_stair_colliders ){
				c.enabled = is_enabled;
			}
		}
	}

	/// <summary>
	/// デバッグ機構用.
	/// </summary>
	public override void SetOwner( Ship owner )
	{
		Owner = owner;
		PlIndex = Owner.m_pl_idx;
		ShipIndex = Owner.m_index;
	}

	/// <summary>
	/// タップ用コライダー作成.
	/// </summary>
	public override void CreateCollider( Vector3 center, float radius = 0.0f )
	{
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		// The height is center.y and the center is moved to half of it, so the box spans from zero
		// to center.y in local space; e.g. center.y 4 gives size y 4 and center y 2.
		collider.size = new Vector3( Owner.m_cl_level_data.coll_size_x, center.y, Owner.m_cl_level_data.coll_size_z );
		Vector3 c = center;
		c.y = center.y * 0.5f;
		collider.center = c;
		m_collider = collider;
		Bounds = m_collider.bounds;

		// 階段用コライダー作成.
		CreateStairCollider( center.y, Owner.Grid );
	}

	/// <summary>
	/// 階段用コライダー作成.
	/// </summary>
	void CreateStairCollider( float gird_y, ShipGrid grid )
	{
		// 検査用ワーク作成.
		Dictionary<int,StairCollWork> work = CalcStairCollWork( grid );

		// 検査用ワークからコライダー作成.
		m_stair_colliders = new BoxCollider[work.Count];
		int i = 0;
		foreach( StairCollWork s in work.Values ) {
			Vector3 bl = Vector3.zero;
			bl.x = grid.GetCellPosition( s.left ).x;
			bl.z = grid.GetCellPosition( s.bottom ).z;

			Vector3 tr = Vector3.zero;
			tr.x = grid.GetCellPosition( s.right ).x;
			tr.z = grid.GetCellPosition( s.top ).z;

			float height = s.height;
			Vector3 center = Vector3.Lerp( bl, tr, 0.5f );
			// The box stands on gird_y: height 2 on gird_y 4 gives center y 5, spanning 4 to 6.
			center.y = height * 0.5f + gird_y;
			BoxCollider collider = gameObject.AddComponent<BoxCollider>();
			collider.center = center;
			// Width and depth run between the extreme cells' positions, so a level with a single
			// cell gets zero width and depth.
			collider.size = new Vector3( tr.x - bl.x, height, tr.z - bl.z );
			m_stair_colliders[i++] = collider;
		}
	}

	// 検査用ワーク.
	private class StairCollWork {
		public float height = -1.0f;
		public int top = -1;
		public int bottom = -1;
		public int left = -1;
		public int right = -1;
	};

	// 階段検査用ワークを計算.
	Dictionary<int,StairCollWork> CalcStairCollWork( ShipGrid grid )
	{
		// 検査用ワーク作成.
		Dictionary<int,StairCollWork> work = new Dictionary<int,StairCollWork>();
		ShipCell[] cells = grid.ShipCells;
		for (int i = 0; i < cells.Length; i++) {
			int level = cells[i].m_height_level;
			if( level > 0){
				if( !work.ContainsKey( level )){
					// ワーク新規登録.
					StairCollWork s = new StairCollWork();
					// Height comes from the first cell met for the level; later cells of that
					// level only widen its row and column extent.
					s.height = cells[i].m_height;
					s.top = s.bottom = s.left = s.right = i;
					work.Add( level, s );
				} else {
					// ワーク更新.
					if( grid.GetRow( i ) > grid.GetRow( work[level].top )){
						work[level].top = i;
					}
					if( grid.GetRow( i ) < grid.GetRow( work[level].bottom )){
						work[level].bottom = i;
					}
					if( grid.GetColumn( i ) > grid.GetColumn( work[level].right )){
						work[level].right = i;
					}
					if( grid.GetColumn( i ) < grid.GetColumn( work[level].left )){
						work[level].left = i;
					}
				}
			}
		}
		return work;
	}
}
