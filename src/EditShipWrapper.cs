/*
 * Wraps one placed ship in the edit scene. Load stores the placement data, records name, level and
 * index through EditTapObject.Load, adds an EditShip loaded from the server ship data, and places
 * the object at the given origin plus the ship's stored offset. A tap is forwarded to the fleet
 * set manager. Select saves the current position as PrevPosition and shows the ship UI, the arrow
 * and the attack range. Move shifts the ship by a delta, and MoveEnd snaps it to whole units and
 * selects again. In victory condition mode these calls show or hide the victory UI, or do nothing.
 */
using UnityEngine;

/// <summary>
/// エディット戦艦ラッパー.
/// </summary>
public class EditShipWrapper : EditTapObject
{
	//=========================================================================
	// 変数定義.
	//=========================================================================
	// データ.
	private BtlShipPlacementData m_placement_data;	// 配置データ.

	private EditShip	m_ship;             // 戦艦.

	private Vector3 m_prev_move_pos;       // ひとつ前の場所.

	//-------------------------------------------------------------------------
	// プロパティ.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 戦艦.
	/// </summary>
	public EditShip Ship
	{
		get{ return m_ship; }
	}
	/// <summary>
	/// 配置データ：配置名.
	/// </summary>
	public string PLACEMENT_NAME
	{
		get{ return m_placement_data.code_name; }
	}
	/// <summary>
	/// 配置データ：配置ファイルID.
	/// </summary>
	public int FILE_ID
	{
		// FILE_ID comes from the key's id field, and PLACEMENT_ID from the same key's level field.
		get{ return m_placement_data.key.id; }
	}
	/// <summary>
	/// 配置データ：配置ID.
	/// </summary>
	public int PLACEMENT_ID
	{
		get{ return m_placement_data.key.level; }
	}
	/// <summary>
	/// 座標.
	/// </summary>
	public Vector3 Position
	{
		get { return this.transform.position; }
		set { this.transform.position = value; }
	}
	/// <summary>
	/// ひとつ前の座標.
	/// </summary>
	public Vector3 PrevPosition
	{
		get { return m_prev_move_pos; }
	}
	/// <summary>
	/// 戦艦：レベル.
	/// </summary>
	public int Level
	{
		get{ return m_ship.m_level; }
	}
	/// <summary>
	/// 戦艦：戦艦レベルデータ.
	/// </summary>
	public ClShipLevelData LevelData
	{
		get{ return m_ship.m_cl_level_data; }
	}

	//=========================================================================
	// メソッド.
	//=========================================================================
	/// <summary>
	/// 読み込み.
	/// </summary>
	public void Load
	(
		SvShipAllData	  ship_all_data,
		BtlShipPlacementData placement_data,
		Vector3 init_pos, int index
	)
	{
		m_placement_data = placement_data;
		// PLACEMENT_NAME reads m_placement_data, so the data must be stored on the line above
		// first; the index is passed both as ship_index and as m_index.
		Load(PLACEMENT_NAME, ship_all_data.level, index, index, TAP_OBJ_TYPE.SHIP);

		// 戦艦ロード.
		m_ship   = this.gameObject.AddComponent<EditShip>();
		int ship_id = ship_all_data.ship_id;
		m_ship.Load(null, null, ship_id, 0, index, ship_all_data);

		// 戦艦レイヤー.
		m_ship.gameObject.layer = (int)GameDefine.LAYER.SIM_EDIT;

		// 座標設定.
		init_pos.x += ship_all_data.pos_x;
		// The stored pos_y goes to world z because ships are placed on the x-z plane: an origin of
		// (10, 0, 5) with pos_x 3 and pos_y 4 gives (13, 0, 9).
		init_pos.z += ship_all_data.pos_y;
		Position = init_pos;
	}

	/// <summary>
	/// マテリアル切り替え.
	/// </summary>
	public void ChangeMaterial( bool is_over )
	{
		m_ship.ChangeMaterial(is_over);
	}

	/// <summary>
	/// 座標設定.
	/// </summary>
	public void SetPosition( Vector3 pos )
	{
		m_ship.SetPosition( pos );
	}

	/// <summary>
	/// 方向設定.
	/// </summary>
	public void SetDirection(float dir, AD_TYPE ad)
	{
		// The ad value is set before SetDirection, so the direction call runs with the new value.
		m_ship.m_ad_type = ad;
		m_ship.SetDirection(dir);
	}
	/// <summary>
	/// 部位オフセット取得.
	/// </summary>
	public Vector3 GetPartOffset( SHIP_PART_TYPE part_type )
	{
		// Forts give a zero offset for every part type.
		if(m_ship.IsFort())
			return Vector3.zero;

		return m_ship.GetPartOffset( part_type );
	}

	/// <summary>
	/// 戦艦編成交換可能か.
	/// </summary>
	public bool CanReplace(EditShipWrapper to_wrappper)
	{
		return m_ship.CanReplace(to_wrappper.Ship);
	}
	/// <summary>
	/// 戦艦編成交換.
	/// </summary>
	public void Replace(EditShipWrapper to_wrappper)
	{
		// インデックス交換.
		int my_idx = this.m_index;
		// Only m_index is swapped; the ship_index stored by Load stays the same on both wrappers.
		int to_idx = to_wrappper.m_index;
		this.m_index = to_idx;
		to_wrappper.m_index = my_idx;

		// The EditShip gets this wrapper's PrevPosition, which only Select sets, so it holds the
		// position from the last selection outside victory mode.
		m_ship.Replace(m_prev_move_pos, to_wrappper.Ship);
	}

	//-------------------------------------------------------------------------
	// タップイベント関連.
	//-------------------------------------------------------------------------
	/// <summary>
	/// タップイベント.
	/// </summary>
	public override void OnTapEvent()
	{
		EditMain.Instance.FleetSetMng.SelectShip(this);
	}

	/// <summary>
	/// キャンセル.
	/// </summary>
	public override void Cancel()
	{
		// なにもしない.
	}
	/// <summary>
	/// 配置補正OKかチェック.
	/// </summary>
	public override bool IsSetOK()
	{
		return true;		// 必ずOK.
	}
	/// <summary>
	/// 選択.
	/// </summary>
	public void Select()
	{
		// In victory mode, selecting only shows the victory UI and leaves PrevPosition unchanged.
		if( EditMain.Instance.m_victory_mode_on )
		{
			ShowVictoryUI();
			return;
		}

		// Stored before the UI opens; Replace later passes this position on to the EditShip.
		m_prev_move_pos = Position;
		EditMain.Instance.EditUI.Ship.Show( this );
		EditMain.Instance.EditUI.Arrow.Show(this.Position);

		m_ship._ShowAttackRange();
	}
	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		if(EditMain.Instance.m_victory_mode_on )
		{
			HideVictoryUI();
			return;
		}

		EditMain.Instance.EditUI.Ship.Hide();
		EditMain.Instance.EditUI.Arrow.Hide();

		// The circle is hidden by the EditShip's own m_index, not by the wrapper's m_index.
		AttackRangePool.HideAttackRangeCircle(m_ship.m_index);
	}
	/// <summary>
	/// 移動.
	/// </summary>
	public void Move(Vector3 pos)
	{
		if(EditMain.Instance.m_victory_mode_on)
		{
			return;
		}

		EditMain.Instance.EditUI.Ship.Hide();
		// pos is a delta added to the current position, not a target position.
		this.Position += pos;
		EditMain.Instance.EditUI.Arrow.Move(this.Position);

		AttackRangePool.HideAttackRangeCircle(m_ship.m_index);
	}

	/// <summary>
	/// 移動終了.
	/// </summary>
	public void MoveEnd()
	{
		if(EditMain.Instance.m_victory_mode_on)
		{
			return;
		}

		// 座標整理.
		Vector3 move_pos = Vector3.zero;                // 移動先.
		// Floor rounds toward negative infinity and y drops to 0, because move_pos starts at zero:
		// (3.7, 2, -1.2) becomes (3, 0, -2).
		move_pos.x = Mathf.Floor(Position.x);
		move_pos.z = Mathf.Floor(Position.z);
		this.Position = move_pos;
		
		// Select runs after snapping, so PrevPosition records the snapped position.
		Select();
		ChangeMaterial(false);
	}

	/// <summary>
	/// デバッグ用グリッド表示.
	/// </summary>
	public	void	ShowGrid()
	{
		m_ship.Grid.OnDrawGizmos();
	}

	/// <summary>
	/// 情報閲覧モード.
	/// </summary>
	public void SetInfoMode(bool mode_on)
	{
		m_ship.SetInfoMode(mode_on);
	}

	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.SHIP;
	}
}
