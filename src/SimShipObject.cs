/*
 * Tappable part mounted on a sim ship. LoadSimShipObject records the parent ship, its ShipObject,
 * the user object id, the slot and the type, then sizes a box collider; taps are forwarded to the
 * parent ship. Normal parts get a collider from their grid range, while ADD_NULL parts get a fixed
 * cube.
 */
using UnityEngine;

public class SimShipObject : SimTapObject 
{
	public	SimShip				m_sim_ship;
	public	ShipObject			m_ship_object;
	public int					m_user_ship_obj_id;		// ユーザが所持している船オブジェクトのID
	public int					m_slot_id;				// 載せる場所のID
	public BoxCollider			m_ship_tap_col;			// 当たり判定
	public SIM_SHIP_OBJECT_TYPE m_sim_ship_obj_type;	// 船の搭載機能の種類

	/// <summary>
	/// タップイベント
	/// </summary>
	public override void OnTapEvent()
    {
		m_sim_ship.OnTapEvent();
    }

	/// <summary>
	/// キャンセル
	/// </summary>
	public override void Cancel() 
	{
	}
    
	/// <summary>
	/// 設置決定
	/// </summary>
	public override bool IsSetOK() 
	{ 
		return true; // 船は何回でも置ける
	}

	/// <summary>
	/// 船付属品を改修できるかどうか.
	/// </summary>
	public bool IsCanEdit()
	{
		return m_sim_ship_obj_type == SIM_SHIP_OBJECT_TYPE.ADD;
	}
	
	/// <summary>
	/// モデルをロード
	/// </summary>
	/// <param name="ship">親船。</param>
	/// <param name="user_ship_obj_id">ユーザ所持の船。</param>
	/// <param name="slot_id">搭載箇所配置番号.</param>
	public void LoadSimShipObject(SimShip ship, ShipObject ship_object, int user_ship_obj_id, int slot_id, SIM_SHIP_OBJECT_TYPE type)
	{
		// Registered with index 0 through the base Load.
		Load(TAP_OBJ_TYPE.SHIP_OBJECT, 0);
		m_sim_ship				= ship;
		m_ship_object			= ship_object;
		m_user_ship_obj_id		= user_ship_obj_id;
		m_slot_id				= slot_id;
		m_sim_ship_obj_type		= type;
		gameObject.layer = (int)LYR.SIM_OBJECT;

		LoadCollider();
		return ;
	}

	/// <summary>
	///   コリジョンを追加する
	/// </summary>
	private void LoadCollider()
	{
		if( m_sim_ship_obj_type != SIM_SHIP_OBJECT_TYPE.ADD_NULL )
		{
			// 奇妙な算出方法.
			if( m_ship_object.m_cl_level_data != null )
			{
				// Width and depth are the grid range in cells times CELL_SIZE, with height fixed
				// at 5; without level data no collider is sized.
				float size_x = m_ship_object.m_cl_level_data.grid_range_w * BtlDef.CELL_SIZE;
                float size_y = 5f;
				float size_z = m_ship_object.m_cl_level_data.grid_range_h * BtlDef.CELL_SIZE;
				Vector3 size = new Vector3( size_x, size_y, size_z );
				SetSizePos(size);
			}
		}
		else // ADD_NULL は追加ボタンなのでそれっぽく...
		{
			// Cube side is SHIP_OBJECT_ADD_SIZE * CELL_SIZE.
			Vector3 size = Vector3.one * (float)SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
			SetSizePos(size);
		}
	}

	private void SetSizePos(Vector3 size)
	{
		// Reuses an assigned collider, otherwise adds one; the center sits at half height so the
		// box rests on the origin, e.g. height 5 gives center y 2.5.
		if( m_ship_tap_col == null )
		{
			m_ship_tap_col = gameObject.AddComponent<BoxCollider>();
		}

		m_ship_tap_col.size = size;
		Vector3 pos = Vector3.zero;
		pos.y = size.y / 2f;	// 雑...
		m_ship_tap_col.center = pos;
	}
}
