/*
 * Builds a ship for the placement editor. Load fills the ship's data from the client tables and
 * the server base data, then builds its model, colliders, cannons, facilities and crews. Finally
 * it attaches editor components to the facilities, cannon nodes and barracks and enables the
 * capsule collider. Positioning, direction, swapping and info mode are driven from outside, and
 * part offsets use the fleet manager's forward direction.
 */
using UnityEngine;
using ExtensionMethods;

public class EditShip : Ship
{
	private CapsuleCollider m_capsule_col;

	// ----------------------------------------
	// public method
	// ----------------------------------------
	// 読み込み
	public override void Load( BtlPlayer my_player, BtlPlayer en_player, int ship_id , int pl_idx, int idx, SvShipAllData ship_all_data )
	{
		m_index = idx;
		m_ship_id = ship_id;
		
		m_ship_all_data = ship_all_data;
		m_level = ship_all_data.level;

		//----------------------------------

		// クライアント側のデータ
		m_cl_ship_data = DataTableManager.GetData<ClShipData>( ship_id );
		// サーバー側のデータ
		m_sv_ship_data = BaseDataManager.GetSvShipData( ship_id );
		
		// 船へのコンポーネント追加
		LoadLevelData();
		
		// モデル
		LoadModel();
		LoadNode();
		LoadMaterial();
		
		// グリッド処理クラスへの登録
		LoadGrid();
		
		// 当たり判定
		AddShipHitCollider();
		
		LoadSail();
		LoadCannonManager();
		LoadShipObject();
		
		// 特技効果
		LoadTeam();
		
		LoadBarrack();
		
		// 配置設定用コンポーネントの追加
		LoadEditShipObject();
		LoadEditChara();
		foreach (var obj in GetShipObject())
		{
			obj.SetActive( true );
		}
		
		// The capsule collider is enabled here, and SetInfoMode turns it off while info is shown.
		m_capsule_col = GetComponent<CapsuleCollider>();
		m_capsule_col.enabled = true;
	}
	
	//=========================================================================
	public override Transform GetMdlNode()
	{
		if( m_model_ship != null )
		{
			return m_model_ship.m_mdl.transform;
		}
		return null;
	}
	
	public override Vector3 GetPartOffset( SHIP_PART_TYPE part_type )
	{
		// m_forward is overwritten from the fleet manager on every call, so the offset always
		// follows the fleet-wide forward.
		m_forward = EditMain.Instance.FleetSetMng.Forward;
		
		Vector3 result = Vector3.zero;
		Vector3 half_len = Vector3.zero;
		half_len.x = m_cl_level_data.coll_size_x * 0.5f;
		half_len.z = m_cl_level_data.coll_size_z * 0.5f;
		// With a collision size of 10 by 6 and forward (0, 0, 1), Head gives (0, 0, 2.94) at 98%
		// of the half length and Tail gives (0, 0, -3). Any other part gives zero.
		switch( part_type )
		{
		default:
			break;
		case SHIP_PART_TYPE.Head:
			result.x = m_forward.x * half_len.x * 0.98f;
			result.z = m_forward.z * half_len.z * 0.98f;
			break;
		case SHIP_PART_TYPE.Tail:
			result.x = -m_forward.x * half_len.x;
			result.z = -m_forward.z * half_len.z;
			break;
		}
		return result;
	}
	
	protected override Vector3 GetCenterPos()
	{
		if ( m_grid_center_node != null) {
			return m_grid_center_node.position;
		}
		return Vector3.zero;
	}
	
	// ----------------------------------------
	// 配置シーン用の設定
	// ----------------------------------------
	// 座標を設定
	public void SetPosition( Vector3 pos )
	{
		// The position is applied only when IsShip holds; otherwise the call is ignored.
		if ( IsShip() ) {
			transform.position = pos;
		}
	}
	
	// 向きを設定
	public void SetDirection( float dir )
	{
		// Defense ships are turned by 180 degrees before SetRotation, so a direction of 90 becomes
		// -90.
		if ( m_ad_type == AD_TYPE.DEFENSE ) {
			dir += -180.0f;
		}
		
		SetRotation( dir );
	}
	
	// 移動できるか		同じ出撃ラインの艦同士のみ許可
	public bool CanReplace( EditShip to_ship )
	{
		BTL_SORTIE_LINE_TYPE line_type = m_cl_ship_data.sortie_line_type;
		BTL_SORTIE_LINE_TYPE other_line_type = to_ship.m_cl_ship_data.sortie_line_type;
		
		return line_type == other_line_type;
	}
	
	// 座標交換
	public void Replace( Vector3 my_pos, EditShip to_ship )
	{
		// my_pos is passed in rather than read, so the caller decides where the other ship goes.
		Vector3 ta_pos = to_ship.GetShipPosition();
		
		SetPosition( ta_pos );
		to_ship.SetPosition( my_pos );
	}
	
	// 情報表示
	public void SetInfoMode( bool mode_on )
	{
		// Turning info mode on stops the model animation and disables the collider, and turning it
		// off resumes both. A ship without a model only toggles the collider.
		Transform mdl_node = GetMdlNode();
		Animation mdl_anim = mdl_node ? mdl_node.animation : null;
		if ( mode_on ) {
			if ( mdl_anim ) { mdl_anim.Stop(); }
			m_capsule_col.enabled = false;
		}else{
			if ( mdl_anim ) { mdl_anim.Play(); }
			m_capsule_col.enabled = true;
		}
	}
	
	public void _ShowAttackRange()
	{
		foreach (var shipObj in GetShipObject())
		{
			shipObj.ShowAttackRange();
		}
		
		GetShipCannonManager().ShowAttackRange();
	}
	
	public int GetShipObjectSlotCount()
	{
		int cnt = 0;
		// Counts only added facilities and leaves basic facilities out.
		foreach (var shipObj in m_ship_object)
		{
			if ( !shipObj.IsBasicFacility)
			{
				++cnt;
			}
		}
		return cnt;
	}
	// ----------------------------------------
	// private method
	// ----------------------------------------
	private void LoadEditShipObject()
	{
		foreach (ShipObject obj in GetShipObject())
		{
			EditShipObject script = obj.gameObject.AddComponent<EditShipObject>();
			// Basic and added facilities are loaded by different methods, but both get Init
			// afterwards.
			if (obj.IsBasicFacility) {
				script.LoadBasicFacility(m_index, obj.m_index);
			}else{
				script.LoadAddFacility(m_index, obj.m_index);
			}
			script.Init();
		}

		// Checks cannon node slots 0 to 13, skips empty slots, and passes each cannon its slot
		// number.
		for (int i = 0; i < 14; ++i)
		{
			var cnonNode = m_cannon_node_trans[i];
			if (cnonNode == null)
			{
				continue;
			}

			EditShipCannon script = cnonNode.gameObject.AddComponent<EditShipCannon>();
			script.Load(m_index, i);
		}
	}

	private void LoadEditChara()
	{
		Barrack[] baks = GetBarrack();
		if (baks.IsAny())
		{
			for (int i = 0; i < baks.Length; ++i)
			{
				Barrack bak = baks[i];
				
				// Only barracks that exist and have a team get an EditChara, which receives the
				// barrack's index in the array.
				if (bak != null && bak.GetTeam() != null)
				{
					EditChara script = bak.gameObject.AddComponent<EditChara>();
					script.Load(bak.GetTeam(), m_index, i);
				}
			}
		}
	}
}
